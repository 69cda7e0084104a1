/*
 * Declares the state and event enums shared by the mini slot's reels and slot, its winning types,
 * and ReelPosition, which holds one stop index for each reel.
 */
using System.Collections.Generic;

namespace MiniGameSlot
{
    public enum ReelsState
    {
        SPINNING,
        STOPPED
    }

    public enum ReelState
    {
        SPINNING,
        STOPPED
    }

    public enum ReelEvent
    {
        INITIALIZED,
        STOPPED
    }

    public enum SlotEvent
    {
        SPIN_START,
        SPIN_FINISHED
    }

    public enum WINNING_TYPE
    {
        CHAR1_ATTACK,
        CHAR2_ATTACK,
        CHAR3_ATTACK,
        CHAR4_ATTACK,
        CHAR5_ATTACK,
        CHAR6_ATTACK,
        COIN_LOW
    }

    /// <summary>
    /// A stop position for each reel
    /// </summary>
    public class ReelPosition
    {
        public List<int> values;
    }
}
