/*
 * Ends the street level when the player reaches its trigger with all pages. It looks up the
 * player's StreetPageCollecting and GameOver in Start, and on entry sets IsWin and starts the text
 * fade.
 */
using UnityEngine;

public class StreetWin : MonoBehaviour {
	private StreetPageCollecting pageCollecting;
	private GameOver gameOver;
	
	// Use this for initialization
	void Start () {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            pageCollecting = player.gameObject.transform.FindChild("FPSCamera").GetComponent<StreetPageCollecting>();
            gameOver = player.gameObject.transform.GetComponent<GameOver>();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter()
	{

        Debug.Log("::::::::::::::::::::::   Enter Trigger ::::::::::::::::::: ");
		// Entering with fewer pages does nothing, so the player can come back once all pages are
		// held.
		if (pageCollecting.pages == StreetPageCollecting.PAGE_TO_WIN) {
			pageCollecting.IsWin = true;
			gameOver.StartTextFading();
		}
	}
}
