/*
 * Spawns one enemy prefab once the player has at least one page or two minutes have passed. Two
 * coroutines each wait a second, do their work and then restart themselves by name. TimeCounter
 * advances the shared second and minute fields. SpawnSlenderMan reads minute and the page count
 * from the camera's CarnivalPageCollecting to decide when to spawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarnivalEnemySpawner : MonoBehaviour {

    private CarnivalPageCollecting pageCollecting;
    private int second, minute;  
    GameObject player;

    private int positonIndex;
    Vector3[] slenderManPositions = new Vector3[] { 
        new Vector3(75f ,-69.3f ,-76f),
        new Vector3(251.7f ,-69.3f ,-42.8f), 
        new Vector3(251.7f ,-69.3f ,-302f), 
        new Vector3(-68f ,-69.3f ,-293f)
    };
	// Use this for initialization
	void Start () {
        second = 0;
        minute = 0;
        player = GameObject.FindGameObjectWithTag("Player");
        pageCollecting = player.transform.FindChild("FPSCamera").GetComponent<CarnivalPageCollecting>();
        StartCoroutine("TimeCounter");
        StartCoroutine("SpawnSlenderMan");
        // The int overload of Random.Range excludes the upper bound, so this picks 0 to 3, one per
        // entry of slenderManPositions; both coroutines wait a second before reading it, so
        // setting it here is still in time.
        positonIndex =  Random.Range(0, 4);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator TimeCounter()
    {
       
        yield return new WaitForSeconds(1);
        second++;
        if (second == 60)
        {
            minute++;
            second = 0;
        }
        // Ends the count at 120 seconds: the tick after 59 makes minute 1, and the next rollover
        // makes it 2.
        if (minute == 2)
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
        // Once this holds, it waits 25 seconds more, spawns once and stops polling, so only one
        // prefab is created.
        if (pageCollecting.pages >= 1 || minute == 2)
        {
            yield return new WaitForSeconds(25);
            Instantiate(Resources.Load("Prefabs/Slender8"), slenderManPositions[positonIndex], Quaternion.identity);
            StopCoroutine("SpawnSlenderMan");
        }
        else
        {
            StopCoroutine("SpawnSlenderMan");
            StartCoroutine("SpawnSlenderMan");
        }
    }
}
