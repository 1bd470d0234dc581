/*
 * When anything enters this trigger and the player holds exactly PAGE_TO_WIN pages, marks the win
 * on the page collector and starts the GameOver text fade.
 */
using UnityEngine;

public class MansionWin : MonoBehaviour 
{
	
	MansionPageCollecting pageCollecting;
	GameOver gameOver;

    void Start()
    {
		GameObject player = GameObject.FindGameObjectWithTag("Player");       
        	if (player != null)
        	{
			pageCollecting = player.gameObject.transform.FindChild("FPSCamera").GetComponent<MansionPageCollecting>();
			gameOver = player.gameObject.transform.GetComponent<GameOver>();
		}
    }
	
	void Update()
	{
	}
	
	void OnTriggerEnter()
	{
		if(pageCollecting.pages == MansionPageCollecting.PAGE_TO_WIN)
		{
			pageCollecting.IsWin = true;        //Let the player win
			gameOver.StartTextFading();
		}
	}
}
