using System;
using System.Collections;
using UnityEngine;

public class APILogin : APIBaseSlot
{
    //1.Data
    [Serializable]
    public class Data : APIBaseData
    {
        public string sessionID;
        public bool userIsBanned;
        public bool usernameDoesNotMeetRequirements;
        public bool usernameNotFound;
    }

    //2.Data
    public Data[] data;

    //3.Request: posts the controller's credentials; APIBaseSlot hands on player info and leaderboard
    public override IEnumerator Request()
    {
        apiURL = "user/login.php";

        //A failed login must not start another login
        attemptLoginOnFail = false;

        form = new WWWForm();
        form.AddField("username", APIController.Instance.username);
        form.AddField("password", APIController.Instance.password);

        yield return base.Request();
        data = JsonHelper.getJsonArray<Data>(jsonData);
    }
}
