/// <summary>What a bundle holds: it decides the bundle's sub-folder and file postfix (AssetBundleTypeSubNames).</summary>
public enum AssetBundleType
{
	None,
	ProjectBundleMain,
	ProjectBundleText,
	ProjectBundleNarr,
	ProjectAsset,
	CustomSetup
}
