using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleFramework;


namespace MiniGameSlot
{

    public delegate void OnSlotEventHandler(SlotEvent sevent);

    public class Slot : MonoBehaviour
    {

        /// Fires when the object generate an event
        public event OnSlotEventHandler OnSlotEvent;

        public Sym symPrefab;
        public List<Sprite> symSprites;
        /// <summary>
        /// Credits are a number that counts up until it reaches max credit level
        /// </summary>
        [HideInInspector]
        public int credits = 0;
        public Reels reels;

        bool _initialized;
        public bool initialized
        {
            get { return _initialized; }
        }

        public bool autoSpin = true;

        // Use this for initialization
        protected virtual void Start()
        {

            // search for the slot reels object
            reels = FindObjectOfType(typeof(Reels)) as Reels;
        }

        public void Init()
        {
            //initialize only once, avoid player to make a complete init on re-login
            if (_initialized) return;

            _initialized = true;

            // Runs before reels.Init, so restore data is already in place when the reels finish
            // initializing and TryToRestore reads it.
            OnSetRestoreData();

            // handle reel state changes
            reels.OnReelsStateChange += HandleOnReelsStateChange;

            // initialize reels
            reels.Init();
        }

        /// <summary>
        /// This method changes the offered reels
        /// <summary>
        public void RebuildReelStrips(string[] reel0, string[] reel1, string[] reel2)
        {
            StartCoroutine(reels.reels[0].Rebuild(reel0));
            StartCoroutine(reels.reels[1].Rebuild(reel1));
            StartCoroutine(reels.reels[2].Rebuild(reel2));
        }



        void HandleOnReelsStateChange(ReelsState state)
        {
            switch (state)
            {
                case ReelsState.STOPPED:
                    StartCoroutine(OnReelsStopped());
                    break;
            }
        }

        protected virtual IEnumerator OnReelsStopped()
        {

            if (SlotTreasure.Instance.local)
            {
                //check if any winning is in payout
                if (reels.Payout.Count > 0)
                {
                    yield return WinPresentation(reels.Payout[0]);
                }
                else
                {
                    yield return LoosePresentation();
                }
            }


            //HAS TO BE CALLED LAST
            if (OnSlotEvent != null) OnSlotEvent.Invoke(SlotEvent.SPIN_FINISHED);
            Debug.Log("SPIN_FINISHED");

            //Auto Spin repeats if we have any credits
            if (autoSpin)
            {
                // Keeps spinning until credits reach 0. At that point Spin goes to CreditsDepleted
                // and the loop ends.
                Spin();
            }

            yield return null;
        }



        protected virtual void OnSetRestoreData()
        {
        }

        /// <summary>
        /// This method starts the game play. 
        /// If there's enough credits, it startes the reels spin 
        /// <summary>
        public virtual void Spin()
        {
            if (credits > 0)
            {
                StartCoroutine(SpinCoroutine());
            }
            else
            {
                StartCoroutine(CreditsDepleted());
            }
        }

        protected virtual IEnumerator SpinCoroutine()
        {

            // The reels are started before the credit is taken and SPIN_START is raised.
            reels.Spin();
            credits--;

            if (OnSlotEvent != null) OnSlotEvent.Invoke(SlotEvent.SPIN_START);

            yield return null;
        }

        /// <summary>
        /// This method resets the reels
        /// <summary>
        public void Reset()
        {
            reels.Reset();
        }

        /// <summary>
        /// This method is called when the user has no more 
        /// credits and needs to charge up again
        /// <summary>
        protected virtual IEnumerator CreditsDepleted()
        {
            yield return null;
        }

        /// <summary>
        /// This method is called when the reels landed on a winning slot
        /// <summary>
        protected virtual IEnumerator WinPresentation(WINNING_TYPE type)
        {
            yield return null;
        }

        /// <summary>
        /// This method is called when the reels stops and there were no wins
        /// <summary>
        protected virtual IEnumerator LoosePresentation()
        {
            yield return null;
        }

        /// <summary>
        /// Called when the object is destroyed
        /// </summary>
        public void OnDestroy()
        {
            if (reels != null)
            {
                reels.OnReelsStateChange -= HandleOnReelsStateChange;
            }
        }
    }
}
