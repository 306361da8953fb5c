/*
 * A DragAndDropBounds variant whose RotateItems turns each item's parent by a random extra
 * rotation, then recomputes that item's bounds and random transform.
 */
using System;
using UnityEngine;

[Serializable]
public class DragAndDropBoundsAlphabet : DragAndDropBounds
{
	/// <summary>
	/// Lower limit per axis for the extra rotation; the base class's randomRotationBounds is the
	/// upper limit.
	/// </summary>
	public Vector3 randomRotationBoundsMinimum;

	public DragAndDropBoundsAlphabet()
	{
		randomRotationBoundsMinimum = new Vector3(10f, 10f, 10f);
	}

	public override void Awake()
	{
		base.Awake();
	}

	public override void Update()
	{
		base.Update();
	}

	public override void RotateItems()
	{
		int index = 0;
		while (index < items.Length)
		{
			// Each axis is drawn between minimum and bound, then the whole vector is negated on a
			// coin flip (Range(0, 2) yields 0 or 1), so all axes share one sign: with minimum 10
			// and bound 30, every axis lands in 10..30, or every axis in -30..-10.
			Vector3 extraRotation = new Vector3(UnityEngine.Random.Range(randomRotationBoundsMinimum.x, randomRotationBounds.x), UnityEngine.Random.Range(randomRotationBoundsMinimum.y, randomRotationBounds.y), UnityEngine.Random.Range(randomRotationBoundsMinimum.z, randomRotationBounds.z));
			int coinFlip = UnityEngine.Random.Range(0, 2);
			if (coinFlip == 0)
			{
				extraRotation *= -1f;
			}
			if (items[index] != null)
			{
				items[index].transform.parent.rotation = Quaternion.Euler(items[index].transform.parent.eulerAngles + extraRotation);
				items[index].GetMeshBounds(itemBoundsBorder);
				items[index].SetRandomTransform();
			}
			index++;
		}
	}
}
