// Stand-in for NGUI's HUD Text add-on: no text floats up; it goes to the log.
using UnityEngine;

/// <summary>Writes the floating text to the log.</summary>
public class HUDText : MonoBehaviour
{
	public void Add(string text, Color color, float stayDuration)
	{
		Debug.Log("HUD: " + text);
	}
}
