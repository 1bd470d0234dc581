using UnityEngine;

/// <summary>
/// Space drops a flare at the player's x and z while any of the 8 remain.
/// </summary>
public class FlareSpwaning : MonoBehaviour {
    public int totalFlare = 8;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyUp(KeyCode.Space) && totalFlare >=1  )
        {
            // Height is fixed at 33, not taken from the player.
            Instantiate(Resources.Load("Prefabs/Flare"), new Vector3(this.transform.position.x, 33, this.transform.position.z), this.transform.rotation);
            totalFlare--;
        }
	}
}
