/*
 * Keeps app-wide static state (the scene or level to open after startup, the pause flag and the
 * cached native screen size) next to a GameModel singleton. The singleton's userInputEnabled
 * property passes each real change on to Game.Controller as a game event. ResScale and
 * IsAppInstalled are static helpers that need no instance.
 */
using UnityEngine;
namespace SimpleFramework
{ 
	public class GameModel : MonoBehaviour {
		public static string sceneToLoadAfterInitialized;
        public static string levelToLoadByUIDAfterInitialized = null;
		public static bool isPaused=false;

		public static int deviceNativeWidth;
		public static int deviceNativeHeight;

		static GameModel instance;


		bool _userInputEnabled=true;


		
		/// <summary>
		/// Setting the same value again does nothing; only a real change sets
		/// Game.Controller.GameEvent to USER_INPUT_ENABLED or USER_INPUT_DISABLED, which then
		/// reaches OnGameEvent listeners.
		/// </summary>
		public bool userInputEnabled{
			get{return _userInputEnabled;} 
			set{
				if(_userInputEnabled!=value){
					_userInputEnabled=value;
					if(_userInputEnabled){
						Game.Controller.GameEvent = GameEvent.USER_INPUT_ENABLED;
					}else{
						Game.Controller.GameEvent = GameEvent.USER_INPUT_DISABLED;
					}
				}
			}
		}
		
		public static GameModel Instance
		{
			get
			{
				// An existing GameModel in the loaded scenes is used first; a new GameObject named
				// "GameModel" is made only when none exists, and later calls return the cached
				// one.
				if ( instance == null )
				{
					instance = FindObjectOfType(typeof(GameModel)) as GameModel;
					if ( instance == null )
					{
						GameObject GO = new GameObject("GameModel");
						instance  = GO.AddComponent<GameModel>();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Ratio of the target width plus height to the current screen's; with the defaults, a
		/// 960x540 screen gives 3000/1500 = 2.
		/// </summary>
		public static float ResScale(float projectTargetResWidth = 1920f, float projectTargetResHeight = 1080f){
			//calculate res offset scale

			float projectResScale = (projectTargetResWidth+projectTargetResHeight)/(Screen.width+Screen.height);
			
			return projectResScale ;
			
		}
		
		
		/// <summary>
		/// Returns false on every platform but Android; there it asks the package manager for a
		/// launch intent, and a thrown exception or a null intent both count as not installed.
		/// </summary>
		public static bool IsAppInstalled(string bundleID) {
			if(Application.platform != RuntimePlatform.Android)
				return false;
			AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager =  ca.Call<AndroidJavaObject>("getPackageManager");
			Debug.Log(" ********LaunchOtherApp ");
			AndroidJavaObject launchIntent = null;
			try{
				launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
			}catch (System.Exception e){
				Debug.Log("exception"+e.Message); 
			}
			if(launchIntent == null)
				return false;
			else
				return true;
		}

	}
}
