/*
 * Spawns the mansion stalker prefab once, 25 seconds after the first page is picked up or once two
 * minutes of play have passed. Two self-restarting one-second coroutines run side by side, one
 * keeping the clock and one polling pages and clock.
 */
using UnityEngine;
using System.Collections;

public class MansionEnemySpawner : MonoBehaviour
{
    private MansionPageCollecting pageCollecting;
    private int second;
    private int minute;
    private GameObject player;
    private int positonIndex;
    private Vector3[] slenderManPositions = new Vector3[4] {new Vector3(75.0f, 35.06887f, -76.0f),
                                                            new Vector3(251.7f, 35.06887f, -42.8f),
                                                            new Vector3(251.7f, 35.06887f, -302.0f),
                                                            new Vector3(-68.0f, 35.06887f, -293.0f) };
    
    // Use this for initialization
    void Start()
    {
        second = 0;
        minute = 0;
        player = GameObject.FindGameObjectWithTag("Player");
        pageCollecting = player.transform.FindChild("FPSCamera").GetComponent<MansionPageCollecting>();
        StartCoroutine("TimeCounter");
        StartCoroutine("SpawnSlenderMan");
        // The int overload of Range excludes 4, so the index is 0 to 3, matching the four
        // positions; it is set before either coroutine's first wait ends.
        positonIndex = UnityEngine.Random.Range(0, 4);
	}

    // Update is called once per frame
    void Update()
    {
        
    }
    
    IEnumerator TimeCounter()
    {
        yield return new WaitForSeconds(1.0f);
        second++;
        if (second == 60)
        {
            minute++;
            second = 0;
        }
        // Stopping here freezes minute at 2, which the == 2 test in SpawnSlenderMan needs to keep
        // matching.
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
        yield return new WaitForSeconds(1.0f);
        // Example: a first page picked up at 40 seconds is seen on the next poll, so the prefab
        // appears about 26 seconds later.
        if (pageCollecting.pages >= 1 || minute == 2)
        {
            yield return new WaitForSeconds(25.0f);
            Instantiate(Resources.Load("Prefabs/Slender4"), slenderManPositions[positonIndex], Quaternion.identity);
            StopCoroutine("SpawnSlenderMan");

        }
        else
        {
            StopCoroutine("SpawnSlenderMan");
            StartCoroutine("SpawnSlenderMan");
        }
    }
}
