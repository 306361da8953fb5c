/*
 * Pairs a language id string with an integer column index, both set once.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class RenderPlayerMenuDataLanguageStruct
{
	public string id;

	public int columnIndex;

	public RenderPlayerMenuDataLanguageStruct(string _id, int _index)
	{
		this.id = _id;
		this.columnIndex = _index;
	}
}
