using System;
using UnityEngine;

// The scene table: what Unity's scene files would hold, built in code. Scene 0 is the licence
// screen.
public static class Scenes
{
	public static void Install()
	{
		Engine.Scenes[0] = LicenceScreen;
	}

	static void LicenceScreen()
	{
		new GameObject("SerialCheck").AddComponent<SerialCheck>();
	}
}
