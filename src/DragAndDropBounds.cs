using System;
using UnityEngine;

/// <summary>
/// A drop area of a drag-and-drop game: a box (this transform's position and scale) over which
/// the items are dealt, each with a random turn, laid out in a grid.
/// </summary>
[Serializable]
public class DragAndDropBounds : MonoBehaviour
{
	public DragAndDropClick[] items = new DragAndDropClick[0];
	// Largest random turn per axis, in degrees.
	public Vector3 randomRotationBounds = new Vector3(30f, 30f, 30f);
	public float itemBoundsBorder = 0.01f;
	public bool hideRenderer = true;
	
	/// <summary>The area is a helper volume: its own box is not drawn in the game.</summary>
	public virtual void Awake()
	{
		if (hideRenderer && Application.isPlaying && GetComponent<Renderer>() != null) GetComponent<Renderer>().enabled = false;
	}
	
	/// <summary>Drops the items that were destroyed meanwhile (a word's cubes are replaced by the next word's).</summary>
	public virtual void Update()
	{
		int alive = 0;
		for (int i = 0; i < items.Length; i++) if (items[i] != null) alive++;
		if (alive == items.Length) return;
		
		DragAndDropClick[] kept = new DragAndDropClick[alive];
		for (int i = 0, j = 0; i < items.Length; i++) if (items[i] != null) kept[j++] = items[i];
		items = kept;
	}
	
	public virtual void ClearItems()
	{
		items = new DragAndDropClick[0];
	}
	
	public virtual void AddItems(DragAndDropClick[] newItems)
	{
		int start = items.Length;
		Array.Resize(ref items, items.Length + newItems.Length);
		Array.Copy(newItems, 0, items, start, newItems.Length);
	}
	
	public virtual void RotateItems()
	{
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] == null) continue;
			Vector3 turn = new Vector3(UnityEngine.Random.Range(-randomRotationBounds.x, randomRotationBounds.x), UnityEngine.Random.Range(-randomRotationBounds.y, randomRotationBounds.y), UnityEngine.Random.Range(-randomRotationBounds.z, randomRotationBounds.z));
			Transform moved = items[i].GetMovedTransform();
			moved.rotation = Quaternion.Euler(moved.eulerAngles + turn);
			items[i].GetMeshBounds(itemBoundsBorder);
			items[i].SetRandomTransform();
		}
	}
	
	/// <summary>
	/// Lays the items out on a grid over the box, as many columns as fit the box's proportions,
	/// at the height of the box's centre, and keeps that as their dealt pose.
	/// </summary>
	public virtual void ArrangeItems()
	{
		int count = 0;
		for (int i = 0; i < items.Length; i++) if (items[i] != null) count++;
		if (count == 0) return;
		
		Vector3 size = transform.lossyScale;
		float sizeX = Mathf.Max(Mathf.Abs(size.x), 0.0001f);
		float sizeZ = Mathf.Max(Mathf.Abs(size.z), 0.0001f);
		int columns = Mathf.Clamp(Mathf.CeilToInt(Mathf.Sqrt(count * sizeX / sizeZ)), 1, count);
		int rows = Mathf.CeilToInt((float)count / columns);
		
		int n = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] == null) continue;
			int column = n % columns;
			int row = n / columns;
			Vector3 local = new Vector3((column + 0.5f) / columns - 0.5f, 0f, (row + 0.5f) / rows - 0.5f);
			items[i].GetMovedTransform().position = transform.TransformPoint(local);
			items[i].SetRandomTransform();
			n++;
		}
	}
}
