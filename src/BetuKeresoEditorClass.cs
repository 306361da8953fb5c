/*
 * Serializable container for a single update flag, with no behaviour of its own.
 */
using System;

[Serializable]
public class BetuKeresoEditorClass
{
	public bool update;
}
