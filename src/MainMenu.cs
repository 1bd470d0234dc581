using UnityEngine;

/// <summary>
/// Scene 1: a button per level, loading its scene (2 to 10).
/// </summary>
public class MainMenu : MonoBehaviour
{
    private string[] levels = { "Sana", "Hospice", "Elementary", "Mansion", "Claustrophobia", "Street", "Prison", "Carnival", "Christmas" };

    void OnGUI()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (GUI.Button(new Rect(Screen.width / 2 - 100, 100 + i * 40, 200, 30), levels[i]))
            {
                Application.LoadLevel(i + 2);
            }
        }
    }
}
