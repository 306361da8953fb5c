/*
 * A service asset with no members of its own, relying wholly on kAsset's initialization handshake.
 */
using UnityEngine;

[System.Serializable]
public class kAnimations : kAsset
{
}
