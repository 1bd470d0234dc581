/*
 * Spawns the enemy prefab once. TimeCounter counts seconds into minutes and stops at two minutes.
 * Each second, SpawnSlenderMan checks whether a page has been collected or the counter has reached
 * two minutes. When one holds, it waits 25 more seconds and instantiates "Prefabs/Slender" at one
 * of four fixed positions chosen in Start.
 */
using UnityEngine;
using System.Collections;

public class SanaEnemySpawner : MonoBehaviour
{

    private PageCollecting pageCollecting;
    private int second;
    private int minute;
    private GameObject player;
    /// <summary>
    /// The four candidate spawn points, indexed 0 to 3.
    /// </summary>
    private Vector3[] slenderManPositions = new Vector3[] {
    new Vector3(75f, 35.15f, -76f),
    new Vector3(251.7f, 35.15f, -42.8f),
    new Vector3(251.7f, 35.15f, -302f),
    new Vector3(-68f, 35.15f, -293f)
    };

    private int positonIndex;
    // Use this for initialization
    void Start()
    {
        second = 0;
        minute = 0;
        player = GameObject.FindGameObjectWithTag("Player");
        pageCollecting = (player.transform.FindChild("FPSCamera")).GetComponent<PageCollecting>();
        StartCoroutine("TimeCounter");
        StartCoroutine("SpawnSlenderMan");
        // Random.Range with ints excludes the upper bound, giving 0..3. It is set before either
        // coroutine resumes from its first 1 s wait.
        positonIndex = Random.Range(0, 4);
    }

    // Update is called once per frame
    void Update()
    {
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

        // Stops once minute reaches 2 after 120 ticks, so the two-minute check in SpawnSlenderMan
        // stays true from then on.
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
        if (pageCollecting.pages >= 1 || minute == 2)//if theres a page collected or 2 minutes in
        {
            //time before slenderman spawns after page is collected or 2 min
            yield return new WaitForSeconds(25);
            // Runs at most once, because this branch stops the coroutine instead of restarting it.
            Object.Instantiate(Resources.Load("Prefabs/Slender"), slenderManPositions[positonIndex], Quaternion.identity);
            StopCoroutine("SpawnSlenderMan");
        }
        else
        {
            StopCoroutine("SpawnSlenderMan");
            StartCoroutine("SpawnSlenderMan");
        }
    }

}
