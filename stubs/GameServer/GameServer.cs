// Stand-in for the game's server: the game's HTTP API on 127.0.0.1, its players kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

public class GameServer
{
    public const string DefaultKey = "spin-game-shared-key";
    public const int NicknameChangesPerDay = 3;

    public int port = 5080;
    public string key = DefaultKey;
    public int minVersion = 1;
    public int maxUserEnergy = 50;
    public int energyRegenMilli = 90000;
    public int maxBonusEnergy = 100;
    public int adRewardBonusAmount = 10;
    public int leaderboardsValidForSecs = 30;

    readonly List<Player> players = new List<Player>();
    HttpListener listener;

    static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public class Player
    {
        public string deviceId;
        public string token = Guid.NewGuid().ToString("N");
        public string nickname = "";
        public int energy;
        public int bonusEnergy;
        public DateTime? energyTimeCheck;
        public int totalSpins;
        public long currentScore;
        public long highScore;
        public long lowScore;
        public long highSingleScore;
        public long lowSingleScore;
        public int currentMultiplier = 1;
        public int highMultiplier = 1;
        public List<DateTime> nicknameChanges = new List<DateTime>();
    }

    public string Url
    {
        get { return "http://127.0.0.1:" + port + "/"; }
    }

    public IReadOnlyList<Player> Players
    {
        get { return players; }
    }

    public static void Main(string[] args)
    {
        GameServer server = new GameServer();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--port": server.port = int.Parse(value); break;
                case "--key": server.key = value; break;
                case "--min-version": server.minVersion = int.Parse(value); break;
                case "--max-energy": server.maxUserEnergy = int.Parse(value); break;
                case "--regen-milli": server.energyRegenMilli = int.Parse(value); break;
                case "--max-bonus": server.maxBonusEnergy = int.Parse(value); break;
                case "--ad-bonus": server.adRewardBonusAmount = int.Parse(value); break;
                case "--leaderboard-secs": server.leaderboardsValidForSecs = int.Parse(value); break;
                default: throw new ArgumentException("unknown setting " + args[i]);
            }
        }
        server.Start();
        Console.WriteLine("Game server listening on " + server.Url);
        Task.Delay(-1).Wait();
    }

    // Listens on the port, or on a free loopback port when it is 0.
    public void Start()
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    public void Stop()
    {
        if (listener.IsListening)
        {
            listener.Close();
        }
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            int status;
            string answer;
            lock (players)
            {
                status = Answer(context.Request.Url.AbsolutePath.TrimStart('/'), body, context.Request.Headers["token"], out answer);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    int Answer(string path, string body, string token, out string answer)
    {
        answer = Status("error");
        DateTime now = DateTime.Now;
        try
        {
            if (path == "api/users/identify")
            {
                JsonElement identify = JsonDocument.Parse(body).RootElement;
                if (identify.GetProperty("appVersion").GetInt32() < minVersion)
                {
                    return 426;
                }
                string deviceId = identify.GetProperty("deviceId").GetString();
                Player player = players.FirstOrDefault(p => p.deviceId == deviceId);
                if (player == null)
                {
                    player = new Player { deviceId = deviceId, energy = maxUserEnergy };
                    players.Add(player);
                }
                Regenerate(player, now);
                answer = Json(new Dictionary<string, object>
                {
                    { "status", "ok" },
                    { "publicToken", player.token },
                    { "config", new Dictionary<string, object>
                        {
                            { "MAX_USER_ENERGY", maxUserEnergy },
                            { "ENERGY_REGEN_MILLI", energyRegenMilli },
                            { "MAX_BONUS_ENERGY", maxBonusEnergy },
                            { "AD_REWARD_BONUS_AMOUNT", adRewardBonusAmount },
                            { "LEADERBOARDS_VALID_FOR_SECS", leaderboardsValidForSecs }
                        }
                    },
                    { "userInfo", UserInfo(player) }
                });
                return 200;
            }

            Player user = players.FirstOrDefault(p => p.token == token);
            if (user == null)
            {
                return 400;
            }
            Regenerate(user, now);
            switch (path)
            {
                case "api/users/nickname":
                    string nickname = Decrypt(body).GetProperty("nickname").GetString();
                    user.nicknameChanges.RemoveAll(d => d.Date != now.Date);
                    if (user.nicknameChanges.Count >= NicknameChangesPerDay)
                    {
                        return 429;
                    }
                    user.nicknameChanges.Add(now);
                    user.nickname = nickname;
                    answer = Status("ok");
                    return 200;
                case "api/users/update":
                    JsonElement spin = Decrypt(body);
                    if (user.energy + user.bonusEnergy <= 0)
                    {
                        answer = Status("no energy");
                        return 200;
                    }
                    Spin(user, spin.GetProperty("type").GetInt32(), spin.GetProperty("value").GetInt64(), now);
                    break;
                case "api/users/check":
                    break;
                case "api/users/bonusEnergy":
                    Decrypt(body).GetProperty("date").GetString();
                    if (user.bonusEnergy >= maxBonusEnergy)
                    {
                        answer = Status("bonusEnergyFull");
                        return 200;
                    }
                    user.bonusEnergy += adRewardBonusAmount;
                    break;
                case "api/leaderboards/score":
                    answer = Leaderboard("score", user, p => p.highScore, "highScore", p => p.lowScore, "lowScore");
                    return 200;
                case "api/leaderboards/singleScore":
                    answer = Leaderboard("singleScore", user, p => p.highSingleScore, "highSingleScore", p => p.lowSingleScore, "lowSingleScore");
                    return 200;
                case "api/leaderboards/highMultiplier":
                    answer = Leaderboard("highMultiplier", user, p => p.highMultiplier, "highMultiplier", null, null);
                    return 200;
                default:
                    return 404;
            }
            answer = Json(new Dictionary<string, object> { { "status", "ok" }, { "userInfo", UserInfo(user) } });
            return 200;
        }
        catch (Exception e) when (e is JsonException || e is FormatException || e is CryptographicException || e is KeyNotFoundException || e is InvalidOperationException || e is ArgumentException)
        {
            return 400;
        }
    }

    // One energy off, bonus energy first; the score, records and multiplier (good +1, bad back to 1) updated.
    void Spin(Player user, int type, long value, DateTime now)
    {
        if (user.bonusEnergy > 0)
        {
            user.bonusEnergy--;
        }
        else
        {
            if (user.energy >= maxUserEnergy)
            {
                user.energyTimeCheck = now;
            }
            user.energy--;
        }
        user.currentScore += value;
        user.highScore = Math.Max(user.highScore, user.currentScore);
        user.lowScore = Math.Min(user.lowScore, user.currentScore);
        user.highSingleScore = Math.Max(user.highSingleScore, value);
        user.lowSingleScore = Math.Min(user.lowSingleScore, value);
        user.totalSpins++;
        if (type == 0)
        {
            user.currentMultiplier++;
        }
        else if (type == 2)
        {
            user.currentMultiplier = 1;
        }
        user.highMultiplier = Math.Max(user.highMultiplier, user.currentMultiplier);
    }

    // One energy for each ENERGY_REGEN_MILLI since the last step, up to MAX_USER_ENERGY.
    void Regenerate(Player user, DateTime now)
    {
        if (user.energyTimeCheck == null)
        {
            return;
        }
        int steps = (int)((now - user.energyTimeCheck.Value).TotalMilliseconds / energyRegenMilli);
        user.energy = Math.Min(maxUserEnergy, user.energy + steps);
        user.energyTimeCheck = user.energyTimeCheck.Value.AddMilliseconds((double)steps * energyRegenMilli);
        if (user.energy >= maxUserEnergy)
        {
            user.energyTimeCheck = null;
        }
    }

    Dictionary<string, object> UserInfo(Player user)
    {
        Dictionary<string, object> info = new Dictionary<string, object>
        {
            { "energy", user.energy },
            { "bonusEnergy", user.bonusEnergy }
        };
        if (user.energyTimeCheck != null)
        {
            info.Add("energyTimeCheck", user.energyTimeCheck.Value.ToString("o"));
        }
        info.Add("totalSpins", user.totalSpins);
        info.Add("currentScore", user.currentScore);
        info.Add("highScore", user.highScore);
        info.Add("currentMultiplier", user.currentMultiplier);
        return info;
    }

    // The top ten of all players each way, and the user's own ranks among them all.
    string Leaderboard(string name, Player user, Func<Player, long> high, string highName, Func<Player, long> low, string lowName)
    {
        List<Player> highOrder = players.OrderByDescending(high).ToList();
        Dictionary<string, object> own = new Dictionary<string, object> { { "highRank", highOrder.IndexOf(user) + 1 } };
        Dictionary<string, object> board = new Dictionary<string, object>
        {
            { "high", highOrder.Take(10).Select(p => Row(p, highName, high(p))).ToList() }
        };
        if (low != null)
        {
            List<Player> lowOrder = players.OrderBy(low).ToList();
            board.Add("low", lowOrder.Take(10).Select(p => Row(p, lowName, low(p))).ToList());
            own.Add("lowRank", lowOrder.IndexOf(user) + 1);
            own.Add(lowName, low(user));
        }
        own.Add("nickname", user.nickname);
        own.Add(highName, high(user));
        board.Add("user", own);
        return Json(new Dictionary<string, object>
        {
            { "status", "ok" },
            { "leaderboards", new Dictionary<string, object> { { name, board } } }
        });
    }

    static Dictionary<string, object> Row(Player player, string field, long value)
    {
        return new Dictionary<string, object> { { "nickname", player.nickname }, { field, value } };
    }

    JsonElement Decrypt(string body)
    {
        byte[] packaged = Convert.FromBase64String(JsonDocument.Parse(body).RootElement.GetProperty("data").GetString());
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            byte[] plain = aes.DecryptCbc(packaged.AsSpan(16), packaged.AsSpan(0, 16));
            return JsonDocument.Parse(plain).RootElement;
        }
    }

    static string Status(string status)
    {
        return Json(new Dictionary<string, object> { { "status", status } });
    }

    static string Json(Dictionary<string, object> value)
    {
        return JsonSerializer.Serialize(value, jsonOptions);
    }
}
