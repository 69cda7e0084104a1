/*
 * Persistent controller that loads scenes asynchronously with optional transition effects, tracks
 * the current and previous GameState, and turns GameEvent assignments into side effects before
 * telling OnGameEvent listeners. LoadScene and LoadLevel share one coroutine. It disables input,
 * plays the out effect, reports progress, clears both loading flags, turns input back on, unpauses
 * and plays the in effect. Virtual members let a subclass add first-run, pause and save-data
 * behaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SimpleFramework
{
	public class SimpleFrameworkGameController : MonoBehaviour{
		
		/// <summary>
		/// When true all the classes that need to be there, are there.
		/// ensures the framework's scripts can know certain objects are
		/// there, which will not be if a class is just plane not there.
		/// </summary>
		public bool frameworkInitialized;
		
		public bool isLoadingScene = false;
		public bool isLoadingLevel = false;

		/// <summary>
		/// Initialize adds names here so an optional additive scene is not loaded twice; this class
		/// never removes any.
		/// </summary>
		public List<string> ScenesCurrentlyLoaded = new List<string>();
		
		/// <summary>
		/// Lets LOADING_FIRST_SCENE_COMPLETE fire only for the first completed load.
		/// </summary>
		bool loadedFirstScene;
		
		GameEvent gameEvent;
		GameState gameState;
		GameState previousGameState;

		
		/// <summary>
		/// Set by both LoadScene and LoadLevel, while the scene and level names below each track
		/// only their own method.
		/// </summary>
		string lastLoadedUnitySceneName = string.Empty;
		public string LastLoadedUnitySceneName{
			get{ return lastLoadedUnitySceneName; }
		}
		
		string lastLoadedSceneName = string.Empty;
		public string LastLoadedSceneName{
			get{ return lastLoadedSceneName; }
		}
		
		string lastLoadedLevelName = string.Empty;
		public string LastLoadedLevelName{
			get{ return lastLoadedLevelName; }
		}
		
		public event OnLoadingSceneHandler OnLoadingScene;
		public event OnLoadingLevelHandler OnLoadingLevel;
		public event OnLoadingAsyncHandler OnLoadingAsync;
		public event OnStateChangeHandler OnStateChange;
		public event OnGameEventHandler OnGameEvent;
		
		public static bool pauseMenuLoaded=false;

		public virtual void Awake(){
			DontDestroyOnLoad(gameObject);
			// -1 is Unity's never-sleep value, which keeps the screen on.
			Screen.sleepTimeout=-1;
			
			//cached native screen resolution for scaling effects and sprites 
			if(Screen.orientation==ScreenOrientation.Portrait){
				GameModel.deviceNativeWidth=Screen.width;
				GameModel.deviceNativeHeight=Screen.height;
			}else{
				GameModel.deviceNativeWidth=Screen.height;
				GameModel.deviceNativeHeight=Screen.width;
			}
		}
		
		void Start () {
			
			
			
			
		}
		

		/// <summary>
		/// Goes through the GameEvent setter so isPaused, timeScale and listeners all change
		/// together.
		/// </summary>
		public virtual void PauseToggle(){	
			if(GameModel.isPaused){
				GameEvent = global::GameEvent.UNPAUSE;	
			}else{
				GameEvent = global::GameEvent.PAUSE;
			}
		}
		
		public void LoadScene( string sceneName, int effectIndex=-1) {	// -1 no effect, >=0 apply correct effect
			// A call made while another load of the same kind runs, or with an empty name, is
			// dropped; the scene and level flags are separate, so a LoadLevel can start during a
			// LoadScene.
			if (isLoadingScene==false && !(sceneName == string.Empty)) {
				isLoadingScene = true;
				
				lastLoadedSceneName = sceneName;
				lastLoadedUnitySceneName = sceneName;
				
				StartCoroutine( LoadSceneAsync(sceneName,effectIndex));
			}
		}

		/// <summary>
		/// Calls while a level load is running or with an empty name are ignored, not queued.
		/// </summary>
		public void LoadLevel( string sceneName, int effectIndex=-1) {
			Debug.Log("LoadLevel "+sceneName);
			if (isLoadingLevel==false && !(sceneName == string.Empty)) {
				isLoadingLevel = true;
				
				lastLoadedLevelName = sceneName;
				lastLoadedUnitySceneName = sceneName;
				
				StartCoroutine( LoadSceneAsync(sceneName,effectIndex));
			}
		}
		
		
		IEnumerator LoadSceneAsync( string sceneName,int effectIndex=-1) {

			GameModel.Instance.userInputEnabled = false;
			
			// effectIndex must index SceneTransitionEffects.Instance.effects; waiting in real
			// seconds lets the delay pass even while timeScale is 0.
			if(effectIndex>=0){
				SceneTransitionEffects.Instance.AnimateOut(effectIndex);
				float delay = SceneTransitionEffects.Instance.effects[effectIndex].GetComponent<ISceneTransitionEffect>().AnimateOutTime;
				yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delay));			
			}
			
			// Raised on the event directly, not through the GameEvent setter, so the stored
			// gameEvent keeps its earlier value.
			if(OnGameEvent != null) OnGameEvent(GameEvent.LOADING_SCENE);		
			if (Debug.isDebugBuild) Debug.Log("LoadSceneAsync "+sceneName);
			AsyncOperation async = Application.LoadLevelAsync( sceneName );
				
			// Sends progress once per frame until done, then 1.0, so listeners always see
			// completion.
			while (!async.isDone) {
				if(OnLoadingScene!=null)OnLoadingScene(async.progress);
				yield return null;				
			}
			if(OnLoadingScene!=null)OnLoadingScene(1.0f);			
			if(OnGameEvent != null) OnGameEvent(GameEvent.LOADING_SCENE_COMPLETE);
			
			
			if(!loadedFirstScene){
				loadedFirstScene = true;
				if(OnGameEvent != null) OnGameEvent(GameEvent.LOADING_FIRST_SCENE_COMPLETE);	
			}
			
			// Both flags are cleared, whichever method started the load.
			isLoadingScene = false;
			isLoadingLevel = false;
			GameModel.Instance.userInputEnabled = true;
			// Ends a pause in full: the flag, and what OnUnPause restores, such as timeScale.
			GameModel.isPaused=false;
			OnUnPause();
			if(effectIndex >= 0){
				SceneTransitionEffects.Instance.AnimateIn(effectIndex);
			}
		}
		
		public virtual GameState GameState{
			get{
				return gameState; 
			}
			set{
				// previousGameState changes even when the same state is set again; listeners get
				// no arguments and read both properties.
				previousGameState = gameState;
				gameState = value;
				if (Debug.isDebugBuild) Debug.Log("----GameState is set to: "+value+"----");
				if(OnStateChange != null) OnStateChange();
			}
		}
		
		public virtual GameEvent GameEvent {
			get {
				return gameEvent; 
			}
			set {
				// Side effects run before listeners are told, so a PAUSE handler already sees
				// isPaused true and timeScale 0; GAMEDATA_NOT_FOUND starts the data hook and then
				// calls FirstRun.
				gameEvent = value;
				switch(value){
				case GameEvent.GAMEDATA_LOADED:
					StartCoroutine(OnGameDataAccessAvailable());
					
					break;
				case GameEvent.GAMEDATA_NOT_FOUND:
					StartCoroutine(OnGameDataAccessAvailable());
					
					//create a default first save file
					FirstRun();
					break;
				case GameEvent.PAUSE:
					GameModel.isPaused=true;
					OnPause();
					break;
				case GameEvent.UNPAUSE:
					GameModel.isPaused=false;
					OnUnPause();
					break;				
				}
				
				if(OnGameEvent != null) OnGameEvent(value);
			}
		}

		public virtual void OnPause(){
			Time.timeScale=0.0f;
		}
		public virtual void OnUnPause(){
			Time.timeScale=1.0f;
		}
		
		public GameState PreviousGameState {
			get {
				return previousGameState; 
			}
		}
		
		/// <summary>
		/// Empty hooks for a subclass to fill.
		/// </summary>
		public virtual void FirstRun(){
			
			
		}
		
		public virtual IEnumerator OnGameDataAccessAvailable(){			
			yield return null;
		}

		/// <summary>
		/// With no appID, uses Game.appSettings.platformAppID and opens its page in the device
		/// store through a market URL.
		/// </summary>
		public void OpenAppInDeviceStore(string appID = null){
			if(appID == null)appID = Game.appSettings.platformAppID;
			Application.OpenURL("market://details?id="+appID);		
		}
		
	}
}
