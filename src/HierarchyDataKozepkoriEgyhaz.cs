/*
 * Serialized settings for one grid of cloned objects: its size, item and row counts, template
 * object and clones.
 */
using System;
using UnityEngine;

[Serializable]
public class HierarchyDataKozepkoriEgyhaz
{
	public GameObject anchor;
	public float scale = 1f;
	public int itemCount = 1;
	public int rowCount = 1;
	public GameObject referenceObject;
	public GameObject[] objects = new GameObject[0];
}
