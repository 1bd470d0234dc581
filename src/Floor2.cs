using UnityEngine;

public class Floor2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Marks floor 2 when anything enters this trigger.
    /// </summary>
    void OnTriggerEnter()
    {
        FloorDefiner.currentFloor = 2;
    }
}
