/*
 * Fetches the player's state and stores the parsed array as a list. Other API classes overwrite
 * element 0 of this list, making it the shared player snapshot.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

public class APIPlayerInfoReceive : APIBase {

	//1.Data
	[Serializable]
	public class Data : APIBaseData {

		public string playerName;
		public bool gameSession;
		public bool gameSessionInProgress;
		public int attackPower;
		public int hp;
		public int hpBoost;
		public int hpMax;
		public int credits;
		public int score;
		public int scoreGained;
		public int scoreNextLevel;
		public int scoreNextLevelRemain;
		public int level;
		public int rank;
		public int cards;
		public int freespins;
		public int superspins;
		public int purchasedAttackPower;
		public SpinType spinType;
	}

	//2.Data
	public List<Data> data = new List<Data>();

	//3.Request
	public IEnumerator Request()
	{
		apiURL = "game/playerinfo_receive.php";

		yield return base.Request();
		// Assigning a new list replaces the old one, so references held to the previous list do
		// not see this update.
		data = JsonHelper.getJsonArray<Data>(jsonData).ToList();
		yield return null;
	}
}
