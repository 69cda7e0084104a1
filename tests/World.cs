using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a cleared engine world, with its own save folder; a server stand-in started
/// through Server() stops with the test.
/// </summary>
public abstract class World : IDisposable
{
    SlotServer.Server server;

    protected World()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slotgame-tests", Guid.NewGuid().ToString("N"));
        Screen.width = 1080;
        Screen.height = 1920;
        SimpleFramework.GameModel.isPaused = false;
    }

    public void Dispose()
    {
        server?.Stop();
    }

    /// <summary>Starts the server stand-in on a free port; returns the game's base URL for it.</summary>
    protected string Server(params string[] promoCodes)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = SlotServer.Server.Start(port, promoCodes);
        return "http://127.0.0.1:" + port + "/slot/php/";
    }

    /// <summary>
    /// A GameAPIController pointed at the given base URL, with the loading and no-internet announcements its
    /// hooks show, and the save data loaded.
    /// </summary>
    protected static GameAPIController Api(string baseURL)
    {
        GameAPIController api = null;
        Host.Build(() =>
        {
            api = new GameObject("GameAPIController").AddComponent<GameAPIController>();
            api.localWorkURL = baseURL;
            var spinner = new GameObject("Loader", typeof(UnityEngine.UI.Image)).AddComponent<Loader>();
            new GameObject("Loading", typeof(CanvasGroup)).AddComponent<UIAnnounceLoading>().loader = spinner;
            var noInternet = new GameObject("NoInternet", typeof(CanvasGroup)).AddComponent<UIAnnounceNoInternet>();
            noInternet.errorLogPanel = new GameObject("ErrorLog");
            noInternet.errorLogTextfield = noInternet.errorLogPanel.AddComponent<TMPro.TextMeshProUGUI>();
        });
        SimpleFramework.GameDataController.Instance.Load();
        return api;
    }

    /// <summary>Runs a routine as a coroutine until it ends, failing on a timeout or an exception in the game's code.</summary>
    protected static void Run(System.Collections.IEnumerator routine, float maxSeconds = 120f)
    {
        bool finished = false;
        new GameObject("Runner").AddComponent<MonoBehaviour>().StartCoroutine(Then(routine, () => finished = true));
        Until(() => finished, maxSeconds);
    }

    static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, Action done)
    {
        yield return routine;
        done();
    }

    /// <summary>Runs frames until the condition holds, failing on a timeout or an exception in the game's code.</summary>
    protected static void Until(Func<bool> condition, float maxSeconds = 120f)
    {
        bool reached = Host.RunUntil(condition, maxSeconds);
        Assert.Empty(Host.errors);
        Assert.True(reached, "condition not reached in time");
    }

    /// <summary>A new object with the component; Awake waits until the object's fields are set in build.</summary>
    protected static T Make<T>(Action<T> build = null, params Type[] with) where T : Component
    {
        T made = null;
        Host.Build(() =>
        {
            made = new GameObject(typeof(T).Name, with).AddComponent<T>();
            build?.Invoke(made);
        });
        return made;
    }
}
