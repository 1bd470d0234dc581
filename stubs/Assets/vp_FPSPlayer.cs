// Stand-in for the Ultimate FPS asset's vp_FPSPlayer, as this game uses it: the player's keys.
// W/A/S/D drive vp_FPSController; running is LeftShift with a move key, faster, until
// StopRunning ends it and sets IsRunningStaminOver. Written from what the game's scripts call.
using UnityEngine;

public class vp_FPSPlayer : MonoBehaviour
{
	public AudioClip[] footSetpSound;
	public bool IsWalking;
	public bool IsRuning;
	public bool IsRunningStaminOver;
	public float RunAccelerationFactor = 2.0f;

	private vp_FPSController m_Controller;
	private float m_WalkAcceleration;

	void Start()
	{
		m_Controller = GetComponent<vp_FPSController>();
		m_WalkAcceleration = m_Controller.MotorAcceleration;
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.W)) m_Controller.MoveForward();
		if (Input.GetKey(KeyCode.A)) m_Controller.MoveLeft();
		if (Input.GetKey(KeyCode.S)) m_Controller.MoveBack();
		if (Input.GetKey(KeyCode.D)) m_Controller.MoveRight();

		IsWalking = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D);
		IsRuning = IsWalking && Input.GetKey(KeyCode.LeftShift) && !IsRunningStaminOver;
		m_Controller.MotorAcceleration = IsRuning ? m_WalkAcceleration * RunAccelerationFactor : m_WalkAcceleration;
	}

	public void StopRunning()
	{
		IsRuning = false;
		IsRunningStaminOver = true;
	}
}
