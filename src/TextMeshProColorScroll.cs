using TMPro;
using UnityEngine;

/// <summary>
/// Cycles the text's colour through the hues every frame until stopped, then restores it.
/// </summary>
public class TextMeshProColorScroll : MonoBehaviour
{
	// Colour cycles per second.
	public float speed = 1f;

	bool scrolling;
	Color originalColor;

	public void ColorScrollStart()
	{
		if(!scrolling) originalColor = GetComponent<TMP_Text>().color;
		scrolling = true;
	}

	public void ColorScrollStop()
	{
		if(!scrolling) return;

		scrolling = false;
		GetComponent<TMP_Text>().color = originalColor;
	}

	void Update()
	{
		if(!scrolling) return;

		// Three sine waves a third of a turn apart walk round the colour wheel.
		float angle = Time.time * speed * 2f * Mathf.PI;
		GetComponent<TMP_Text>().color = new Color(
			0.5f + 0.5f * Mathf.Sin(angle),
			0.5f + 0.5f * Mathf.Sin(angle + 2f * Mathf.PI / 3f),
			0.5f + 0.5f * Mathf.Sin(angle + 4f * Mathf.PI / 3f),
			originalColor.a);
	}
}
