/*
 * Win trigger. When any collider enters this object's trigger while the player holds exactly
 * ChristmasPageCollecting.PAGE_TO_WIN pages, it flags the win on the player's page counter and
 * starts the GameOver text fade.
 */
using UnityEngine;

public class ChristmasWin : MonoBehaviour
{
    private ChristmasPageCollecting pageCollecting;
    private GameOver gameOver;

    // Use this for initialization
    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Both references stay null when no object is tagged Player at Start.
        if (player != null)
        {
            pageCollecting = player.gameObject.transform.FindChild("FPSCamera").GetComponent<ChristmasPageCollecting>();
            gameOver = player.gameObject.transform.GetComponent<GameOver>();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter()
    {
        Debug.Log("::::::::::::::::::::::   Enter Trigger ::::::::::::::::::: ");
        if (pageCollecting.pages == ChristmasPageCollecting.PAGE_TO_WIN)
        {
            pageCollecting.IsWin = true;
            gameOver.StartTextFading();
        }
    }
}
