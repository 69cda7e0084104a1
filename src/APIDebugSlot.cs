/*
 * Runs a batch of spins for testing. On Awake it loads game data, waits until it is ready, logs in
 * with empty credentials, then posts spin requests one after another until the spins counter
 * reaches zero. Each request sends the bet and the action name, and data keeps only the latest
 * parsed response.
 */
using System;
using UnityEngine;
using System.Collections;
using SimpleFramework;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Networking;

public class APIDebugSlot : APIBase {

    //1.Data
    [Serializable]
    public class Data : APIBaseData
    {
        public int[] stopPositions;
        public int enemyID;
        public int enemyHP;
        public int attack;
        public int credits;
        public bool win;
        public int winAmount;
        public string winningType;
    }

    //2.Data
    public Data[] data;

    //3.Spin type
    public enum Action
    {
        /// <summary>
        /// action.ToString() sends these names as written, e.g. "ATTACK".
        /// </summary>
        ATTACK,
        HEAL,
    }

    //4.Action
    public Action action;

    //5.Spins
    public int spins = 10;
    public int bet = 1;

    public void Awake()
    {
        StartCoroutine(Run());
    }

    public IEnumerator Run()
    {
        //Start loading game data
        GameDataController.Instance.Load();

        //Wait until game data is ready
        while(GameDataController.Instance.gameData == null)
        {
            yield return null;
        }

        //Login
        yield return APIController.Instance.Login(String.Empty, String.Empty);

        // Each spin waits for its request to finish before the counter drops. With spins = 10,
        // exactly ten requests run in sequence and spins ends at 0.
        while(spins > 0)
        {
            yield return Request();
            spins--;
            yield return null;
        }

        yield return null;
    }

    public IEnumerator Request()
    {
        apiURL = "slot/request_spin.php";

        //Start loader and form
        form = new UnityEngine.WWWForm();
        form.AddField("bet", bet);
        form.AddField("action", action.ToString());

        yield return base.Request();
        data = JsonHelper.getJsonArray<Data>(jsonData);

        yield return null;
    }
}
