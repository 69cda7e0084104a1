/*
 * Posts a form to the API controller's server with the session id in the query string, and keeps
 * retrying until an answer arrives, leaving the answer text in jsonData for subclasses to parse.
 * APIController.Instance supplies the base URL, session, timeout and connection hooks. Between
 * retries, Login may renew the session.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class APIBase : MonoBehaviour
{
    //1.Request
    public string apiURL;
    /// <summary>
    /// A subclass may fill the form before calling Request; a null form is sent empty.
    /// </summary>
    public WWWForm form;
    public string jsonData;

    //2.Log in again before retrying a failed request
    public bool attemptLoginOnFail = true;

    //3.Request: posts form with the session and retries until the server answers, then sets jsonData
    public virtual IEnumerator Request()
    {
        APIController controller = APIController.Instance;
        if (form == null)
        {
            form = new WWWForm();
        }

        yield return controller.OnConnectionRequest();

        bool failed = false;
        while (true)
        {
            // The URL is rebuilt on each pass, so a sessionID renewed by Login in the previous
            // pass is used.
            string url = controller.baseURL + apiURL + "?session_id=" + controller.sessionID;
            bool timedOut;
            using (UnityWebRequest request = UnityWebRequest.Post(url, form))
            {
                request.timeout = controller.timeout;
                yield return request.SendWebRequest();

                bool ok = !request.isNetworkError && !request.isHttpError;
                if (Debug.isDebugBuild) Debug.Log(url + "\n" + (ok ? request.downloadHandler.text : request.error));
                if (ok)
                {
                    jsonData = request.downloadHandler.text;
                    break;
                }
                // The result is read inside the using block, before the request is disposed; it
                // picks the timeout hook over the failure hook.
                timedOut = request.error.Contains("timeout");
            }

            failed = true;
            yield return timedOut ? controller.OnConnectionTimeout() : controller.OnConnectionFailed();
            yield return new WaitForSecondsRealtime(2f);

            if (attemptLoginOnFail)
            {
                yield return controller.Login(controller.username, controller.password);
            }
        }

        if (failed)
        {
            yield return controller.OnConnectionRestored();
        }
        yield return controller.OnConnectionSuccess();

        //The next request starts with a new form
        form = null;
    }
}
