using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MiniGameSlot
{

    public delegate void OnReelsStateChangeHandler(ReelsState state);

    /// <summary>
    /// Drives the reel strips and decides each spin's result before the reels stop. Win, near-miss
    /// or loss is chosen up front, then turned into one stop index per reel.
    /// </summary>
    public class Reels : MonoBehaviour
    {

        /// <summary>
        /// A payout type, the symbol ids that make it up, and every index triple on the first three
        /// strips that shows those symbols. Entries is how many tickets it puts in the drawing hat.
        /// </summary>
        public class Winning
        {
            public WINNING_TYPE type;
            public int[] combination;
            public List<ReelPosition> reelpositions;
            public int entries;

            public Winning(WINNING_TYPE type, int[] combination, int entries)
            {
                this.type = type;
                this.combination = combination;
                this.reelpositions = new List<ReelPosition>();
                this.entries = entries;
            }
        }

        /// Fires when the object's state changes
        public event OnReelsStateChangeHandler OnReelsStateChange;

        /// </summary> 
        /// List of all payouts generated
        /// </summary>
        List<WINNING_TYPE> payout = new List<WINNING_TYPE>();
        /// Array that stores possible wins and their winning combinations
        public List<WINNING_TYPE> Payout
        {
            get { return payout; }
        }

        public ReelsState state;
        public Reel[] reels;
        private bool isLocal = false;

        /// <summary>
        /// Time the reels spin before stopping.
        /// </summary>
        public float spinTime = .1f;

        /// <summary>
        /// Odds the player has of winning. 
        /// 1.0 -> 100%
        /// 0.5 -> 50%
        ///  0  -> 0%
        /// <summary>
        public float oddsToWin = .55f;

        /// <summary>
        /// Reference to each Winning Type, entries is used to set the chance of each win entry
        /// </summary>
        /// <returns></returns>
        private List<WINNING_TYPE> drawingHat = new List<WINNING_TYPE>();

        /// <summary>
        /// name, the combination of win,  the position in all the strips +entires
        /// </summary>
        /// <returns></returns>
        List<Winning> winnings = new List<Winning>();

        /// <summary>
        /// Array that stores the calculated StopPositions of each reel
        /// </summary>
        /// <returns></returns>
        private List<int> stopPositions = new List<int>();
        public List<int> StopPositions
        {
            get { return stopPositions; }
            set { stopPositions = value; }
        }

        /// <summary>
        /// Holds a reference to the last stopped symbol
        /// </summary>
        public List<Sym> stopSymbols = new List<Sym>();

        /// <summary>
        /// restorePositions
        /// </summary>
        /// <returns></returns>
        public List<int> restorePositions = new List<int>();

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Must run only once, after the reels' strips exist. A second call would subscribe the
        /// handlers twice and fill the hat and the position lists again.
        /// </summary>
        public void Init()
        {
            isLocal = SlotTreasure.Instance.local;

            foreach (Reel re in reels)
            {

                // initialize reels
                re.OnReelStateChange += HandleOnReelStateChange;
                re.OnReelEvent += HandleOnReelEvent;
            }

            //Draw a hat of Winnings

            winnings.Add(new Winning(WINNING_TYPE.CHAR1_ATTACK, new int[] { 0, 0, 0, 0 }, 0));

            // Entries weight the draw: 0+3+3+3+5+2+0+3 = 19 tickets. CHAR5_ATTACK therefore comes
            // up in 5 of 19 wins. A type with 0 entries is never drawn, but its positions still
            // count as winning and are kept out of losses.
            winnings.Add(new Winning(WINNING_TYPE.CHAR2_ATTACK, new int[] { 1, 1, 1, 1 }, 3));

            winnings.Add(new Winning(WINNING_TYPE.CHAR3_ATTACK, new int[] { 2, 2, 2, 2 }, 3));

            winnings.Add(new Winning(WINNING_TYPE.CHAR4_ATTACK, new int[] { 3, 3, 3, 3 }, 3));

            winnings.Add(new Winning(WINNING_TYPE.CHAR5_ATTACK, new int[] { 4, 4, 4, 4 }, 5));

            winnings.Add(new Winning(WINNING_TYPE.COIN_LOW, new int[] { 5, 5, 5, 5 }, 2));

            // GetWinningByType returns the first match, so a drawn COIN_LOW always uses the
            // combination of 5s above.
            winnings.Add(new Winning(WINNING_TYPE.COIN_LOW, new int[] { 6, 6, 6, 6 }, 0));

            winnings.Add(new Winning(WINNING_TYPE.CHAR6_ATTACK, new int[] { 7, 7, 7, 7 }, 3));

            foreach (Winning win in winnings)
            {
                // The positions are taken from the strips as they are at this moment.
                FindCombinationsInReels(win.combination, win.reelpositions);
                for (int i = 0; i < win.entries; i++)
                {
                    drawingHat.Add(win.type);
                }
            }
        }

        void OnAllReelsInitialized()
        {
            TryToRestore();
        }

        void TryToRestore()
        {
            if (restorePositions.Count > 0)
            {
                SetPositions(restorePositions);
            }
        }

        /// <summary>
        /// Fires the event only when the state actually changes. Setting the same state again is
        /// ignored.
        /// </summary>
        public void SetState(ReelsState state)
        {
            if (this.state == state) return;
            this.state = state;
            if (OnReelsStateChange != null)
            {
                OnReelsStateChange(state);
            }
        }

        protected virtual void HandleOnReelStateChange(ReelState state)
        {
        }

        protected virtual void HandleOnReelEvent(ReelEvent reelEvent)
        {
            switch (reelEvent)
            {
                case ReelEvent.INITIALIZED:
                    // Counted again on every INITIALIZED event, so restoring happens only once the
                    // last reel reports in.
                    int initializedReels = 0;
                    foreach (Reel re in reels)
                    {
                        if (re.Initialiazed) initializedReels++;
                    }

                    if (initializedReels == reels.Length)
                    {
                        OnAllReelsInitialized();
                    }
                    break;

                case ReelEvent.STOPPED:
                    // The symbol for a reel is added before that reel is told to stop. The last
                    // entry is therefore the reel that just stopped.
                    if (stopSymbols.Count > 0)
                    {
                        stopSymbols[stopSymbols.Count - 1].AnimateStop();
                    }
                    break;
            }
        }

        /// <summary>
        /// Compares only combination[0..2] against the first three reels. Every matching triple
        /// goes to the win's own list and also to winningPosAll, which the loss paths check
        /// against. The work grows as the product of the three strip lengths.
        /// </summary>
        void FindCombinationsInReels(int[] combination, List<ReelPosition> savedPositions)
        {
            List<Sym> strip1 = reels[0].strip;
            List<Sym> strip2 = reels[1].strip;
            List<Sym> strip3 = reels[2].strip;

            for (int i = 0; i < strip1.Count; i++)
            {
                for (int j = 0; j < strip2.Count; j++)
                {
                    for (int k = 0; k < strip3.Count; k++)
                    {
                        if (strip1[i].sym == combination[0] && strip2[j].sym == combination[1] && strip3[k].sym == combination[2])
                        {
                            ReelPosition RP = new ReelPosition();
                            RP.values = new List<int> { i, j, k };
                            savedPositions.Add(RP);
                            winningPosAll.Add(RP);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method calculates the stop positions of the reels
        /// <summary>
        public ReelPosition GetStopPosition()
        {
            //Calculate if Player should win

            float rand = UnityEngine.Random.Range(0f, 1f);
            // Random.Range on floats includes both ends. With oddsToWin 0.55 about 55% of spins
            // win. A loss is a near-miss about 30% of the time, which is 0.45 × 0.3 ≈ 13.5% of all
            // spins.
            if (rand <= oddsToWin)
            {
                //gewonnen
                WINNING_TYPE type = GetWinningTypeFromDrawingHat();
                payout.Add(type);

                Debug.Log("you will win! " + rand + " " + type);


                return GetWin(type);

            }
            else
            {
                //verloren
                Debug.Log("you will loose! " + rand);

                //close call verloren
                if (UnityEngine.Random.Range(0f, 1f) > 0.7f)
                {
                    return GetPositionLooseRiggedCloseCall();
                }
                else
                {
                    return GetPositionLoose();
                }
            }
        }

        /// <summary>
        /// This method draws from the drawing hat list a winning type to play
        /// <summary>
        private WINNING_TYPE GetWinningTypeFromDrawingHat()
        {
            // The int overload excludes the max, so every ticket is equally likely. The hat needs
            // at least one entry for this index to be valid.
            return drawingHat[UnityEngine.Random.Range(0, drawingHat.Count)];
        }
        /// <summary>
        /// This method finds a winning reel position for winning type
        /// <summary>
        private ReelPosition GetWin(WINNING_TYPE type)
        {
            Winning win = GetWinningByType(type);
            return GetRandomReelPositionForWinning(win);
        }
        /// <summary>
        /// This method gets returns a random reel position for winning
        /// <summary>
        private ReelPosition GetRandomReelPositionForWinning(Winning winning)
        {
            // Only logs. The index below still needs at least one stored position.
            if (winning.reelpositions.Count == 0) Debug.LogError("There's no winning combinations for " + winning.reelpositions + ". Does it Sym's miss in the reels?");
            int idx = UnityEngine.Random.Range(0, winning.reelpositions.Count);
            ReelPosition rp = new ReelPosition();
            // Copies the values so that the near-miss code, which overwrites index 2, leaves the
            // stored winning positions unchanged.
            rp.values = new List<int>(winning.reelpositions[idx].values);
            return rp;
        }
        /// <summary>
        /// This method returns the win by a winning type
        /// <summary>
        public Winning GetWinningByType(WINNING_TYPE type)
        {
            return winnings.Find(obj => obj.type == type);
        }

        List<ReelPosition> winningPosAll = new List<ReelPosition>();
        /// <summary>
        /// This method return a loose position
        /// <summary>
        private ReelPosition GetPositionLoose()
        {
            ReelPosition pos = new ReelPosition();
            // Rerolls until the triple matches no known winning position. This only ends if at
            // least one non-winning triple exists.
            while (true)
            {
                int pos1 = UnityEngine.Random.Range(0, reels[0].strip.Count);
                int pos2 = UnityEngine.Random.Range(0, reels[1].strip.Count);
                int pos3 = UnityEngine.Random.Range(0, reels[2].strip.Count);
                pos.values = new List<int> { pos1, pos2, pos3 };

                bool isWinning = false;
                foreach (ReelPosition rp in winningPosAll)
                {

                    //prüfen ob es der Gewinn ist (bzw. lose duplizieren)

                    if (CompareArrayLists(rp.values, pos.values))
                    {
                        isWinning = true;
                        break;
                    }
                }
                if (!isWinning) break;
            }
            return pos;
        }
        /// <summary>
        /// This method return a loose position with close call
        /// <summary>
        private ReelPosition GetPositionLooseRiggedCloseCall()
        {
            // Takes a real winning position and rerolls only the third reel. The first two reels
            // then show matching symbols, which triggers the extra delay in StopSpinCoroutine.
            WINNING_TYPE windingType = GetWinningTypeFromDrawingHat();
            ReelPosition rp = GetWin(windingType);
            bool isWinning = true;
            //oben einen gewinn holen und um einen 3ten innerhalb der Liste durchsuchen

            while (isWinning)
            {
                rp.values[2] = (int)UnityEngine.Random.Range(0, reels[2].strip.Count);
                isWinning = false;
                foreach (ReelPosition winp in winningPosAll)
                {
                    //prüfen ob es der Gewinn ist (bzw. lose duplizieren)
                    if (CompareArrayLists(winp.values, rp.values))
                    {
                        isWinning = true;
                        break;
                    }
                }
            }

            return rp;
        }




        //**************ZENTRAL**************//

        public IEnumerator Show()
        {

            this.GetComponent<CanvasGroup>().alpha = 1;

            yield return null;
        }
        public IEnumerator Hide()
        {

            this.GetComponent<CanvasGroup>().alpha = 0;

            yield return null;
        }

        /// <summary>
        /// This method starts the spinning process
        /// <summary>
        public void Spin()
        {
            // Clears the previous spin's result before the reels start, so Payout reflects only
            // the current spin.
            payout.Clear();
            stopSymbols.Clear();

            SetState(ReelsState.SPINNING);
            if (spinCoroutine != null) StopCoroutine(spinCoroutine);
            spinCoroutine = StartCoroutine(SpinCoroutine());
        }
        Coroutine spinCoroutine;
        IEnumerator SpinCoroutine()
        {
            // wait till reels are initialized
            bool allReelInitialized = false;
            // Polls once per frame until every reel reports initialized.
            while (!allReelInitialized)
            {
                allReelInitialized = true;
                foreach (Reel reel in reels)
                {
                    if (!reel.Initialiazed) allReelInitialized = false;
                }

                yield return null;
            }

            // start spinning the reels
            foreach (Reel reel in reels)
            {
                reel.StartSpin();
                // Starts the reels 0.1 s apart, one after another.
                yield return new WaitForSeconds(.1f);
            }

            // wait
            yield return new WaitForSeconds(spinTime);

            // if local mode stop reeels
            if (isLocal) Stop();

            yield return null;
        }


        /// <summary>
        /// This method stops the spinning process and lets the reels land
        /// on their stop positions.
        /// <summary>
        public void Stop()
        {
            if (stopSpinCoroutine != null) StopCoroutine(stopSpinCoroutine);
            stopSpinCoroutine = StartCoroutine(StopSpinCoroutine());
        }

        /// <summary>
        /// This method resets the symbol presentation
        /// <summary>
        public void Reset()
        {
            StopAllCoroutines();
            foreach (Reel si in reels)
            {
                si.Reset();
            }
            // Set directly rather than through SetState, so no STOPPED event fires and Slot starts
            // no stop handling.
            state = ReelsState.STOPPED;
        }
        Coroutine stopSpinCoroutine;
        IEnumerator StopSpinCoroutine()
        {
            if (isLocal)
            {

                // Only local mode draws the result here. Otherwise the externally set
                // stopPositions are used and must hold one index per reel.
                stopPositions = GetStopPosition().values;
            }

            int reelIndex = 0;
            foreach (Reel reel in reels)
            {

                stopSymbols.Add(reel.GetSym(stopPositions[reelIndex]));

                reel.StopSpin(stopPositions[reelIndex]);

                // Reels stop in order. Each one waits until the one before it has left SPINNING.
                while (reel.state == ReelState.SPINNING)
                {
                    yield return null;
                }

                // delay third reel when first two reels stopped on the same symbols
                if (reelIndex == 1 && stopSymbols[0].sym == stopSymbols[1].sym)
                {
                    yield return new WaitForSeconds(1f);
                }

                reelIndex++;
            }

            SetState(ReelsState.STOPPED);

            // Stored as a copy, so a later StopPositions assignment does not change the restore
            // data.
            restorePositions = new List<int>(stopPositions);

            yield return null;
        }

        /// <summary>
        /// This method sets the positions of the reels
        /// <summary>
        public void SetPositions(List<int> stopPositions)
        {
            int reelIndex = 0;
            foreach (Reel reel in reels)
            {
                reel.SetPosition(stopPositions[reelIndex]);
                reelIndex++;
            }
        }

        /// <summary>
        /// This method loggs a multilevel arraylist
        /// <summary>
        private void DebugPrintPositionArray(List<ReelPosition> savedPositions)
        {
            foreach (ReelPosition reelPositions in savedPositions)
            {
                string line = string.Empty;
                for (int i = 0; i < reelPositions.values.Count; i++)
                {
                    line += reelPositions.values[i];
                }
                Debug.Log("*combo* " + line);
            }
        }

        /// <summary>
        /// This method compares two arraym and compare the values for mistaches
        /// <summary>
        private bool CompareArrayLists(List<int> array1, List<int> array2)
        {
            // Element-wise equality. Lists of different lengths never match.
            if (array1.Count != array2.Count)
                return false;
            for (int i = 0; i < array1.Count; i++)
            {
                if (array1[i] != array2[i])
                    return false;
            }
            return true;
        }

        public void OnDestroy()
        {
            foreach (Reel re in reels)
            {
                re.OnReelStateChange -= HandleOnReelStateChange;
                re.OnReelEvent -= HandleOnReelEvent;
            }
        }
    }
}
