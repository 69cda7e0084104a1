/*
 * A persistent canvas that covers scene loads. It is shown at startup while the framework is not
 * initialized. After that it follows the controller's LOADING_SCENE and LOADING_SCENE_COMPLETE
 * events, and subclasses can override the handlers.
 */
using UnityEngine;

namespace SimpleFramework {
	[RequireComponent(typeof(Canvas))]
	[RequireComponent(typeof(CanvasGroup))]
	public class LoadingScreen : MonoBehaviour{
		
		protected Canvas canvas; 
		protected CanvasGroup canvasGroup;

		protected virtual void Awake(){
			DontDestroyOnLoad(gameObject);

			canvas = GetComponent( typeof(Canvas)) as Canvas;			
			canvasGroup = GetComponent( typeof(CanvasGroup)) as CanvasGroup;
			
			if(!Game.Controller.frameworkInitialized)canvas.enabled=true;
		}
		
		protected virtual void Start(){
			Game.Controller.OnGameEvent += HandleOnGameEvent;
			Game.Controller.OnLoadingScene += HandleOnLoadingScene;
		} 

		public virtual void HandleOnGameEvent(GameEvent gameEvent){
			if(gameEvent==GameEvent.LOADING_SCENE) canvas.enabled=true;
			if(gameEvent==GameEvent.LOADING_SCENE_COMPLETE) canvas.enabled=false;
		}

		/// <summary>
		/// Receives each frame's load progress and then 1.0; left empty for subclasses, for example
		/// to draw a bar.
		/// </summary>
		public virtual void HandleOnLoadingScene(float progress){
		}
		
	}
}
