/// <summary>A row of a layout window's content: its items (labels and images) side by side.</summary>
[System.Serializable]
public class WindowLayoutDataRowStruct
{
	public WindowLayoutDataItemStruct[] items = new WindowLayoutDataItemStruct[0];

	/// <summary>Each child of the row node is an item; its index path is the row's with its own index added.</summary>
	public WindowLayoutDataRowStruct(XMLNode rowNode, int[] indexList, WindowBase windowBase)
	{
		for (int i = 0; i < rowNode.children.Length; i++)
			items = ArrayExtensions.AddArrays(items, new WindowLayoutDataItemStruct[] { new WindowLayoutDataItemStruct(rowNode.children[i], ArrayExtensions.AddArrays(indexList, new int[] { i }), windowBase) });
	}
}
