/*
 * Shows a fading "You Survived" label, then returns to the first scene. StartTextFading mutes this
 * object's audio and starts a coroutine chain: after 1 s the text fades in, 3 s later it fades
 * out, and 1 s after that the cursor unlocks and scene 0 loads.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour {

    public float fadeSpeed = 2f;
    private bool isFading;
    private int drawDepth = -1000;
    private float alpha = 0f;
    private float fadeDir = -1f;


    private GUISkin customSkin;
    // Use this for initialization
    void Start () {
        customSkin = Resources.Load("CustomSkin") as GUISkin;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnGUI()
    {
        // Nothing is drawn until FadeIn sets isFading, so alpha stays 0 until then.
        if (isFading)
        {
            GUI.skin = customSkin;
            // At fadeSpeed 2, a full fade from 0 to 1 takes half a second.
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);

            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            // The low depth draws this label over GUI elements with higher depth values.
            GUI.depth = drawDepth;
            GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 - 75, 300, 150),
                "You Survived");
        }
    }

    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(1f);
        isFading = true;
        fadeDir = 1;


        StopCoroutine("FadeIn");
        StartCoroutine("FadeOut");
    }
    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(3f);
        fadeDir = -1;


        StopCoroutine("FadeOut");
        StartCoroutine("BackToMainMenu");
    }
    IEnumerator BackToMainMenu()
    {
        yield return new WaitForSeconds(1f);
        Screen.lockCursor = false;
        Application.LoadLevel(0);




        StopCoroutine("BackToMainMenu");
    }
    public void StartTextFading()
    {
        audio.volume = 0f;
        StartCoroutine("FadeIn");
    }
}
