using UnityEngine;

/// <summary>
/// Exit trigger for the levels that use the base PageCollecting: entering it with all pages wins.
/// </summary>
public class Win : MonoBehaviour
{
    private PageCollecting pageCollecting;
    private GameOver gameOver;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            pageCollecting = player.gameObject.transform.FindChild("FPSCamera").GetComponent<PageCollecting>();
            gameOver = player.gameObject.transform.GetComponent<GameOver>();
        }
    }

    void OnTriggerEnter()
    {
        if (pageCollecting.pages == PageCollecting.PAGE_TO_WIN)
        {
            pageCollecting.IsWin = true;
            gameOver.StartTextFading();
        }
    }
}
