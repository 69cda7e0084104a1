using UnityEngine;
using UnityEngine.UI;

namespace SimpleFramework.UI {
	public class SimpleScrollRect : ScrollRect {
		/// <summary>
		/// Scrolls a vertical list so the target row sits at the top, moved by offset.y (-100
		/// leaves it 100 units below the top). snap stops the list's own motion first; animate eases
		/// there in 0.3 s instead of jumping.
		/// </summary>
		public void SnapTo(RectTransform content, RectTransform target, Vector2 offset, bool snap, bool animate){
			if(snap) StopMovement();

			Vector2 from = content.anchoredPosition;
			Vector2 to = new Vector2(from.x, content.position.y - target.position.y + offset.y);

			LeanTween.cancel(gameObject);
			if(!animate){
				content.anchoredPosition = to;
				return;
			}

			LeanTween.value(gameObject, 0f, 1f, 0.3f).setEase(LeanTweenType.easeOutQuad)
				.setOnUpdate((float t) => content.anchoredPosition = from + (to - from) * t);
		}
	}
}
