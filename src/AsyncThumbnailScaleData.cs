/// <summary>A control button's thumbnail waiting to be scaled to the given size.</summary>
public class AsyncThumbnailScaleData
{
	public ControlButtonStruct controlButtonStruct;
	public int targetWidth;
	public int targetHeight;

	public AsyncThumbnailScaleData(ControlButtonStruct controlButtonStruct, int targetWidth, int targetHeight)
	{
		this.controlButtonStruct = controlButtonStruct;
		this.targetWidth = targetWidth;
		this.targetHeight = targetHeight;
	}
}
