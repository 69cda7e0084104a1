using System;
using System.Collections.Generic;

public class APILeaderboardReceive : APIBase
{
    //1.Data
    [Serializable]
    public class Data
    {
        public string playername;
        public int score;
    }

    //2.Data, handed on by APIBaseSlot
    public List<Data> data = new List<Data>();
}
