using UnityEngine;

namespace SimpleFramework.UI {
	/// <summary>
	/// The area of the dialog between the message and the buttons, lent one object at a time.
	/// </summary>
	public class DialogContentContainer : MonoBehaviour {
		RectTransform content;
		Transform formerParent;
		Vector2 formerPosition;

		/// <summary>
		/// Moves the content into this area at its origin and makes the area `height` tall.
		/// </summary>
		public void SetContent(RectTransform content, float height){
			this.content = content;
			formerParent = content.parent;
			formerPosition = content.anchoredPosition;

			content.SetParent(transform);
			content.anchoredPosition = Vector2.zero;

			RectTransform area = GetComponent<RectTransform>();
			area.sizeDelta = new Vector2(area.sizeDelta.x, height);
		}

		/// <summary>
		/// Gives the content back to its former parent and place.
		/// </summary>
		public void ReleaseContent(){
			content.SetParent(formerParent);
			content.anchoredPosition = formerPosition;
			content = null;
		}
	}
}
