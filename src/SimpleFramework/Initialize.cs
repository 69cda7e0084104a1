/*
 * Starts the framework once the scene opens. A coroutine keeps this object across loads, sets an
 * optional save-file name, gives GameDataController a new GameData and loads the save. It then
 * loads the listed additive scenes one after another before calling Init. Init checks the save's
 * device ID, marks the framework initialized, passes on appSettings and opens the first scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SimpleFramework
{
	public class Initialize : MonoBehaviour {

		public AppSettings appSettings;

		public string sceneToLoad=string.Empty;
		public int effectIndex=-1;
		public string gameDataFileName=string.Empty; // allows on a per scene basis to specify a different save file. 
		public bool checkSavefileDeviceID=true;

		public List<string> optionalAdditiveScenesToLoad=new List<string>();
		/// <summary>
		/// Counts finished additive loads; used only in the debug progress message.
		/// </summary>
		int optionalScenesLoaded=0;
			
		void Start(){
			StartCoroutine(BeginCoroutine());
		}

		IEnumerator BeginCoroutine(){
			DontDestroyOnLoad(this.gameObject);
			
			// An empty name leaves GameDataController's current file name unchanged.
			if(gameDataFileName!=string.Empty)GameDataController.Instance.fileName=gameDataFileName;
				
			GameDataController.Instance.gameData = new GameData();
			bool filesaveExcist = GameDataController.Instance.Load();

			// Load any optional additive scenes.
			foreach(string scene in optionalAdditiveScenesToLoad){
				// Names already in ScenesCurrentlyLoaded are skipped, so a scene listed twice
				// loads once; waiting on each coroutine keeps the loads in list order.
				if(!GameController.Instance.ScenesCurrentlyLoaded.Contains(scene)){
					GameController.Instance.ScenesCurrentlyLoaded.Add(scene);
					yield return StartCoroutine(LoadOptionalAdditiveScene(scene));
				}
				if (Debug.isDebugBuild) Debug.Log("All Optional scenes loaded");
			}
					
			Init();
			
		}	
		
		IEnumerator LoadOptionalAdditiveScene(string scene){
			Debug.Log("Loading Optional Additive Scene "+scene);
			
			AsyncOperation async = Application.LoadLevelAdditiveAsync(scene);
			yield return async;
			
			optionalScenesLoaded++;
			if (Debug.isDebugBuild) Debug.Log( scene+".unity Loaded("+optionalScenesLoaded+"/"+optionalAdditiveScenesToLoad.Count+")");		
		}
		
		void Init () {
			if (Debug.isDebugBuild) Debug.Log("----SimpleFramework Initialized----");

			// On a mismatch the player is shown a message; a release build stops here, so the
			// framework is never marked initialized and no scene loads, while a debug build goes
			// on.
			if(checkSavefileDeviceID){
				 if(!GameDataController.Instance.SaveDataDeviceIDCheckOK()){
					DebugStreamer.AddMessage("Save file doesn't match your device",false);
					Debug.LogError("Initialize.cs: Save file doesn't match the device");
					if(!Debug.isDebugBuild)return;
				}
			}

			Game.Controller.frameworkInitialized=true; 
			Game.appSettings = appSettings;
			
			// A scene name set in GameModel before startup takes priority over sceneToLoad and
			// loads with no transition effect.
			if(!string.IsNullOrEmpty(GameModel.sceneToLoadAfterInitialized)){
				Game.Controller.LoadScene(GameModel.sceneToLoadAfterInitialized);
				return;
			}
			
			// An effectIndex of -1 loads without a transition effect.
			if(sceneToLoad !=string.Empty){
				Game.Controller.LoadScene(sceneToLoad,effectIndex);
			}
		}

	}
}
