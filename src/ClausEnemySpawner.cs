/*
 * Spawns one Slender5 prefab from Resources at one of four fixed points, picked at random. Two
 * self-restarting coroutines run side by side. TimeCounter keeps a minute and second clock that
 * halts at two minutes. SpawnSlenderMan polls once a second until the first page is collected or
 * the two-minute mark is reached, then waits 45 seconds more and spawns.
 */
using UnityEngine;
using System.Collections;

public class ClausEnemySpawner : MonoBehaviour
{
    private ClausPageCollecting pageCollecting;
    Vector3[] slenderManPositions = {new Vector3(75.0f, 36.57833f, -76.0f),
                                     new Vector3(251.7f, 36.57833f, -42.8f),
                                     new Vector3(251.7f, 36.57833f, -302.0f),
                                     new Vector3(-68.0f, 36.57833f, -293.0f)};
    private int second;
    private int minute;
    private GameObject player;
    private int positonIndex;

    void Start()
    {
        second = 00;
        minute = 00;
        player = GameObject.FindGameObjectWithTag("Player");
        pageCollecting = player.transform.FindChild("FPSCamera").GetComponent<ClausPageCollecting>();
        StartCoroutine("TimeCounter");
        StartCoroutine("SpawnSlenderMan");

        // Random.Range with int arguments excludes the upper bound, so this gives 0 to 3, one
        // index per entry in slenderManPositions.
        positonIndex = Random.Range(0, 4);
    }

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

        // Stopping here freezes minute at 2, so the spawn check stays true once that mark is
        // reached.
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
        if (pageCollecting.pages >= 1 || minute == 2)
        {
            yield return new WaitForSeconds(45);
            Instantiate(Resources.Load("Prefabs/Slender5"), slenderManPositions[positonIndex], Quaternion.identity);
            StopCoroutine("SpawnSlenderMan");
        }
        else
        {
            StopCoroutine("SpawnSlenderMan");
            StartCoroutine("SpawnSlenderMan");
        }
    }
}
