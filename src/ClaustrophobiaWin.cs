/*
 * Acts as an exit trigger: when something enters it and the camera's page count equals
 * PAGE_TO_WIN, it flags the win and starts GameOver's text fade.
 */
using UnityEngine;

public class ClaustrophobiaWin : MonoBehaviour {

	private ClausPageCollecting pageCollecting;
	private GameOver gameOver;
	
	
	// Use this for initialization
	void Start () 
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		// Without a tagged player, both references stay null.
		if(player != null)
		{
			pageCollecting = player.gameObject.transform.FindChild("FPSCamera").GetComponent<ClausPageCollecting>();
			gameOver = player.gameObject.transform.GetComponent<GameOver>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter()
	{
		Debug.Log("::::::::::::::::::::::   Enter Trigger ::::::::::::::::::: ");
		if(pageCollecting.pages == ClausPageCollecting.PAGE_TO_WIN)
		{
		pageCollecting.IsWin = true;
		gameOver.StartTextFading();
		}
	}
}
