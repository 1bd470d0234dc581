/*
 * Runs the player's death and lose screen. Two public entry points share one started flag. Each
 * silences audio, plays the death sound, and disables movement, camera and ClausJumpScare, then
 * chains named coroutines: fade to black, fade back and lay the player down, flicker a full-screen
 * texture, then show the page count with a Y/N prompt. Update turns the player toward the enemy
 * during the sequence and reads the prompt keys.
 */
using UnityEngine;
using System.Collections;

public class ClausLose : MonoBehaviour
{
    public float fadeSpeed = 2.0f;
    int drawDepth = -1000;

    /// <summary>
    /// alpha is the overlay opacity and fadeDir its sign: -1 clears the overlay and 1 darkens it,
    /// at fadeSpeed per second.
    /// </summary>
    private float alpha = 1.0f;
    private float fadeDir = -1;

    private bool isFading;

    private GUISkin customSkin;

    private ClausPageCollecting pageCollection;
    private string pagesCol;

    private bool isDeathSeqStarted;
    private AudioSource deathSound;
    private GameObject slenderMan;
    private bool isScreenBlack;

    /// <summary>
    /// Flicker timing in seconds: the texture is drawn for shown and hidden for unshown, as
    /// FlickOut and FlickeIn alternate.
    /// </summary>
    private float shown = 0.03f, unshown = 0.05f;
    private bool isLookAt;

    private CharacterController characterController;
    private AudioSource audioSounceSanity;
    private AudioSource ambientSound;

    private bool isFlickerShown;

    void Start()
    {
        isDeathSeqStarted = false;
        customSkin = Resources.Load("CustomSkin") as GUISkin;
        slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");

        pageCollection = gameObject.transform.FindChild("FPSCamera").GetComponent<ClausPageCollecting>();

        deathSound = GameObject.Find("DeathSound").GetComponent<AudioSource>();
        characterController = gameObject.GetComponent<CharacterController>();
        audioSounceSanity = GameObject.Find("SanitySound").GetComponent<AudioSource>();
        ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();

    }
    void Update()
    {
        // The enemy can be spawned after Start, so the lookup repeats until it succeeds.
        if (slenderMan == null)
        {
            slenderMan = GameObject.FindGameObjectWithTag("SlenderMan");
        }

        LookAtSlenderMan();


        // alpha moves here every frame and again in the OnGUI fade branches, and it is clamped to
        // 0..1 only inside those branches.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;

        if (isFading)
        {
            // The prompt keys are read only after BackScreen has set isFading and the lose text is
            // drawn.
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

    void OnGUI()
    {
        GUI.skin = customSkin;

       if (isFlickerShown)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }

        // Once set during a death, isScreenBlack is never cleared here. Only fadeDir flips, so the
        // same overlay first darkens and then clears.
        if (isScreenBlack)
        {
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            GUI.depth = drawDepth;
            // Only alpha changes here.
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }

        if (isFading)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            GUI.depth = drawDepth;
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 75, 500, 150), "You Collected " + pagesCol + "/" + ClausPageCollecting.PAGE_TO_WIN + " Keys");
            GUI.Label(new Rect(Screen.width / 2 - 250, Screen.height / 2 - 50, 500, 150), "Continue? (Y/N)");
        }
    }


    IEnumerator BackScreen()
    {
        yield return new WaitForSeconds(2);
        fadeDir = 1;
        isFading = true;
        StopCoroutine("BackScreen");
    }

    public void PlayerLose()
    {
        pagesCol = pageCollection.pages.ToString();
        StartCoroutine("BackScreen");
    }

    public void DeathSequance()
    {
        // Both death entry points share this flag, so only the first one called takes effect.
        if (isDeathSeqStarted) { return; }

        isDeathSeqStarted = true;
        StopAllSound();

        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 5.0f);
        PlayDeathSound();
        LookAtSlenderMan();
        StartCoroutine("SwtichScreenBlack");
        // Disabling these stops input, camera look and the sanity checks, so nothing else moves
        // the player during the scripted sequence.
        gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
        gameObject.transform.FindChild("FPSCamera").GetComponent<ClausJumpScare>().enabled = false;
        gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
    }

    void PlayDeathSound()
    {
        deathSound.Play();
    }

    void LookAtSlenderMan()
    {
        // Turns the body only around the vertical axis, since x and z are zeroed. A Slerp factor
        // of deltaTime eases toward the target each frame. It stops once LayDownPlayer sets
        // isLookAt, so the camera aim set there is kept.
        if (isDeathSeqStarted && !isLookAt && slenderMan != null)
        {
            Vector3 targetAngle = Quaternion.LookRotation(slenderMan.transform.position - gameObject.transform.FindChild("FPSCamera").transform.position ).eulerAngles;
            targetAngle.x = 0;
            targetAngle.z = 0;

            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(targetAngle), 1 * Time.deltaTime);
        }
    }

    void LayDownPlayer()
    {
        isLookAt = true;
        characterController.height = 2.5f;
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1.0f);
        // Aims the camera at the enemy's x and z, at a height 5 units above the player's position.
        gameObject.transform.FindChild("FPSCamera").transform.LookAt(new Vector3(slenderMan.transform.position.x, transform.position.y + 5.0f, slenderMan.transform.position.z), Vector3.up);
    }

    public void SanityLossDeathSequance()
    {
        if (isDeathSeqStarted) { return; }
        isDeathSeqStarted = true;
        StopAllSound();

        PlayDeathSound();
        LookAtSlenderMan();
        StartCoroutine("SanityLossSwtichScreenBlack");
        gameObject.GetComponent<vp_FPSPlayer>().enabled = false;
        gameObject.transform.FindChild("FPSCamera").GetComponent<ClausJumpScare>().enabled = false;
        gameObject.transform.FindChild("FPSCamera").GetComponent<vp_FPSCamera>().enabled = false;
    }

    IEnumerator SanityLossSwtichScreenBlack()
    {
        yield return new WaitForSeconds(1);
        fadeDir = 1;
        isScreenBlack = true;
        // While the screen is dark, the sanity-loss path moves the enemy to an offset of -4 on x
        // and z from the player, keeping the enemy's own height.
        slenderMan.transform.position = new Vector3(transform.position.x - 4.0f, slenderMan.transform.position.y, transform.position.z - 4.0f);
        StopCoroutine("SanityLossSwtichScreenBlack");
        StartCoroutine("SwtichScreenToNormal");
    }

    IEnumerator SwtichScreenBlack()
    {
        yield return new WaitForSeconds(1);
        fadeDir = 1;
        isScreenBlack = true;
        StopCoroutine("SwtichScreenBlack");
        StartCoroutine("SwtichScreenToNormal");
    }
    /// <summary>
    /// Timing from an entry call: black at 1 s, clearing from 2 s, flicker until 4.5 s, and lose
    /// text from 6.5 s, after BackScreen's 2 second wait.
    /// </summary>
    IEnumerator SwtichScreenToNormal()
    {
        yield return new WaitForSeconds(1);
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

    IEnumerator FlickOut()
    {
        yield return new WaitForSeconds(shown);
        isFlickerShown = false;
        StopCoroutine("FlickOut");
        StartCoroutine("FlickeIn");
    }

    IEnumerator StopFlicker()
    {
        yield return new WaitForSeconds(2.5f);
        StopCoroutine("FlickOut");
        StopCoroutine("FlickeIn");
        // Leaves the flicker texture on as a full-screen cover under the lose text.
        isFlickerShown = true;
        PlayerLose();
    }

    void StopAllSound()
    {

        // StopMusic only sets the page music volume to zero.
        pageCollection.StopMusic();
        audioSounceSanity.mute = true;
        ambientSound.mute = true;
    }
}
