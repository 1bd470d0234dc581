/*
 * Spawns one Slender3 prefab at one of four fixed points chosen in Start. It does so 25 seconds
 * after the player holds at least one page, or once the clock reaches two minutes. Two
 * self-restarting coroutines run side by side: TimeCounter ticks a minute and second clock, and
 * SpawnSlenderMan polls the condition every second.
 */
using UnityEngine;
using System.Collections;

public class ElementarySpawner : MonoBehaviour {

	private ElementaryPageCollecting pageCollecting;

	private int second;

	private int minute;

	private GameObject player;

	private int positonIndex;

	private Vector3[] slenderManPositions = {new Vector3(75, 35.15f, -76), new Vector3(251.7f, 35.15f, -42.8f), new Vector3(251.7f, 35.15f, -302), new Vector3(-68, 35.15f, -293)};

	void Start () {
		second = 0;
		minute = 0;
		player = GameObject.FindGameObjectWithTag("Player");
		pageCollecting = player.transform.FindChild("FPSCamera").GetComponent<ElementaryPageCollecting>();
		StartCoroutine("TimeCounter");
		StartCoroutine("SpawnSlenderMan");
		// The integer Random.Range excludes its maximum, so the index is 0 to 3 and matches the
		// four entries in slenderManPositions.
		positonIndex = Random.Range(0,4);
	}

	void Update () {

	}

	IEnumerator TimeCounter()//to counter the time
	{
		yield return new WaitForSeconds(1);
		second ++;
		if(second == 60)
		{
			minute++;
			second = 0;
		}
		// The clock stops at exactly 2:00 and minute stays at 2, so the spawn condition stays true
		// from then on.
		if(minute == 2)//after stop 2 minutes
		{
			StopCoroutine("TimeCounter");
		}
		else //if not, keep count the time
		{
			StopCoroutine("TimeCounter");
			StartCoroutine("TimeCounter");
		}
	}

	IEnumerator SpawnSlenderMan()//to spawn slenderman
	{
		yield return new WaitForSeconds(1);
		if(pageCollecting.pages >= 1  || minute == 2)//check whether to spawn 
		{
			// Once the condition holds, it waits a further 25 seconds, instantiates one enemy and
			// ends without restarting, so there is only one spawn.
			yield return new WaitForSeconds(25);
			Instantiate(Resources.Load("Prefabs/Slender3"), slenderManPositions[positonIndex], Quaternion.identity);
			StopCoroutine("SpawnSlenderMan");
		}
		else//if not, keep checking
		{
			StopCoroutine("SpawnSlenderMan");
			StartCoroutine("SpawnSlenderMan");
		}
	}
}
