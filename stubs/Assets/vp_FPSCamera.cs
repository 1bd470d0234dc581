// Stand-in for the Ultimate FPS asset's vp_FPSCamera: while enabled, the mouse's horizontal
// movement turns the player the camera belongs to.
using UnityEngine;

public class vp_FPSCamera : MonoBehaviour
{
	void Update()
	{
		Transform player = transform.parent;
		player.rotation = Quaternion.Euler(0, Input.GetAxis("Mouse X"), 0) * player.rotation;
	}
}
