/*
 * Builds one leaderboard section: it destroys the previous rows, creates a row for each named
 * entry in the received leaderboard data with a running rank, and redraws each row. It subscribes
 * to game events on Awake through the shared game controller, which finds or creates that
 * controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using Leaderboard =APILeaderboardReceive;


public class UILeaderboardCategory : MonoBehaviour
{
	public TextMeshProUGUI Title;
	public UILeaderboardItem prefabLeaderboardItem;

	private Leaderboard leaderboardData;
	private List<UILeaderboardItem> uiLeaderBoardItems = new List<UILeaderboardItem>();

	public List<UILeaderboardItem> items
	{
		get
		{
			return uiLeaderBoardItems;
		}
	}

	private void Awake()
	{
		Game.Controller.OnGameEvent += HandleOnGameEvent;
	}

	void HandleOnGameEvent (GameEvent gameEvent)
	{
	}
	
	public IEnumerator Rebuild(string leaderboard, int startRank, int entries)
	{
		// Old rows are destroyed and the list cleared so rebuilding does not stack duplicate rows.
		foreach(var item in uiLeaderBoardItems){
			Destroy(item.gameObject);
		}
		uiLeaderBoardItems.Clear();

		// Ranks are 1-based: a startRank of 52 numbers the first row 53.
		int rank = startRank + 1;

		// All received entries are used; the leaderboard and entries parameters do not limit this
		// loop.
		foreach(var item in APIController.Instance.GetAPI<APILeaderboardReceive>().data){
			// Entries without a name are skipped but still consume their rank, so following rows
			// keep the server's ranks.
			if(string.IsNullOrEmpty(item.playername)){
				rank ++;
				continue;
			}

			var uiItem = Instantiate(prefabLeaderboardItem) as UILeaderboardItem;
			uiItem.gameObject.transform.SetParent(transform);
			uiItem.transform.localScale = Vector3.one;
			uiItem.playerName = item.playername;
			uiItem.playerScore = item.score;
			uiItem.playerRank = rank;
			uiItem.Invalidate();
			
			uiLeaderBoardItems.Add(uiItem);

			rank ++;
		}

		// Redraws every row once more after the list has been built.
		Invalidate();
		yield return null;
	}

	public void Invalidate()
	{
		var playerData = SimpleFramework.GameDataController.Instance.gameData.player;
		
		foreach(var uiItem in uiLeaderBoardItems){
			uiItem.Invalidate();
		}
	
	}
}
