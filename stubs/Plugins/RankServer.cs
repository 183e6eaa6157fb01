// Stands in for the game's rank server: a plain HTTP server on a loopback address that keeps the posted scores in memory and
// answers the game's three requests (see NetworkComponent):
//   POST /rank/up_data/      body {"data":{uid,uname,score,...}}  inserts or updates the player by uid
//   GET  /rank/get_rank/?{"data":{"start":S,"num":N}}            {"code":0,"data":{"ranks":[players ranked S..S+N-1]}}
//   GET  /rank/get_my_rank/?{"data":{"uid":U}}                    {"code":0,"data":{"rank":R}} (R = -1 when unknown)
// Ranks count from 1, by score descending (earlier posts first on equal scores). Request JSON may be URL-escaped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public static class RankServer
{
    static HttpListener listener;
    static readonly List<JsonObject> players = new List<JsonObject>();   // in posting order

    /// <summary>Starts serving on http://host:port/ (a loopback host) with an empty board (stops a running server first).</summary>
    public static void Start(int port, string host = "127.0.0.1")
    {
        Stop();
        lock (players) players.Clear();
        listener = new HttpListener();
        listener.Prefixes.Add("http://" + host + ":" + port + "/");
        listener.Start();
        HttpListener l = listener;
        Task.Run(async () =>
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; }   // stopped
                _ = Task.Run(() => Serve(ctx));
            }
        });
    }

    public static void Stop()
    {
        if (listener == null) return;
        listener.Close();
        listener = null;
    }

    static void Serve(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath.TrimEnd('/'), answer;
        int status = 200;
        try
        {
            if (path != "/rank/up_data" && path != "/rank/get_rank" && path != "/rank/get_my_rank") throw new KeyNotFoundException(path);
            string url = ctx.Request.RawUrl, raw = url.Contains('?') ? url.Substring(url.IndexOf('?') + 1) : "";
            if (raw.Length == 0)
                using (var reader = new System.IO.StreamReader(ctx.Request.InputStream, Encoding.UTF8)) raw = reader.ReadToEnd();
            JsonNode data = JsonNode.Parse(Uri.UnescapeDataString(raw))["data"] ?? throw new FormatException("no data");
            lock (players) answer = Answer(path, data);
        }
        catch (KeyNotFoundException) { status = 404; answer = "{\"code\":404}"; }
        catch (Exception)   // a request the game would never send: malformed JSON or fields missing
        {
            status = 400; answer = "{\"code\":400}";
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        try
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
        catch (Exception) { }   // the client went away
    }

    static string Answer(string path, JsonNode data)
    {
        switch (path)
        {
            case "/rank/up_data":
                var player = (JsonObject)data.DeepClone();
                string uid = (string)player["uid"];
                int at = players.FindIndex(p => (string)p["uid"] == uid);
                if (at >= 0) players[at] = player; else players.Add(player);
                return Reply(new JsonObject { ["rank"] = Ranked().IndexOf(player) + 1 });
            case "/rank/get_rank":
                int start = Math.Max((int)data["start"], 1), num = Math.Max((int)data["num"], 0);
                var ranks = new JsonArray(Ranked().Skip(start - 1).Take(num).Select(p => p.DeepClone()).ToArray());
                return Reply(new JsonObject { ["ranks"] = ranks });
            default:   // get_my_rank
                string me = (string)data["uid"];
                int rank = Ranked().FindIndex(p => (string)p["uid"] == me);
                return Reply(new JsonObject { ["rank"] = rank < 0 ? -1 : rank + 1 });
        }
    }

    static List<JsonObject> Ranked() => players.OrderByDescending(p => (int?)p["score"] ?? 0).ToList();

    static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static string Reply(JsonObject data) => new JsonObject { ["code"] = 0, ["data"] = data }.ToJsonString(plain);
}
