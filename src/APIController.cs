using System.Collections;
using UnityEngine;

public class APIController : MonoBehaviour
{
    //1.Instance: the controller in the scene; none is created
    private static APIController instance;

    public static APIController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(APIController)) as APIController;
            }
            return instance;
        }
    }

    //2.Server and session
    public string baseURL;
    public string username;
    public string password;
    public string sessionID;

    //3.Request timeout in seconds
    public int timeout = 10;

    //4.Get API: the T on this object, added when missing
    public T GetAPI<T>() where T : APIBase
    {
        T api = GetComponent<T>();
        if (api == null)
        {
            api = gameObject.AddComponent<T>();
        }
        return api;
    }

    //5.Login: empty arguments leave the credentials to UserAuthorize; the session is kept on success
    public IEnumerator Login(string username, string password)
    {
        if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(password))
        {
            yield return UserAuthorize();
        }
        else
        {
            this.username = username;
            this.password = password;
        }

        APILogin login = GetAPI<APILogin>();
        yield return login.Request();

        if (login.data[0].success)
        {
            sessionID = login.data[0].sessionID;
        }
    }

    //6.Hooks
    public virtual IEnumerator UserAuthorize()
    {
        yield break;
    }

    public virtual IEnumerator OnConnectionRequest()
    {
        yield break;
    }

    public virtual IEnumerator OnConnectionTimeout()
    {
        yield break;
    }

    public virtual IEnumerator OnConnectionFailed()
    {
        yield break;
    }

    public virtual IEnumerator OnConnectionRestored()
    {
        yield break;
    }

    public virtual IEnumerator OnConnectionSuccess()
    {
        yield break;
    }
}
