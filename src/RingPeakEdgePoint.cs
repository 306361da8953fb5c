/*
 * Unity component whose virtual Start, Update and Main methods are all empty, so it adds no
 * behavior.
 */
using UnityEngine;


      

[System.Serializable]
public class RingPeakEdgePoint : MonoBehaviour
{

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
} // class RingPeakEdgePoint
