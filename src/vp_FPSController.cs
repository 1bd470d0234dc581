using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// CharacterController is required because Awake fetches it and every move goes through it.
/// </summary>
[RequireComponent(typeof(CharacterController))]

public class vp_FPSController : vp_Component
{

	private vp_FPSPlayer m_FPSPlayer = null;
	// reference to the player controller

	protected CharacterController m_Controller = null;
	// reference to the unity motor

	/////// input flags ///////
	protected bool m_MoveForward = false;
	protected bool m_MoveLeft = false;
	protected bool m_MoveRight = false;
	protected bool m_MoveBack = false;
	/////////////////////////

	public float PhysicsWallBounce = 0.0f;
	// how much momentum is reflected from surfaces
	protected float m_FallSpeed = 0.0f;
	// current falling speed
	protected float m_LastFallSpeed = 0.0f;
	// falling speed recorded last frame
	protected float m_HighestFallSpeed = 0.0f;
	// this is the apex of the falling arc
	protected float m_FallImpact = 0.0f;
	// speed at which we hit the ground - fall damage or other by-effects determine themselves by this value        

	public float FallImpact
	{
		get { return m_FallImpact; }
	}

	// ==============================================
	// TEST: TO THRESHOLD
	/////////////////////
	public float MotorAcceleration = 0.5f;
	public float MotorDamping = 0.1f;
	public float MotorJumpForce = 0.25f;
	public float MotorAirSpeed = 0.7f;
	public float MotorSlopeSpeedUp = 1.0f;
	public float MotorSlopeSpeedDown = 1.0f;
	protected float m_MoveFactor = 1.0f;
	protected Vector3 m_MotorThrottle = Vector3.zero;
	// current motor force being applied

	public float PhysicsForceDamping = 0.05f;
	public float PhysicsPushForce = 5.0f;
	// force applied when colliding with rigidbodies
	public float PhysicsGravityModifier = 0.2f;
	// multiplier for gravity
	protected Vector3 m_ExternalForce = Vector3.zero;
	// current amount of directional force acting on controller
	// ==============================================

	protected bool m_WasGroundedLastFrame = true;
	// used to determine if we have just hit ground


	public Vector3 Velocity
	{
		get { return m_Controller.velocity; }
	}

	public CharacterController CharacterController
	{
		get { return m_Controller; }
	}

	// ------------------------------------------------------------------
	// initialize
	// ------------------------------------------------------------------
	protected override void Awake()
	{

		base.Awake();

		// get references
		m_Controller = gameObject.GetComponent<CharacterController>();

		// A vp_FPSPlayer must be on the same object, since Update reads IsRuning and footsteps
		// read footSetpSound.
		m_FPSPlayer = gameObject.GetComponent<vp_FPSPlayer>();

		// backup initial size
		m_NormalHeight = CharacterController.height;
		// Centre at half height keeps the capsule bottom at the transform origin. Compact halves
		// both, so the feet stay put: height 2 gives centre 1, and compact gives height 1, centre
		// 0.5.
		m_NormalCenter = new Vector3(0.0f, m_NormalHeight * 0.5f, 0.0f);
		m_CompactHeight = m_NormalHeight * 0.5f;
		m_CompactCenter = m_NormalCenter * 0.5f;

	}

	// ------------------------------------------------------------------
	// start footstep sounds
	// ------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();
		// This loop runs for the component's whole life; it never ends on its own.
		StartCoroutine(PlayPlayerFootStepSound ());
	}

	// ------------------------------------------------------------------
	// update
	// ------------------------------------------------------------------
	protected override void Update()
	{

		base.Update();

		if (m_FPSPlayer.IsRuning) {
			// Step interval in seconds: 0.5 while running, 0.8 otherwise, re-chosen every frame.
			stepLenght = 0.5f;
		} else {
			stepLenght = 0.8f;
		}
		// add motor force based on moving direction
		UpdateMoves();

		// we will use this to store changes of position caused by
		// user input and physical forces, and after that - move controller
		Vector3 AllMoves = Vector3.zero;

		// -------------- APPLY MOTOR FORCE -------------------
		// apply damping so we decelerate when player stops moving in one
		// direction (dampen 'MotorThrottle' value by 'MotorDamping' percent each frame)
		float d = 1.0f + (MotorDamping * Delta);
		m_MotorThrottle.x /= d;
		// Only upward throttle (a jump) decays here. Downward throttle is left as is, because
		// falling is driven by m_FallSpeed.
		m_MotorThrottle.y = (m_MotorThrottle.y > 0.0f) ? (m_MotorThrottle.y / d) : m_MotorThrottle.y;
		m_MotorThrottle.z /= d;

		// if motor force becomes very small but is not quite zero, then 
		// truncate it to zero, so we don't get annoying values with many numbers
		// after fraction point
		m_MotorThrottle.x = (Mathf.Abs(m_MotorThrottle.x) < 0.0001f) ? 0.0f : m_MotorThrottle.x;
		m_MotorThrottle.y = (Mathf.Abs(m_MotorThrottle.y) < 0.0001f) ? 0.0f : m_MotorThrottle.y;
		m_MotorThrottle.z = (Mathf.Abs(m_MotorThrottle.z) < 0.0001f) ? 0.0f : m_MotorThrottle.z;

		// ------------- APPLY TO-ADDITIVE FORCES -------------
		// apply dampering for applied external forces (knockbacks, forcefields)
		// so we decelerate when player is affected by an external force source
		float h = 1.0f + (PhysicsForceDamping * Delta);
		// With PhysicsForceDamping 0.05 and Delta 1, the force is divided by 1.05, so it keeps
		// about 95% per frame.
		m_ExternalForce /= h;

		// apply gravity
		if (m_Controller.isGrounded && (m_FallSpeed <= 0.0f))
			m_FallSpeed = Physics.gravity.y * (PhysicsGravityModifier * 0.002f);
		else
			m_FallSpeed += Physics.gravity.y * (PhysicsGravityModifier * 0.002f) * Delta;

		// remember fall impact velocity
		m_FallImpact = 0.0f;
		// Tracks the most negative fall speed of the airborne stretch. FallImpact is non-zero only
		// on the landing frame, as a positive speed.
		if (m_FallSpeed < m_LastFallSpeed)
			m_HighestFallSpeed = m_FallSpeed;
		// Landing is grounded now but not last frame, so this must run before
		// m_WasGroundedLastFrame is overwritten.
		if (m_Controller.isGrounded && !m_WasGroundedLastFrame)
		{
			m_FallImpact = -m_HighestFallSpeed;
			m_HighestFallSpeed = 0;
		}
		// remember grounded state
		m_WasGroundedLastFrame = m_Controller.isGrounded;
		// reset initial falling speed
		m_LastFallSpeed = m_FallSpeed;

		// add external force to global motion vector
		AllMoves += m_ExternalForce * Delta;

		// add motor force to global motion vector
		AllMoves += m_MotorThrottle * Delta;

		// feed falling force into all moves
		AllMoves.y += m_FallSpeed * Delta;

		// -------------- STICK TO GROUND ---------------
		// if on ground, push down to follow slopes and steps
		float AllMoves_y = 0.0f;
		// Skipped while a jump is still rising, or the downward push would cancel it.
		if (m_Controller.isGrounded && m_MotorThrottle.y <= 0.001f)
		{
			// Pushes down by at least stepOffset, or by the horizontal distance if larger, so 45°
			// slopes are followed. With stepOffset 0.3 and a 0.1 step, the push is 0.3.
			AllMoves_y = Mathf.Max(m_Controller.stepOffset,
					new Vector3(AllMoves.x, 0, AllMoves.z).magnitude);
			AllMoves -= AllMoves_y * Vector3.up;
		}

		// store position
		Vector3 StartPosition = Vector3.Scale(
				transform.localPosition + AllMoves, new Vector3(1, 0, 1));
		// Start values are where the move would end unobstructed. The difference from the real end
		// is the blocked part.
		float StartPosition_y = transform.localPosition.y + AllMoves.y;
		// NaN components are zeroed so Move never receives them.
		AllMoves.x = (System.Double.IsNaN(AllMoves.x) ? 0.0f : AllMoves.x);
		AllMoves.y = (System.Double.IsNaN(AllMoves.y) ? 0.0f : AllMoves.y);
		AllMoves.z = (System.Double.IsNaN(AllMoves.z) ? 0.0f : AllMoves.z);

		// ------------------- MOVE NOW -----------------------
		// execute move in DeltaTime
		m_Controller.Move(AllMoves);

		// be sure we are aligned on ground if we were grounded last frame
		if (AllMoves_y != 0 && !m_Controller.isGrounded && m_WasGroundedLastFrame)
			m_Controller.Move(AllMoves_y * Vector3.up);

		// read new position
		Vector3 EndPosition = Vector3.Scale(transform.localPosition, new Vector3(1, 0, 1));
		float EndPosition_y = transform.localPosition.y;

		// absorb horisontal motion
		if (StartPosition != EndPosition)
			AbsorbHorisontalForce(EndPosition - StartPosition);

		// absorb vertical motion
		if (StartPosition_y > EndPosition_y)
		{
			// Blocked upward motion is only absorbed while some upward force exists to take it.
			if (m_ExternalForce.y > 0.0f || m_MotorThrottle.y > 0.0f)
				AbsorbUpForce(EndPosition_y - StartPosition_y);
		}

		// handle compact state
		if (m_Compact)
		{
			// Height and centre are written only when they differ from the target.
			if (CharacterController.height != m_CompactHeight)
			{
				CharacterController.height = m_CompactHeight;
				CharacterController.center = m_CompactCenter;
			}
		}
		else
		{
			if (CharacterController.height != m_NormalHeight)
			{
				CharacterController.height = m_NormalHeight;
				CharacterController.center = m_NormalCenter;
			}
		}

	}

	// ------------------------------------------------------------------
	// process inputs
	// ------------------------------------------------------------------
	protected void UpdateMoves()
	{

		// normalize move factor
		if ((m_MoveForward && m_MoveLeft) ||
			 (m_MoveForward && m_MoveRight) ||
			 (m_MoveBack && m_MoveLeft) ||
			 (m_MoveBack && m_MoveRight))
		{
			// 1/√2 keeps diagonal input at the same speed as a single direction.
			m_MoveFactor = 0.70710677f;
		} else
		{
			m_MoveFactor = 1.0f;
		}
		if (m_Controller.isGrounded)
			m_MoveFactor *= GetSlopeMultiplier();
		else
			m_MoveFactor *= MotorAirSpeed;

		// Scaling by Delta makes acceleration per frame proportional to frame time.
		m_MoveFactor *= Delta;

		// apply forward move 
		if (m_MoveForward)
		{
			m_MotorThrottle += transform.TransformDirection(
					  Vector3.forward * (MotorAcceleration * 0.1f) * m_MoveFactor);
		}

		// apply back move 
		if (m_MoveBack)
		{
			m_MotorThrottle += transform.TransformDirection(Vector3.back * (MotorAcceleration * 0.1f) * m_MoveFactor);
		}

		// apply left move 
		if (m_MoveLeft)
		{
			m_MotorThrottle += transform.TransformDirection(Vector3.left * (MotorAcceleration * 0.1f) * m_MoveFactor);
		}

		// apply right move 
		if (m_MoveRight)
		{
			m_MotorThrottle += transform.TransformDirection(Vector3.right * (MotorAcceleration * 0.1f) * m_MoveFactor);
		}

		// reset input buffer
		m_MoveForward = false;
		// Input flags last one frame, so Move* must be called every frame to keep moving.
		m_MoveLeft = false;
		m_MoveRight = false;
		m_MoveBack = false;

	}

	// ------------------------------------------------------------------
	// speed multiplier for moving up or down slopes
	// ------------------------------------------------------------------
	protected float GetSlopeMultiplier()
	{

		// normalized.y is in -1..1, so the multiplier is about 0.29..1.71. Climbing at 45° (y ≈
		// 0.707) gives 0.5; descending gives more than 1.
		float multiplier = 1.0f - (m_Controller.velocity.normalized.y / 1.4142135f);
		// Within 1% of flat counts as flat, with no 1.2 boost.
		if (Mathf.Abs(1.0f - multiplier) < 0.01f)
			multiplier = 1.0f;
		else
			if (multiplier > 1.0f)
			{
				if (MotorSlopeSpeedDown == 1.0f)
				{
					// With the default setting the downhill value is inverted, so 1.5 becomes
					// about 0.67, then 0.8 after the boost.
					multiplier = 1.0f / multiplier;
					multiplier *= 1.2f;
				} else multiplier *= MotorSlopeSpeedDown;
			}
			else
			{
				if (MotorSlopeSpeedUp == 1.0f) multiplier *= 1.2f;
				else multiplier *= MotorSlopeSpeedUp;
			}
		return multiplier;

	}

	public void AddForce(Vector3 force)
	{
		m_ExternalForce += force;
	}

	public void AddForce(float x, float y, float z)
	{

		AddForce(new Vector3(x, y, z));

	}

	// ------------------------------------------------------------------
	// Desc	:	jump if grounded
	// ------------------------------------------------------------------
	public bool Jump()
	{

		// Only when grounded. Otherwise throttle is untouched and false is returned.
		if (!m_Controller.isGrounded)
			return false;

		// when grounded, additively apply jump force to motor controller
		m_MotorThrottle += new Vector3(0, MotorJumpForce, 0);
		
		return true;

	}

	// ------------------------------------------------------------------
	// Desc	:	push rigidbodies we collide with
	// ------------------------------------------------------------------
	protected void OnControllerColliderHit(ControllerColliderHit hit)
	{

		Rigidbody body = hit.collider.attachedRigidbody;

		// no rigidbody
		if (body == null || body.isKinematic)
			return;

		// don't push objects we are stepping on
		if (hit.moveDirection.y < -0.3f)
			return;

		// Lighter bodies are pushed faster: force 5 on mass 2 gives 2.5.
		float pushPower = PhysicsPushForce / body.mass;

		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
		// Velocity is replaced, not added, and has no vertical part.
		body.velocity = pushDir * pushPower;

	}

	// ------------------------------------------------------------------
	// Desc	:	absorb horisontal collision impact into forces
	// ------------------------------------------------------------------
	protected void AbsorbHorisontalForce(Vector3 impact)
	{

		// add bounciness to impact
		impact *= (1.0f + PhysicsWallBounce);

		// read values of external/motor horisontal forces
		float d1 = Vector3.Scale(m_ExternalForce, new Vector3(1, 0, 1)).sqrMagnitude;
		float d2 = Vector3.Scale(m_MotorThrottle, new Vector3(1, 0, 1)).sqrMagnitude;

		// add them up
		float totalMagnitude = d1 + d2;
		// with no horizontal force there is nothing to absorb the impact (and 0 / 0 is NaN)
		if (totalMagnitude == 0.0f)
			return;

		// calculate the prominence of each to get a relative distribution of power
		d1 /= totalMagnitude;
		// The shares sum to 1. Dividing the impact by Delta converts the blocked distance back
		// into force units.
		d2 /= totalMagnitude;

		// absorb impact by each force relative to its prominence
		m_ExternalForce.x += impact.x * d1 / Delta;
		m_ExternalForce.z += impact.z * d1 / Delta;
		m_MotorThrottle.x += impact.x * d2 / Delta;
		m_MotorThrottle.z += impact.z * d2 / Delta;

	}

	// ------------------------------------------------------------------
	// Desc	:	absorb upward collision impact into forces
	// ------------------------------------------------------------------
	protected void AbsorbUpForce(float impact)
	{

		// read values of vertical forces
		float d1 = m_ExternalForce.y;
		float d2 = m_MotorThrottle.y;

		// add them up
		float d3 = d1 + d2;

		// calculate the prominence of each to get a relative distribution of power
		d1 /= d3;
		// Vertical impact is split between the two upward forces in proportion to their size.
		d2 /= d3;

		// absorb impact by each force relative to its prominence
		m_ExternalForce.y += impact * d1 / Delta;
		m_MotorThrottle.y += impact * d2 / Delta;

	}

	public void MoveForward()
	{
		m_MoveForward = true;
	}

	public void MoveBack()
	{
		m_MoveBack = true;
	}

	public void MoveLeft()
	{
		m_MoveLeft = true;
	}

	public void MoveRight()
	{
		m_MoveRight = true;
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	public void Stop()
	{

		m_Controller.Move(Vector3.zero);
		m_MotorThrottle = Vector3.zero;
		m_ExternalForce = Vector3.zero;
		m_MoveForward = false;
		m_MoveLeft = false;
		m_MoveRight = false;
		m_MoveBack = false;
		// Zeroing fall speed restarts gravity from rest.
		m_FallSpeed = 0;

	}

	private int randNo;
	private float stepLenght = 0.7f;
	private List<int> randomNoList = new List<int>();
	public IEnumerator PlayPlayerFootStepSound()
	{
		while (true)
		{
			if (m_Controller.isGrounded && m_Controller.velocity.magnitude > 0.3f)
			{
				audio.clip = GetNextFootSound ();
				audio.Play();
				// After a step, waits one step interval. Otherwise checks again next frame.
				yield return new WaitForSeconds(stepLenght);
			} else
			{
				yield return null;
			}
		}
	}
		
	private AudioClip GetNextFootSound(){
		// No clip repeats until all three have played. The first of a new round can still match
		// the last of the previous one.
		if (randomNoList.Count >=3) {
			randomNoList.Clear ();
		}

		do {
			// The int Range maximum is exclusive, giving 0..2, so footSetpSound needs at least
			// three clips.
			randNo = Random.Range (0, 3);
		} while(randomNoList.Contains(randNo));
		randomNoList.Add (randNo);
		return m_FPSPlayer.footSetpSound[randNo];
	}

	// ==============================================
	// TEST: NORMALIZED VERSION
	/////////////////////
	public bool Compact
	{
		get { return m_Compact; }
		set { m_Compact = value; }
	}
	protected bool m_Compact = false;
	protected float m_NormalHeight = 0.0f;
	protected float m_CompactHeight = 0.0f;
	protected Vector3 m_NormalCenter = Vector3.zero;
	protected Vector3 m_CompactCenter = Vector3.zero;
	// ==============================================

}
