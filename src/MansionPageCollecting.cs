/*
 * Lets the player pick up the level's pages, plays a layered music track that grows with the page
 * count, and starts the win fade once all twelve are held. Each frame Update advances the fade
 * alpha, checks for a pickup, keeps the music playing and lowers its volume during the fade. Once
 * IsWin has been set from outside, OnGUI draws the fade-in overlay and starts the game-over text,
 * besides drawing the counter. The required AudioSource plays both the looping layer and the
 * queued changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class MansionPageCollecting : MonoBehaviour
{
    public const int PAGE_TO_WIN = 12;
    private const float DISTANCE_TO_PAGE = 3.5f;

    public int pages;
    public AudioClip[] pagePickUpSounds;
    public AudioClip pickUpSound;
    public float fadeSpeed = 4;

    private int drawDepth = -1000;
    private float alpha = 1.0f;

    /*This represents the direction in which the alpha value will vary. Generally -1 when fading out the image and 1 when fading it in */
    private float fadeDir = -1.0f;
    private bool pageCol = false;
    /// <summary>
    /// Clip indices waiting to replace the music, read only when the current clip finishes.
    /// </summary>
    private Queue<int> pickUpSoundQueue = new Queue<int>();
    private bool isFading = false;
    private GameOver gameOver;
    public bool IsWin;
    private AudioSource audioSounceSanity;
    private SlenderMan slenderMan;
    // Use this for initialization
    void Start()
    {
        Screen.lockCursor = true;
        gameOver = this.transform.parent.GetComponent<GameOver>();
    }

    // Update is called once per frame
    void Update()
    {
        alpha += fadeDir * fadeSpeed * Time.deltaTime;

        CollectPage();
        PlayPagePickUpSound();
        FadeOutMusic();
    }



    void OnGUI()
    {

        if (pageCol == true)
        {
            if (pages < PAGE_TO_WIN)
            {
                GUI.Box(new Rect(Screen.width * .5f - 80, 10, 160, 25), "Memento " + pages.ToString() + "/" + PAGE_TO_WIN.ToString() + " Collected");
            }
            else
            {
                GUI.Box(new Rect(Screen.width * .5f - 80, 10, 160, 25), "Escape!");
            }
        }

        // isFading makes this run once, so StartTextFading is called a single time; the test needs
        // pages to equal 12 exactly.
        if (pages == PAGE_TO_WIN && this.IsWin == true && this.isFading == false)
        {
            fadeDir = 1; //fade in
            isFading = true;
            this.gameOver.StartTextFading();
        }

        if (isFading == true)
        {
            // Update has pushed alpha down since Start, so the first clamp gives 0; with fadeSpeed
            // 4 it then reaches 1 in about 0.25 seconds.
            alpha = Mathf.Clamp01(alpha);
            Debug.Log("alpha;;;;;; " + alpha);
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }

    }
    /// <summary>
    /// CollectPage stops and restarts this on each page, so the counter stays up 4 seconds after
    /// the latest pickup rather than the first.
    /// </summary>
    public IEnumerator EnableGUI()
    {
        pageCol = true;
        yield return new WaitForSeconds(4.0f);
        pageCol = false;
        StopCoroutine("EnableGUI");
    }

    void CollectPage()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
        {

            // The ray goes through the screen centre and reaches 3.5 units; only an object named
            // Paper counts, and it is destroyed so it can't be picked twice.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * .5f, Screen.height * .5f, 0));
            RaycastHit hit;
            //distance is how fer in unity space that the cast is to check
            if (Physics.Raycast(ray, out hit, DISTANCE_TO_PAGE))
            {
                if (hit.collider.gameObject.name == "Paper")
                {
                    pages = pages + 1;

                    // Each memento adds 8 to the mansion stalker's aggression. With ChangeProperties'
                    // 10-unit bands this can skip a band or land on an exact boundary.
                    MansionSlenderMan.aggressionLevel = MansionSlenderMan.aggressionLevel + 8;
                    StopCoroutine("EnableGUI");
                    StartCoroutine("EnableGUI");
                    AudioSource.PlayClipAtPoint(pickUpSound, transform.position);


                    // Pages 1 to 2 queue clip 1, 3 to 4 clip 2, 5 clip 3, 6 to 7 clip 4, 8 to 10
                    // clip 5 and 11 to 12 clip 6, so pagePickUpSounds needs at least 7 clips and
                    // index 0 is never queued.
                    if (pages == 1)
                    {
                        pickUpSoundQueue.Enqueue(1);
                    }
                    else if (pages == 2)
                    {
                        pickUpSoundQueue.Enqueue(1);
                    }
                    else if (pages == 3)
                    {
                        pickUpSoundQueue.Enqueue(2);
                    }
                    else if (pages == 4)
                    {
                        pickUpSoundQueue.Enqueue(2);
                    }
                    else if (pages == 5)
                    {
                        pickUpSoundQueue.Enqueue(3);
                    }
                    else if (pages == 6)
                    {
                        pickUpSoundQueue.Enqueue(4);
                    }
                    else if (pages == 7)
                    {
                        pickUpSoundQueue.Enqueue(4);
                    }
                    else if (pages == 8)
                    {
                        pickUpSoundQueue.Enqueue(5);
                    }
                    else if (pages == 9)
                    {
                        pickUpSoundQueue.Enqueue(5);
                    }
                    else if (pages == 10)
                    {
                        pickUpSoundQueue.Enqueue(5);
                    }
                    else if (pages == 11)
                    {
                        pickUpSoundQueue.Enqueue(6);
                    }
                    else if (pages == 12)
                    {
                        pickUpSoundQueue.Enqueue(6);
                    }

                    Destroy(hit.collider.gameObject);
                }
            }
        }
    }

    private void PlayPagePickUpSound()
    {
        // When nothing is queued the current clip is played again, so each layer loops until the
        // next page changes it.
        if (!audio.isPlaying)
        {
            if (pickUpSoundQueue.Count > 0)
            {
                audio.Stop();
                int index = pickUpSoundQueue.Dequeue();
                audio.clip = this.pagePickUpSounds[index];
                audio.Play();
            }
            else
           {
            audio.Play();
          
        }
       }
    }

private void FadeOutMusic()
    {
        if (isFading == true)
        {
			// From full volume the music is silent after about 10 seconds.
			GetComponent<AudioSource>().volume -= 0.1f * Time.deltaTime;
        }
    }
   public void StopMusic()
    {
        AudioSource audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.volume = 0;
    }
}
