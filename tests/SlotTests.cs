/*
 * Tests for the three-reel slot mini game: spin flow in local and server mode, the reels' weighted
 * drawing of wins and losses, and the dice and hero-attack cinematic. Machine builds a slot from a
 * symbol prefab and three Reel objects, wraps it in the Counting subclass and rebuilds the strips
 * so that reel r has 8 + r symbols. Counting records every slot event and the symbols shown at
 * each win or loss presentation. Land forces chosen stop positions on a running spin and measures
 * how long stopping takes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MiniGameSlot;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SlotTests : World
{
    /// <summary>
    /// Stands in for the real presentations: records what was shown and yields one frame, so a spin
    /// cycle finishes quickly.
    /// </summary>
    public class Counting : SlotTreasure
    {
        public List<SlotEvent> events = new List<SlotEvent>();
        public List<int[]> wins = new List<int[]>(), looses = new List<int[]>();

        void Awake() { OnSlotEvent += e => events.Add(e); }

        /// <summary>
        /// Reads the symbol index at each reel's stop position, left to right.
        /// </summary>
        int[] Shown() { return reels.stopSymbols.Select(s => s.sym).ToArray(); }

        /// <summary>
        /// Checks the presented type against the first entry of reels.Payout, and that the three
        /// shown symbols match the first three of that type's combination.
        /// </summary>
        protected override IEnumerator WinPresentation(WINNING_TYPE type)
        {
            Assert.Equal(reels.Payout[0], type);
            Assert.Equal(reels.GetWinningByType(type).combination.Take(3), Shown());
            wins.Add(Shown());
            yield return null;
        }

        protected override IEnumerator LoosePresentation()
        {
            looses.Add(Shown());
            yield return null;
        }
    }

    /// <summary>
    /// local picks client-side draws (true) or stop positions set from outside (false); credits is
    /// the number of spins available.
    /// </summary>
    static Counting Machine(bool local, int credits)
    {
        var symObject = new GameObject("Sym", typeof(Image), typeof(CanvasGroup));
        var sym = symObject.AddComponent<Sym>();
        sym.image = symObject.GetComponent<Image>();
        sym.stopCanvas = symObject.GetComponent<CanvasGroup>();
        // The symbol object is registered as a prefab so the reels can instantiate it when the
        // strips are rebuilt.
        Host.Prefab(symObject);
        Host.Build(() =>
        {
            var reels = new GameObject("Reels", typeof(CanvasGroup)).AddComponent<Reels>();
            reels.reels = new Reel[3];
            for (int r = 0; r < 3; r++)
            {
                reels.reels[r] = new GameObject("Reel" + r).AddComponent<Reel>();
                reels.reels[r].transform.SetParent(reels.transform);
            }
        });
        var slot = Make<Counting>(s =>
        {
            s.local = local;
            s.credits = credits;
            s.symPrefab = sym;
            // Eight sprites Sym0..Sym7; the strip names below refer to these sprite names.
            s.symSprites = Enumerable.Range(0, 8).Select(i => new Sprite { name = "Sym" + i }).ToList();
        });
        Host.Frame();
        // reel r: Sym1..Sym7, r more Sym5, and Sym0 (in no hat combination) last
        string[] Strip(int r) => Enumerable.Range(1, 7).Concat(Enumerable.Repeat(5, r)).Append(0).Select(i => "Sym" + i).ToArray();
        // Strip lengths are 8, 9 and 10: reel 1 gets one extra Sym5 and reel 2 gets two.
        slot.RebuildReelStrips(Strip(0), Strip(1), Strip(2));
        slot.Init();
        return slot;
    }

    /// <summary>
    /// Maps each reel's position in at to the symbol index at that position; Select's second
    /// argument is the reel number.
    /// </summary>
    static int[] Syms(Reels reels, List<int> at) { return at.Select((p, r) => reels.reels[r].GetSym(p).sym).ToArray(); }

    /// <summary>
    /// A reel shows one strip symbol at a time, so the index of the first active one is its visible
    /// position.
    /// </summary>
    static int Shown(Reel reel) { return reel.strip.FindIndex(s => s.gameObject.activeSelf); }

    [Fact]
    public void LocalSpinsWhileCredits()
    {
        // Seeded so the 8 draws, and so the mix of wins and losses, are repeatable.
        UnityEngine.Random.InitState(3);
        var slot = Machine(true, 8);
        slot.Spin();
        // With 8 credits the machine keeps spinning by itself until the credits are used up,
        // giving exactly 8 start/finish pairs in strict order.
        Until(() => slot.events.Count(e => e == SlotEvent.SPIN_FINISHED) == 8);
        Host.RunFor(1f);
        Assert.Equal(Enumerable.Repeat(new[] { SlotEvent.SPIN_START, SlotEvent.SPIN_FINISHED }, 8).SelectMany(e => e), slot.events);
        Assert.Equal(0, slot.credits);
        Assert.NotEmpty(slot.wins);
        Assert.NotEmpty(slot.looses);
        Assert.Equal(8, slot.wins.Count + slot.looses.Count);
        // No loss may show three equal symbols.
        Assert.All(slot.looses, s => Assert.False(s[0] == s[1] && s[1] == s[2]));

        // The final stop positions are stored as restore positions. Rebuilding the same strips
        // must put every reel back at them, and at least one is non-zero, so this is more than a
        // reset to 0.
        List<int> last = slot.reels.StopPositions;
        Assert.Equal(last, slot.reels.restorePositions);
        Assert.Contains(last, p => p > 0);
        slot.RebuildReelStrips(new[] { "Sym1", "Sym2", "Sym3", "Sym4", "Sym5", "Sym6", "Sym7", "Sym0" },
            new[] { "Sym1", "Sym2", "Sym3", "Sym4", "Sym5", "Sym6", "Sym7", "Sym5", "Sym0" },
            new[] { "Sym1", "Sym2", "Sym3", "Sym4", "Sym5", "Sym6", "Sym7", "Sym5", "Sym5", "Sym0" });
        Assert.Equal(last, slot.reels.reels.Select(Shown));
    }

    /// <summary>
    /// Waits until the third reel is spinning before overriding StopPositions, so that the forced
    /// positions replace any already chosen. Returns the time from Stop to STOPPED.
    /// </summary>
    static float Land(Counting slot, params int[] at)
    {
        int finished = slot.events.Count(e => e == SlotEvent.SPIN_FINISHED);
        slot.Spin();
        Until(() => slot.reels.reels[2].state == ReelState.SPINNING);
        slot.reels.StopPositions = at.ToList();
        float start = Time.time;
        slot.reels.Stop();
        Until(() => slot.reels.state == ReelsState.STOPPED);
        float took = Time.time - start;
        Until(() => slot.events.Count(e => e == SlotEvent.SPIN_FINISHED) == finished + 1);
        for (int r = 0; r < 3; r++)
        {
            // The recorded stop symbol must be the exact strip object at the forced position, and
            // that position must be the visible one.
            Assert.Same(slot.reels.reels[r].GetSym(at[r]), slot.reels.stopSymbols[r]);
            Assert.Equal(at[r], Shown(slot.reels.reels[r]));
        }
        return took;
    }

    [Fact]
    public void ServerStopsAndThirdReelDelay()
    {
        var slot = Machine(false, 2);
        slot.autoSpin = false;
        // Position 2 on reels 0 and 1 is Sym3 on both; on the second spin reel 1 shows Sym4. The
        // matching pair makes the stop take about 1 s longer, which is the third-reel delay.
        float same = Land(slot, 2, 2, 6);
        float differ = Land(slot, 2, 3, 6);
        Assert.InRange(same - differ, 0.9f, 1.1f);
        // In server mode no win or loss presentation runs.
        Assert.Empty(slot.wins.Concat(slot.looses));
    }

    [Fact]
    public void ReelDraws()
    {
        Reels reels = Machine(true, 0).reels;
        UnityEngine.Random.InitState(11);
        // With oddsToWin at 1 every draw is a win, and draw i must land on the combination of
        // Payout[i].
        reels.oddsToWin = 1f;
        for (int i = 0; i < 3800; i++)
        {
            var at = reels.GetStopPosition().values;
            Assert.Equal(reels.GetWinningByType(reels.Payout[i]).combination.Take(3), Syms(reels, at));
        }
        // Expected weights: their sum, 0+3+3+3+5+2+3 = 19, times 200 gives the 3800 draws. Each
        // count must fall within ±12% of weight × 200, so CHAR1_ATTACK, with weight 0, must never
        // appear.
        var entries = new Dictionary<WINNING_TYPE, int> {
            { WINNING_TYPE.CHAR1_ATTACK, 0 }, { WINNING_TYPE.CHAR2_ATTACK, 3 }, { WINNING_TYPE.CHAR3_ATTACK, 3 },
            { WINNING_TYPE.CHAR4_ATTACK, 3 }, { WINNING_TYPE.CHAR5_ATTACK, 5 }, { WINNING_TYPE.COIN_LOW, 2 }, { WINNING_TYPE.CHAR6_ATTACK, 3 } };
        foreach (var e in entries)
            Assert.InRange(reels.Payout.Count(t => t == e.Key), e.Value * 200 * 0.88, e.Value * 200 * 1.12);

        // Losing draws add nothing to Payout, which stays at 3800.
        reels.oddsToWin = 0f;
        var looses = Enumerable.Range(0, 2000).Select(i => reels.GetStopPosition().values).ToList();
        // The close-call draw is private, so it is reached by reflection.
        MethodInfo closeCall = typeof(Reels).GetMethod("GetPositionLooseRiggedCloseCall", BindingFlags.NonPublic | BindingFlags.Instance);
        var closeCalls = Enumerable.Range(0, 500).Select(i => ((ReelPosition)closeCall.Invoke(reels, null)).values).ToList();
        Assert.Equal(3800, reels.Payout.Count);
        foreach (var at in looses.Concat(closeCalls))
        {
            int[] s = Syms(reels, at);
            Assert.False(s[0] == s[1] && s[1] == s[2]);
        }
        // Each reel's last position, Sym0, must occur among the losses, which shows losses can
        // reach the end of every strip.
        for (int r = 0; r < 3; r++)
            Assert.Contains(looses, at => at[r] == reels.reels[r].strip.Count - 1);
        // Every close call matches the first two reels, and some stop the third on Sym0.
        Assert.All(closeCalls, at => Assert.Equal(reels.reels[0].GetSym(at[0]).sym, reels.reels[1].GetSym(at[1]).sym));
        Assert.Contains(closeCalls, at => at[2] == reels.reels[2].strip.Count - 1);
    }

    [Fact]
    public void HeroAttack()
    {
        HeroAttackView view = null;
        Dice dice = null;
        // The dice, an announcement and two cinematics named after attack types are built in one
        // scene, so the view can find the cinematic whose name matches the rolled type.
        Host.Build(() =>
        {
            new GameObject("Announce", typeof(CanvasGroup)).AddComponent<UIAnnounceHeroAttack>();
            dice = new GameObject("Dice", typeof(SpriteRenderer)).AddComponent<Dice>();
            dice.faceRenderer = dice.GetComponent<SpriteRenderer>();
            dice.faces = Enumerable.Range(1, 6).Select(i => new Sprite { name = "Face" + i }).ToList();
            view = new GameObject("HeroAttackView").AddComponent<HeroAttackView>();
            view.dices.Add(dice);
            foreach (string type in new[] { "CHAR2_ATTACK", "CHAR6_ATTACK" })
            {
                var cinematic = new GameObject(type).AddComponent<HeroViewCinematic>();
                cinematic.hero = new GameObject("Hero", typeof(SpriteRenderer)).AddComponent<HeroAttackViewHero>();
                cinematic.hero.transform.SetParent(cinematic.transform);
                view.cinematics.Add(cinematic);
            }
        });
        GameObject char2 = view.cinematics[0].gameObject;

        // Runs one roll to its end while collecting the name of every cinematic active on any
        // frame. It then checks the dice value, the face sprite at index value − 1, and that every
        // cinematic is off again.
        string[] Roll(int value, string type)
        {
            bool done = false;
            var played = new HashSet<string>();
            view.StartCoroutine(Then(view.Roll(value, type), () => done = true));
            Until(() =>
            {
                played.UnionWith(view.cinematics.Where(c => c.gameObject.activeSelf).Select(c => c.name));
                return done;
            });
            Assert.Equal(value, dice.value);
            Assert.Same(dice.faces[value - 1], dice.faceRenderer.sprite);
            Assert.All(view.cinematics, c => Assert.False(c.gameObject.activeSelf));
            return played.ToArray();
        }

        // A CHAR2 attack plays only its own cinematic.
        Assert.Equal(new[] { "CHAR2_ATTACK" }, Roll(4, "CHAR2_ATTACK"));
        Host.RunFor(2.5f);
        // Firing rollFinishedEvent again after the roll leaves char2 as it is, so the finished
        // roll no longer reacts to the event.
        char2.SetActive(true);
        dice.rollFinishedEvent.Invoke();
        Assert.True(char2.activeSelf);
        char2.SetActive(false);
        // COIN_LOW has no cinematic, so none is played.
        Assert.Empty(Roll(2, "COIN_LOW"));
    }

    /// <summary>
    /// Runs routine as a nested coroutine and calls done only after it completes, so Roll can tell
    /// when view.Roll has finished.
    /// </summary>
    static IEnumerator Then(IEnumerator routine, System.Action done)
    {
        yield return routine;
        done();
    }
}
