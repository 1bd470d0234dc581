// Stand-in for the Ultimate FPS asset's vp_Component base class: a MonoBehaviour with
// overridable Awake/Start/Update and Delta, the frame time scaled so that one frame at 60 fps
// is 1. Written from what vp_FPSController calls.
using UnityEngine;

public class vp_Component : MonoBehaviour
{
	protected float Delta
	{
		get { return Time.deltaTime * 60.0f; }
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}
}
