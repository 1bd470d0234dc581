/*
 * Spawns one enemy in the street scene. TimeCounter counts seconds up to two minutes, and
 * SpawnSlenderMan checks every second whether the player has a page or two minutes have passed. It
 * then waits 25 s and instantiates the Slender6 prefab at one of four fixed positions.
 */
using UnityEngine;
using System.Collections;

public class StreetEnemySpawner : MonoBehaviour {
    
    StreetPageCollecting pageCollecting;
    private int second;
    private int minute;
    private GameObject player;
    private int positonIndex;
    private Vector3[] slenderManPositions = new Vector3[4]
    {
        new Vector3( 75,  35.17498f, -76),
        new Vector3( 251.7f,  35.17498f, -42.8f),
        new Vector3( 251.7f,  35.17498f, -302),
        new Vector3( -68,  35.17498f, -293)
    };
    // Use this for initialization
	void Start () {
        second = 0;
        minute = 0;

        player = GameObject.FindGameObjectWithTag("Player");
        // Requires a Player-tagged object with an FPSCamera child that carries
        // StreetPageCollecting.
        pageCollecting = player.transform.FindChild("FPSCamera").GetComponent<StreetPageCollecting>();
        StartCoroutine("TimeCounter");
        StartCoroutine("SpawnSlenderMan");
        // The integer Range excludes 4, giving an index from 0 to 3; both coroutines wait a second
        // first, so it is set before use.
        positonIndex = Random.Range(0, 4);
	}
	
	// Update is called once per frame
	void Update () {

	}
    IEnumerator TimeCounter()
    {
        yield return new WaitForSeconds(1);
        second++;
        if(second ==60)
        {
            minute++;
            second=0;
        }
        // The counter stops at 2:00 and minute stays 2, which keeps the spawn condition true from
        // then on.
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
        
        if (pageCollecting.pages >= 1 || minute == 2)
        {
            yield return new WaitForSeconds(25);
            Instantiate(Resources.Load("Prefabs/Slender6"), slenderManPositions[positonIndex],Quaternion.identity);
            StopCoroutine("SpawnSlenderMan");
        }
        else
        {
            StopCoroutine("SpawnSlenderMan");
            StartCoroutine("SpawnSlenderMan");
        }
    }
}
