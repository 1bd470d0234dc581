/*
 * Lets the player pick up pages by clicking or pressing E, and counts them. Each pickup shows a
 * counter, raises the street enemy's static aggression and queues a numbered pickup clip on this
 * object's AudioSource. Win is reached only when all PAGE_TO_WIN pages are held and IsWin has been
 * set from outside. It then fades the screen to black, fades the music and asks GameOver to fade
 * its text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class StreetPageCollecting : MonoBehaviour {

	public const int PAGE_TO_WIN = 6;
	private const float DISTANCE_TO_PAGE = 2.5f;
	public int pages;
	private bool pageCol;

    //Page pickup sound
    public AudioClip[] pagePickUpSounds;
    public AudioClip pickUpSound;
    Queue<int> pickUpSoundQueue = new Queue<int>();
	public float fadeSpeed = 4f;
	private int drawDepth = -1000;
	private float alpha = 1f;
	private float fadeDir = -1;
	private bool isFading;
	private GameOver gameOver;
    private AudioSource audioSounceSanity;
    private SlenderMan slenderMan;
    public bool IsWin;
	
	// Use this for initialization
	void Start () {
        Screen.lockCursor = true;
		gameOver = transform.parent.GetComponent<GameOver>();
	}
	
	// Update is called once per frame
	void Update () {
		// Advanced every frame but only clamped and drawn in OnGUI once isFading is set; fadeDir
		// starts at -1, so alpha sits at 0 until the win.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		CollectPage ();
        PlayPagePickUpSound();
        FadeOutMusic();
	}
	void OnGUI()
	{
		if (pageCol) {
			if (pages < PAGE_TO_WIN) {
				GUI.Box (new Rect (Screen.width * 0.5f - 80, 10, 160, 25), "Page " + pages.ToString () + "/" + PAGE_TO_WIN.ToString () + " Collected");
			} else {
				GUI.Box (new Rect (Screen.width * 0.5f - 80, 10, 160, 25), "Escape!");
			}
		}
		// StreetWin sets IsWin when the player enters its trigger with all pages; the isFading
		// check makes the fade and StartTextFading start once.
		if (pages == PAGE_TO_WIN && IsWin) {
			if(!isFading)
			{
				fadeDir = 1f;
				isFading = true;
				gameOver.StartTextFading();
			}
		}
		if(isFading)
		{
            alpha = Mathf.Clamp01 (alpha);
            Debug.Log("alpha;;;;;; " + alpha);
			GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,alpha);
			GUI.depth = drawDepth; 
			
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),Resources.Load("fade") as Texture2D);
		}
	}

	public IEnumerator  EnableGUI()
	{ 
		pageCol = true;
		yield return new WaitForSeconds(4);
		pageCol = false;
		StopCoroutine("EnableGUI");
	}

	void CollectPage()
	{
		if(Input.GetMouseButtonDown(0)||Input.GetKeyDown(KeyCode.E))
		{
			
			// The ray goes from the main camera through the screen centre and reaches only
			// DISTANCE_TO_PAGE units, so a page must be close and at the crosshair.
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width* 0.5f, Screen.height* 0.5f,0));
			RaycastHit hit ;
			
			// Only an object named exactly "Paper" counts as a page.
			if(Physics.Raycast(ray,out hit,DISTANCE_TO_PAGE))
			{
				if(hit.collider.gameObject.name =="Paper")
				{
                    pages++;
                    // Raises the street stalker's aggression.
                    StreetSlenderMan.aggressionLevel += 13;
					StopCoroutine("EnableGUI");
					// Restarting EnableGUI on each pickup keeps the counter up for a full 4
					// seconds after the latest page.
					StartCoroutine("EnableGUI");

					AudioSource.PlayClipAtPoint(pickUpSound,transform.position);

                    // The queued value equals the new page count, so pagePickUpSounds needs clips
                    // at indices 1 to 6.
                    if (pages == 1)
                    {
                        pickUpSoundQueue.Enqueue(1);
                    }
                    else if (pages == 2)
                    {
                        pickUpSoundQueue.Enqueue(2);
                    }
                    else if (pages == 3)
                    {
                        pickUpSoundQueue.Enqueue(3);
                    }
                    else if (pages == 4)
                    {
                        pickUpSoundQueue.Enqueue(4);
                    }
                    else if (pages == 5)
                    {
                        pickUpSoundQueue.Enqueue(5);
                    }
                    else if (pages == 6)
                    {
                        pickUpSoundQueue.Enqueue(6);
                    }
          			//remove the page 
					Destroy (hit.collider.gameObject);
				}
			}
		}
	}

    void PlayPagePickUpSound()
    {
        // Runs each frame: when the source is idle, the next queued clip replaces the current one;
        // with an empty queue the current clip plays again, so music keeps looping.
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
            // Drops volume by 0.1 per second, so a full-volume source falls silent about 10
            // seconds after the win fade starts.
            audio.volume -= 0.1f*Time.deltaTime;
        }
    }
    public void StopMusic()
    {
        AudioSource music =  gameObject.GetComponent<AudioSource>();
        music.volume = 0;
    }
}
