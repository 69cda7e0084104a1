/*
 * Posts an in-app purchase by productId and parses the reply. When the returned player snapshot
 * has a name, it is copied into slot 0 of the shared player info list.
 */
using System;
using System.Collections;


public class APIStorePurchaseIAP : APIBase {

    //1.Data
    [Serializable]
    public class Data : APIBaseData
    {
        public APIPlayerInfoReceive.Data playerInfo;
    }

    //2.Data
    public Data[] data;

    //3.Properties
    public string packageName;
    public string productId;
    public string purchaseToken;
    public bool transactionCompleted;

    //4.Request
    public IEnumerator Request()
    {
        apiURL = "store/purchase_iap.php";

        //Start loader and form
        form = new UnityEngine.WWWForm();
        form.AddField("productId", productId);

        // base.Request performs the post with this form and leaves the body in jsonData, which the
        // next line parses as an array.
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
