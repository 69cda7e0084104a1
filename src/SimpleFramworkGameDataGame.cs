using UnityEngine;
using System.Collections.Generic;

/*
 	Game data set in the game, is updated and saved by it, and used by the 'logic' scripts
	files that hold variables and update them. 
*/

[System.Serializable]
public class SimpleFramworkGameDataGame{
	
	/// <summary>
	/// Serializable so the list is saved with the game data; each entry tracks whether its progress
	/// was reported.
	/// </summary>
	public List<AchievementSimpleData> achievementsReported=new List<AchievementSimpleData>();
}

[System.Serializable]
public class AchievementSimpleData{
	public string achievementID;
	public double progress;
	public bool reportedSucessfully;
}
