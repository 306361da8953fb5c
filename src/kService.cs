using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The service: sits on the service object, fills the k.* fields with their managers, starts the
/// managers in the order of initializationProcessData and announces OnReady when all have started.
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Static/Service")]
public class kService : k
{
	public InitializationProcess[] initializationProcessData = new InitializationProcess[0];

	public ServiceStartAction startAction = ServiceStartAction.Wait;
	public ServiceQuitAction quitAction = ServiceQuitAction.ExternalApplicationQuitEvent;
	public TelriLiaCommunicationMode telriLiaCommunicationMode = TelriLiaCommunicationMode.InternalService;
	/// <summary>The player's GUI is drawn with OnGUI (IMGUI).</summary>
	public bool usingOnGUI = true;

	/// <summary>The scene was opened from the 3D menu.</summary>
	public static bool fromMenu3D;

	[System.NonSerialized]
	public string servicePath = "";

	private bool initializationStarted;

	public virtual void Awake()
	{
		FillManagers();
	}

	/// <summary>Each k.* field gets the component of its type on the service object, its children, or the scene.</summary>
	public virtual void FillManagers()
	{
		foreach (FieldInfo field in typeof(k).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (!typeof(Component).IsAssignableFrom(field.FieldType)) continue;
			Component manager = GetComponent(field.FieldType);
			if (!manager) manager = GetComponentInChildren(field.FieldType);
			if (!manager) manager = (Component)FindObjectOfType(field.FieldType);
			field.SetValue(null, manager);
		}
		self = this;
		service = this;
	}

	/// <summary>The editor-mode start: the dbinit handed over by the editor is used instead of a loaded one.</summary>
	public virtual void ExternalInitialize(string dbinit)
	{
		if (dbinitData) dbinitData.SetPassedDbinit(dbinit);
		Initialize();
	}

	public virtual bool UsingOnGUI()
	{
		return usingOnGUI;
	}

	public virtual void SetServicePath(string path)
	{
		servicePath = path;
	}

	public override void Initialize()
	{
		if (initializationStarted) return;
		initializationStarted = true;
		base.Initialize();
		if (initializationProcessData.Length == 0) initializationProcessData = DefaultInitializationProcess();
		StartCoroutine(RunInitialization());
	}

	/// <summary>dbinit first, then the language data, then the skin (that windows and bars read), then every other manager that has a start of its own.</summary>
	public virtual InitializationProcess[] DefaultInitializationProcess()
	{
		List<InitializationProcess> processes = new List<InitializationProcess>();
		List<kAsset> firsts = new List<kAsset>();
		if (dbinitData) { processes.Add(new InitializationProcess(dbinitData, new kAsset[0], new kAsset[0])); firsts.Add(dbinitData); }
		if (data) { processes.Add(new InitializationProcess(data, firsts.ToArray(), new kAsset[0])); firsts.Add(data); }
		if (skinManager) { processes.Add(new InitializationProcess(skinManager, firsts.ToArray(), new kAsset[0])); firsts.Add(skinManager); }
		HashSet<kAsset> added = new HashSet<kAsset>(firsts);
		added.Add(this);
		foreach (kAsset manager in GetComponentsInChildren<kAsset>())
		{
			if (added.Contains(manager)) continue;
			if (manager.GetType().GetMethod("Initialize").DeclaringType == typeof(kAsset)) continue;
			added.Add(manager);
			processes.Add(new InitializationProcess(manager, firsts.ToArray(), new kAsset[0]));
		}
		return processes.ToArray();
	}

	private IEnumerator RunInitialization()
	{
		HashSet<kAsset> started = new HashSet<kAsset>();
		while (true)
		{
			bool allEnded = true;
			foreach (InitializationProcess process in initializationProcessData)
			{
				if (!process.target) continue;
				if (!started.Contains(process.target) && Ready(process.waitQueue))
				{
					started.Add(process.target);
					process.target.Initialize();
					foreach (kAsset other in process.startQueue)
						if (other && started.Add(other)) other.Initialize();
				}
				if (!process.target.IsInitialized()) allEnded = false;
			}
			if (allEnded) break;
			yield return null;
		}
		EndInitialization();
		kGlobals.sceneStarted = true;
		if (events) events.DoReady();
	}

	private static bool Ready(kAsset[] queue)
	{
		foreach (kAsset asset in queue) if (asset && !asset.IsInitialized()) return false;
		return true;
	}
}
