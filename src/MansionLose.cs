/*
 * Runs the player's death and the retry screen. Either DeathSequance or SanityLossDeathSequance
 * starts it, and isDeathSeqStarted lets only the first call through. Both silence the level's
 * sounds, play the death sound and disable player and camera control, then chain coroutines by
 * name. After 1 second the screen fades to black; after another it fades back while the player is
 * laid down and a flicker overlay runs for 2.5 seconds. PlayerLose then waits 2 seconds and shows
 * the page count with a Y/N prompt.
 */
using UnityEngine;
using System.Collections;

public class MansionLose : MonoBehaviour 
{
    public float fadeSpeed = 2;

    private int drawDepth = -1000;
    private float alpha = 1.0f;

    /*This represents the direction in which the alpha value will vary. Generally -1 when fading out the image and 1 when fading it in */
    private float fadeDir = -1.0f;
    string pagesCol;
    private bool isFading = false;
    private GUISkin customSkin;
    MansionPageCollecting pageCollection;

    private float shown = 0.03f;
    private float unshown = 0.05f;
    private bool isDeathSeqStarted;
    private AudioSource deathSound;
    private GameObject slenderMan;
    private bool isScreenBlack = false;
    // Use this for initialization
    void Start()
    {
        isDeathSeqStarted = false;
        customSkin = Resources.Load("CustomSkin") as GUISkin;

        // The stalker may not exist yet at Start, so Update keeps looking for it by tag.
        slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");

        pageCollection = this.gameObject.transform.FindChild("FPSCamera").GetComponent<MansionPageCollecting>();

        deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();

        characterController = this.gameObject.GetComponent<CharacterController>(); 
        audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
		ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    CharacterController characterController;
    AudioSource audioSounceSanity;
    private AudioSource ambientSound;
    void Update()
    {
        if (slenderMan == null)
        {
            slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
        }

        LookAtSlenderMan();

        // alpha is not clamped here and drifts while nothing is drawn; OnGUI clamps it on first
        // use, so a value like -100 snaps to 0 before a fade-in starts.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;

        // Y and N are read only once the retry prompt is up: Y reloads the current level, N
        // unlocks the cursor and loads level 0.
        if (this.isFading == true)
        {
            if (Input.GetKeyUp(KeyCode.N))
            {
                Screen.lockCursor = false;
                Application.LoadLevel(0);
            }
            if (Input.GetKeyUp(KeyCode.Y))
            {
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }
    private bool isFlickerShown = false;
    void OnGUI()
    {
       
        GUI.skin = this.customSkin;
        if (isFlickerShown == true)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }
        if (isScreenBlack == true)
        {
            // alpha is advanced here as well as in Update, and OnGUI can run several times per
            // frame, so the fade runs faster than fadeSpeed alone gives.
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);

            GUI.depth = drawDepth;
            // The colour is kept and only alpha changes.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }
        if (this.isFading == true)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);

            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);

            GUI.depth = drawDepth;
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 75, 500, 150), "You Collected " + pagesCol + "/" + MansionPageCollecting.PAGE_TO_WIN + " Mementos");
            GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 50, 500, 150), "Continue? (Y/N)");
        }

    }

    IEnumerator BackScreen()
    {
        yield return new WaitForSeconds(2.0f);

        fadeDir = 1; //fade in
        isFading = true;

        StopCoroutine("BackScreen");
    }

    public void PlayerLose()
    {
        // The count is captured now, so the prompt shows the pages held at death.
        this.pagesCol = this.pageCollection.pages.ToString();
        StartCoroutine("BackScreen");
    }

    public void DeathSequance()
    {
        if (this.isDeathSeqStarted)
        {
            return;
        }

        isDeathSeqStarted = true;

        StopAllSound();
        
        // Moves the player 5 units along +z before the camera turns to the stalker.
        this.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5);
        PlayDeathSound();
        LookAtSlenderMan();
        StartCoroutine("SwtichScreenBlack");

        
        gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
        this.gameObject.transform.FindChild("FPSCamera").GetComponent<MansionJumpScare>().enabled = false;
        this.gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
    }

    private void PlayDeathSound()
    {
        this.deathSound.Play();
    }

    bool isLookAt = false;
    /// <summary>
    /// Turns only around the vertical axis, easing part of the way each frame, and stops once
    /// LayDownPlayer sets isLookAt.
    /// </summary>
    private void LookAtSlenderMan()
    {
        if (this.isDeathSeqStarted == true && isLookAt == false && slenderMan != null)
        {
            Vector3 lookAtVec3 = Quaternion.LookRotation(slenderMan.transform.position - gameObject.transform.FindChild("FPSCamera").transform.position).eulerAngles;
            lookAtVec3.x = 0.0f;
            lookAtVec3.z = 0.0f;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(lookAtVec3), 1 * Time.deltaTime);

        }
    }

    void LayDownPlayer()
    {
        isLookAt = true;
        this.characterController.height = 2.5f;
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
        // Tilts the camera toward a point 5 units above the player at the stalker's x and z.
        gameObject.transform.FindChild("FPSCamera").transform.LookAt(new Vector3(slenderMan.transform.position.x,
                               transform.position.y + 5, slenderMan.transform.position.z), Vector3.up);

    }


    public void SanityLossDeathSequance()
    {
        if (this.isDeathSeqStarted)
        {
            return;
        }

        isDeathSeqStarted = true;
        StopAllSound();

        PlayDeathSound();
        LookAtSlenderMan();
        StartCoroutine("SanityLossSwtichScreenBlack");


        gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
        this.gameObject.transform.FindChild("FPSCamera").GetComponent<MansionJumpScare>().enabled = false;
        this.gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
    }


    IEnumerator SanityLossSwtichScreenBlack()
    {
        yield return new WaitForSeconds(1.0f);
        fadeDir = 1;
        isScreenBlack = true;
        // Only the sanity path moves the stalker, to 4 units back on x and z from the player,
        // while the screen is black.
        slenderMan.transform.position = new Vector3(transform.position.x - 4.0f, slenderMan.transform.position.y, transform.position.z - 4.0f);
        StopCoroutine("SanityLossSwtichScreenBlack");
        StartCoroutine("SwtichScreenToNormal");
    }
    IEnumerator SwtichScreenBlack()
    {
        yield return new WaitForSeconds(1.0f);
        fadeDir = 1;
        isScreenBlack = true;

        StopCoroutine("SwtichScreenBlack");
        StartCoroutine("SwtichScreenToNormal");
    }

    IEnumerator SwtichScreenToNormal()
    {
        yield return new WaitForSeconds(1.0f);
        // isScreenBlack stays true with fadeDir -1 so the black overlay fades out rather than
        // vanishing.
        fadeDir = -1;
        isScreenBlack = true;
        LayDownPlayer();
        StopCoroutine("SwtichScreenToNormal");
        StartCoroutine("FlickOut");
        StartCoroutine("StopFlicker");
    }

    IEnumerator FlickeIn()
    {
        yield return new WaitForSeconds(unshown);
        isFlickerShown = true;
        StopCoroutine("FlickeIn");
        StartCoroutine("FlickOut");
    }

    /// <summary>
    /// FlickOut and FlickeIn restart each other: the overlay shows for 0.03 seconds and hides for
    /// 0.05, an 0.08-second cycle, about 31 times in 2.5 seconds.
    /// </summary>
    IEnumerator FlickOut()
    {
        yield return new WaitForSeconds(shown);

        isFlickerShown = false;
        StopCoroutine("FlickOut");
        StartCoroutine("FlickeIn");
    }

    /// <summary>
    /// Stopping both names ends the loop whichever one is waiting, and leaves the overlay on for
    /// the retry screen.
    /// </summary>
    IEnumerator StopFlicker()
    {
        yield return new WaitForSeconds(2.5f);

        StopCoroutine("FlickOut");
        StopCoroutine("FlickeIn");
        isFlickerShown = true;
        PlayerLose();
    }

    void StopAllSound()
    {
        this.pageCollection.StopMusic();
        this.audioSounceSanity.mute = true;
		this.ambientSound.mute = true;
    }
}
