using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One of the three rods. It keeps its stack of disks (disk indices, 0 = the smallest, bottom first)
/// and the grabber's lower limits used while the arm travels over it.
/// </summary>
[System.Serializable]
public class HanoiRobotArmHandlerRod : MonoBehaviour {
	
	public float grabberOffsetMinLeft = .23f;
	public float grabberOffsetMinRight = .23f;
	
	// Local position of the bottom disk and the height of one disk.
	public Vector3 baseOffset = Vector3.zero;
	public float diskHeight = .1f;
	
	public List<int> disks = new List<int>();
	
	public virtual int GetTopDisk (){
		return (disks.Count > 0)? disks[disks.Count - 1]: -1;
	}
	
	/// <summary>The world position of a disk lying at the given level (0 = bottom).</summary>
	public virtual Vector3 GetDiskPosition ( int level  ){
		return transform.position + baseOffset + Vector3.up * (diskHeight * level);
	}
}
