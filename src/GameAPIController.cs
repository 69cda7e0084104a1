/*
 * Sets up the game's API connection. On authorization it picks the base URL from the server
 * setting, creates and saves device-based credentials on first run, and loads the stored
 * credentials into the controller. Connection events drive the loading and no-internet
 * announcements. Running loader coroutines are stopped before a new one starts, so a late hide
 * cannot close a freshly shown loader.
 */
using System.Collections;
using Save = SimpleFramework.GameDataController;
using SimpleFramework;

public class GameAPIController : APIController {

	//Enums
	public enum Server
	{
		LOCAL_WORK,
		LIVE,
	}

	//1.Coroutines
	public UnityEngine.Coroutine loaderShow;
	public UnityEngine.Coroutine loaderHide;

	//2.Server
	public Server server;
	public string localWorkURL = "http://192.168.100.22/slot/php/";

	//3.Set URL
	public void SetServerURL()
	{
		// For a server value outside these two cases, baseURL keeps its previous value.
		switch (server)
		{
			case Server.LOCAL_WORK:
				baseURL = localWorkURL;
				break;

			case Server.LIVE:
				baseURL = "https://www.slotgame.example/app/slot/php/";
				break;
		}
	}

	//4.Authorize
	public override IEnumerator UserAuthorize()
	{
		SetServerURL();

		//Check if we have create a new player in a previous session. Otherwise create a new player
		if (GameDataController.Instance.gameData.api.userCreated)
		{
			GetUserData();
		}
		else
		{
			// On first run, the device's unique identifier becomes the username and a fixed
			// password string is stored. userCreated is set before Save so later sessions take the
			// branch above.
			GameDataController.Instance.gameData.api.username = UnityEngine.SystemInfo.deviceUniqueIdentifier;
			GameDataController.Instance.gameData.api.password = "PLACEHOLDER_API_PASSWORD";
			GameDataController.Instance.gameData.api.userCreated = true;

			GameDataController.Instance.Save(true);

			GetUserData();

		}

		yield return null;
	}

	//5.Reset loader coroutine
	private void ResetLoaderCoroutine()
	{
		if (loaderHide != null)
		{
			StopCoroutine(loaderHide);
		}

		if (loaderShow != null)
		{
			StopCoroutine(loaderShow);
		}
	}

	//6.OnConnectionRequest
	public override IEnumerator OnConnectionRequest()
	{
		ResetLoaderCoroutine ();
		loaderShow = StartCoroutine(GameController.Instance.GetAsInstance<UIAnnounceLoading> ().Show ());
		yield return base.OnConnectionRequest();	
	}

	//7.OnConnectionTimeout
	public override IEnumerator OnConnectionTimeout()
	{
		// Started without waiting, so the base timeout handling runs alongside the announcement.
		StartCoroutine(GameController.Instance.GetAsInstance<UIAnnounceNoInternet> ().Show ());
		yield return base.OnConnectionTimeout();
	}

	//8.OnConnectionFailed
	public override IEnumerator OnConnectionFailed()
	{
		// Unlike the request and timeout handlers, this waits for the announcement to finish
		// showing and does not call the base handler.
		yield return GameController.Instance.GetAsInstance<UIAnnounceNoInternet> ().Show ();
		yield return null;
	}

	//9.OnConnectionRestored
	public override IEnumerator OnConnectionRestored()
	{
		yield return GameController.Instance.GetAsInstance<UIAnnounceNoInternet> ().Hide ();
		yield return null;
	}

	//10.OnConnectionSuccess
	public override IEnumerator OnConnectionSuccess()
	{
		ResetLoaderCoroutine ();
		loaderHide = StartCoroutine(GameController.Instance.GetAsInstance<UIAnnounceLoading> ().Hide ());
		yield return base.OnConnectionSuccess ();
	}

	//11.Get user data
	private void GetUserData()
	{
		// Copies the saved credentials into the inherited username and password fields.
		username = GameDataController.Instance.gameData.api.username;
		password = GameDataController.Instance.gameData.api.password;
	}
}
