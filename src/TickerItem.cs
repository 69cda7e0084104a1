/*
 * Animates its own text upward from y -60 to y 60 with LeanTween. Show either pauses the text in
 * the middle for a read or sweeps it straight through, and its caller waits on the returned
 * enumerator, so entries play one after another.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////////////
//header

/////////////////////////////////////////////////////////////////////////////////////////
//functions
public class TickerItem : MonoBehaviour
{
	[HideInInspector]public TextMeshProUGUI textfield;
	[HideInInspector]public RectTransform rt;

	public void Awake()
	{
		rt = GetComponent<RectTransform>();
		textfield = GetComponent<TextMeshProUGUI>();
		textfield.text = string.Empty;
	}

	/// <summary>
	/// With stop true it eases up to y 0 in 0.5 s, holds 0.5 s, then eases out to y 60 in 0.5 s;
	/// otherwise it makes one linear 1.5 s pass.
	/// </summary>
	public IEnumerator Show(bool stop = true)
	{
		rt.transform.localPosition = new Vector2(53f, -60f);
		// Cancelling first keeps an earlier tween from fighting the position just reset.
		LeanTween.cancel(rt);

		if(stop)
		{
			LeanTween.move(rt, new Vector2(53f, 0f), 0.5f).setEase(LeanTweenType.easeOutQuad);
			yield return new WaitForSeconds(0.5f);

			yield return new WaitForSeconds(0.5f);

			LeanTween.move(rt, new Vector2(53f, 60f), 0.5f).setEase(LeanTweenType.easeInQuad);
			yield return new WaitForSeconds(0.5f);

		}
		else
		{
			LeanTween.move(rt, new Vector2(53f, 60f), 1.5f);
			yield return new WaitForSeconds(1.5f);
		}

		yield return null;
	}
}
