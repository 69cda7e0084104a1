/*
 * Shows one modal dialog, found in the scene or created on first use, and records the player's
 * pick. Show fills the texts and binds the buttons in order to the given DialogWindowButton
 * entries. A click stores that entry's choice and hides the window by making its CanvasGroup
 * invisible and non-interactive. Afterwards isShowing is false and choice holds the pick.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleFramework.UI {
	public enum DialogWindowChoice {
		NONE,
		CONFIRM,
		CANCEL
	}

	public class DialogWindowButton {
		public string label;
		public DialogWindowChoice choice;
		public string id;

		public DialogWindowButton(string label, DialogWindowChoice choice, string id){
			this.label = label;
			this.choice = choice;
			this.id = id;
		}
	}

	/// <summary>
	/// Modal dialog with a title, a message, optional content and buttons. Starts hidden.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class DialogWindow : MonoBehaviour {
		static DialogWindow instance;
		public static DialogWindow Instance {
			get {
				if(instance == null) instance = FindObjectOfType<DialogWindow>();
				// RequireComponent makes AddComponent add the CanvasGroup first.
				if(instance == null) instance = new GameObject("DialogWindow").AddComponent<DialogWindow>();
				return instance;
			}
		}

		public TextMeshProUGUI titleTextfield;
		public TextMeshProUGUI messageTextfield;
		public DialogContentContainer contentContainer;
		// One per DialogWindowButton of a Show, in order; the rest are hidden.
		public List<Button> buttons = new List<Button>();
		public DialogWindowChoice choice;

		bool _isShowing;
		public bool isShowing { get { return _isShowing; } }

		void Awake(){
			SetShowing(false);
		}

		/// <summary>
		/// A click on one of the buttons keeps its choice and hides the dialog.
		/// </summary>
		public void Show(string title, string message, params DialogWindowButton[] dialogButtons){
			titleTextfield.text = title;
			messageTextfield.text = message;
			// Reset so that a pick from an earlier dialog is not read as this one's answer.
			choice = DialogWindowChoice.NONE;

			for(int i = 0; i < buttons.Count; i++){
				Button button = buttons[i];
				// Listeners from the previous Show are removed, so one click cannot also fire old
				// choices.
				button.onClick.RemoveAllListeners();
				// Entries beyond buttons.Count are ignored. With 3 buttons and 2 entries, buttons
				// 0 and 1 are shown and button 2 is hidden.
				button.gameObject.SetActive(i < dialogButtons.Length);
				if(i >= dialogButtons.Length) continue;

				// Copied into a local because the for loop's i is shared by all the lambdas;
				// reading dialogButtons[i] in a click would use its final value.
				DialogWindowChoice buttonChoice = dialogButtons[i].choice;
				button.gameObject.GetComponentInChildren<TMP_Text>().text = dialogButtons[i].label;
				button.onClick.AddListener(() => {
					choice = buttonChoice;
					SetShowing(false);
				});
			}

			SetShowing(true);
		}

		void SetShowing(bool showing){
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			// Hides the window without deactivating the object, so the component stays enabled.
			canvasGroup.alpha = showing ? 1f : 0f;
			canvasGroup.interactable = showing;
			canvasGroup.blocksRaycasts = showing;
			_isShowing = showing;
		}
	}
}
