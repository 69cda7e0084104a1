using System.IO;
using UnityEngine;

namespace SimpleFramework
{
	/// <summary>
	/// Loads and saves the GameData as JSON in Application.persistentDataPath. Persists across
	/// scene loads so the data loaded at start stays available.
	/// </summary>
	public class GameDataController : MonoBehaviour {
		public GameData gameData;
		public string fileName="gamedata.json";

		static GameDataController instance;

		public static GameDataController Instance
		{
			get
			{
				if ( instance == null )
				{
					instance = FindObjectOfType(typeof(GameDataController)) as GameDataController;
					if ( instance == null )
					{
						GameObject GO = new GameObject("GameDataController");
						instance  = GO.AddComponent<GameDataController>();
					}
				}
				return instance;
			}
		}

		void Awake(){
			DontDestroyOnLoad(gameObject);
		}

		string FilePath{
			get{ return Path.Combine(Application.persistentDataPath, fileName); }
		}

		/// <summary>
		/// Without a save file gameData becomes a fresh GameData belonging to this device.
		/// Returns whether the file was found.
		/// </summary>
		public bool Load(){
			bool found = File.Exists(FilePath);
			if(found){
				gameData = JsonUtility.FromJson<GameData>(File.ReadAllText(FilePath));
			}else{
				gameData = new GameData();
				gameData.deviceID = SystemInfo.deviceUniqueIdentifier;
			}
			Game.Controller.GameEvent = found ? GameEvent.GAMEDATA_LOADED : GameEvent.GAMEDATA_NOT_FOUND;
			return found;
		}

		/// <summary>
		/// Stamps the save with this device's id and writes it.
		/// </summary>
		public void Save(bool prettyPrint){
			gameData.deviceID = SystemInfo.deviceUniqueIdentifier;
			File.WriteAllText(FilePath, JsonUtility.ToJson(gameData, prettyPrint));
		}

		public bool SaveDataDeviceIDCheckOK(){
			return gameData.deviceID == SystemInfo.deviceUniqueIdentifier;
		}
	}
}
