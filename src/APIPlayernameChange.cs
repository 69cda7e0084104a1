/*
 * Posts newPlayerName as "new_playername" and stores the parsed reply, which includes the
 * resulting name and an invalidCharacters flag.
 */
using System.Collections;
using System;

public class APIPlayernameChange : APIBase {

	//1.Data
	[Serializable]
	public class Data : APIBaseData {

		public string playerName;
		public bool invalidCharacters;
	}

	//2.New player name input
	public string newPlayerName;

	//3.Data
	public Data[] data;

	//4.Request
	public IEnumerator Request()
	{
		apiURL = "game/playername_change.php";

		//Start loader and form
		form = new UnityEngine.WWWForm();
		// newPlayerName must be set first, since ToString on a null string throws.
		form.AddField("new_playername", newPlayerName.ToString());

		yield return base.Request();
		data = JsonHelper.getJsonArray<Data> (jsonData);
		yield return null;
	}
}
