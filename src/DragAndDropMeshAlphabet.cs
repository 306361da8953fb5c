/*
 * Component holding click-object and parent transform references, with no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class DragAndDropMeshAlphabet : MonoBehaviour
{
	public DragAndDropClick clickObject;

	public Transform parentObj;

	public Transform[] parentOriginalTransform;

	public Transform parentRandomTransform;

	public void Main()
	{
	}
}
