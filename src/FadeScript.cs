/*
 * Fades a full-screen texture out at scene start: alpha holds at 1 for half a second, then FadeIn
 * flips fadeDir so Update lowers alpha and OnGUI draws the texture at that alpha.
 */
using UnityEngine;
using System.Collections;

public class FadeScript : MonoBehaviour {

    public float fadeSpeed = 4f;
    private bool isFading;
    private int drawDepth = -1000;
    private float alpha = 1f;
    private float fadeDir = 1f;

	// Use this for initialization
	void Start () {
        StartCoroutine("FadeIn");
	    
	}
	
	// Update is called once per frame
	void Update () {
        // Not clamped here; OnGUI clamps it each draw. At fadeSpeed 4, alpha falls from 1 to 0 in
        // about a quarter second.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        
        
	}
    void OnGUI()
    {
        alpha = Mathf.Clamp01(alpha);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
       
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),
        Resources.Load("fade") as Texture2D);
    }
    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(0.5f);
        fadeDir = -1;




        StopCoroutine("FadeIn");
       
    }
    
}
