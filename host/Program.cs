// The start: does the engine's part for a first scene and runs it through the engine stand-in.
using System;
using StandIn;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Engine.Reset();
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		var icon = GameObject.CreatePrimitive(PrimitiveType.Cube);
		icon.AddComponent<AuschwitzIconHandler>();
		Engine.Frame(30);
		Console.WriteLine("icon turned to " + icon.transform.eulerAngles);
	}
}
