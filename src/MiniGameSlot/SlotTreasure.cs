using UnityEngine;

namespace MiniGameSlot
{
    public class SlotTreasure : Slot
    {
        private static SlotTreasure instance;
        public static SlotTreasure Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(SlotTreasure)) as SlotTreasure;
                }

                if (instance == null)
                {
                    GameObject go = new GameObject("SlotTreasure");
                    instance = go.AddComponent<SlotTreasure>();
                }

                return instance;
            }
        }

        /// <summary>
        /// Local mode: the reels draw their own stop positions instead of the server's
        /// </summary>
        public bool local = false;
    }
}
