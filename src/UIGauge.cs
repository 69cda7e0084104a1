using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar filled by value / maxValue; setting value also writes it, rounded, as the text.
/// </summary>
public class UIGauge : MonoBehaviour
{
	public Image bar;
	public TextMeshProUGUI valueTextfield;
	public float maxValue = 1f;
	protected float _value;

	public float value
	{
		get
		{
			return _value;
		}
		set
		{
			_value = value;
			Fill();
			SetText(Mathf.RoundToInt(_value).ToString());
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		value = _value;
	}

	/// <summary>
	/// Moves the bar only, so a text set by the caller stays while it counts; Animate plays at
	/// the end when asked.
	/// </summary>
	public IEnumerator GotoValue(float target, bool animate, float time)
	{
		yield return UIValue.Count(_value, target, time, v =>
		{
			_value = v;
			Fill();
		});

		if(animate)
		{
			Animate();
		}
	}

	protected virtual void SetText(string value)
	{
		valueTextfield.text = value;
	}

	protected virtual void Animate()
	{
		transform.localScale = Vector3.one * 1.1f;
		LeanTween.scale(gameObject, Vector3.one, 0.2f);
	}

	void Fill()
	{
		bar.fillAmount = maxValue > 0f ? Mathf.Clamp01(_value / maxValue) : 0f;
	}
}
