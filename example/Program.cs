// The host's part of a run: builds the two scenes Unity would load from scene files, loads the loader scene
// and runs frames until the game scene's debug spins are done. The game server is the stand-in in
// stubs/SlotServer, at the address given as the first argument.
using SimpleFramework;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        // When no argument is given, this default is handed to GameAPIController.localWorkURL in
        // the Game builder below.
        string server = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/slot/php/";
        // Stays null until the Game builder runs, so the RunUntil condition stays false while only
        // Loader objects exist.
        APIDebugSlot debugSlot = null;

        Host.RegisterScene("Loader", () =>
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            var initialize = new GameObject("Initialize").AddComponent<Initialize>();
            // effectIndex 0 matches the only entry added to effects below.
            initialize.sceneToLoad = "Game";
            initialize.effectIndex = 0;
            var effects = new GameObject("SceneTransitionEffects").AddComponent<SceneTransitionEffects>();
            var fade = new GameObject("Fade");
            // The fade is a child of the effects object, whose Awake calls DontDestroyOnLoad, so
            // the fade survives the switch to Game with it.
            fade.transform.SetParent(effects.transform);
            fade.AddComponent<SceneTransitionFade>();
            effects.effects.Add(fade);
            new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
            var loadScreen = new GameObject("LoadScreen").AddComponent<LoadScreen>();
            loadScreen.BGMMainMenu = new AudioClip { name = "BGMMainMenu" };
            loadScreen.logoGame = new GameObject("LogoGame").AddComponent<RectTransform>();
            loadScreen.logoTalmerix = new GameObject("LogoTalmerix").AddComponent<RectTransform>();
            loadScreen.uiAnnounceLoading = LoadingAnnouncement();
        });

        Host.RegisterScene("Game", () =>
        {
            new GameObject("GameAPIController").AddComponent<GameAPIController>().localWorkURL = server;
            LoadingAnnouncement();
            var noInternet = new GameObject("NoInternet", typeof(CanvasGroup));
            var errorLogPanel = new GameObject("ErrorLogPanel");
            errorLogPanel.transform.SetParent(noInternet.transform);
            var announceNoInternet = noInternet.AddComponent<UIAnnounceNoInternet>();
            announceNoInternet.errorLogPanel = errorLogPanel;
            announceNoInternet.errorLogTextfield = errorLogPanel.AddComponent<TextMeshProUGUI>();
            // Assigned here so the RunUntil condition can read it. That condition waits for this
            // count of 3 to reach 0.
            debugSlot = new GameObject("APIDebugSlot").AddComponent<APIDebugSlot>();
            debugSlot.spins = 3;
        });

        SceneManager.LoadScene("Loader");
        // The condition needs both a Game scene object and its spin count at 0.
        bool done = Host.RunUntil(() => debugSlot != null && debugSlot.spins == 0, 300f);
        Debug.Log(done ? "Debug spins done." : "The debug spins did not finish.");
        // The exit code is 0 when the spins finished and 1 otherwise.
        return done ? 0 : 1;
    }

    /// <summary>
    /// Builds a CanvasGroup object with a child named Loader that carries an Image and the Loader
    /// component, and wires that component into UIAnnounceLoading.loader.
    /// </summary>
    static UIAnnounceLoading LoadingAnnouncement()
    {
        var announcement = new GameObject("LoadingAnnouncement", typeof(CanvasGroup));
        var spinner = new GameObject("Loader", typeof(Image));
        spinner.transform.SetParent(announcement.transform);
        var loading = announcement.AddComponent<UIAnnounceLoading>();
        loading.loader = spinner.AddComponent<Loader>();
        return loading;
    }
}
