using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[RequireComponent(typeof(AudioSource))]
public class PageCollecting : MonoBehaviour
{

    /// <summary>
    /// The eighth page switches the HUD to "Escape!". The win fade also needs IsWin, which is
    /// public and only read here.
    /// </summary>
    public const int PAGE_TO_WIN = 8;//number of pages needed to win
    public int pages;//pages collected
    private bool pageCol = false;//bool for page collection
    private const float DISTANCE_TO_PAGE = 2.5f;//how far you must be to collect pages

    public AudioClip[] pagePickUpSounds;//sound of picking up pages (random)
    public AudioClip pickUpSound;//sound of collecting a page

    private bool isFading = false;//is the screen fading

    public float fadeSpeed = 4;
    private int drawDepth = -1000;	
	/// <summary>
	/// Update keeps lowering alpha well below zero before a win. The clamp brings it to 0 on the
	/// first fading frame, and from there it rises.
	/// </summary>
	private float alpha = 1;					
	private float fadeDir = -1;	

    private GameOver gameOver;//game over script
    private AudioSource audioSounceSanity;
    private SlenderMan slenderMan;

    private Queue<int> pickUpSoundQueue = new Queue<int>();//queue for playing pagepicksounds in order
    public bool IsWin = false;
    
    void Start()
    {
        Screen.lockCursor = true;
        // The GameOver script is looked up on the parent object.
        gameOver = transform.parent.GetComponent<GameOver>();//getting the game over script so i can call the game over screen
    }

	//update fadeout screen for winning
    void Update()
    {
        alpha += fadeDir * fadeSpeed * Time.deltaTime;
        CollectPage();//collecting pages
        PlayPagePickUpSound();//playing page collectings sound of ripping with queue
        FadeOutMusic();
    }

    void OnGUI()
    {//page collections GUI
        if (pageCol)
        {
            if (pages < PAGE_TO_WIN)
            {
                GUI.Box(new Rect(Screen.width * 0.5f - 80, 10, 160, 25), "Page " + pages + "/" + PAGE_TO_WIN + " Collected");
            }
            else
            {
                GUI.Box(new Rect(Screen.width * 0.5f - 80, 10, 160, 25), "Escape!");
            }
        }

		//when winning call team slenderman text from the Game over script
        if (pages == PAGE_TO_WIN && IsWin == true && isFading == false)
        {
            // The isFading check makes this branch run only once.
            fadeDir = 1;
            isFading = true;
            gameOver.StartTextFading();
        }


		//when winning fade to game over screen(not visible til first page gets collected)
        if (isFading)
        {
            alpha = Mathf.Clamp01(alpha);
            Debug.Log("alpha;;;;;; " + alpha);
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("fade") as Texture2D);
        }

    }

    public IEnumerator EnableGUI()
    {//temporarily display the gui on when picking up a page
        pageCol = true;
        yield return new WaitForSeconds(4);
        pageCol = false;
        StopCoroutine("EnableGUI");
    }

    private void CollectPage()
    {//colleect the pages when mouse button is pressed(on computer)
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
        {
            // The ray starts from the screen centre of Camera.main, reaches 2.5 units, and
            // recognises pages only by the object name "Paper".
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, DISTANCE_TO_PAGE))
            {
				//if the ray hits pages object
                if (hit.collider.gameObject.name == "Paper")
                {
					//collect page and call gui script to show number of pages
                    pages++;
                    // The level is static and shared, so each page makes SlenderMan 10 levels more
                    // aggressive.
                    SlenderMan.aggressionLevel += 10;
                    // Restarting keeps the counter visible for 4 s after the latest page.
                    StopCoroutine("EnableGUI");
                    StartCoroutine("EnableGUI");
					//play page grab noise
                    AudioSource.PlayClipAtPoint(pickUpSound, transform.position);
					
					//enqueue to play paper sound in order
                    if (pages == 1)
                    {
                        // The values 1 to 7 index pagePickUpSounds, so that array needs at least 8
                        // clips. The eighth page enqueues nothing.
                        pickUpSoundQueue.Enqueue(1);
                    } else if(pages == 2) {
                        pickUpSoundQueue.Enqueue(2);
                    } else if(pages == 3) {
                        pickUpSoundQueue.Enqueue(3);
                    } else if(pages == 4) {
                        pickUpSoundQueue.Enqueue(4);
                    } else if(pages == 5) {
                        pickUpSoundQueue.Enqueue(5);
                    } else if(pages == 6) {
                        pickUpSoundQueue.Enqueue(6);
                    } else if(pages == 7) {
                        pickUpSoundQueue.Enqueue(7);
                    }
					//destroy the picked up pages
                    Destroy(hit.collider.gameObject);
                }
            }
        }


    }

    /// <summary>
    /// When the source is idle and the queue is empty, the current clip is replayed, so the last
    /// page clip keeps looping.
    /// </summary>
    private void PlayPagePickUpSound()
    {//playing paper pickup sounds
		
		//if theres no audio coming from the page audio (if the last page sound is done playing then play a new one)
        if (!audio.isPlaying)
        {
			//if theres pickups in the queue then play them (random) else have audio play default sound
            if (pickUpSoundQueue.Count > 0)
            {
                audio.Stop();
				//dequeue to play page pick in order and have it set to the pagepicksound clip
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

    private void FadeOutMusic()
    {//fade out music from the game over script when winning
        if (isFading)
        {
            // At 0.1 per second, a source at volume 1 falls silent after 10 s.
            audio.volume -= .1f * Time.deltaTime;
        }
    }

    public void StopMusic()
    {
        AudioSource music = gameObject.GetComponent<AudioSource>();
        // The volume is zeroed instead of stopping the source, because PlayPagePickUpSound
        // restarts any source that is not playing.
        music.volume = 0; 
    }
}
