/// <summary>A group of images of a gallery window, stepped through one by one.</summary>
[System.Serializable]
public class WindowImageGroupStruct
{
	public WindowImageStruct[] imageData = new WindowImageStruct[0];

	public virtual void AddImage(WindowImageStruct image)
	{
		imageData = ArrayExtensions.AddArrays(imageData, new WindowImageStruct[] { image });
	}
}
