using UnityEngine;

public class vp_FPSCrosshair : MonoBehaviour
{
	public Texture m_ImageCrosshair = null; 
	// centered crosshair is drawn to screen. variable is public so it can be replaced by a calling script

	// ------------------------------------------------------------------
	// Desc: draw the crosshair
	// ------------------------------------------------------------------
	void OnGUI()
	{
		/// First null check
		if (m_ImageCrosshair != null)
		{

			// Drawn at 80% opacity and native pixel size, offset by half its size so its centre
			// sits on the screen centre.
			GUI.color = new Color(1f, 1f, 1f, 0.8f);

			// coordinates are centered in screen and sized by the m_IconCrosshair size dynamics. no need for unit check
			GUI.DrawTexture(new Rect(Screen.width * 0.5f - m_ImageCrosshair.width * 0.5f, Screen.height * 0.5f - m_ImageCrosshair.height * 0.5f, m_ImageCrosshair.width, m_ImageCrosshair.height), m_ImageCrosshair);

			// Reset so later GUI drawing is not tinted.
			GUI.color = Color.white;
		}

	}

}
