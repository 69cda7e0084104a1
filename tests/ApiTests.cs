/*
 * Tests that drive the game's API controllers against a local slot server inside the simulated
 * Unity world that World and Host provide. Each request's coroutine is handed to Run before its
 * result is read, and Until waits on conditions that settle over several frames. Shared helpers
 * log a player in, repeat spins until an outcome turns up, and open loopback listeners to stand in
 * for a server that is down or one that never answers. Checks on the API's data objects sit beside
 * checks on the UI components that show them and on the save file written to the persistent data
 * path.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SimpleFramework;
using SimpleFramework.UI;
using TMPro;
using UIGamePlayerStats;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Act = APIRequestSpin.Action;

public class ApiTests : World
{
    /// <summary>
    /// Builds a controller against a new server set up with the given codes and logs in with empty
    /// credentials, so the test starts with a session and player info already loaded; PromoCode
    /// shows that a code passed here is one the server redeems.
    /// </summary>
    GameAPIController Play(params string[] codes)
    {
        var api = Api(Server(codes));
        Run(api.Login("", ""));
        return api;
    }

    /// <summary>
    /// Several tests use Assert.Same to show that spin and IAP responses carry this same object, so
    /// it reflects their updates without a separate player info request.
    /// </summary>
    static APIPlayerInfoReceive.Data Info(APIController api) => api.GetAPI<APIPlayerInfoReceive>().data[0];

    /// <summary>
    /// The action is set again before every request because a response can change it, as the heal
    /// loop in Spin shows. Spins have random outcomes, so the bound turns a case that never comes
    /// up into a test failure rather than a hang.
    /// </summary>
    static APIRequestSpin.Data SpinUntil(APIController api, Act action, Func<APIRequestSpin.Data, bool> stop, int bound = 800)
    {
        var spin = api.GetAPI<APIRequestSpin>();
        spin.bet = 1;
        for (int i = 0; i < bound; i++)
        {
            spin.action = action;
            Run(spin.Request());
            if (stop(spin.data[0])) return spin.data[0];
        }
        throw new Xunit.Sdk.XunitException("spin bound reached");
    }

    static TcpListener Listen()
    {
        // Port 0 lets the system choose a free port. Connection stops one listener to get a port
        // that nothing serves, and keeps another open that never accepts, so requests sent there
        // get no answer.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        return l;
    }

    static int Port(TcpListener l) => ((IPEndPoint)l.LocalEndpoint).Port;

    static string SaveFile => Path.Combine(Application.persistentDataPath, "gamedata.json");

    [Fact]
    public void Login()
    {
        // The first login creates a user named by the device identifier and writes the save file.
        // After Host.Reset, a new controller must read that file and log in again as the same
        // user.
        string url = Server();
        var api = Api(url);
        Run(api.Login("", ""));
        var saved = GameDataController.Instance.gameData.api;
        Assert.True(saved.userCreated);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, saved.username);
        Assert.True(File.Exists(SaveFile));
        Assert.Equal("Player1", Info(api).playerName);

        // The path is kept across Host.Reset and put back, so the second controller reads the save
        // file the first one wrote.
        string path = Application.persistentDataPath;
        Host.Reset();
        Application.persistentDataPath = path;
        api = Api(url);
        Assert.True(GameDataController.Instance.gameData.api.userCreated);
        Run(api.Login("", ""));
        Assert.Equal(saved.username, api.username);
        Assert.NotEmpty(api.sessionID);
        Assert.Equal("Player1", Info(api).playerName);
    }

    [Fact]
    public void PlayerInfo()
    {
        var api = Play();
        var info = api.GetAPI<APIPlayerInfoReceive>();
        // Clearing first means the assertion can only pass on data from this request, not on what
        // login left behind.
        info.data.Clear();
        Run(info.Request());
        Assert.Equal(("Player1", 1000, 1, 1), (Info(api).playerName, Info(api).credits, Info(api).level, Info(api).rank));
    }

    [Fact]
    public void SlotInit()
    {
        var api = Play();
        // A win and a purchase come before init, so its response has win and thanks notices to
        // report, and the leaderboard holds the player.
        SpinUntil(api, Act.ATTACK, x => x.win);
        var buy = api.GetAPI<APIStorePurchaseVirtual>();
        buy.uid = "hp_container";
        Run(buy.Request());
        // Cleared so that the checks below show init itself fills player info and the leaderboard.
        api.GetAPI<APIPlayerInfoReceive>().data.Clear();
        api.GetAPI<APILeaderboardReceive>().data.Clear();
        var init = api.GetAPI<APISlotRequestInit>();
        Run(init.Request());
        var d = init.data[0];
        Assert.Equal(20, d.strip0.Length);
        Assert.All(d.strip0.Concat(d.strip1).Concat(d.strip2), s => Assert.Matches("^Sym[0-7]$", s));
        Assert.Equal(("Enemy1", 18, 20), (d.enemySpriteID, d.enemyHP, d.enemyHPMax));
        Assert.Equal(new[] { 1, 2, 3, 5, 10 }, d.betLevels);
        Assert.Equal(100, d.dailyPayoutCoins);
        Assert.Equal(Info(api).credits, d.creditsAfterDailyPayoutCoins);
        Assert.Equal(("Player1", 5), (d.globalWinNotify[0].playername, d.globalWinNotify[0].win));
        Assert.Equal("Player1", d.globalThanksNotify[0].playername);
        Assert.Equal("Player1", api.GetAPI<APILeaderboardReceive>().data[0].playername);
        // A second init straight after the first pays no daily coins.
        Run(init.Request());
        Assert.Equal(0, init.data[0].dailyPayoutCoins);
    }

    [Fact]
    public void Spin()
    {
        var api = Play();
        var d = SpinUntil(api, Act.ATTACK, x => true);
        Assert.Equal(3, d.stopPositions.Length);
        Assert.All(d.stopPositions, p => Assert.InRange(p, 0, 19));
        Assert.Same(d.playerInfo, Info(api));
        // Credits start at 1000 and a bet of 1 costs 1. A loss leaves 999; a win pays 5, as
        // SlotInit's win notice shows, giving 1000 - 1 + 5 = 1004.
        Assert.Equal(d.win ? 1004 : 999, Info(api).credits);
        var spin = api.GetAPI<APIRequestSpin>();
        // The predicate reads the action after each response: losing heal spins leave HEAL, while
        // the winning one must switch it to ATTACK.
        var won = SpinUntil(api, Act.HEAL, x =>
        {
            Assert.Equal(x.win ? Act.ATTACK : Act.HEAL, spin.action);
            return x.win;
        });
        Assert.Equal(5, won.heal);
    }

    [Fact]
    public void DebugSlot()
    {
        var api = Api(Server());
        // With no game data, the debug component has to set up a session on its own before
        // counting its two spins down to zero.
        GameDataController.Instance.gameData = null;
        var debug = Make<APIDebugSlot>(d => d.spins = 2);
        Until(() => debug.spins == 0);
        Assert.NotEmpty(api.sessionID);
        Run(api.GetAPI<APIPlayerInfoReceive>().Request());
        // The debug spin's credits must match what a fresh player info request reports.
        Assert.Equal(Info(api).credits, debug.data[0].credits);
        Assert.Equal(3, debug.data[0].stopPositions.Length);
    }

    [Fact]
    public void Cards()
    {
        // Both codes are redeemed before spinning. In PromoCode a code adds 1000 credits, which
        // gives the run of up to 3000 bet-1 spins more to draw on.
        var api = Play("A", "B");
        var promo = api.GetAPI<APIPromoCode>();
        foreach (string code in new[] { "A", "B" })
        {
            promo.userEntry = code;
            Run(promo.Request());
        }
        var won = SpinUntil(api, Act.ATTACK, x => !string.IsNullOrEmpty(x.cardReceived), 3000);
        Assert.Equal("Enemy1", won.cardReceived);
        var cards = api.GetAPI<APICardsReceive>();
        Run(cards.Request());
        Assert.Equal(1, cards.data[0].cardsTotal);
        var card = Assert.Single(cards.cards);
        Assert.Equal(("Enemy1", 1, 5), (card.sprite_id, card.attack, card.heal));
        int attack = Info(api).attackPower;
        var use = api.GetAPI<APICardUse>();
        use.cardID = card.sprite_id;
        Run(use.Request());
        Assert.Equal((1, 5), (use.data[0].cardBoostAttack, use.data[0].cardBoostHeal));
        // Using the card raises attack power by the card's attack of 1 and leaves no cards.
        Assert.Equal((attack + 1, 0), (Info(api).attackPower, Info(api).cards));
    }

    /// <summary>
    /// A text child under the given object, so that GetComponentInChildren lookups reach it.
    /// </summary>
    static TextMeshProUGUI Text(GameObject parent)
    {
        var t = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        t.transform.SetParent(parent.transform);
        return t;
    }

    [Fact]
    public void PlayerName()
    {
        var api = Play();
        var change = api.GetAPI<APIPlayernameChange>();
        change.newPlayerName = "Hero 1";
        Run(change.Request());
        // A name with angle brackets is refused and flagged as invalid, and the accepted name
        // stays.
        Assert.Equal((true, false, "Hero 1"), (change.data[0].success, change.data[0].invalidCharacters, change.data[0].playerName));
        change.newPlayerName = "Bad<name>";
        Run(change.Request());
        Assert.Equal((false, true, "Hero 1"), (change.data[0].success, change.data[0].invalidCharacters, change.data[0].playerName));

        // A hand-built row prefab with the Image as the Button's target graphic, which the
        // category prefab below clones for each leaderboard entry.
        var item = Host.Prefab(new GameObject("Row", typeof(RectTransform), typeof(Image), typeof(Button))).AddComponent<UILeaderboardItem>();
        item.GetComponent<Button>().targetGraphic = item.GetComponent<Image>();
        item.textfieldPlayerName = Text(item.gameObject);
        item.textfieldPlayerScore = Text(item.gameObject);
        item.textfieldPlayerRank = Text(item.gameObject);
        var category = Host.Prefab(new GameObject("Category")).AddComponent<UILeaderboardCategory>();
        category.prefabLeaderboardItem = item;
        var board = Make<UILeaderboard>(b =>
        {
            b.scrollView = new GameObject("Scroll").AddComponent<SimpleScrollRect>();
            b.scrollContent = new GameObject("Content", typeof(RectTransform));
            b.prefabCategory = category;
        }, typeof(CanvasGroup));
        board.Show();
        Until(() => board.isShowing);
        // The rename has to reach both the row's stored name and its text field.
        board.UpdatePlayerName("Hero 1");
        var row = board.scrollContent.GetComponentInChildren<UILeaderboardItem>();
        Assert.Equal(("Hero 1", "Hero 1"), (row.playerName, row.textfieldPlayerName.text));
        Assert.Equal("Hero 1", Info(api).playerName);
    }

    [Fact]
    public void PromoCode()
    {
        var api = Play("GIFT");
        var promo = api.GetAPI<APIPromoCode>();
        // GIFT is accepted once: credits go from 1000 to 2000 and stay there after an unknown code
        // and a repeat of GIFT.
        foreach (var (code, ok) in new[] { ("GIFT", true), ("NOPE", false), ("GIFT", false) })
        {
            promo.userEntry = code;
            Run(promo.Request());
            Assert.Equal(ok, promo.data[0].success);
            Assert.Equal(2000, Info(api).credits);
        }
    }

    static UIValue Value() => new GameObject("Value", typeof(TextMeshProUGUI)).AddComponent<UIValue>();

    [Fact]
    public void RewardedAdView()
    {
        var api = Play();
        var stats = Make<UIPlayerStats>(s => { s.credits = Value(); s.score = Value(); });
        // Deleting the save file lets its return mark the moment a rewarded view's result has been
        // saved.
        File.Delete(SaveFile);
        // Skipped and failed views grant nothing, so no save file appears.
        foreach (var result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            RewardedAd.Instance.Show(APIReward.Reward.CREDITS);
            Host.RunFor(1f);
        }
        Assert.False(File.Exists(SaveFile));
        Advertisement.result = ShowResult.Finished;
        RewardedAd.Instance.Show(APIReward.Reward.CREDITS);
        Until(() => File.Exists(SaveFile));
        // A finished view adds 100 credits, from 1000 to 1100, and the stats UI shows the new
        // total.
        Assert.Equal(1100, Info(api).credits);
        Assert.Equal("1100", stats.credits.GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void Store()
    {
        var api = Play();
        var buy = api.GetAPI<APIStorePurchaseVirtual>();
        // The attack upgrade costs 500, taking credits from 1000 to 500 and attack power from 1 to
        // 2.
        buy.uid = "attack_power";
        Run(buy.Request());
        Assert.True(buy.data[0].success);
        Assert.Equal((500, 2), (Info(api).credits, Info(api).attackPower));
        var iap = api.GetAPI<APIStorePurchaseIAP>();
        // This IAP purchase fails, yet its response still carries the shared player info and
        // leaves credits at 500.
        iap.productId = "credits_1000";
        Run(iap.Request());
        Assert.False(iap.data[0].success);
        Assert.Same(iap.data[0].playerInfo, Info(api));
        Assert.Equal(500, Info(api).credits);
    }

    [Fact]
    public void Connection()
    {
        // The stopped listener leaves a port with nothing behind it, so login fails until the
        // server starts on that same port.
        var down = Listen();
        int port = Port(down);
        down.Stop();
        var api = Api("http://127.0.0.1:" + port + "/slot/php/");
        var loading = UnityEngine.Object.FindObjectOfType<UIAnnounceLoading>();
        var offline = UnityEngine.Object.FindObjectOfType<UIAnnounceNoInternet>();
        var hang = Listen();
        SlotServer.Server server = null;
        try
        {
            api.StartCoroutine(api.Login("", ""));
            // Being offline shows the no-internet notice while the loading notice stays up.
            Until(() => offline.isShowing);
            Assert.True(loading.isShowing);
            // Five seconds with the server down must still end without a session.
            Host.RunFor(5f);
            Assert.True(string.IsNullOrEmpty(api.sessionID));
            server = SlotServer.Server.Start(port);
            Until(() => !string.IsNullOrEmpty(api.sessionID));
            Assert.False(offline.isShowing);
            Assert.True(loading.isShowing);
            Until(() => !loading.isShowing);
            // Two requests open: the end of the first leaves the loader on.
            api.StartCoroutine(api.OnConnectionRequest());
            api.StartCoroutine(api.OnConnectionRequest());
            api.StartCoroutine(api.OnConnectionSuccess());
            Host.RunFor(1f);
            Assert.True(loading.isShowing);

            // The error log panel opens on the tenth click, not the ninth, and lists the current
            // session ID.
            for (int i = 0; i < 9; i++) offline.SecretButtonClick();
            Assert.False(offline.errorLogPanel.activeSelf);
            offline.SecretButtonClick();
            Assert.True(offline.errorLogPanel.activeSelf);
            Assert.Contains("sessionID: " + api.sessionID, offline.errorLogTextfield.text);

            // A server that never answers: the request times out.
            api.localWorkURL = "http://127.0.0.1:" + Port(hang) + "/slot/php/";
            // A one-second timeout against the listener that never answers brings back the offline
            // notice.
            api.timeout = 1;
            api.StartCoroutine(api.Login("", ""));
            Until(() => offline.isShowing);
        }
        finally
        {
            server?.Stop();
            hang.Stop();
        }
    }
}
