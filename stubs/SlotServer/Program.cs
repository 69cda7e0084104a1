// A small stand-in for the game's PHP server, used for runs and tests.
// Players live in memory; every answer is a JSON array holding one object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SlotServer
{
    public class Server
    {
        class Card { public string sprite_id; public int attack; public int heal; }

        class Player
        {
            public string Password, Name;
            public int Credits = 1000, Hp = 100, HpBoost, HpMax = 100, AttackPower = 1, Level = 1, Score, ScoreGained, PurchasedAttackPower;
            public int EnemyId = 1, EnemyHp = 20, EnemyHpMax = 20;
            public int[] Stops = new int[3];
            public DateTime LastDaily = DateTime.MinValue;
            public List<Card> Cards = new List<Card>();
            public HashSet<string> UsedCodes = new HashSet<string>();
        }

        const string Prefix = "/slot/php/", LoginPath = "user/login.php";
        const int DailyCoins = 100, Enemies = 5, NotifyMax = 10;
        static readonly string[] Paths = { LoginPath, "game/playerinfo_receive.php", "game/playername_change.php",
            "slot/request_init.php", "slot/request_spin.php", "cards/cards_receive.php", "slot/card_use.php",
            "promocode/promocode_use.php", "ad/reward.php", "store/purchase_virtual.php", "store/purchase_iap.php" };
        // Winning type by symbol number.
        static readonly string[] WinTypes = { "CHAR1_ATTACK", "CHAR2_ATTACK", "CHAR3_ATTACK", "CHAR4_ATTACK",
            "CHAR5_ATTACK", "COIN_LOW", "COIN_LOW", "CHAR6_ATTACK" };
        static readonly Dictionary<string, int> Catalog = new Dictionary<string, int> { ["attack_power"] = 500, ["hp_container"] = 300 };
        static readonly int[] BetLevels = { 1, 2, 3, 5, 10 };

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Player> users = new Dictionary<string, Player>();
        readonly List<Player> players = new List<Player>();
        readonly Dictionary<string, Player> sessions = new Dictionary<string, Player>();
        readonly HashSet<string> codes;
        readonly string[][] strips = new string[3][];
        readonly Random random = new Random();
        readonly List<JObject> wins = new List<JObject>(), thanks = new List<JObject>();

        Server(int port, string[] promoCodes)
        {
            codes = new HashSet<string>(promoCodes ?? new string[0]);
            // Each strip holds every symbol once plus 12 more, shuffled with a fixed seed.
            var seeded = new Random(7);
            for (int s = 0; s < 3; s++)
            {
                var strip = Enumerable.Range(0, 8).Concat(Enumerable.Range(0, 12).Select(i => seeded.Next(8))).ToList();
                strips[s] = strip.OrderBy(i => seeded.Next()).Select(i => i.ToString()).ToArray();
            }
            listener.Prefixes.Add("http://127.0.0.1:" + port + Prefix);
        }

        public static Server Start(int port, params string[] promoCodes)
        {
            var server = new Server(port, promoCodes);
            server.listener.Start();
            new Thread(server.Loop) { IsBackground = true }.Start();
            return server;
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                string path = ctx.Request.Url.AbsolutePath;
                path = path.StartsWith(Prefix) ? path.Substring(Prefix.Length) : path;
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                string session = ctx.Request.QueryString["session_id"];
                int status = 200;
                byte[] bytes = new byte[0];
                if (!Paths.Contains(path)) status = 404;
                else if (path != LoginPath && (session == null || !sessions.ContainsKey(session))) status = 401;
                else
                {
                    var answer = Handle(path, path == LoginPath ? null : sessions[session], ParseForm(body));
                    bytes = Encoding.UTF8.GetBytes(new JArray(answer).ToString(Formatting.None));
                    ctx.Response.ContentType = "application/json";
                }
                Console.WriteLine(ctx.Request.HttpMethod + " " + path + " " + status);
                try
                {
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentLength64 = bytes.Length;
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }
        }

        static Dictionary<string, string> ParseForm(string s)
        {
            var d = new Dictionary<string, string>();
            foreach (var pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                d[WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
            return d;
        }

        JObject Handle(string path, Player p, Dictionary<string, string> form)
        {
            string F(string key) => form.TryGetValue(key, out var v) ? v : "";
            int.TryParse(F("bet"), out int bet);
            switch (path)
            {
                case LoginPath: return Login(F("username"), F("password"));
                case "game/playerinfo_receive.php": return Info(p);
                case "game/playername_change.php": return ChangeName(p, F("new_playername").Trim());
                case "slot/request_init.php": return Init(p);
                case "slot/request_spin.php": return Spin(p, bet, F("action"));
                case "cards/cards_receive.php":
                    return new JObject { ["success"] = true, ["cardsTotal"] = p.Cards.Count, ["cards"] = JArray.FromObject(p.Cards) };
                case "slot/card_use.php": return UseCard(p, bet, F("card"));
                case "promocode/promocode_use.php":
                    {
                        string code = F("user_entry");
                        bool ok = codes.Contains(code) && p.UsedCodes.Add(code);
                        if (ok) p.Credits += 1000;
                        return new JObject { ["success"] = ok, ["uniqueIdentifier"] = ok ? code : "", ["playerInfo"] = Info(p) };
                    }
                case "ad/reward.php":
                    {
                        string reward = F("reward");
                        if (reward == "CREDITS") p.Credits += 100;
                        else if (reward == "HP_BOOST") { p.HpBoost += 20; p.Hp += 20; }
                        return new JObject { ["success"] = reward == "CREDITS" || reward == "HP_BOOST", ["playerInfo"] = Info(p) };
                    }
                case "store/purchase_virtual.php":
                    {
                        string uid = F("uid");
                        bool ok = Catalog.TryGetValue(uid, out int price) && p.Credits >= price;
                        if (ok)
                        {
                            p.Credits -= price;
                            if (uid == "attack_power") { p.PurchasedAttackPower++; p.AttackPower++; }
                            else p.HpMax += 20;
                            thanks.RemoveAll(t => (string)t["playername"] == p.Name);
                            Notify(thanks, new JObject { ["playername"] = p.Name });
                        }
                        return new JObject { ["success"] = ok, ["playerInfo"] = Info(p) };
                    }
                default: // store/purchase_iap.php: no app store here, so nothing is ever paid.
                    return new JObject { ["success"] = false, ["playerInfo"] = Info(p) };
            }
        }

        static void Notify(List<JObject> list, JObject entry)
        {
            list.Add(entry);
            if (list.Count > NotifyMax) list.RemoveAt(0);
        }

        List<Player> Ranked() => players.OrderByDescending(x => x.Score).ToList();

        int Rank(Player p) => Ranked().IndexOf(p) + 1;

        JArray Board() => new JArray(Ranked().Select(x => new JObject { ["playername"] = x.Name, ["score"] = x.Score }));

        JObject Info(Player p) => JObject.FromObject(new
        {
            success = true, playerName = p.Name, gameSession = true, gameSessionInProgress = false, attackPower = p.AttackPower,
            hp = p.Hp, hpBoost = p.HpBoost, hpMax = p.HpMax, credits = p.Credits, score = p.Score, scoreGained = p.ScoreGained,
            scoreNextLevel = NextLevel(p), scoreNextLevelRemain = NextLevel(p) - p.Score, level = p.Level, rank = Rank(p),
            cards = p.Cards.Count, freespins = 0, superspins = 0, purchasedAttackPower = p.PurchasedAttackPower, spinType = 0,
        });

        static int NextLevel(Player p) => 100 * p.Level;

        JObject Login(string username, string password)
        {
            Player p = null;
            if (username != "" && !users.TryGetValue(username, out p))
            {
                p = new Player { Password = password, Name = "Player" + (players.Count + 1) };
                users[username] = p;
                players.Add(p);
            }
            bool ok = p != null && p.Password == password;
            string id = ok ? Guid.NewGuid().ToString("N") : "";
            if (ok) sessions[id] = p;
            return new JObject
            {
                ["success"] = ok, ["sessionID"] = id, ["userIsBanned"] = false,
                ["usernameDoesNotMeetRequirements"] = username == "", ["usernameNotFound"] = false,
                ["playerInfo"] = ok ? Info(p) : new JObject { ["success"] = false }, ["leaderboard"] = Board(),
            };
        }

        JObject ChangeName(Player p, string name)
        {
            bool ok = name != "" && name.All(c => char.IsLetterOrDigit(c) || c == ' ');
            if (ok) p.Name = name;
            return new JObject { ["success"] = ok, ["invalidCharacters"] = !ok, ["playerName"] = p.Name };
        }

        JObject Init(Player p)
        {
            int daily = 0;
            if (p.LastDaily != DateTime.UtcNow.Date)
            {
                p.LastDaily = DateTime.UtcNow.Date;
                daily = DailyCoins;
                p.Credits += daily;
            }
            return new JObject
            {
                ["success"] = true, ["strip0"] = new JArray(strips[0]), ["strip1"] = new JArray(strips[1]),
                ["strip2"] = new JArray(strips[2]), ["betLevels"] = new JArray(BetLevels), ["restorePositions"] = new JArray(p.Stops),
                ["enemySpriteID"] = "Enemy" + p.EnemyId, ["enemyHP"] = p.EnemyHp, ["enemyHPMax"] = p.EnemyHpMax,
                ["dailyPayoutCoins"] = daily, ["nextDailyPayoutCoins"] = DailyCoins, ["creditsAfterDailyPayoutCoins"] = p.Credits,
                ["globalWinNotify"] = new JArray(wins.Select(w => w.DeepClone())),
                ["globalThanksNotify"] = new JArray(thanks.Select(t => t.DeepClone())),
                ["playerInfo"] = Info(p), ["leaderboard"] = Board(),
            };
        }

        // The fields shared by spin and card use; all zero or false until set.
        JObject Action(Player p, int bet) => JObject.FromObject(new
        {
            success = true, bet, criticalHit = false, levelUp = false, hp = p.Hp, level = p.Level, heal = 0, winAmountTreasure = 0,
            credits = p.Credits, attack = 0, attackMultiplier = 1, win = false, winningType = "", enemyHP = p.EnemyHp,
            cardReceived = "", cardBoostAttack = 0, cardBoostHeal = 0, stageBonusEXP = 0, enemyBonusEXP = 0, ranksBonusEXP = 0,
            cardsBonusEXP = 0, cardsBonusTotalCards = 0, cardsBonusMultiplier = 0, ranksUp = 0, playerInfo = Info(p),
        });

        JObject Spin(Player p, int bet, string action)
        {
            if (bet <= 0 || bet > p.Credits)
                return new JObject { ["success"] = false, ["funds"] = false, ["bet"] = bet, ["credits"] = p.Credits, ["playerInfo"] = Info(p) };
            int rankBefore = Rank(p), creditsBefore = p.Credits;
            p.Credits -= bet;
            for (int s = 0; s < 3; s++) p.Stops[s] = random.Next(strips[s].Length);
            string sym = strips[0][p.Stops[0]];
            bool win = sym == strips[1][p.Stops[1]] && sym == strips[2][p.Stops[2]];
            int winAmount = 0, damage = 0, heal = 0, stageExp = 0, enemyExp = 0;
            string card = "";
            bool killed = false;
            if (win)
            {
                winAmount = bet * 5;
                p.Credits += winAmount;
                stageExp = bet;
                if (action == "HEAL")
                {
                    heal = bet * 5;
                    p.Hp = Math.Max(p.Hp, Math.Min(p.HpMax, p.Hp + heal));
                }
                else
                {
                    damage = p.AttackPower + bet;
                    p.EnemyHp = Math.Max(0, p.EnemyHp - damage);
                    if (p.EnemyHp == 0)
                    {
                        killed = true;
                        enemyExp = p.EnemyHpMax;
                        card = "Enemy" + p.EnemyId;
                        p.Cards.Add(new Card { sprite_id = card, attack = p.EnemyId, heal = 5 * p.EnemyId });
                        p.EnemyId = p.EnemyId % Enemies + 1;
                        p.EnemyHp = p.EnemyHpMax = 20 * p.EnemyId;
                    }
                }
                Notify(wins, new JObject { ["playername"] = p.Name, ["win"] = winAmount });
            }
            if (!killed) p.Hp = Math.Max(1, p.Hp - 3);
            p.ScoreGained = stageExp + enemyExp;
            p.Score += p.ScoreGained;
            bool levelUp = false;
            while (p.Score >= NextLevel(p)) { p.Level++; p.AttackPower++; levelUp = true; }
            var o = Action(p, bet);
            o.Merge(JObject.FromObject(new
            {
                stopPositions = p.Stops, damage, attack = damage, creditsBeforeBet = creditsBefore, win,
                winningType = win ? WinTypes[int.Parse(sym)] : "", winAmount, winAmountSlot = winAmount,
                winAmountTreasure = winAmount, heal, levelUp, cardReceived = card, stageBonusEXP = stageExp,
                enemyBonusEXP = enemyExp, enemyID = p.EnemyId, funds = true, freespins = 0, superspins = 0, spinType = 0,
                enemy = new { action = killed ? 0 : 1, heal = 0 }, ranksUp = Math.Max(0, rankBefore - Rank(p)),
            }));
            return o;
        }

        JObject UseCard(Player p, int bet, string id)
        {
            var card = p.Cards.FirstOrDefault(c => c.sprite_id == id);
            if (card == null) return new JObject { ["success"] = false, ["playerInfo"] = Info(p) };
            p.Cards.Remove(card);
            p.AttackPower += card.attack;
            p.Hp = Math.Max(p.Hp, Math.Min(p.HpMax, p.Hp + card.heal));
            var o = Action(p, bet);
            o["cardBoostAttack"] = card.attack;
            o["cardBoostHeal"] = card.heal;
            return o;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            Start(port, args.Skip(1).ToArray());
            Console.WriteLine("Listening on http://127.0.0.1:" + port + Prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
