using UnityEngine;

/// <summary>The text-hint manager of the service (k.textHint); no script calls anything on it.</summary>
[System.Serializable]
public class kTextHint : kAsset
{
}
