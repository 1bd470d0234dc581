using UnityEngine;

/// <summary>
/// Holds the current floor shared across scripts, starting at floor 1.
/// </summary>
public class FloorDefiner : MonoBehaviour {
    public static int currentFloor = 1;
	// Use this for initialization
	void Start () {
	     
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
