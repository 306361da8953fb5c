/*
 * A service asset with no members of its own beyond kAsset's initialization flag and enabling.
 */
using UnityEngine;

[System.Serializable]
public class XMLData : kAsset
{
}
