/*
 * Win trigger: when something enters it and the player holds exactly PAGE_TO_WIN pages, it marks
 * the win on ElementaryPageCollecting and starts GameOver's text fade.
 */
using UnityEngine;

public class ElementaryWin : MonoBehaviour {
	
	private ElementaryPageCollecting pageCollecting;

	private GameOver gameOver;
	// Use this for initialization
	void Start () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
		{
			pageCollecting = player.gameObject.transform.FindChild("FPSCamera").GetComponent<ElementaryPageCollecting>();
			gameOver = player.gameObject.transform.GetComponent<GameOver>();
		}
}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter()
	{
		Debug.Log("::::::::::::::::::::::   Enter Trigger ::::::::::::::::::: ");
		// The parameterless OnTriggerEnter ignores which collider entered, and it wins only on
		// equality with PAGE_TO_WIN.
		if(pageCollecting.pages == ElementaryPageCollecting.PAGE_TO_WIN)
		{
			pageCollecting.IsWin = true;
			gameOver.StartTextFading();
		}
	}
}
