/*
 * Handles collecting items and the winning fade. Each frame, a click or E casts a ray from the
 * screen centre up to 4 units. A hit object named Paper is counted and destroyed, raises
 * CarnivalSlenderMan.aggressionLevel, shows the count for 4 seconds and queues a numbered track.
 * This object's AudioSource plays queued tracks in order and otherwise replays its current clip.
 * When all 8 items are collected and CarnivalWin has set IsWin, OnGUI starts a fade to an opaque
 * texture while Update lowers the music volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class CarnivalPageCollecting : MonoBehaviour 
{
	public int pages = 0;
	private bool pageCol;
	public const int PAGE_TO_WIN = 8;
	private const float DISTANCE_TO_PAGE = 4.0f; // Touch the page by this distance

	public AudioClip[] pagePickUpSounds;
	public AudioClip pickUpSound;

	/// <summary>
	/// Holds indices into pagePickUpSounds; pickups 1 to 7 enqueue their number, so index 7 must
	/// exist in the array.
	/// </summary>
	private Queue<int> pickUpSoundQueue = new Queue<int>();

	private bool isFading;
	public float fadeSpeed = 4;
	private int drawDepth = -1000;
	private float alpha = 1.0f;
	private float fadeDir = -1;
	private GameOver gameOver;
	private AudioSource audioSounceSanity;
	private SlenderMan slenderMan;
	public bool IsWin = false;

	void Start () 
	{
		Screen.lockCursor = true;
		gameOver = transform.parent.GetComponent<GameOver>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Unclamped here; OnGUI clamps it only after fading starts.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		CollectPage ();
		PlayPagePickUpSound ();

		FadeOutMusic ();
	}

	void OnGUI()
	{
		if (pageCol)
		{
			if (pages < PAGE_TO_WIN)
			{
				GUI.Box(new Rect(Screen.width * 0.5f - 80, 10, 160, 25), "Item " + pages.ToString() + "/" + PAGE_TO_WIN.ToString() + " Collected");
			}
			else
			{
				GUI.Box(new Rect(Screen.width * 0.5f - 80, 10, 160, 25), "Escape!");
			}
		}

		// Runs once, because isFading blocks re-entry after the first frame that meets the
		// condition.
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
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.depth = drawDepth;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),  Resources.Load("fade") as Texture2D);

		}
	}

	public IEnumerator EnableGUI()
	{
		pageCol = true;
		// Restarted by name on each pickup, so the counter stays visible for 4 s after the latest
		// one.
		yield return new WaitForSeconds(4); 
		pageCol = false;
		StopCoroutine("EnableGUI");
	}

	private void CollectPage()
	{
		RaycastHit hit;  
		if (Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.E)) 
		{
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
			if (Physics.Raycast(ray, out hit, DISTANCE_TO_PAGE)) 
			{ 
				// Matching is by object name, so every collectable must be called exactly "Paper".
				// Each pickup adds 10 to the carnival stalker's aggression.
				if (hit.collider.gameObject.name == "Paper")
				{  	
					pages++;
					CarnivalSlenderMan.aggressionLevel += 10;
					StopCoroutine("EnableGUI");
					StartCoroutine("EnableGUI");
					AudioSource.PlayClipAtPoint(pickUpSound, transform.position);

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
					else if (pages == 7)
					{
						pickUpSoundQueue.Enqueue(7);
					}

					Destroy(hit.collider.gameObject);
				}
			}
		}
	}
		
	private void PlayPagePickUpSound()
	{
		// audio is the legacy shortcut to this object's AudioSource.
		if (!audio.isPlaying)
		{
			if (pickUpSoundQueue.Count > 0)
			{
				audio.Stop();
				int sounIndex = pickUpSoundQueue.Dequeue();
				audio.clip = pagePickUpSounds[sounIndex];
				audio.Play();        
			}
			else
			{
				// With nothing queued, the current clip restarts, so the last track loops.
				audio.Play();
			}
	
		}		
	}

	private void FadeOutMusic()
	{
		if (isFading)
		{
			// Drops by 0.1 per second, so a track at full volume goes silent in about 10 s.
			audio.volume -= 0.1f * Time.deltaTime;
		}
	}

	public void StopMusic()
	{
		AudioSource music = gameObject.GetComponent<AudioSource>();
		music.volume = 0;
	}
}
