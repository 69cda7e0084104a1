/*
 * Shows one symbol of a strip at a time for a single slot reel. Rebuild replaces the strip from
 * symbol names, Update steps through it every frame while the reel spins, and StopSpin lands it on
 * a given index after stopDelay. State changes go out through OnReelStateChange, and INITIALIZED
 * and STOPPED through OnReelEvent. SlotTreasure.Instance supplies the symbol prefab and sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MiniGameSlot
{

    public delegate void OnReelStateChangeHandler(ReelState state);

    public delegate void OnReelEventHandler(ReelEvent reelEvent);

    public class Reel : MonoBehaviour
    {
        /// Fires when the reel's state changes
        public event OnReelStateChangeHandler OnReelStateChange;

        /// Fires when the reel is initialized or has landed
        public event OnReelEventHandler OnReelEvent;

        /// <summary>
        /// The order of this list is the index space for position, GetSym and SetPosition.
        /// </summary>
        public List<Sym> strip = new List<Sym>();
        public ReelState state = ReelState.STOPPED;

        /// <summary>
        /// Time the reel keeps turning after StopSpin before it lands.
        /// </summary>
        public float stopDelay = .2f;

        bool initialized;
        public bool Initialiazed
        {
            get { return initialized; }
        }

        /// <summary>
        /// Index of the shown symbol in the strip
        /// </summary>
        int position;
        /// <summary>
        /// Kept so that StartSpin or a second StopSpin can cancel a landing that is still pending.
        /// </summary>
        Coroutine stopSpinCoroutine;

        /// <summary>
        /// This method replaces the strip by one symbol for each name "SymN"
        /// <summary>
        public IEnumerator Rebuild(string[] symbols)
        {
            initialized = false;
            foreach (Sym old in strip)
            {
                // Unity defers Destroy to the end of the frame, so the list is cleared before new
                // symbols are added.
                Destroy(old.gameObject);
            }
            strip.Clear();

            Slot slot = SlotTreasure.Instance;
            foreach (string symbol in symbols)
            {
                Sym sym = Instantiate(slot.symPrefab);
                sym.transform.SetParent(transform);
                // Substring(3) drops the three-letter prefix, so "Sym7" gives 7. A name whose rest
                // is not a number makes int.Parse throw.
                sym.sym = int.Parse(symbol.Substring(3));
                // The sprite is matched by exact name; with no match Find returns null and the
                // sprite is left null.
                sym.image.sprite = slot.symSprites.Find(obj => obj.name == symbol);
                strip.Add(sym);
            }

            position = 0;
            Show();

            initialized = true;
            if (OnReelEvent != null) OnReelEvent(ReelEvent.INITIALIZED);

            yield return null;
        }

        void Update()
        {
            if (state == ReelState.SPINNING && strip.Count > 0)
            {
                // Advances one symbol per frame and wraps around, so with 5 symbols index 4 goes
                // to 0. The turning speed therefore follows the frame rate.
                position = (position + 1) % strip.Count;
                Show();
            }
        }

        void Show()
        {
            for (int i = 0; i < strip.Count; i++)
            {
                strip[i].gameObject.SetActive(i == position);
            }
        }

        void SetState(ReelState state)
        {
            this.state = state;
            if (OnReelStateChange != null) OnReelStateChange(state);
        }

        public void StartSpin()
        {
            // Cancels a pending landing so it cannot stop this new spin.
            if (stopSpinCoroutine != null) StopCoroutine(stopSpinCoroutine);
            SetState(ReelState.SPINNING);
        }

        /// <summary>
        /// This method lets the reel land on the position after the stop delay
        /// <summary>
        public void StopSpin(int position)
        {
            if (stopSpinCoroutine != null) StopCoroutine(stopSpinCoroutine);
            stopSpinCoroutine = StartCoroutine(StopSpinCoroutine(position));
        }

        IEnumerator StopSpinCoroutine(int position)
        {
            yield return new WaitForSeconds(stopDelay);

            // The index is not range-checked: in Show, a negative index or one of strip.Count or
            // more matches no symbol, so all symbols are hidden.
            SetPosition(position);
            SetState(ReelState.STOPPED);
            if (OnReelEvent != null) OnReelEvent(ReelEvent.STOPPED);
        }

        public Sym GetSym(int position)
        {
            return strip[position];
        }

        public void SetPosition(int position)
        {
            this.position = position;
            Show();
        }

        public void Reset()
        {
            // Also stops a pending landing, so no STOPPED reel event fires.
            StopAllCoroutines();
            SetState(ReelState.STOPPED);
        }
    }
}
