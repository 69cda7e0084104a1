/*
 * Shows a localized two-button exit dialog and quits once the player confirms. A coroutine keeps
 * the flow open, waiting on the shared dialog each frame until it closes, then reads its choice.
 */
using System.Collections;
using SimpleFramework.UI;
using SmartLocalization;
using UnityEngine;

public class UISlotController : MonoBehaviour
{
	static UISlotController instance;
	public static UISlotController Instance
	{
		get
		{
			if(instance == null) instance = FindObjectOfType<UISlotController>();
			if(instance == null) instance = new GameObject("UISlotController").AddComponent<UISlotController>();
			return instance;
		}
	}

	/// <summary>
	/// Asks whether to leave; Yes quits the application, No only closes the dialog.
	/// </summary>
	public void ShowExitDialog()
	{
		StartCoroutine(ExitDialog());
	}

	IEnumerator ExitDialog()
	{
		LanguageManager language = LanguageManager.Instance;
		DialogWindow.Instance.Show(
			language.GetTextValue("Dialog.Exit.Title"),
			language.GetTextValue("Dialog.Exit.Msg"),
			new DialogWindowButton(language.GetTextValue("Dialog.Button.Yes"), DialogWindowChoice.CONFIRM, string.Empty),
			new DialogWindowButton(language.GetTextValue("Dialog.Button.No"), DialogWindowChoice.CANCEL, string.Empty));

		// Yields one frame at a time while the dialog is open, so the choice below is read only
		// after the player has answered.
		while(DialogWindow.Instance.isShowing)
		{
			yield return null;
		}

		// Any choice other than CONFIRM ends the coroutine with nothing done.
		if(DialogWindow.Instance.choice == DialogWindowChoice.CONFIRM)
		{
			Application.Quit();
		}
	}
}
