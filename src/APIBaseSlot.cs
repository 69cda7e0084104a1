/*
 * Base for slot requests. After the base request fills jsonData, it parses the first array element
 * and pushes its leaderboard and player info into the shared APILeaderboardReceive and
 * APIPlayerInfoReceive objects.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

public class APIBaseSlot : APIBase {

	//1.Base Data
	[Serializable]
	public class APIBaseSlotData {

		public APIPlayerInfoReceive.Data playerInfo;
		public List<APILeaderboardReceive.Data> leaderboard = new List<APILeaderboardReceive.Data>();
	}

	//2.Base Data
	public List<APIBaseSlotData> baseData;

	//3.Request
	public override IEnumerator Request()
	{
		yield return base.Request();
		baseData = JsonHelper.getJsonArray<APIBaseSlotData> (jsonData).ToList();
		if(baseData[0].leaderboard != null)
		{
			APIController.Instance.GetAPI<APILeaderboardReceive>().data = baseData[0].leaderboard;
		}

		// Player info is replaced only when the server marks success. Clearing first leaves the
		// list holding just this one entry.
		if(baseData[0].playerInfo.success == true)
		{
			APIController.Instance.GetAPI<APIPlayerInfoReceive>().data.Clear();
			APIController.Instance.GetAPI<APIPlayerInfoReceive>().data.Add(baseData[0].playerInfo);
		}
	}
}
