/*
 * Posts the user's entered code as "user_entry" and parses the reply. When the returned player
 * snapshot has a name, it is copied into slot 0 of the shared APIPlayerInfoReceive list.
 */
using System;
using System.Collections;

public class APIPromoCode : APIBase {
    //1.Data
    [Serializable]
    public class Data : APIBaseData
    {
        public APIPlayerInfoReceive.Data playerInfo;
        public string uniqueIdentifier = string.Empty;
    }

    //2.Data
    public Data[] data;

    //3.User entry
    public string userEntry = string.Empty;

    //4.OnEnable
    public void OnEnable()
    {

    }

    //5.Request
    public IEnumerator Request()
    {
        apiURL = "promocode/promocode_use.php";

        //Start loader and form
        form = new UnityEngine.WWWForm();
        form.AddField("user_entry", userEntry);

        yield return base.Request();
        data = JsonHelper.getJsonArray<Data>(jsonData);

        //Send name and data
        if (!String.IsNullOrEmpty(data[0].playerInfo.playerName))
        {
            APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0] = data[0].playerInfo;
        }

        yield return null;
    }
}
