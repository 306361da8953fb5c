/// <summary>
/// A cell of the 3×3×3 grid of the cube puzzle: x and y on the floor, z the height layer. A reset
/// index is (-1, -1, -1), outside the grid, so a cube at home is in no column and on no layer.
/// </summary>
[System.Serializable]
public class IndexLogicAlakzatokKirakasa
{
	public int x = -1;
	public int y = -1;
	public int z = -1;
	
	public virtual void ResetIndex ()
	{
		x = -1;
		y = -1;
		z = -1;
	}
	
	public virtual void CopyValueFrom (IndexLogicAlakzatokKirakasa index)
	{
		CopyValueFrom(index.x, index.y, index.z);
	}
	
	public virtual void CopyValueFrom (int _x, int _y, int _z)
	{
		x = _x;
		y = _y;
		z = _z;
	}
}
