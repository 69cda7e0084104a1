/*
 * UI tests for the slot game's screens: round results, the daily payout dialog, announcements, the
 * leaderboard, the ticker and controls, the HUD gauges, spin and toggle buttons, and enemy cards.
 * Shared builders create each component with the child fields it needs, register one player record
 * with the API controller, and set up a shaking camera plus a pool of seven TextMeshPro prefabs.
 * Pooled objects carry Spawned, which records every activation in order, so tests can read back
 * which prefab was shown and what it said. Results are checked through component state after
 * simulated time, clicks and coroutine runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniGameSlot;
using SimpleFramework;
using SimpleFramework.UI;
using TMPro;
using UIGamePlayerStats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : World
{
    /// <summary>
    /// Records every pooled object each time it is enabled. The list is static, so the constructor
    /// clears it.
    /// </summary>
    class Spawned : MonoBehaviour
    {
        public static List<GameObject> all = new();
        void OnEnable() => all.Add(gameObject);
    }

    /// <summary>Stands for the scene's vertical layout: each row sits 100 units under the one before it.</summary>
    class Row : MonoBehaviour
    {
        /// <summary>
        /// Uses the sibling index among the parent's children: the fourth row goes to y = −300.
        /// </summary>
        void Start() => transform.localPosition = new Vector3(0f, -100f * transform.parent.Cast<Transform>().ToList().IndexOf(transform), 0f);
    }

    static readonly Type Tmp = typeof(TextMeshProUGUI), Rect = typeof(RectTransform), Group = typeof(CanvasGroup);

    /// <summary>
    /// xUnit creates a new test class instance for each test, so this runs once per test.
    /// </summary>
    public UiTests() { Spawned.all.Clear(); }

    /// <summary>
    /// The GameObject is named after the component type and gets the extra components in with. A
    /// null parent leaves it at the root.
    /// </summary>
    static T New<T>(Component parent = null, params Type[] with) where T : Component
    {
        var c = new GameObject(typeof(T).Name, with).AddComponent<T>();
        if (parent) c.transform.SetParent(parent.transform);
        return c;
    }

    static TextMeshProUGUI Text(Component parent) => New<TextMeshProUGUI>(parent);

    /// <summary>
    /// Takes the TextMeshPro text of the i-th recorded activation; ^1 means the most recent.
    /// </summary>
    static string Said(Index i) => Spawned.all[i].GetComponent<TextMeshPro>().text;

    /// <summary>
    /// The record is returned so tests can watch later changes, such as credits going from 500 to
    /// 600.
    /// </summary>
    static APIPlayerInfoReceive.Data Player()
    {
        var p = new APIPlayerInfoReceive.Data { playerName = "Me", credits = 500, score = 1500, rank = 50, level = 7, scoreNextLevel = 100, scoreNextLevelRemain = 40, attackPower = 10 };
        new GameObject("API").AddComponent<GameAPIController>().GetAPI<APIPlayerInfoReceive>().data.Add(p);
        return p;
    }

    // A shaking camera and a pool of text prefabs P0..P6.
    static void Scene()
    {
        new GameObject("Camera", typeof(Camera), typeof(Shake));
        // Prefabs P0..P6 carry Spawned, so each pooled activation is logged by name.
        Make<ObjectPool>(p => p.startupPools = Enumerable.Range(0, 7).Select(i => new ObjectPool.StartupPool { prefab = Host.Prefab(new GameObject("P" + i, typeof(TextMeshPro), typeof(Spawned))) }).ToArray());
    }

    /// <summary>
    /// Every gauge gets a bar image and a value text as children.
    /// </summary>
    static T Gauge<T>(params Type[] with) where T : UIGauge => Make<T>(g => { g.bar = New<Image>(g); g.valueTextfield = Text(g); }, with);

    static UIPlayerStats Stats() => Make<UIPlayerStats>(s => (s.credits, s.score) = (New<UIValue>(s, Tmp), New<UIValue>(s, Tmp)));

    static DialogWindow Dialog() => Make<DialogWindow>(d =>
    {
        (d.titleTextfield, d.messageTextfield) = (Text(d), Text(d));
        d.contentContainer = New<DialogContentContainer>(d, Rect);
        // Two buttons; tests click buttons[0] to confirm a dialog.
        for (int i = 0; i < 2; i++) d.buttons.Add(New<Button>(d, Tmp));
    });

    [Fact]
    public void RoundResult()
    {
        Player();
        Scene();
        var stats = Stats();
        UIAnnounceResultItem[] items = null;
        var r = Make<UIAnnounceResult>(a =>
        {
            // Five result rows in bonus order: stage, enemy, cards, rank and total.
            a.items = items = Enumerable.Range(0, 5).Select(i => New<UIAnnounceResultItem>(a, Tmp, typeof(TextMeshProColorScroll))).ToArray();
            (a.stageBonusItem, a.enemyBonusItem, a.cardsBonusItem, a.rankBonusItem, a.totalItem) = (items[0], items[1], items[2], items[3], items[4]);
            items[2].label = Text(a);
            a.closeButton = New<GUIButton>(a, Rect);
            a.imageText = New<RectTransform>(a).gameObject;
            a.psGlitter = New<ParticleSystem>();
        }, Group);
        // The rows should count up to 10, 20, 30, 200 and 1500, and the total also drives the
        // stats score to 1500, which is when the test checks the rows.
        r.StartCoroutine(r.Show(new APIAction.APIActionData { stageBonusEXP = 10, enemyBonusEXP = 20, cardsBonusEXP = 30, cardsBonusTotalCards = 3, cardsBonusMultiplier = 2, ranksUp = 1, ranksBonusEXP = 200 }));
        Until(() => stats.score.value == 1500);
        Assert.Equal(new[] { 10, 20, 30, 200, 1500 }, items.Select(i => i.value));
        Assert.Equal("1500<size=50>EXP</size>", items[4].GetComponent<TMP_Text>().text);
        Assert.Equal("Cards bonus: 3 cards x2", items[2].label.text);
        Assert.True(r.imageText.activeSelf && r.psGlitter.isPlaying);
        Assert.NotEqual(Color.white, items[3].GetComponent<TMP_Text>().color);
        // Clicking the image text leaves the screen open; only the close button hides it.
        Host.Click(r.imageText);
        Host.Frame();
        Assert.True(r.isShowing);
        Host.Click(r.closeButton.gameObject);
        Until(() => !r.isShowing, 0.1f);
    }

    [Fact]
    public void DailyPayout()
    {
        var player = Player();
        var stats = Stats();
        var dialog = Dialog();
        // Daily payout data: 100 coins now, 150 promised next, and a balance of 600 afterwards.
        APIController.Instance.GetAPI<APISlotRequestInit>().data = new[] { new APISlotRequestInit.Data { dailyPayoutCoins = 100, nextDailyPayoutCoins = 150, creditsAfterDailyPayoutCoins = 600 } };
        var d = Make<UIAnnounceDailyCoinsPayout>(a => a.dailyCoinsPayout = New<UIValue>(a, Rect, Tmp), Group);
        d.StartCoroutine(d.Show());
        // While the dialog is open, credits stay at 500 and the payout value sits in the dialog's
        // content container.
        Until(() => d.dailyCoinsPayout.value == 100);
        Host.RunFor(1f);
        Assert.Equal((true, 500, false), (dialog.isShowing, player.credits, d.isShowing));
        Assert.Equal("Come back tomorrow for 150 coins!", dialog.messageTextfield.text);
        Assert.Equal(dialog.contentContainer.transform, d.dailyCoinsPayout.transform.parent);
        // Confirming sets credits to 600 in both the player record and the stats display, and
        // moves the value back under the announcement.
        Host.Click(dialog.buttons[0].gameObject);
        Until(() => d.isShowing);
        Assert.Equal((600, 600), (player.credits, stats.credits.value));
        Assert.Equal(d.transform, d.dailyCoinsPayout.transform.parent);
    }

    static UIAnnouncement Announce(Type type)
    {
        UIAnnouncement a = null;
        Host.Build(() =>
        {
            a = (UIAnnouncement)new GameObject(type.Name, Group).AddComponent(type);
            // Only types that have these public fields get them; GetField returns null for the
            // others, and the ?. skips the assignment.
            type.GetField("imageText")?.SetValue(a, new GameObject());
            type.GetField("psGlitter")?.SetValue(a, New<ParticleSystem>());
        });
        return a;
    }

    [Fact]
    public void Announcements()
    {
        Scene();
        // Each announcement spawns a pooled text containing its message, is still showing 0.1 s
        // before its duration ends, and hides within 0.2 s after it.
        foreach (var (type, text, time) in new[] { (typeof(UIAnnounceLevelUp), "Attack increased!", 2f), (typeof(UIAnnounceFreeSpin), "+5 FREE SPINS!", 1f), (typeof(UIAnnounceSuperSpin), "+5 SUPER SPINS!", 1f) })
        {
            var a = Announce(type);
            a.StartCoroutine(a.Show());
            Host.Frame();
            Assert.True(a.isShowing && ((ParticleSystem)type.GetField("psGlitter").GetValue(a)).isPlaying);
            Assert.Contains(text, Said(^1));
            Host.RunFor(time - 0.1f);
            Assert.True(a.isShowing);
            Until(() => !a.isShowing, 0.2f);
        }
        // These types show and hide only when Show and Hide are run.
        foreach (var type in new[] { typeof(UIAnnounceCardBoost), typeof(UIAnnounceNewCard), typeof(UIAnnounceTimeUp) })
        {
            var a = Announce(type);
            Run(a.Show());
            Assert.True(a.isShowing);
            Run(a.Hide());
            Assert.False(a.isShowing);
        }
        var hero = Announce(typeof(UIAnnounceHeroAttack));
        var group = hero.GetComponent<CanvasGroup>();
        Run(hero.Show());
        // The hero-attack group is mid-fade right after Show finishes, and reaches full alpha
        // within 0.3 s.
        Assert.InRange(group.alpha, 0.01f, 0.99f);
        Until(() => group.alpha == 1f, 0.3f);
        Run(hero.Hide());
        Until(() => group.alpha == 0f, 0.3f);
    }

    [Fact]
    public void Leaderboard()
    {
        Player();
        GameDataController.Instance.gameData = new GameData();
        // The player, "Me", is rank 50. The entry with an empty name takes rank 51 but produces no
        // row, so the rows are 47, 48, 49, 50 and 52.
        APIController.Instance.GetAPI<APILeaderboardReceive>().data = new[] { ("A", 3000), ("B", 2500), ("C", 2000), ("Me", 1500), ("", 0), ("D", 1000) }
            .Select(e => new APILeaderboardReceive.Data { playername = e.Item1, score = e.Item2 }).ToList();
        var board = Make<UILeaderboard>(l =>
        {
            l.scrollView = New<SimpleScrollRect>(l);
            l.scrollContent = New<RectTransform>(l.scrollView).gameObject;
            var item = New<UILeaderboardItem>(null, Rect, typeof(Image), typeof(Button), typeof(Row));
            (item.textfieldPlayerName, item.textfieldPlayerScore, item.textfieldPlayerRank) = (Text(item), Text(item), Text(item));
            item.GetComponent<Button>().targetGraphic = item.GetComponent<Image>();
            item.highlight = Color.red;
            l.prefabCategory = New<UILeaderboardCategory>();
            l.prefabCategory.prefabLeaderboardItem = item;
            Host.Prefab(item.gameObject);
            Host.Prefab(l.prefabCategory.gameObject);
        }, Group);
        board.Show();
        Until(() => board.GetComponent<CanvasGroup>().alpha == 1f);
        var rows = board.scrollContent.GetComponentInChildren<UILeaderboardCategory>().items;
        Assert.Equal(new[] { 47, 48, 49, 50, 52 }, rows.Select(i => i.playerRank));
        // Only the player's row, the fourth, is scaled to 1.05 and tinted with the highlight
        // colour.
        Assert.Equal(new[] { 1f, 1f, 1f, 1.05f, 1f }, rows.Select(i => i.transform.localScale.x));
        Assert.Equal(Color.red, rows[3].GetComponent<Image>().color);
        // The expected content offset of 200 depends on Row's spacing of 100 units per row.
        Assert.Equal(200f, board.scrollContent.transform.localPosition.y);
    }

    [Fact]
    public void TickerAndControls()
    {
        Player();
        var dialog = Dialog();
        // Wins arrive in the order a, b, c but are expected b(200), c(120), a(50), largest first.
        var init = new APISlotRequestInit.Data { globalWinNotify = new[] { ("a", 50), ("b", 200), ("c", 120) }.Select(w => new Ticker.GlobalWinNotify { playername = w.Item1, win = w.Item2 }).ToList() };
        init.globalThanksNotify.Add(new Ticker.GlobalThanksNotify { playername = "t1" });
        APIController.Instance.GetAPI<APISlotRequestInit>().data = new[] { init };
        var c = Make<UIDefaultControls>(u =>
        {
            u.winTextField = Text(u);
            u.homeButton = New<GUIButton>(u);
            u.ticker = New<Ticker>(u, Group);
            (u.ticker.winItem, u.ticker.thanksItem) = (New<TickerItem>(u.ticker, Rect, Tmp), New<TickerItem>(u.ticker, Rect, Tmp));
        }, Group);
        var strip = c.ticker.GetComponent<CanvasGroup>();
        c.Show();
        // Starting with "" lets the 7 collected texts include the ticker's blank state. Only the
        // first letter of the last two is compared, so their formatting beyond the name is not
        // checked.
        var seen = new List<string> { "" };
        Until(() => (seen = seen.Union(new[] { c.ticker.thanksItem.textfield.text, c.ticker.winItem.textfield.text }).ToList()).Count == 7, 20f);
        Assert.Equal("|Supporting players:|t1|Congratulations:|b: <color=#ffc555><b>200</b></color>|c|a", string.Join("|", seen.Select((s, i) => i > 4 ? s.Substring(0, 1) : s)));
        // Setup starts the ticker again from the largest win, "b:".
        c.ticker.Setup(init.globalWinNotify);
        Until(() => c.ticker.winItem.textfield.text.StartsWith("b:"), 20f);
        // A win text hides the ticker strip (alpha 0) and is still there at 4.9 s. It clears
        // within 0.2 s after that, and the strip returns to alpha 1.
        c.WinText("WIN");
        Host.RunFor(4.9f);
        Assert.Equal((0f, "WIN"), (strip.alpha, c.winTextField.text));
        Until(() => c.winTextField.text == "", 0.2f);
        Assert.Equal(1f, strip.alpha);
        // Clicking the win text opens nothing; the home button opens a "Quit" dialog, and
        // confirming it quits.
        Host.Click(c.winTextField.gameObject);
        Assert.False(dialog.isShowing);
        Host.Click(c.homeButton.gameObject);
        Assert.Equal((true, "Quit"), (dialog.isShowing, dialog.titleTextfield.text));
        Host.Click(dialog.buttons[0].gameObject);
        Until(() => Host.quit, 0.1f);
    }

    [Fact]
    public void PlayerHud()
    {
        Player();
        // Bet index 2 and max bet index 5 set the attack power gauge values checked below.
        GameDataController.Instance.gameData = new GameData { settings = { betIndex = 2 } };
        UIBetControls.Instance.betcontrols.maxBetIndex = 5;
        var view = Make<PlayerView>(v => v.playerName = Text(v), Group);
        var level = Gauge<UIPlayerLevel>();
        level.label = Text(level);
        var attack = Gauge<UIPlayerAttackPower>(Rect);
        Host.Frame();
        view.Show();
        level.Invalidate();
        attack.Invalidate();
        // The level gauge reaches 60 = scoreNextLevel 100 − remaining 40, so the bar fill is 0.6
        // and the text shows the 40 remaining.
        Until(() => view.GetComponent<CanvasGroup>().alpha == 1f && level.value == 60f, 1f);
        Host.RunFor(0.3f);
        Assert.Equal(1f, attack.transform.localScale.x);
        Assert.Equal(("Me", "Lv. 7", "40 <size=35>EXP</size>", 0.6f), (view.playerName.text, level.label.text, level.valueTextfield.text, level.bar.fillAmount));
        // The value 12 is attackPower 10 plus betIndex 2; the maximum is 14 and the fill is 12/14.
        Assert.Equal(("12", 14f, 12f / 14f), (attack.valueTextfield.text, attack.maxValue, attack.bar.fillAmount));
    }

    [Fact]
    public void SpinButtonStates()
    {
        Player();
        var b = Make<SpinButton>(s => s.textfield = Text(s));
        var button = b.GetComponent<Button>();
        // Sets spins and the spin type, then reads the label they produce.
        string Label(SpinType type, int spins) { b.spins = spins; b.spinType = type; return b.textfield.text; }
        var attack = Label(SpinType.SPIN, 0);
        // With the API action set to HEAL, a normal spin reads HEAL instead of ATTACK. A super
        // spin shows an empty bold count when spins is 0.
        APIController.Instance.GetAPI<APIRequestSpin>().action = APIRequestSpin.Action.HEAL;
        Assert.Equal("ATTACK|HEAL|FREE SPIN <b>3</b>|SUPER SPIN <b></b>", string.Join("|", attack, Label(SpinType.SPIN, 0), Label(SpinType.FREESPIN, 3), Label(SpinType.SUPERSPIN, 0)));
        // Idle pulses the scale above 1. DisableAndLock resets it to 1 and keeps the button
        // non-interactable even when interactable is set, until Unlock.
        b.Idle();
        Host.RunFor(0.2f);
        Assert.True(b.transform.localScale.x > 1f);
        b.DisableAndLock();
        b.interactable = true;
        Host.RunFor(0.2f);
        Assert.Equal((false, 1f), (button.interactable, b.transform.localScale.x));
        b.Unlock();
        b.interactable = true;
        Assert.True(button.interactable);
        // Calling Idle while locked does not pulse: after EnableAndUnlock the scale is 1 and the
        // button is interactable.
        b.DisableAndLock();
        b.Idle();
        Host.RunFor(0.2f);
        b.EnableAndUnlock();
        Host.RunFor(0.2f);
        Assert.Equal((true, 1f), (button.interactable, b.transform.localScale.x));
    }

    [Fact]
    public void ToggleButton()
    {
        var t = Make<UIToggleButton>(u =>
        {
            ((RectTransform)u.transform).sizeDelta = new Vector2(200f, 80f);
            // The knob sits at 60 when on and 140 when off: 40 units in from each end of the
            // 200-wide toggle.
            u.nob = New<Button>(u, Rect);
            (u.textOn, u.textOff) = (new GameObject(), new GameObject());
        }, Rect);
        var nob = t.nob.transform;
        Assert.Equal((true, 60f), (t.isOn, nob.localPosition.x));
        Host.Click(t.gameObject);
        Host.RunFor(0.3f);
        Assert.Equal((false, 140f, true, false), (t.isOn, nob.localPosition.x, t.textOff.activeSelf, t.textOn.activeSelf));
        // Toggling still works with the time scale at 0: the knob moves back to 60 and the on text
        // shows.
        Time.timeScale = 0f;
        Host.Click(t.gameObject);
        Host.RunFor(0.3f);
        Assert.Equal((true, 60f, true), (t.isOn, nob.localPosition.x, t.textOn.activeSelf));
    }

    [Fact]
    public void EnemyAndCard()
    {
        Scene();
        var orc = new Sprite();
        // Orc is in the Night category and Elf in Day. The background test below maps Night to the
        // night forest (third object) and Day to the plain forest (second).
        Sprites.Instance.sprites.AddRange(new[] { new SpriteData { id = "Orc", category = "Night", sprite = orc }, new SpriteData { id = "Elf", category = "Day" } });
        var e = Make<SlotEnemy>(s =>
        {
            s.prefabCard = New<Card>(s, typeof(Shake));
            (s.prefabCard.enemyContainer, s.prefabCard.psfxBoost) = (New<SpriteRenderer>(s.prefabCard), New<ParticleSystem>(s.prefabCard));
        }, typeof(Shake));
        var card = e.prefabCard;
        e.spriteID = "Orc";
        e.enemyHP = 10;
        Run(e.AnimateReveal());
        Until(() => card.enemyContainer.color == Color.white, 0.3f);
        Assert.Equal((true, orc), (card.gameObject.activeSelf, card.enemyContainer.sprite));
        // A boost of 0 attack and 0 heal plays no effect; 2 and 3 play it and spawn "ATTACK +2"
        // and "HEAL +3" texts.
        Run(card.AnimateBoost(0, 0));
        Assert.False(card.psfxBoost.isPlaying);
        Run(card.AnimateBoost(2, 3));
        Assert.True(card.psfxBoost.isPlaying);
        Assert.Contains("ATTACK +2", Said(0));
        Assert.Contains("HEAL +3", Said(1));
        Run(e.Attacked(4));
        Run(e.Attacked(6));
        e.spawnsCard = true;
        Run(e.AnimateDeath());
        e.spawnsCard = false;
        Run(e.AnimateDeath());
        // Pooled spawns in order across the boost, the two hits and the two deaths. The card is
        // inactive at the end.
        Assert.Equal("P0 P0 P5 P6 P1 P6 P4", string.Join(" ", Spawned.all.Select(g => g.name.Substring(0, 2))));
        Assert.False(card.gameObject.activeSelf);
        var bg = new[] { new GameObject(), new GameObject(), new GameObject(), new GameObject() };
        var view = New<BackgroundView>();
        (view.bgCastle, view.bgForest, view.bgForestNight, view.bgForestSunset) = (bg[0], bg[1], bg[2], bg[3]);
        string Shown(string id) { view.SetEnemyBackground(id); return string.Concat(bg.Select(g => g.activeSelf ? 1 : 0)); }
        Assert.Equal("0010 0100", Shown("Orc") + " " + Shown("Elf"));
        var hp = Gauge<UIEnemyHP>();
        hp.maxValue = 10f;
        hp.value = 4f;
        // 4 of 10 HP gives a fill of 0.4 and the text "4".
        Assert.Equal((0.4f, "4"), (hp.bar.fillAmount, hp.valueTextfield.text));
    }
}
