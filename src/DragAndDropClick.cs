using System;
using UnityEngine;

/// <summary>
/// An item of a drag-and-drop game: the clickable mesh (this object, with its collider and
/// renderer) under a parent transform that is moved while dragging. It knows its target places
/// (original positions) and rotation, the pose it was dealt in (random transform), whether it is
/// selected or in place, and shows an X-ray copy while it is not in place.
/// </summary>
[Serializable]
public class DragAndDropClick : MonoBehaviour
{
	public GameObject xRayObject;
	public Color highlightColor = Color.white;
	public float highlightTime = 0.5f;
	// The parent eases toward the desired position at this rate while selected.
	public float followSpeed = 15f;
	
	public Vector3[] originalPositions = new Vector3[0];
	public Quaternion originalRotation = Quaternion.identity;
	public Vector3 randomPosition = Vector3.zero;
	public Bounds meshBounds = new Bounds(Vector3.zero, Vector3.zero);
	
	private DragAndDropClickPositionState positionState = DragAndDropClickPositionState.Wrong;
	private bool selected;
	private float selectionTime = float.NegativeInfinity;
	private bool occlusion = true;
	private Vector3 desiredPosition;
	private bool hasDesiredPosition;
	private Color meshColor = Color.white;
	private bool meshColorRead;
	private float highlightStart = -1f;
	private Color highlightFrom = Color.white;
	
	/// <summary>The moved transform: the parent, or this one when it has none.</summary>
	public virtual Transform GetMovedTransform()
	{
		return (transform.parent != null)? transform.parent: transform;
	}
	
	//------------------------------------------- target places
	
	public virtual void SetOriginalPositions(Vector3[] positions)
	{
		originalPositions = (Vector3[])positions.Clone();
	}
	
	public virtual int GetOriginalPositionsLength()
	{
		return originalPositions.Length;
	}
	
	/// <summary>The target place at index; out of range gives the current position, which matches no other target.</summary>
	public virtual Vector3 GetOriginalPosition(int index)
	{
		return (index >= 0 && index < originalPositions.Length)? originalPositions[index]: GetMovedTransform().position;
	}
	
	/// <summary>The target place nearest to the item.</summary>
	public virtual Vector3 GetOriginalPosition()
	{
		int nearest = -1;
		float distance = float.PositiveInfinity;
		for (int i = 0; i < originalPositions.Length; i++)
		{
			float d = Vector3.Distance(originalPositions[i], GetMovedTransform().position);
			if (d < distance)
			{
				distance = d;
				nearest = i;
			}
		}
		return GetOriginalPosition(nearest);
	}
	
	public virtual void RemoveOriginalPosition(int index)
	{
		if (index < 0 || index >= originalPositions.Length) return;
		Vector3[] positions = new Vector3[originalPositions.Length - 1];
		for (int i = 0, j = 0; i < originalPositions.Length; i++) if (i != index) positions[j++] = originalPositions[i];
		originalPositions = positions;
	}
	
	public virtual void SetOriginalRotation(Quaternion rotation)
	{
		originalRotation = rotation;
	}
	
	public virtual void ResetPosition(int index)
	{
		GetMovedTransform().position = GetOriginalPosition(index);
		SetDesiredPosition(GetMovedTransform().position);
	}
	
	public virtual void ResetRotation()
	{
		GetMovedTransform().rotation = originalRotation;
	}
	
	//------------------------------------------- dealt pose
	
	/// <summary>Keeps the current pose as the one the item was dealt in.</summary>
	public virtual void SetRandomTransform()
	{
		randomPosition = GetMovedTransform().position;
		SetDesiredPosition(randomPosition);
	}
	
	/// <summary>The renderer bounds grown by border on each side; kept for laying the items out.</summary>
	public virtual Bounds GetMeshBounds(float border)
	{
		Renderer meshRenderer = GetComponent<Renderer>();
		meshBounds = (meshRenderer != null)? meshRenderer.bounds: new Bounds(transform.position, Vector3.zero);
		meshBounds.Expand(border * 2f);
		return meshBounds;
	}
	
	//------------------------------------------- dragging
	
	public virtual Vector3 GetDesiredPosition()
	{
		return hasDesiredPosition? desiredPosition: GetMovedTransform().position;
	}
	
	public virtual void SetDesiredPosition(Vector3 position)
	{
		desiredPosition = position;
		hasDesiredPosition = true;
	}
	
	public virtual DragAndDropClickPositionState GetPositionState()
	{
		return positionState;
	}
	
	public virtual void SetPositionState(DragAndDropClickPositionState state)
	{
		positionState = state;
	}
	
	public virtual void SetSelection(bool _selected)
	{
		if (_selected && !selected) selectionTime = Time.time;
		selected = _selected;
	}
	
	public virtual float GetSelectionTime()
	{
		return selectionTime;
	}
	
	/// <summary>With occlusion on, the item's collider takes part in picking.</summary>
	public virtual void SetOcclusion(bool _occlusion)
	{
		occlusion = _occlusion;
		Collider itemCollider = GetComponent<Collider>();
		if (itemCollider != null) itemCollider.enabled = occlusion;
	}
	
	public virtual bool GetOcclusion()
	{
		return occlusion;
	}
	
	//------------------------------------------- look
	
	public virtual void ShowXRayObject()
	{
		if (xRayObject != null) xRayObject.SetActive(true);
	}
	
	public virtual void HideXRayObject()
	{
		if (xRayObject != null) xRayObject.SetActive(false);
	}
	
	void ReadMeshColor()
	{
		Renderer meshRenderer = GetComponent<Renderer>();
		if (!meshColorRead && meshRenderer != null && meshRenderer.material != null)
		{
			meshColor = meshRenderer.material.color;
			meshColorRead = true;
		}
	}
	
	/// <summary>Sets the mesh colour for the moment; a highlight fades back to the item's own colour.</summary>
	public virtual void SetMeshColor(Color color)
	{
		ReadMeshColor();
		Renderer meshRenderer = GetComponent<Renderer>();
		if (meshRenderer != null) meshRenderer.material.color = color;
	}
	
	public virtual void RestoreMeshColor()
	{
		SetMeshColor(meshColor);
	}
	
	public virtual void SetMeshVisible(bool visible)
	{
		Renderer meshRenderer = GetComponent<Renderer>();
		if (meshRenderer != null) meshRenderer.enabled = visible;
	}
	
	public virtual void Highlight()
	{
		Highlight(highlightColor);
	}
	
	public virtual void Highlight(Color color)
	{
		SetMeshColor(color);
		highlightFrom = color;
		highlightStart = Time.time;
	}
	
	public virtual void Update()
	{
		if (highlightStart >= 0f)
		{
			float t = (highlightTime > 0f)? (Time.time - highlightStart) / highlightTime: 1f;
			Renderer meshRenderer = GetComponent<Renderer>();
			if (meshRenderer != null) meshRenderer.material.color = Color.Lerp(highlightFrom, meshColor, Mathf.Clamp01(t));
			if (t >= 1f)
			{
				RestoreMeshColor();
				highlightStart = -1f;
			}
		}
		
		if (selected && hasDesiredPosition)
			GetMovedTransform().position = Vector3.Lerp(GetMovedTransform().position, desiredPosition, Mathf.Clamp01(Time.deltaTime * followSpeed));
	}
}
