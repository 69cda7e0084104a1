/*
 * Serializable tree of saved game state, rooted at GameData and split into settings, game
 * progress, player, store and account sections. Each section is created with defaults, so a fresh
 * save has no null sections or lists. Nested types hold unlock flags, tracked event progress,
 * points with their caps, and records of in-app purchases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleFramework;

[Serializable]
public class GameData: SimpleFrameworkGameData
{
	public GameDataSettings settings = new GameDataSettings();
	public GameDataGame game = new GameDataGame();
	public GameDataPlayer player = new GameDataPlayer();
	public GameDataStore store = new GameDataStore();

	/// <summary>
	/// Account section: a flag for whether a user was created, plus the user name and password kept
	/// with the save.
	/// </summary>
	public GameDataAPI api = new GameDataAPI();
} 

[Serializable]
public class GameDataAPI
{
	public bool userCreated;
	public string username;
	public string password;
}

[Serializable]
public class GameDataSettings: SimpleFrameworkGameDataSettings
{
	public bool autoSpin;
	/// <summary>
	/// Index of the chosen bet level.
	/// </summary>
	public int betIndex;
}

[Serializable]
public class GameDataGame: SimpleFramworkGameDataGame
{
	/// <summary>
	/// One flag per feature or store item that has been unlocked; each starts false.
	/// </summary>
	[Serializable]
	public class Unlocked
	{
		public bool mediumBetLevels;
		public bool highBetLevels;
		public bool allBetLevels;
		public bool cards;
		public bool storeCoinAttack;
		public bool storeCoinHeartBoost;
		public bool storeCoinHeartContainer;
		public bool levelUp;
		public bool storeNewItem;
	}

	public bool socialPlatfromFirstTimeSignInShown;
	/// <summary>
	/// Starts true, unlike the other flags here.
	/// </summary>
	public bool socialPlatformAccepted = true;
	
	public bool tutorialDone;
	
	/// <summary>
	/// Progress records looked up by event id.
	/// </summary>
	public List<TrackedEvent> trackedEvents = new List<TrackedEvent>();

	public Unlocked unlocked = new Unlocked();
}

[Serializable]
public class TrackedEvent
{
	public string id;
	public double progress;
	public bool completed;

	/// <summary>
	/// Only the id is required; a new event starts incomplete with progress 0 unless other values
	/// are passed.
	/// </summary>
	public TrackedEvent(string id, bool completed = false, double progress = 0){
		this.id = id;
		this.completed = completed;
		this.progress = progress;
	}
}

[Serializable]
public class GameDataPlayer
{
	public int playedAmountOfTimes;
	
	public List<AchievementSimpleData> achievementsReported = new List<AchievementSimpleData>();
	
	/// <summary>
	/// Starts with 0 points, a current cap of 100 and an upper cap of 999.
	/// </summary>
	public MP mp = new MP();
}

[Serializable]
public class MP
{
	public int points;
	public int currentMax = 100;
	public int max = 999;
}

[Serializable]
public class GameDataStore
{
	[Serializable]
	public class IAPItem
	{
		public string packageName;
		public string productId;
		public string purchaseToken;
		public bool transactionCompleted;
	}
	
	/// <summary>
	/// Each purchase keeps its package, product id, purchase token and whether the transaction
	/// completed.
	/// </summary>
	public List<IAPItem> purchasedIAPStoreItems = new List<IAPItem>();
}
