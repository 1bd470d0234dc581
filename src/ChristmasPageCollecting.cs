/*
 * Handles present pickup, the pickup audio and the win fade on the player camera. Each click or E
 * press casts a 3.5-unit ray from the screen centre. Hitting an object named Paper counts a
 * present, raises ChristmasSlenderMan.aggressionLevel, shows the counter for four seconds and
 * queues that present's voice clip. One AudioSource plays queued clips in order and otherwise
 * replays its current clip. Once eight presents are held and the public IsWin flag is true, OnGUI
 * starts a full-screen fade, the music fades out and GameOver is told to fade its text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]

public class ChristmasPageCollecting : MonoBehaviour {
	public const int PAGE_TO_WIN = 8;
	private const float DISTANCE_TO_PAGE = 3.5f;
	/// <summary>
	/// Public count, read by the spawner and by the loss screen.
	/// </summary>
	public int pages = 0;
	private bool pageCol;
	public AudioClip[] pagePickUpSounds;
	public AudioClip pickUpSound = null;
	/// <summary>
	/// Holds present numbers 1 to 7. Each number indexes pagePickUpSounds, which therefore needs at
	/// least eight entries.
	/// </summary>
	private Queue<int> pickUpSoundQueue = new Queue<int>();
	private bool isFading;
	private GameOver gameOver;
	private AudioSource audioSounceSanity;
	private SlenderMan slenderMan;
	public bool IsWin;
	
	public float fadeSpeed = 4f;
	
	private int drawDepth = -1000; 
	private float alpha =  1.0f;  
	private float fadeDir = -1;
	
	void Start () {
		Screen.lockCursor = true;
		gameOver = transform.parent.GetComponent<GameOver>();
	}
	
	void Update () {
		// Advances every frame from the start; it is clamped only once OnGUI's win fade begins.
		alpha += fadeDir * fadeSpeed * Time.deltaTime;

		CollectPage();
		PlayPagePickUpSound();
		FadeOutMusic();
	}

	private void OnGUI() {
		if(pageCol){
			if(pages < PAGE_TO_WIN){
				GUI.Box (new Rect( Screen.width * .5f - 80, 10, 160, 25 ), "Present " + pages.ToString() + "/" + PAGE_TO_WIN.ToString() + " Collected");
			} else {
				GUI.Box (new Rect( Screen.width * .5f - 80, 10, 160, 25 ), "Escape!");
			}
		}
		
		// isFading makes this fire once; the fade then runs for the rest of the scene.
		if(pages == PAGE_TO_WIN && IsWin && !isFading)
		{
			fadeDir = 1.0f;  
			isFading = true;
			gameOver.StartTextFading();
		}

		if(isFading)
		{
			alpha = Mathf.Clamp01(alpha);
			Debug.Log("alpha;;;;;; " + alpha);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.depth = drawDepth;
			GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height), Resources.Load("fade") as Texture2D);

		}

	}

	public IEnumerator EnableGUI(){
		pageCol = true;
		yield return new WaitForSeconds(4.0f);
		pageCol = false;
		StopCoroutine("EnableGUI");
	}

	private void CollectPage(){
		if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.E))
		{
			Ray ray = Camera.main.ScreenPointToRay( new Vector3( Screen.width * .5f, Screen.height * .5f, 0 ) );
			RaycastHit hit;
			if( Physics.Raycast( ray, out hit, DISTANCE_TO_PAGE ) && hit.collider.gameObject.name == "Paper" )
			{
				pages++;
				// Each present adds 10 to the Christmas stalker's aggression.
				ChristmasSlenderMan.aggressionLevel+=10;
				// Restarting resets the four-second counter window on each pickup.
				StopCoroutine("EnableGUI");
				StartCoroutine("EnableGUI");
				AudioSource.PlayClipAtPoint(pickUpSound, gameObject.transform.position);
				// The eighth present and any later one queue no clip.
				if(pages == 1) {
					pickUpSoundQueue.Enqueue(1);
				} else if(pages == 2){
					pickUpSoundQueue.Enqueue(2);
				} else if(pages == 3){
					pickUpSoundQueue.Enqueue(3);
				} else if(pages == 4){
					pickUpSoundQueue.Enqueue(4);
				} else if(pages == 5){
					pickUpSoundQueue.Enqueue(5);
				} else if(pages == 6){
					pickUpSoundQueue.Enqueue(6);
				} else if(pages == 7){
					pickUpSoundQueue.Enqueue(7);
				} 
				Destroy( hit.collider.gameObject );
			}	
		}
	}
	
	private void PlayPagePickUpSound(){
		// Acts only while the source is idle, so a queued clip waits for the current one to
		// finish.
		if(!audio.isPlaying)
		{
			if(pickUpSoundQueue.Count > 0)
			{
				audio.Stop();
				int pageOrder = pickUpSoundQueue.Dequeue();
				audio.clip = pagePickUpSounds[pageOrder];
				audio.Play();
			}
			else
			{
				// With nothing queued, the source replays whatever clip it last held: its starting
				// clip, or the latest present's clip.
				audio.Play();
			}
		}
	}
	
	private void FadeOutMusic(){
		if(isFading)
			audio.volume -= 0.1f * Time.deltaTime;
	}

	public void StopMusic(){
		// Same AudioSource as audio. Because this sets volume to zero rather than calling Stop,
		// PlayPagePickUpSound keeps it playing silently.
		AudioSource ambient = gameObject.GetComponent<AudioSource>();
		ambient.volume = 0f;
	}

}
