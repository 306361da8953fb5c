using UnityEngine;

/// <summary>
/// The performance level the player runs at (kScreen reduces the resolution by it): the inspector's,
/// unless the scene's settings name one ("settings/performance": high, medium or low).
/// </summary>
[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Performance")]
public class kPerformance : kAsset
{
	public PerformanceLevel level = PerformanceLevel.High;

	public override void Initialize()
	{
		base.Initialize();
		string setting = kJson.JsonToString(kControl.GetSetting("settings/performance")).ToLower();
		if (setting == "high") level = PerformanceLevel.High;
		else if (setting == "medium") level = PerformanceLevel.Medium;
		else if (setting == "low") level = PerformanceLevel.Low;
		EndInitialization();
	}

	public virtual PerformanceLevel GetLevel()
	{
		return level;
	}
}
