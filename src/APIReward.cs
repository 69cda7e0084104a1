/*
 * Posts the chosen reward kind by its enum name, "CREDITS" or "HP_BOOST", and parses the reply. A
 * returned player snapshot with a name is copied into slot 0 of the shared player info list.
 */
using System;
using System.Collections;


public class APIReward : APIBase {

    public enum Reward
    {
        CREDITS,
        HP_BOOST,
    }

    //1.Data
    [Serializable]
    public class Data : APIBaseData
    {
        public APIPlayerInfoReceive.Data playerInfo;
    }

    //2.Reward
    public Reward reward;

    //3.Data
    public Data[] data;

    //4.OnEnable
    public void OnEnable()
    {
        
    }

    //5.Request
    public IEnumerator Request()
    {
        apiURL = "ad/reward.php";

        //Start loader and form
        form = new UnityEngine.WWWForm();
        form.AddField("reward", reward.ToString());
  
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
