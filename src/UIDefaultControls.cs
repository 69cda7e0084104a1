/*
 * Controls a panel shown and hidden through its CanvasGroup. It feeds the Ticker from the first
 * entry of the slot init API data. WinText hides the ticker and shows a win message, and after
 * five seconds it gives the space back to the ticker if there is ticker info. Releasing the
 * pointer on the home button opens the exit dialog.
 */
using System.Collections;
using SmartLocalization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine.EventSystems;

/////////////////////////////////////////////////////////////////////////////////////////
//header

/////////////////////////////////////////////////////////////////////////////////////////
//functions
public class UIDefaultControls : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public TextMeshProUGUI winTextField;
	public GUIButton homeButton;
	public Ticker ticker;

	private Coroutine showWinTextCoroutine;
	private bool _isShowing = false;
	public bool isShowing { get { return _isShowing; } }

	public void Awake()
	{
		winTextField.text = string.Empty;
		Hide();
	}

	public void WinText(string text)
	{
		if(showWinTextCoroutine != null)
		{
			StopCoroutine(showWinTextCoroutine);
		}
		// The coroutine runs up to its first yield right away, so the ticker is hidden before the
		// text is set. Without ticker info the win text stays until the next call.
		showWinTextCoroutine = StartCoroutine(ShowWinTextCoroutine());

		winTextField.text = text;
	}
	
	public IEnumerator ShowWinTextCoroutine()
	{
		ticker.Hide();
		if(ticker.hasInfo)
		{
			yield return new WaitForSeconds(5);
			ticker.Show();
			winTextField.text = string.Empty;
		}

		yield return null;
	}

	public void Show()
	{
		APISlotRequestInit initAPI = APIController.Instance.GetAPI<APISlotRequestInit>();
		var data = initAPI.data[0];

		// Setup runs only when either list has entries, so otherwise the ticker keeps its earlier
		// lists and hasInfo.
		if(data.globalWinNotify.Count > 0 || data.globalThanksNotify.Count > 0)
		{
			ticker.Setup(data.globalWinNotify, data.globalThanksNotify);
		}

		if(ticker.hasInfo)
		{
			ticker.Show();
			// Clearing the win text keeps it from overlapping the ticker.
			winTextField.text = string.Empty;
		}

		GetComponent<CanvasGroup>().alpha = 1f;
		GetComponent<CanvasGroup>().interactable = true;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		_isShowing = true;
	}

	public void Hide()
	{
		ticker.Hide();

		GetComponent<CanvasGroup>().alpha = 0f;
		GetComponent<CanvasGroup>().interactable = false;
		GetComponent<CanvasGroup>().blocksRaycasts = false;
		_isShowing = false;
	}
	
	public virtual void OnPointerDown(PointerEventData eventData)
	{}
	
	public virtual void OnPointerUp(PointerEventData eventData)
	{
		// The released object is matched by the event's selected object, not by the object under
		// the pointer.
		if(eventData.selectedObject == homeButton.gameObject)
		{
			UISlotController.Instance.ShowExitDialog();
		}
	}

	public virtual void OnPointerExit(PointerEventData eventData)
	{}
}
