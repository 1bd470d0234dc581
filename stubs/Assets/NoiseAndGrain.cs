// Stand-in for the NoiseAndGrain image effect: only the intensity the game sets; nothing drawn.
using UnityEngine;

public class NoiseAndGrain : MonoBehaviour
{
	public float intensityMultiplier = 0.0f;
}
