using System.Collections.Generic;
using UnityEngine;

namespace SimpleFramework
{
	public interface ISceneTransitionEffect {
		/// <summary>
		/// Seconds AnimateOut takes; the scene load waits this long in real time.
		/// </summary>
		float AnimateOutTime{ get; }
		void AnimateOut();
		void AnimateIn();
	}

	/// <summary>
	/// Each item of effects holds an ISceneTransitionEffect. Persists across scene loads, with the
	/// effects as its children, so AnimateIn runs once the new scene is loaded.
	/// </summary>
	public class SceneTransitionEffects : MonoBehaviour {
		public List<GameObject> effects=new List<GameObject>();

		static SceneTransitionEffects instance;

		public static SceneTransitionEffects Instance
		{
			get
			{
				if ( instance == null )
				{
					instance = FindObjectOfType(typeof(SceneTransitionEffects)) as SceneTransitionEffects;
					if ( instance == null )
					{
						GameObject GO = new GameObject("SceneTransitionEffects");
						instance  = GO.AddComponent<SceneTransitionEffects>();
					}
				}
				return instance;
			}
		}

		void Awake(){
			DontDestroyOnLoad(gameObject);
		}

		public void AnimateOut(int index){
			effects[index].GetComponent<ISceneTransitionEffect>().AnimateOut();
		}

		public void AnimateIn(int index){
			effects[index].GetComponent<ISceneTransitionEffect>().AnimateIn();
		}
	}
}
