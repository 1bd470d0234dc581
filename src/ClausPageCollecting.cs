/*
 * Handles page pickup, the page-count banner, music that changes as pages are collected, and the
 * winning fade. A left click or E casts a ray from the screen centre. Hitting an object named
 * Paper within 4 units counts a page, raises ClausSlenderMan.aggressionLevel, shows the banner for
 * 4 seconds and queues a music clip index. Update starts queued clips as each one finishes. Once
 * pages equal PAGE_TO_WIN and IsWin is set from outside, OnGUI fades the screen to black, the
 * music fades and GameOver starts its text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class ClausPageCollecting : MonoBehaviour
{
    public const int PAGE_TO_WIN = 10;
    private const float DISTANCE_TO_PAGE = 4.0f;

    public int pages;
    private bool pageCol;
    public AudioClip[] pagePickUpSounds;
    public AudioClip pickUpSound;
    public float fadeSpeed = 4.0f;
    int drawDepth = -1000;

    private float alpha = 1.0f;
    private float fadeDir = -1;
    private bool isFading;
    private GameOver gameOver;
    private AudioSource audioSounceSanity;
    private SlenderMan slenderMan;
    /// <summary>
    /// Indices into pagePickUpSounds, played in order. The largest queued index is 6, so the array
    /// needs at least seven clips.
    /// </summary>
    private Queue<int> pickUpSoundQueue = new Queue<int>();
    public bool IsWin;
    // Use this for initialization
    void Start()
    {
        Screen.lockCursor = true;
        gameOver = transform.parent.GetComponent<GameOver>();
    }

    // Update is called once per frame
    void Update()
    {
        // alpha changes every frame, but it is clamped and drawn only inside OnGUI's isFading
        // branch.
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        CollectPage();
        PlayPagePickUpSound();
        FadeOutMusic();
    }

    void OnGUI()
    {
        if (pageCol)
        {
            if (pages < PAGE_TO_WIN)
            {
                GUI.Box(new Rect(Screen.width * 0.5f - 80, 10, 160, 25), "Key " + pages.ToString() + "/" + PAGE_TO_WIN.ToString() + " Collected");
            }
            else
            {
                GUI.Box(new Rect(Screen.width * 0.5f - 80, 10, 160, 25), "Escape!");
            }
        }

        // isFading makes this block run once: the fade flips to darkening and GameOver starts its
        // text fade.
        if (pages == PAGE_TO_WIN && IsWin && !isFading)
        {
            fadeDir = 1;
            isFading = true;
            gameOver.StartTextFading();
        }

        if (isFading)
        {
            alpha = Mathf.Clamp01(alpha);
          Debug.Log("alpha;;;;;; " + alpha);

            GUI.color = new Color(GUI.color.r, GUI.color.g,  GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }
    }

    public IEnumerator EnableGUI()
    {
        pageCol = true;
        yield return new WaitForSeconds(4);
        pageCol = false;
        StopCoroutine("EnableGUI");
    }

    void CollectPage()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
        {
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, DISTANCE_TO_PAGE))
            {
                if (hit.collider.gameObject.name == "Paper")
                {
                    pages++;
                    ClausSlenderMan.aggressionLevel += 7;
                    // Restarting the coroutine resets the 4 second banner timer on each pickup.
                    StopCoroutine("EnableGUI");
                    StartCoroutine("EnableGUI");
                    AudioSource.PlayClipAtPoint(pickUpSound, transform.position);

                    // Music stage by page count: pages 1 and 2 queue clip 1, page 3 clip 2, pages
                    // 4 and 5 clip 3, page 6 clip 4, pages 7 and 8 clip 5, and pages 9 and 10 clip
                    // 6. Pages past PAGE_TO_WIN queue nothing.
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
                        pickUpSoundQueue.Enqueue(3);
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
                        pickUpSoundQueue.Enqueue(5);
                    }
                    else if (pages == 8)
                    {
                        pickUpSoundQueue.Enqueue(5);
                    }
                    else if (pages == 9)
                    {
                        pickUpSoundQueue.Enqueue(6);
                    }
                    else if (pages == PAGE_TO_WIN)
                    {
                        pickUpSoundQueue.Enqueue(6);
                    }

                     
                    Destroy(hit.collider.gameObject);
                }
            }
        }
    }
    void PlayPagePickUpSound()
    {

        // A new clip starts only after the current one ends. With nothing queued, the current clip
        // restarts, so each stage loops until the next one is dequeued.
        if (!audio.isPlaying)
        {
            if (pickUpSoundQueue.Count > 0)
            {
                audio.Stop();
                int index = pickUpSoundQueue.Dequeue();
                audio.clip = pagePickUpSounds[index];
                audio.Play();
            }
            else
            {
                audio.Play();
            }
        }
    }

    void FadeOutMusic()
    {
        if (isFading)
        {
            // Lowers volume by 0.1 per second, so from full volume the music is silent after 10
            // seconds.
            audio.volume -= 0.1f * Time.deltaTime;
        }
    }

    public void StopMusic()
    {
        AudioSource audioSourceMusic = gameObject.GetComponent<AudioSource>();
        audioSourceMusic.volume = 0;
    }
}
