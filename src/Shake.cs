using System.Collections;
using UnityEngine;

/// <summary>
/// Jitters the transform's local x and y for a while, then puts it back where it was.
/// </summary>
public class Shake : MonoBehaviour
{
	public float duration = 0.4f;
	public float magnitude = 0.1f;

	Vector3 restPosition;
	Coroutine shaking;

	public void Activate()
	{
		Activate(duration, magnitude, false);
	}

	/// <summary>
	/// With decay the jitter fades out over the duration. A new shake first ends the running one.
	/// </summary>
	public void Activate(float duration, float magnitude, bool decay)
	{
		if(shaking != null)
		{
			StopCoroutine(shaking);
			transform.localPosition = restPosition;
		}
		shaking = StartCoroutine(ShakeCoroutine(duration, magnitude, decay));
	}

	IEnumerator ShakeCoroutine(float duration, float magnitude, bool decay)
	{
		restPosition = transform.localPosition;

		for(float t = 0f; t < duration; t += Time.deltaTime)
		{
			float m = decay ? magnitude * (1f - t / duration) : magnitude;
			transform.localPosition = restPosition + new Vector3(Random.Range(-m, m), Random.Range(-m, m), 0f);
			yield return null;
		}

		transform.localPosition = restPosition;
		shaking = null;
	}
}
