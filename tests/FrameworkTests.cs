/*
 * Integration tests for the framework layer, run inside the test-only World base, whose Host,
 * Until, Make and Run drive simulated frames, scenes and input. Boot wires a Loader scene with a
 * fade transition that hands off to a Game scene, and keeps the fade's CanvasGroup in a field so
 * the tests can sample its alpha while loading runs. The other tests cover saving, scene loading,
 * events, helpers, language switching, aspect letterboxing, list shuffling, material caching, a
 * wheel demo and object lifetimes. Most facts come from observable results after a measured amount
 * of simulated time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SimpleFramework;
using SmartLocalization;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests : World
{
    /// <summary>
    /// Set inside the Loader scene's build callback, so it stays null until that scene has been
    /// built; the sampling lambda in Boot_LoadsSceneWithFade checks for null for that reason.
    /// </summary>
    CanvasGroup fade;

    static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Registers both scenes before loading Loader, because Initialize names "Game" as its next
    /// scene and that scene must already exist when Initialize asks for it.
    /// </summary>
    void Boot()
    {
        Host.RegisterScene("Loader", () =>
        {
            var init = new GameObject("Initialize").AddComponent<Initialize>();
            init.sceneToLoad = "Game";
            init.effectIndex = 0;
            init.appSettings = ScriptableObject.CreateInstance<AppSettings>();
            init.appSettings.platformAppID = "com.slot";
            var effects = new GameObject("Effects").AddComponent<SceneTransitionEffects>();
            var go = new GameObject("Fade");
            go.transform.SetParent(effects.transform);
            fade = go.AddComponent<SceneTransitionFade>().GetComponent<CanvasGroup>();
            // The fade object is added to the effects list, and effectIndex 0 above selects this
            // entry.
            effects.effects.Add(go);
        });
        Host.RegisterScene("Game", () => new GameObject("Level"));
        SceneManager.LoadScene("Loader");
    }

    [Fact]
    public void Boot_LoadsSceneWithFade()
    {
        Boot();
        float max = 0f;
        // Records the highest alpha seen on any frame until Game is active, so the test can show
        // the fade reached full cover at some point, not just its end state.
        Until(() => { if (fade != null) max = Math.Max(max, fade.alpha); return Active == "Game"; });
        // Allows time for the fade to clear after the scene switch; the alpha is then expected
        // back at 0.
        Host.RunFor(0.6f);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, GameDataController.Instance.gameData.deviceID);
        Assert.True(Game.Controller.frameworkInitialized);
        Assert.Equal(1f, max, 2);
        Assert.Equal(0f, fade.alpha, 2);
        Game.Controller.OpenAppInDeviceStore();
        Assert.Equal("market://details?id=com.slot", Host.openedURL);
    }

    [Fact]
    public void Boot_ForeignSave()
    {
        // Writes a save whose deviceID differs from this device's ID before booting.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "gamedata.json"), "{\"deviceID\":\"other\"}");
        // With debug build off, the foreign save stops start-up: the framework stays uninitialised
        // and the Loader scene stays active for 2 s. SaveData_RoundTrip does not touch this flag,
        // and there a foreign ID passes SaveDataDeviceIDCheckOK.
        Debug.isDebugBuild = false;
        Boot();
        Host.RunFor(2f);
        Assert.False(Game.Controller.frameworkInitialized);
        Assert.Equal("Loader", Active);
        // After a Host reset the same Boot completes and reaches Game.
        Host.Reset();
        Boot();
        Until(() => Active == "Game");
        Assert.True(Game.Controller.frameworkInitialized);
    }

    [Fact]
    public void LoadingScreens()
    {
        Host.RegisterScene("Next", () => { });
        var clip = new AudioClip();
        LoadScreen screen = null;
        Canvas canvas = null;
        Host.Build(() =>
        {
            // The canvas is kept to check that it is shown only while a scene loads.
            canvas = new GameObject("LoadingScreen").AddComponent<LoadingScreen>().GetComponent<Canvas>();
            screen = new GameObject("LoadScreen").AddComponent<LoadScreen>();
            screen.BGMMainMenu = clip;
            screen.logoGame = new GameObject("Logo").AddComponent<RectTransform>();
            screen.uiAnnounceLoading = new GameObject("Loading", typeof(CanvasGroup)).AddComponent<UIAnnounceLoading>();
            screen.uiAnnounceLoading.loader = new GameObject("Loader", typeof(Image)).AddComponent<Loader>();
        });
        // One frame in, the logo is still scaled up between 1.1 and 1.2; after 1.1 s it has
        // settled at exactly 1.
        Host.Frame();
        Transform logo = screen.logoGame, spinner = screen.uiAnnounceLoading.loader.transform;
        Image image = spinner.GetComponent<Image>();
        Assert.InRange(logo.localScale.x, 1.1f, 1.2f);
        float fill = image.fillAmount, turn = spinner.localEulerAngles.z;
        // The spinner's fill and rotation must both change over this time, and the menu music clip
        // must be playing on one of the SoundEngine's sources.
        Host.RunFor(1.1f);
        Assert.Equal(1f, logo.localScale.x, 3);
        Assert.NotEqual(fill, image.fillAmount);
        Assert.NotEqual(turn, spinner.localEulerAngles.z);
        Assert.Contains(SoundEngine.Instance.GetComponentsInChildren<AudioSource>(), s => s.clip == clip && s.isPlaying);

        // The canvas starts disabled, so the handler can only see it enabled if the loading screen
        // turns it on during the load; it must be off again once loading ends.
        canvas.enabled = false;
        bool shown = false;
        Game.Controller.OnLoadingScene += p => shown |= canvas.enabled;
        Game.Controller.LoadScene("Next");
        Until(() => Active == "Next" && !Game.Controller.isLoadingScene);
        Assert.True(shown);
        Assert.False(canvas.enabled);
    }

    [Fact]
    public void Spinner_RunsUntilHidden()
    {
        // Show runs by itself here with no loading screen around it.
        var loader = Make<Loader>(null, typeof(Image));
        var image = loader.GetComponent<Image>();
        loader.StartCoroutine(loader.Show());
        // Early in the cycle the fill grows clockwise, between 0.3 and 0.9; by 0.8 s the direction
        // has reversed.
        Host.RunFor(0.3f);
        Assert.True(image.fillClockwise);
        Assert.InRange(image.fillAmount, 0.3f, 0.9f);
        Host.RunFor(0.5f);
        Assert.False(image.fillClockwise);
        Host.RunFor(1f);
        // Compares rotation across a single frame to show the spin is still running after 1.8 s.
        float turn = loader.transform.localEulerAngles.z;
        Host.Frame();
        Assert.NotEqual(turn, loader.transform.localEulerAngles.z);
        // 1.2 s after Hide, fill and rotation are sampled and must not change over the next 2 s,
        // which shows the animation has stopped.
        loader.StartCoroutine(loader.Hide());
        Host.RunFor(1.2f);
        float fill = image.fillAmount;
        turn = loader.transform.localEulerAngles.z;
        Host.RunFor(2f);
        Assert.Equal(fill, image.fillAmount);
        Assert.Equal(turn, loader.transform.localEulerAngles.z);
    }

    [Fact]
    public void SaveData_RoundTrip()
    {
        var events = new List<GameEvent>();
        Game.Controller.OnGameEvent += events.Add;
        var data = GameDataController.Instance;
        // With no save on disk, Load returns false and still fills gameData with this device's ID;
        // this raises GAMEDATA_NOT_FOUND.
        Assert.False(data.Load());
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, data.gameData.deviceID);
        data.gameData.player.playedAmountOfTimes = 7;
        // A foreign ID is saved on purpose; after the reload the device check still passes.
        data.gameData.deviceID = "other";
        data.Save(true);
        // Clearing gameData makes sure the played count of 7 comes back from disk and not from
        // memory.
        data.gameData = null;
        Assert.True(data.Load());
        Assert.Equal(7, data.gameData.player.playedAmountOfTimes);
        Assert.True(data.SaveDataDeviceIDCheckOK());
        // Exactly two events in this order: one failed load, then one successful load. Saving
        // raises no event.
        Assert.Equal(new[] { GameEvent.GAMEDATA_NOT_FOUND, GameEvent.GAMEDATA_LOADED }, events);
    }

    [Fact]
    public void Controller_Scenes()
    {
        int builds = 0;
        Host.RegisterScene("A", () => { builds++; new GameObject("Cam").AddComponent<Camera>(); });
        Host.RegisterScene("B", () => builds++);
        var gc = GameController.Instance;
        gc.LoadLevel("A");
        // The build counter confirms that LoadLevel ran scene A's builder exactly once.
        Until(() => builds == 1 && !gc.isLoadingLevel);
        gc.LoadLevel("B");
        Until(() => Active == "B" && !gc.isLoadingLevel);
        // LoadScene("B") is called while A is still loading and is dropped: A ends up active and
        // the build count is 3, not 4.
        gc.LoadScene("A");
        gc.LoadScene("B");
        Until(() => !gc.isLoadingScene);
        Assert.Equal("A", Active);
        Assert.Equal(3, builds);
        var cam = Camera.main;
        // Restart rebuilds the current scene (build 4), so the old camera is destroyed and a new
        // main camera exists, while the controller singleton outlives the reload.
        gc.StartCoroutine(gc.Restart());
        Until(() => builds == 4);
        Assert.True(cam == null && Camera.main != null);
        Assert.True(gc == GameController.Instance);
    }

    [Fact]
    public void Controller_Events()
    {
        var gc = Game.Controller;
        var events = new List<GameEvent>();
        gc.OnGameEvent += events.Add;
        int changes = 0;
        gc.OnStateChange += () => changes++;
        // Each PauseToggle flips GameModel.isPaused and raises PAUSE or UNPAUSE.
        gc.PauseToggle();
        Assert.True(GameModel.isPaused);
        gc.PauseToggle();
        Assert.False(GameModel.isPaused);
        // Setting the state once fires one OnStateChange, and the previous state stays NONE.
        gc.GameState = GameState.PLAYING;
        Assert.Equal(1, changes);
        Assert.Equal(GameState.NONE, gc.PreviousGameState);
        var model = GameModel.Instance;
        // Each value is set twice, but only real changes raise events, so 4 events are expected,
        // not 6.
        model.userInputEnabled = false;
        model.userInputEnabled = false;
        model.userInputEnabled = true;
        model.userInputEnabled = true;
        Assert.Equal(new[] { GameEvent.PAUSE, GameEvent.UNPAUSE, GameEvent.USER_INPUT_DISABLED, GameEvent.USER_INPUT_ENABLED }, events);
        // A scene load while paused ends the pause, time scale included.
        Host.RegisterScene("A", () => { });
        var framework = Make<SimpleFrameworkGameController>();
        framework.PauseToggle();
        framework.LoadScene("A");
        Until(() => !framework.isLoadingScene);
        Assert.Equal((false, 1f), (GameModel.isPaused, Time.timeScale));
    }

    [Fact]
    public void Controller_Helpers()
    {
        var gc = GameController.Instance;
        var cam = new GameObject("Cam").AddComponent<Camera>();
        // Returns the existing camera. For Canvas the result sits on the controller's own
        // GameObject.
        Assert.Same(cam, gc.GetAsInstance<Camera>());
        Assert.Same(gc.gameObject, gc.GetAsInstance<Canvas>().gameObject);
        var culture = CultureInfo.CurrentUICulture;
        // The UI culture is process-wide, so the finally block puts it back for later tests.
        try
        {
            // French falls back to "en", while Japanese is returned as "ja".
            CultureInfo.CurrentUICulture = new CultureInfo("fr");
            Assert.Equal("en", gc.SupportedSystemLanguage());
            CultureInfo.CurrentUICulture = new CultureInfo("ja");
            Assert.Equal("ja", gc.SupportedSystemLanguage());
        }
        finally { CultureInfo.CurrentUICulture = culture; }
        gc.OpenAppInDeviceStore("com.x");
        Assert.Equal("market://details?id=com.x", Host.openedURL);
        Screen.width = 960;
        Screen.height = 540;
        // At 960x540 the scale is expected to be exactly 2.
        Assert.Equal(2f, GameModel.ResScale());
        Assert.False(GameModel.IsAppInstalled("com.x"));
    }

    [Fact]
    public void Language_Switches()
    {
        // Each language component sets the language when it becomes enabled: the Japanese one,
        // then the English one; re-enabling the Japanese object switches back to "はい".
        var ja = Make<DeleteOKLangJap>();
        Assert.Equal("はい", LanguageManager.Instance.GetTextValue("Dialog.Button.Yes"));
        Make<DeleteOKLANGEN>();
        Assert.Equal("Yes", LanguageManager.Instance.GetTextValue("Dialog.Button.Yes"));
        ja.gameObject.SetActive(false);
        ja.gameObject.SetActive(true);
        Assert.Equal("はい", LanguageManager.Instance.GetTextValue("Dialog.Button.Yes"));
    }

    [Fact]
    public void Aspect_Boxes()
    {
        // 1080x2400 is narrower than 9:16, so the view is letterboxed: 2400 × 0.8 = 1920 px high,
        // which gives 1080/1920 = 9:16, with 0.1 bars top and bottom.
        Screen.width = 1080;
        Screen.height = 2400;
        AssertRect(0f, 0.1f, 1f, 0.8f);
        // 1920x1080 is pillarboxed to 9:16: 1080 × 9/16 = 607.5 px, and 607.5/1920 ≈ 0.3164 wide,
        // centred at (1 − 0.3164)/2 ≈ 0.3418.
        Screen.width = 1920;
        Screen.height = 1080;
        AssertRect(0.3418f, 0f, 0.3164f, 1f);
    }

    /// <summary>
    /// Builds a fresh CameraAspect camera for the current screen size, lets it run one frame, then
    /// compares x, y, width and height with the expected values to 3 decimals.
    /// </summary>
    static void AssertRect(params float[] expected)
    {
        var cam = Make<CameraAspect>(null, typeof(Camera)).GetComponent<Camera>();
        Host.Frame();
        Rect r = cam.rect;
        Assert.All(expected.Zip(new[] { r.x, r.y, r.width, r.height }), p => Assert.Equal(p.First, p.Second, 3));
    }

    [Fact]
    public void Shuffle_Reorders()
    {
        // The fixed seed makes the shuffle repeatable, so the check that the order has changed
        // cannot fail by chance.
        UnityEngine.Random.InitState(3);
        var source = Enumerable.Range(0, 20).ToList();
        var shuffled = source.Shuffle();
        // Shuffle drains the source list and returns a new list holding the same 20 numbers in
        // another order.
        Assert.Empty(source);
        Assert.Equal(Enumerable.Range(0, 20), shuffled.OrderBy(i => i));
        Assert.NotEqual(Enumerable.Range(0, 20), shuffled);
    }

    [Fact]
    public void Materials_PerShader()
    {
        Host.RegisterShader("Hidden/Post FX/Bloom");
        Host.RegisterShader("Blit");
        var factory = new MaterialFactory();
        Material bloom = factory.Get("Hidden/Post FX/Bloom"), blit = factory.Get("Blit");
        // Get caches one material per shader name, and names each "PostFX - " plus the last path
        // segment; an unregistered shader throws ArgumentException.
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        Assert.NotSame(bloom, blit);
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal("PostFX - Blit", blit.name);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        // Dispose destroys the cached materials, and a frame passes so that Unity's deferred
        // destroy completes. After that, Get builds a fresh material instead of returning a
        // destroyed one.
        factory.Dispose();
        Host.Frame();
        Assert.True(bloom == null && blit == null);
        Assert.True(factory.Get("Blit") != null);
    }

    [Fact]
    public void Wheel_Spins()
    {
        var wheel = Make<ExampleWheelController>(w =>
        {
            w.acceleration = 50f;
            w.motionVectorRenderer = new GameObject("Body").AddComponent<Renderer>();
        }, typeof(Rigidbody));
        Material m = wheel.motionVectorRenderer.material;
        int id = Shader.PropertyToID("_MotionAmount");
        // Holding Up raises _MotionAmount from 0.01–0.2 at 0.2 s to a cap of 0.25 by 1.2 s, with
        // the body spinning faster than 25 rad/s about negative x.
        Host.SetKey(KeyCode.UpArrow, true);
        Host.RunFor(0.2f);
        Assert.InRange(m.GetFloat(id), 0.01f, 0.2f);
        Host.RunFor(1f);
        Assert.Equal(0.25f, m.GetFloat(id));
        Assert.True(wheel.GetComponent<Rigidbody>().angularVelocity.x < -25f);
        Host.SetKey(KeyCode.UpArrow, false);
        // 3 s of Down drives the motion amount to the opposite cap, −0.25.
        Host.SetKey(KeyCode.DownArrow, true);
        Host.RunFor(3f);
        Assert.Equal(-0.25f, m.GetFloat(id));
    }

    [Fact]
    public void Lifetimes()
    {
        // Particles are stopped at 1 s: still playing at 0.9 s, stopped at 1.1 s. The object
        // itself still exists at 1.1 s and is gone by 2.1 s.
        var kill = Make<KillScript>(k => { k.stopAnyPEBefore = true; k.time = 1f; k.stopTimePE = 1f; });
        var particles = new GameObject("PE").AddComponent<ParticleSystem>();
        particles.transform.SetParent(kill.transform);
        particles.Play();
        Host.RunFor(0.9f);
        Assert.True(particles.isPlaying);
        Host.RunFor(0.2f);
        Assert.False(particles.isPlaying);
        Assert.True(kill != null);
        Host.RunFor(1f);
        Assert.True(kill == null);

        // With the time scale at 0, only the KillScript with timeScaleBased off counts its 0.5 s
        // and is destroyed.
        Time.timeScale = 0f;
        var scaled = Make<KillScript>(k => k.time = 0.5f);
        var real = Make<KillScript>(k => { k.time = 0.5f; k.timeScaleBased = false; });
        Host.RunFor(1f);
        Assert.True(real == null && scaled != null);

        // A scene load destroys the plain object but keeps the one with DontDestroy.
        var kept = Make<DontDestroy>();
        var plain = new GameObject("Plain");
        Host.RegisterScene("A", () => { });
        SceneManager.LoadScene("A");
        Host.Frame();
        Assert.True(kept != null && plain == null);
    }
}
