/*
 * Posts a slot spin with the inherited bet and the chosen action, then parses the result, which
 * adds stop positions, spin counters and the enemy's move to the shared action fields. A winning
 * heal spin switches the action to ATTACK for the next request. A returned snapshot with a name
 * replaces slot 0 of the shared player info.
 */
using System;
using UnityEngine;
using System.Collections;
using SimpleFramework;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Networking;

public class APIRequestSpin : APIAction {
    //1.Spin type
    public enum Action
    {
        ATTACK,
        HEAL,
    }

    //2.Data
    [Serializable]
    public class Data : APIActionData
    {
        public int[] stopPositions;
        public int damage;
        public int creditsBeforeBet;
        public int winAmountSlot;
        public bool funds;
        public int freespins;
        public int superspins;
        public SpinType spinType;

        public Enemy enemy;
    }

    //3.Enemy
    [Serializable]
    public class Enemy
    {
        public EnemyAction action;
        public int heal;
    }

    //4.Data
    public Data[] data;

    //5.Action
    public Action action;

    public IEnumerator Request()
    {
        apiURL = "slot/request_spin.php";

        //Start loader and form
        form = new UnityEngine.WWWForm();
        form.AddField("bet", bet);
        // Sent by enum name, so the value is "ATTACK" or "HEAL".
        form.AddField("action", action.ToString());

        yield return base.Request();
        data = JsonHelper.getJsonArray<Data>(jsonData);

        // Only a winning HEAL spin resets the action. A losing HEAL stays HEAL, and ATTACK is not
        // changed here.
        if(action == Action.HEAL && data[0].win == true)
        {
            action = Action.ATTACK;
        }

        //Send name and data
        if (!String.IsNullOrEmpty(data[0].playerInfo.playerName))
        {
            APIController.Instance.GetAPI<APIPlayerInfoReceive>().data[0] = data[0].playerInfo;
        }

        yield return null;
    }
}
