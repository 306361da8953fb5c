using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

// The engine world and the k.* managers are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world and the project's statics as a fresh start has them.</summary>
public abstract class SceneTest
{
	// The project's static fields as their initializers left them, kept as deep copies.
	static readonly Dictionary<FieldInfo, object> pristine = Snapshot();

	protected SceneTest()
	{
		Engine.Reset();
		foreach (var pair in pristine) pair.Key.SetValue(null, Copy(pair.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
	}

	static Dictionary<FieldInfo, object> Snapshot()
	{
		var fields = new Dictionary<FieldInfo, object>();
		foreach (Type type in typeof(k).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition || type.IsEnum || type.IsInterface) continue;
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly) fields[field] = Copy(field.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
		}
		return fields;
	}

	/// <summary>A deep copy of plain data; engine objects, strings and delegates are shared.</summary>
	static object Copy(object value, Dictionary<object, object> done)
	{
		if (value == null || value is string || value is Type || value is Delegate || value is UnityEngine.Object || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
		if (done.TryGetValue(value, out var copied)) return copied;
		if (value is Array array)
		{
			var arrayCopy = (Array)array.Clone();
			done[value] = arrayCopy;
			if (!array.GetType().GetElementType().IsValueType)
				for (int i = 0; i < arrayCopy.Length; i++) arrayCopy.SetValue(Copy(array.GetValue(i), done), i);
			return arrayCopy;
		}
		var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
		done[value] = copy;
		for (var t = value.GetType(); t != null; t = t.BaseType)
			foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.FieldType.IsValueType || field.FieldType.IsGenericType) field.SetValue(copy, Copy(field.GetValue(value), done));
		return copy;
	}
}

/// <summary>What the tests build as a scene would hold it.</summary>
static class Scene
{
	public const string LanguageList = "{\"languages\":[{\"id\":\"en\",\"name\":\"English\"},{\"id\":\"he\",\"name\":\"Hebrew\",\"rtl\":true,\"latin\":false}]}";

	/// <summary>An inactive object: its components get Awake once it is activated, after their fields are set.</summary>
	public static GameObject Inactive(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static Camera Camera(string name, Vector3 position, Vector3 lookAt)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.transform.LookAt(lookAt);
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// The service object as a scene's service prefab holds it: kService with every manager named in k,
	/// and the internal data files (language XML and UI texts per language). The service is initialized
	/// and frames run until it has announced OnReady.
	/// </summary>
	public static kService Service(string xml = "<data/>", string dbinit = "{}", string service = LanguageList, string texts = "{}", string language = "en")
	{
		var go = Inactive("Service");
		foreach (Type type in typeof(k).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.FieldType).Distinct())
			if (typeof(Component).IsAssignableFrom(type) && type != typeof(kService) && type != typeof(kGlobals)) go.AddComponent(type);
		var files = go.AddComponent<InternalData>().internalFiles;
		files.dbinit = new TextAsset(dbinit) { name = "dbinit" };
		files.service = new TextAsset(service) { name = "service" };
		files.languageData = new[] { new TextAsset(xml) { name = language } };
		files.languageTexts = new[] { new TextAsset(texts) { name = language } };
		var kservice = go.AddComponent<kService>();
		go.SetActive(true);
		kservice.Initialize();
		for (int i = 0; i < 100 && !kGlobals.sceneStarted; i++) Engine.Frame();
		return kservice;
	}
}
