using System;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// A whole number shown as prefix + value + suffix on the TMP_Text of the same object.
/// </summary>
public class UIValue : MonoBehaviour
{
	public int value;
	public string prefix = string.Empty;
	public string suffix = string.Empty;

	/// <summary>
	/// Gives `set` one value per frame from `from` to `to` over `time` seconds, ending on `to`.
	/// </summary>
	public static IEnumerator Count(float from, float to, float time, Action<float> set)
	{
		for(float t = 0f; t < time; t += Time.deltaTime)
		{
			set(Mathf.Lerp(from, to, t / time));
			yield return null;
		}
		set(to);
	}

	/// <summary>
	/// Shows the text again, written with the current prefix and suffix.
	/// </summary>
	public void Show()
	{
		GetComponent<TMP_Text>().enabled = true;
		SetValue(value);
	}

	public void Hide()
	{
		GetComponent<TMP_Text>().enabled = false;
	}

	public void SetValue(int newValue)
	{
		value = newValue;
		GetComponent<TMP_Text>().text = prefix + value + suffix;
	}

	/// <summary>
	/// Counts from the current value to the target; with punch the text pops from 120% once it lands.
	/// </summary>
	public IEnumerator GotoValue(int target, bool punch = true, float time = 0.5f)
	{
		yield return Count(value, target, time, v => SetValue(Mathf.RoundToInt(v)));

		if(punch)
		{
			transform.localScale = Vector3.one * 1.2f;
			LeanTween.scale(gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
		}
	}
}
