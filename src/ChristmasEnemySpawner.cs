/*
 * Spawns one pursuer from a prefab at one of four fixed map points, picked at random when the
 * scene starts. Two coroutines run side by side. TimeCounter keeps a seconds-and-minutes clock
 * that halts at two minutes. SpawnSlenderMan checks once a second until the player holds a present
 * or that clock reaches two minutes, then waits 25 more seconds and creates the prefab, once.
 */
using UnityEngine;
using System.Collections;

public class ChristmasEnemySpawner : MonoBehaviour {
	private ChristmasPageCollecting pageCollecting;
	private int second;
	private int minute;
	private GameObject player;
	private int positonIndex;
	private Vector3[] slenderManPositions = {new Vector3(75.0f, 35.65884f, -76.0f), 
											 new Vector3(251.7f, 35.65884f, -42.8f),	
											 new Vector3(251.7f, 35.65884f, -302.0f),
											 new Vector3(-68,35.65884f, -293.0f)};
	void Start () {

		second = 0;
		minute = 0;
		player = GameObject.FindGameObjectWithTag("Player");
		pageCollecting = player.transform.FindChild("FPSCamera").GetComponent<ChristmasPageCollecting>();
		StartCoroutine("TimeCounter");
		StartCoroutine("SpawnSlenderMan");
		// Integer Random.Range excludes its upper bound, so this gives 0 to 3, one per entry in
		// slenderManPositions. It is set after the coroutines start, but SpawnSlenderMan reads it
		// only after at least one second.
		positonIndex = Random.Range(0,4);
	}
	
	// Update is called once per frame
	void Update () {

	
	}

    IEnumerator TimeCounter()
    {
        yield return new WaitForSeconds(1f);
        second++;
        if (second == 60)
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
            // Restarting by name makes this a once-a-second loop; the branch above ends it at
            // 2:00.
            StopCoroutine("TimeCounter");
            StartCoroutine("TimeCounter");
        }
    }

    IEnumerator SpawnSlenderMan()
    {
		yield return new WaitForSeconds(1f);
		if(pageCollecting.pages >= 1 || minute == 2)
		{
			yield return new WaitForSeconds(25f);
			Instantiate(Resources.Load("Prefabs/Slender9"), slenderManPositions[positonIndex], Quaternion.identity);
			StopCoroutine("SpawnSlenderMan");
		}
		else
		{
			StopCoroutine("SpawnSlenderMan");
			StartCoroutine("SpawnSlenderMan");
		}

			
	}
}
