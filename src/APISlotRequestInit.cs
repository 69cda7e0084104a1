/*
 * Fetches the slot's starting state through APIBaseSlot, which also refreshes leaderboard and
 * player info. It then parses the reply into data and prefixes every symbol in the three reel
 * strips with "Sym".
 */
using UnityEngine;
using System.Collections;
using SimpleFramework;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Networking;
using System;

public class APISlotRequestInit : APIBaseSlot {

    //1.Data
    [Serializable]
    public class Data : APIBaseData
    {
        public int dailyPayoutCoins;
        public int nextDailyPayoutCoins;
        public int creditsAfterDailyPayoutCoins;
        public string enemySpriteID;
        public int enemyHP;
        public int enemyHPMax;
        public int[] betLevels;
        public List<int> restorePositions;
        public string[] strip0;
        public string[] strip1;
        public string[] strip2;
        public List<Ticker.GlobalWinNotify> globalWinNotify = new List<Ticker.GlobalWinNotify>();
        public List<Ticker.GlobalThanksNotify> globalThanksNotify = new List<Ticker.GlobalThanksNotify>();
    }

    //2.Data
    public Data[] data;

    private void OnEnable()
    {
        //We don't want to attempt to login if we fail
        attemptLoginOnFail = false;
    }

    //3.Request
    public IEnumerator Request()
    {
        apiURL = "slot/request_init.php";

        yield return base.Request();
        data = JsonHelper.getJsonArray<Data>(jsonData);
        // ParseStrip edits each array in place, so data[0]'s strips hold the prefixed names
        // without using the return value.
        ParseStrip(data[0].strip0);
        ParseStrip(data[0].strip1);
        ParseStrip(data[0].strip2);
        yield return null;
    }

    /// <summary>
    /// Prefixes each entry and returns the same array; an entry "5" becomes "Sym5", and a second
    /// call on that array would give "SymSym5".
    /// </summary>
    private string[] ParseStrip(string[] strip)
    {
        for(int i=0;i<strip.Length;i++)
        {
            strip[i] = "Sym"+strip[i];
        }

        return strip;
    }
}
