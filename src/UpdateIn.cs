/// <summary>
/// A choice between the Unity per-frame callbacks Update and LateUpdate.
/// </summary>
public enum UpdateIn
{
	Update,
	LateUpdate
}
