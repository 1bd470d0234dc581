/*
 * Lets the player pick up objects named Paper by clicking or pressing E while aiming at one within
 * 2.5 units. Each pickup counts toward PAGE_TO_WIN and raises the Elementary stalker's aggression
 * by 10. Pages 1 to 7 queue matching tracks, which PlayPagePickUpSound swaps in when the current
 * clip ends; otherwise the current clip repeats. Each pickup shows a counter for 4 seconds. Once
 * all pages are held and IsWin has been set from outside, OnGUI starts GameOver's text fade, fades
 * in a full-screen overlay and lowers the music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class ElementaryPageCollecting : MonoBehaviour {

	public const int PAGE_TO_WIN = 8;
	private const float DISTANCE_TO_PAGE = 2.5f;
	public int pages;
	
	private bool pageCol;
	
	public AudioClip[] pagePickUpSounds;
	public AudioClip pickUpSound;
	
	/// <summary>
	/// Holds indexes into pagePickUpSounds, in pickup order.
	/// </summary>
	private Queue<int> pickUpSoundQueue = new Queue<int>();
	
	public float fadeSpeed = 4.0f;
	private int drawDepth = -1000;
	private float alpha = 1.0f;
	private float fadeDir = -1.0f;
	
	private bool isFading;
	
	private GameOver gameOver;
	
	private AudioSource audioSounceSanity;
	
	private SlenderMan slenderMan;
	
	public bool IsWin;
	// Use this for initialization
	void Start () 
	{	
		Screen.lockCursor = true;
		gameOver = this.transform.parent.GetComponent<GameOver>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Left unclamped until OnGUI's Clamp01 runs during the fade; with fadeSpeed 4 the overlay
		// goes from 0 to 1 in a quarter second or less.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;
		CollectPage();
		PlayPagePickUpSound();
		FadeOutMusic();
	}
	
	void OnGUI()
	{
		if(pageCol)
		{
		if(pages < PAGE_TO_WIN)
		{
		GUI.Box(new Rect(Screen.width*0.5f-80, 10, 160, 25), "Bear " + pages.ToString()+"/"+PAGE_TO_WIN.ToString()+" Collected");	
		}
		else{
		GUI.Box(new Rect(Screen.width*0.5f-80, 10, 160, 25), "Escape!");
		}
		}
		
		if(pages == PAGE_TO_WIN && IsWin && !isFading)
		{
			fadeDir = 1;
				isFading = true;
				gameOver.StartTextFading();
		}
		
		if(isFading)
		{
			alpha = Mathf.Clamp01(alpha);
			Debug.Log("alpha;;;;;; " + alpha);
			GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,alpha);
			GUI.depth = drawDepth;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), Resources.Load("fade")as Texture2D);
		}
	}
	
	public IEnumerator EnableGUI()
	{
			pageCol = true;
			
			yield return new WaitForSeconds(4f);
			pageCol = false;
			
			StopCoroutine("EnableGUI");
			
	}
	
	//파일 먹고 파일 해치우는 기능
	void CollectPage()
	{
		if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
		{
			// Aims through the centre of the screen, limited to DISTANCE_TO_PAGE.
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.5f, Screen.height*0.5f,0));
			RaycastHit hit;
			
			if(Physics.Raycast(ray ,out hit, DISTANCE_TO_PAGE))
			{
				if(hit.collider.gameObject.name == "Paper")
				{
					pages++;
					// Raises the elementary stalker's aggression.
					ElementarySlenderMan.aggressionLevel+=10;
					// Restarting by name makes the 4-second counter display run from this pickup.
					StopCoroutine("EnableGUI");
					StartCoroutine("EnableGUI");
					AudioSource.PlayClipAtPoint(pickUpSound, transform.position);
					
					// Each branch enqueues the new count itself, so pagePickUpSounds needs
					// elements at indexes 1 through 7. The eighth page queues nothing.
					if(pages == 1)
					{
						pickUpSoundQueue.Enqueue(1);
					}
					else if(pages == 2)
					{
						pickUpSoundQueue.Enqueue(2);
					}
					else if(pages == 3)
					{
						pickUpSoundQueue.Enqueue(3);
					}
					else if(pages == 4)
					{
						pickUpSoundQueue.Enqueue(4);
					}
					else if(pages == 5)
					{
						pickUpSoundQueue.Enqueue(5);
					}
					else if(pages == 6)
					{
						pickUpSoundQueue.Enqueue(6);
					}
					else if(pages == 7)
					{
						pickUpSoundQueue.Enqueue(7);
					}

					Destroy(hit.collider.gameObject);
			}
		}
	}
}
	
	void PlayPagePickUpSound()
	{
		// When the source is idle, plays the next queued track if there is one, and otherwise
		// replays the current clip, so the music keeps looping.
		if(!audio.isPlaying)
		{
			if(pickUpSoundQueue.Count > 0)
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
		if(isFading)
		{
			// Lowers volume by 0.1 a second, so full volume reaches 0 in 10 seconds.
			audio.volume -= 0.1f * Time.deltaTime;
		}
	}
	
	public void StopMusic()
	{
		AudioSource musicAudio = gameObject.GetComponent<AudioSource>();
		// Only silences the source; PlayPagePickUpSound keeps restarting it at zero volume.
		musicAudio.volume = 0;
	}
}
