/*
 * Spawns the prison enemy once. One coroutine counts seconds up to two minutes. Another checks
 * every second until the player has a page or two minutes have passed, then waits 25 s and creates
 * the Slender7 prefab at one of four fixed points.
 */
using UnityEngine;
using System.Collections;

public class PrisonEnemySpawner : MonoBehaviour 
{	
	PageCollecting pageCollecting;
	int second;
    int minute;
    GameObject player;
	int positonIndex;
	Vector3 [] slenderManPositions = new Vector3[4]{new Vector3(75,35.15f,-76),
											        new Vector3(251.7f,35.15f,-42.8f),
											        new Vector3(251.7f,35.15f,-302),
											        new Vector3(-68,35.15f,-293)};
	void Start()
	{
		second = 0;
        minute = 0;

		player = GameObject.FindGameObjectWithTag("Player");
		pageCollecting = player.transform.FindChild("FPSCamera").GetComponent<PageCollecting>();
		StartCoroutine("TimeCounter");
		StartCoroutine("SpawnSlenderMan");
		
		// The integer Random.Range excludes its upper bound, so the index is 0 to 3, matching the
		// four positions.
		positonIndex = Random.Range(0, 4);
		
	}
	
	void Update()
	{
	}
	
	//Count the Time
    IEnumerator TimeCounter()
    {
        yield return new WaitForSeconds(1);
        second++;
        if (second == 60)
        {
            minute++;
            second = 0;
        }
				// Stops counting at two minutes, so minute stays at 2 and the spawn check keeps
				// seeing it.
				if (minute == 2) {
						StopCoroutine ("TimeCounter");
				} else {
						StopCoroutine ("TimeCounter");
						StartCoroutine ("TimeCounter");
				}

    }
	//Spawn a slender when 2 minutes past
	IEnumerator SpawnSlenderMan()
	{
		yield return new WaitForSeconds(1);
		if(pageCollecting.pages >= 1 || minute == 2)
		{
			// No further checks run during this wait, and the enemy is created exactly once.
			yield return new WaitForSeconds(25);
			Instantiate(Resources.Load("Prefabs/Slender7"), slenderManPositions[positonIndex], Quaternion.identity);
			StopCoroutine("SpawnSlenderMan");
		}
		else
		{
			StopCoroutine("SpawnSlenderMan");
			StartCoroutine("SpawnSlenderMan");
		}
	}
}
