// Stand-in for the game's own web server (daily challenge, scores, sign-in and played-game reports), on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class GameServer
{
    // Booster and skin ids the server may give as rewards (ids of the game's catalogue; skins for sale, not the free one).
    static readonly int[] boosterIds = { 1 };
    static readonly int[] skinIds = { 2, 3 };

    class Entry { public string name, skin_id, id_fb; public int value; }

    static HttpListener listener;
    static readonly object sync = new object();
    static readonly Dictionary<string, int> played = new Dictionary<string, int>();
    // "challenge/mission" -> player id -> best value sent
    static readonly Dictionary<string, Dictionary<string, Entry>> scores = new Dictionary<string, Dictionary<string, Entry>>();

    // Starts listening on 127.0.0.1:port (0 = any free port) and returns the base URL.
    public static string Start(int port)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        string url = "http://127.0.0.1:" + port + "/";
        listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        HttpListener l = listener;
        Task.Run(() => Loop(l));
        return url.TrimEnd('/');
    }

    public static void Stop()
    {
        if (listener != null) { listener.Close(); listener = null; }
        lock (sync) { played.Clear(); scores.Clear(); }
    }

    static async Task Loop(HttpListener l)
    {
        while (l.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await l.GetContextAsync(); }
            catch (Exception) { return; }
            int code = 200;
            string body;
            try
            {
                NameValueCollection q = ctx.Request.QueryString;
                if (ctx.Request.HasEntityBody)
                {
                    using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        q = new NameValueCollection(q);
                        foreach (string pair in r.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
                        {
                            string[] kv = pair.Split('=', 2);
                            q[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
                        }
                    }
                }
                lock (sync) { body = Answer(ctx.Request.Url.AbsolutePath, q, ref code); }
            }
            catch (Exception e) { code = 500; body = JsonSerializer.Serialize(new { ok = false, error = e.Message }); }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = code;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    static string Answer(string path, NameValueCollection q, ref int code)
    {
        string player = q["player_id"] ?? "";
        switch (path)
        {
            case "/ping":
            case "/auth": // the name is sent again with each score
                return "{\"ok\":true}";
            case "/played":
                played[player] = (played.TryGetValue(player, out int n) ? n : 0) + 1;
                return JsonSerializer.Serialize(new { ok = true, games = played[player] });
            case "/daily":
                return Daily(player);
            case "/daily/update":
                string key = q["challenge_id"] + "/" + q["mission_id"];
                if (!scores.TryGetValue(key, out Dictionary<string, Entry> list)) scores[key] = list = new Dictionary<string, Entry>();
                int value = int.Parse(q["value"]);
                if (!list.TryGetValue(player, out Entry e) || e.value < value)
                    list[player] = new Entry { name = q["name"] ?? "", skin_id = q["skin_id"] ?? "1", id_fb = q["id_fb"] ?? "", value = value };
                return "{\"ok\":true}";
        }
        code = 404;
        return "{\"ok\":false}";
    }

    // The day's challenge: one mission of each type (TypeDailyMission 0..4) in an order, targets and rewards drawn from the date.
    static string Daily(string player)
    {
        string id = DateTime.UtcNow.ToString("yyyyMMdd");
        Random rnd = new Random(int.Parse(id));
        int[] types = Enumerable.Range(0, 5).OrderBy(t => rnd.Next()).ToArray();
        List<object> missions = new List<object>();
        for (int i = 0; i < types.Length; i++)
        {
            int order = i + 1;
            int target = types[i] switch
            {
                0 => 500 * rnd.Next(2, 7),   // score in one run
                1 => 1000 * rnd.Next(3, 9),  // score summed over the day
                2 => 5 * rnd.Next(2, 7),     // levels passed
                3 => rnd.Next(3, 8),         // levels in one colour
                _ => 500 * rnd.Next(3, 9),   // top score
            };
            int typeWin = i % 3; // TypeWinDailyMission: coins, booster, skin
            int winValue = typeWin == 0 ? 300 * order : typeWin == 1 ? boosterIds[rnd.Next(boosterIds.Length)] : skinIds[rnd.Next(skinIds.Length)];
            string mid = order.ToString();
            scores.TryGetValue(id + "/" + mid, out Dictionary<string, Entry> list);
            var players = (list ?? new Dictionary<string, Entry>()).OrderByDescending(p => p.Value.value).Select((p, rank) => new
            {
                id = p.Key, name = p.Value.name, cur_value = p.Value.value, cur_rank = rank + 1,
                skin_id = p.Value.skin_id, id_fb = p.Value.id_fb, cur_player = p.Key == player
            }).ToList();
            missions.Add(new
            {
                id = mid, daily_order = order, type_mission = types[i], target_value = target,
                start_level = order, type_win = typeWin, win_value = winValue, players
            });
        }
        return JsonSerializer.Serialize(new { id, missions });
    }
}
