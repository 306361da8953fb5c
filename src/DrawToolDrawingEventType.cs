/// <summary>The kind of drawing step an undo entry of the draw tool records.</summary>
public enum DrawToolDrawingEventType
{
}
