using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Button with press feedback. It declares no pointer handler itself, so a click on a plain
/// GUIButton reaches the panel above it; subclasses that want the pointer declare the interfaces.
/// </summary>
[RequireComponent(typeof(Button))]
public class GUIButton : MonoBehaviour
{
	[HideInInspector]
	public Button button;

	protected virtual void Awake()
	{
		button = GetComponent<Button>();
	}

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		if(!button.interactable) return;

		StartCoroutine(OnPointerDownCoroutine(eventData));
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
	}

	/// <summary>
	/// Dips to 90% and springs back to full size in 0.2 s, also while the game is paused.
	/// </summary>
	protected virtual IEnumerator OnPointerDownCoroutine(PointerEventData eventData)
	{
		LeanTween.cancel(gameObject);
		transform.localScale = Vector3.one * 0.9f;
		LeanTween.scale(gameObject, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack).setIgnoreTimeScale(true);

		yield return new WaitForSecondsRealtime(0.2f);
	}
}
