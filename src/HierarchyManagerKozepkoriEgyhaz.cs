/*
 * Lays out groups of cloned objects as centered grids in play mode. Awake creates itemCount copies
 * of each group's template under the same parent and hides the template. Update then places every
 * copy on its grid each frame, optionally pushes it in depth along a sine curve, and writes each
 * group's grid origin into @base.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode()]
public class HierarchyManagerKozepkoriEgyhaz : MonoBehaviour
{
	public HierarchyDataKozepkoriEgyhaz[] hierarchy = new HierarchyDataKozepkoriEgyhaz[0];
	public bool setupHierarchy;
	public float itemSpace = 0.8f;
	public float itemSpaceGap = 0.2f;
	public GameObject bendTarget;
	public float bendBase;
	public Vector2[] @base = new Vector2[0];

	private Vector3 tempVector;
	
	
	
	public virtual void  Awake()
	{
		int i;
		int j;
		
		if (Application.isPlaying) {
			for (i = 0; i < hierarchy.Length; i++) {
				if (hierarchy[i].referenceObject) {
					for (j = 0; j < hierarchy[i].itemCount; j++) {
						GameObject tempObject = (GameObject)Instantiate(hierarchy[i].referenceObject);
						tempObject.name = hierarchy[i].referenceObject.name + j;
						tempObject.transform.parent = hierarchy[i].referenceObject.transform.parent;
						tempObject.transform.localPosition = Vector3.zero;
						
						// Clones are appended, so objects already listed in the inspector keep the
						// first indices.
						hierarchy[i].objects = ((GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), hierarchy[i].objects, new GameObject[]{tempObject}));
					}
					
					hierarchy[i].referenceObject.SetActive(false);
				}
			}
		}
	}
	
	public virtual void  Update()
	{
		if (Application.isPlaying) {
			for (int i = 0; i < hierarchy.Length; i++) {
				// Example: 6 items in 2 rows with item space 0.8, gap 0.2 and scale 1 give 3
				// columns, a cell size of 1 and an origin of (-1, -0.5); item 4 lands at (0, 0.5).
				// @base needs an entry for every group.
				float columns = ((float)hierarchy[i].itemCount + 0) / (float)hierarchy[i].rowCount;
				
				float spacedItemSpace = (itemSpace + itemSpaceGap) * hierarchy[i].scale;
				
				float f = spacedItemSpace * columns * -0.5f + spacedItemSpace * 0.5f;
				float f0 = spacedItemSpace * hierarchy[i].rowCount * -0.5f + spacedItemSpace * 0.5f;
				
				@base[i].x = f;
				@base[i].y = f0;
				
				for (int j = 0; j < hierarchy[i].objects.Length; j++) {
					tempVector = hierarchy[i].objects[j].transform.localPosition;
					tempVector.x = f + spacedItemSpace * (j % columns);
					tempVector.y = f0 + spacedItemSpace * Mathf.Floor(j / columns);
					hierarchy[i].objects[j].transform.localPosition = tempVector;
					
					if (bendTarget) {
						// The x position becomes an angle of (x - bendBase) / bendBase times a
						// quarter turn, clamped to plus or minus pi. Its sine scales the bend
						// target's local z, so x = 0 with bendBase 1 gives roughly minus that z.
						float y = ((hierarchy[i].objects[j].transform.localPosition.x - bendBase + 0.001f) / bendBase) * Mathf.PI * 0.5f;
						y = Mathf.Clamp(y, -Mathf.PI, Mathf.PI);
						
						tempVector = hierarchy[i].objects[j].transform.localPosition;
						tempVector.z = Mathf.Sin(y) * bendTarget.transform.localPosition.z;
						hierarchy[i].objects[j].transform.localPosition = tempVector;
					}
					
					hierarchy[i].objects[j].transform.localScale = Vector3.one * hierarchy[i].scale;
				}
			}
		}
	}
}
