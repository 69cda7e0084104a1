/// <summary>
/// Events the game controller raises through SimpleFrameworkGameController.GameEvent.
/// </summary>
public enum GameEvent {
	USER_INPUT_ENABLED,
	USER_INPUT_DISABLED,
	PAUSE,
	UNPAUSE,
	LOADING_SCENE,
	LOADING_SCENE_COMPLETE,
	LOADING_FIRST_SCENE_COMPLETE,
	/// <summary>
	/// GameDataController.Load raises GAMEDATA_LOADED through Game.Controller.GameEvent when the
	/// save file exists, and GAMEDATA_NOT_FOUND when it makes a fresh GameData instead.
	/// </summary>
	GAMEDATA_LOADED,
	GAMEDATA_NOT_FOUND
}

public enum GameState {
	NONE,
	PLAYING
}

public delegate void OnLoadingSceneHandler(float progress);
public delegate void OnLoadingLevelHandler();
public delegate void OnLoadingAsyncHandler();
public delegate void OnStateChangeHandler();
public delegate void OnGameEventHandler(GameEvent gameEvent);
