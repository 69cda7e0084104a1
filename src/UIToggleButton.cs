/*
 * On/off switch built on GUIButton: a press flips the state, animates the knob and text, then runs
 * the base button handling. The knob sits 60 units from the left when on and 60 units from the
 * right edge when off. Setting isOn snaps the knob without animation, and Awake lays it out only
 * if isOn has not been set earlier.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIToggleButton: GUIButton, IPointerDownHandler, IPointerUpHandler
{	
	public Button nob;
	public UnityEngine.GameObject textOn;
	public UnityEngine.GameObject textOff;

	private float width;
	/// <summary>
	/// Starts on.
	/// </summary>
	private bool _isOn = true;
	/// <summary>
	/// Becomes true on the first layout, so Awake does not redo a layout already applied through
	/// isOn.
	/// </summary>
	private bool initialized = false;

	public bool interactable
	{
		get
		{
			return button.interactable;
		}

		// Applies to both the main button and the knob, so neither accepts input when disabled.
		set
		{
			button.interactable = value;
			nob.interactable = value;
		}
	}
	
	public bool isOn{
		get{
			return _isOn;
		}
		set{
			_isOn = value;
			Invalidate();	
		}
	}
	
	private void Invalidate()
	{
		// Width is read on each layout so the off position follows the current size: a width of
		// 200 puts the knob at x 140.
		width = GetComponent<RectTransform>().rect.width;
		initialized = true;
			
		textOn.SetActive(isOn);
		textOff.SetActive(!isOn);
		
		if(isOn){
			nob.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(60,0);
		} else {
			nob.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(width-60,0);
		}
	}

	IEnumerator Animate()
	{
		textOn.SetActive(isOn);
		textOff.SetActive(!isOn);

		LeanTween.cancel(nob.GetComponent<RectTransform>());
		if(isOn){
			// The tween ignores time scale, so the switch still animates while the game is paused.
			LeanTween.move(nob.GetComponent<RectTransform>(), new Vector2(60,0),0.2f).setIgnoreTimeScale(true);
		} else {
			LeanTween.move(nob.GetComponent<RectTransform>(), new Vector2(width-60,0),0.2f).setIgnoreTimeScale(true);
		}
		// Waits for the tween's 0.2 seconds before the base press handling runs.
		yield return new WaitForSeconds(0.2f);

		yield return null;
	}

	protected override IEnumerator OnPointerDownCoroutine (PointerEventData eventData)
	{
		// Width is read again so the off position matches the current size.
		width = GetComponent<RectTransform>().rect.width;
		// Writes the field directly, not through isOn, so the knob is animated instead of snapped.
		_isOn = !_isOn;

		yield return Animate();

		yield return base.OnPointerDownCoroutine (eventData);
	}

	protected override void Awake ()
	{
		if(!initialized){
			Invalidate();
		}

		base.Awake ();
	}
}
