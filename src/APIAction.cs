/*
 * Defines the response fields and default bet shared by action requests. APICardUse and
 * APIRequestSpin derive from it, post bet as the "bet" form field and extend APIActionData with
 * their own fields.
 */
using System;
public class APIAction : APIBase {

    [Serializable]
    public class APIActionData : APIBaseData
    {
        public int bet;
        public bool criticalHit;
        public bool levelUp;
        public int hp;
        public int level;
        public int heal;
        public int winAmountTreasure;
        public int credits;
        public int attack;
        public int attackMultiplier;
        public bool win;
        public string winningType;
        public int enemyHP;
        public string cardReceived;
        public int cardBoostAttack;
        public int cardBoostHeal;    
        public int stageBonusEXP;    
        public int enemyBonusEXP;  
        public int ranksBonusEXP;  
        public int cardsBonusEXP;     
        public int cardsBonusTotalCards;      
        public int cardsBonusMultiplier;
        public int ranksUp;

        /// <summary>
        /// Player snapshot from the server. Subclasses copy it into the shared APIPlayerInfoReceive
        /// list only when its playerName is non-empty.
        /// </summary>
        public APIPlayerInfoReceive.Data playerInfo;
    }

    /// <summary>
    /// Default stake of 3, sent unchanged unless a caller sets it before Request.
    /// </summary>
    public int bet = 3;
}
