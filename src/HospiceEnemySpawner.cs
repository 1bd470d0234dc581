/*
 * Same clock and polling pattern as ElementarySpawner, but it reads PageCollecting and spawns the
 * Slender2 prefab. One of four fixed points is picked at Start, and a single enemy appears 25
 * seconds after the first page or once two minutes have passed.
 */
using UnityEngine;
using System.Collections;

public class HospiceEnemySpawner : MonoBehaviour {
	
	private PageCollecting pageCollecting;
	
	private int second;
	
	private int minute;
	
	private GameObject player;
	
	private int positonIndex;
	
	private Vector3[] slenderManPositions = {new Vector3(75, 35.15f, -76), new Vector3(251.7f, 35.15f, -42.8f), new Vector3(251.7f, 35.15f, -302), new Vector3(-68, 35.15f, -293)};
	
	// Use this for initialization
	void Start () {
		second = 0;
		minute = 0;
		player = GameObject.FindGameObjectWithTag("Player");
		pageCollecting = player.transform.FindChild("FPSCamera").GetComponent<PageCollecting>();
		StartCoroutine("TimeCounter");
		StartCoroutine("SpawnSlenderMan");
		// Index 0 to 3, because the integer Random.Range excludes its maximum.
		positonIndex = Random.Range(0,4);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator TimeCounter()
	{
		yield return new WaitForSeconds(1);
		second ++;
		if(second == 60)
		{
			minute++;
			second = 0;
		}
		if(minute == 2)
		{
			StopCoroutine("TimeCounter");
		}
		else
		{
			StopCoroutine("TimeCounter");
			StartCoroutine("TimeCounter");
		}
	}
	
	IEnumerator SpawnSlenderMan()
	{
		yield return new WaitForSeconds(1);
		// TimeCounter freezes minute at 2, so this condition stays true once reached. Spawning
		// ends the coroutine without a restart.
		if(pageCollecting.pages >= 1 || minute == 2)
		{
			yield return new WaitForSeconds(25);
			Instantiate(Resources.Load("Prefabs/Slender2"), slenderManPositions[positonIndex], Quaternion.identity);
			StopCoroutine("SpawnSlenderMan");
		}
		else
		{
			StopCoroutine("SpawnSlenderMan");
			StartCoroutine("SpawnSlenderMan");
		}
	}
}
