using UnityEngine;


public class Floor0 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	 
	}
	
	// Update is called once per frame
	void Update () {
	 
	}
    /// <summary>
    /// Marks the player as on floor 0 when anything enters this trigger.
    /// </summary>
    void OnTriggerEnter()
    {
        FloorDefiner.currentFloor = 0;
    }
}
