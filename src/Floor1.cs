using UnityEngine;

public class Floor1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Marks floor 1 when anything enters this trigger.
    /// </summary>
    void OnTriggerEnter()
    {
        FloorDefiner.currentFloor = 1;
    }
}
