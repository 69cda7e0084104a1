using UnityEngine;

namespace SimpleFramework
{
	/// <summary>
	/// Fades its CanvasGroup in to cover the screen (AnimateOut) and out again (AnimateIn), in real
	/// time so it also runs while paused.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class SceneTransitionFade : MonoBehaviour, ISceneTransitionEffect {
		public float animateOutTime=0.5f;
		public float animateInTime=0.5f;

		CanvasGroup canvasGroup;

		public float AnimateOutTime{
			get{ return animateOutTime; }
		}

		void Awake(){
			canvasGroup = GetComponent<CanvasGroup>();
			canvasGroup.alpha = 0f;
		}

		public void AnimateOut(){
			Fade(0f, 1f, animateOutTime);
		}

		public void AnimateIn(){
			Fade(1f, 0f, animateInTime);
		}

		void Fade(float from, float to, float time){
			LeanTween.value(gameObject, from, to, time).setOnUpdate((float alpha)=>{
				canvasGroup.alpha = alpha;
			}).setIgnoreTimeScale(true);
		}
	}
}
