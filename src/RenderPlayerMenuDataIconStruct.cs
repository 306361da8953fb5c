/*
 * Pairs an icon id string with an integer column index, both set once.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class RenderPlayerMenuDataIconStruct
{
	public string id;

	public int columnIndex;

	public RenderPlayerMenuDataIconStruct(string _id, int _index)
	{
		this.id = _id;
		this.columnIndex = _index;
	}
}
