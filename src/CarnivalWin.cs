/*
 * Acts as the win trigger: when anything enters the trigger while the page collector holds all 8
 * items, it sets IsWin, which starts the collector's win fade, and starts the text fade on
 * GameOver.
 */
using UnityEngine;

public class CarnivalWin : MonoBehaviour 
{
	private CarnivalPageCollecting pageCollecting;
	private GameOver gameOver;

	// Use this for initialization
	void Start () 
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
		{
			pageCollecting = player.gameObject.transform.FindChild("FPSCamera").GetComponent <CarnivalPageCollecting> ();
			gameOver = player.gameObject.transform.GetComponent<GameOver>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	// Win the game
	void OnTriggerEnter()
	{
		Debug.Log("::::::::::::::::::::::   Enter Trigger ::::::::::::::::::: ");
		if(pageCollecting.pages == CarnivalPageCollecting.PAGE_TO_WIN)
		{
			pageCollecting.IsWin = true;
			gameOver.StartTextFading();
		}
	}
}
