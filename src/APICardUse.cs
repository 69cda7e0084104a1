/*
 * Posts a card use with the inherited bet and the chosen cardID, then parses the response array.
 * When the first result carries a player name, that snapshot overwrites slot 0 of the shared
 * player info list.
 */
using System;
using UnityEngine;
using System.Collections;
using SimpleFramework;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Networking;

public class APICardUse : APIAction {

    //1.Data
    [Serializable]
    public class Data : APIActionData
    {

    }

    //2.Data
    public Data[] data;

    //3.Card ID
    public string cardID = string.Empty;

    public void Awake()
    {

    }

    public IEnumerator Request()
    {
        apiURL = "slot/card_use.php";

        //Start loader and form
        form = new UnityEngine.WWWForm();
        form.AddField("bet", bet);
        // cardID defaults to an empty string, so it goes out as an empty field unless set first.
        form.AddField("card", cardID);

        yield return base.Request();
        data = JsonHelper.getJsonArray<Data>(jsonData);

        //Send name and data
        if (!String.IsNullOrEmpty(data[0].playerInfo.playerName))
        {
            // Indexing slot 0 requires the shared list to already hold an entry.
            APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0] = data[0].playerInfo;
        }

        yield return null;
    }
}
