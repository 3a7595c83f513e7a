// Stands in for the game's server, which is not part of this repository. Plain: it keeps players
// in memory by token and stores what the client sends; the server's own game rules are not rebuilt.
//   GET  /getServerConfig         URLs on itself: game URL /Game, downloads /down, online video /online
//   POST /Game                    envelopes {"header":{"cmd",...},"body":{...}} dispatched on header.cmd,
//                                 answered {"header":{"code","desc","time"},"body":{...}}
//   GET  /Game/activite/getInfo   activity config as ResultBean<ActiviteInfo>
//   GET  /getPackageCodeInfo, /saveUsecode   gift codes (?userId=&code=): a code's contents, each
//                                 code usable once per user; saveUsecode marks it used
//   GET  /down/..., /online/...   blank placeholder bytes, Range honoured
// Pay orders stay unpaid unless a test calls MarkPaid on this object. Given a store file, the
// players are read from it at start and written to it on every change, so they outlive a restart.
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public class GameServer
{
    // Command ids: the same numbers as the table in the game's Messager.
    public const int CMD_REGISTER = 1;
    public const int CMD_INIT_CHARACTER = 2;
    public const int CMD_GENERATE_CHARACTER = 3;
    public const int CMD_CHANGE_PLAYER_INFO = 4;
    public const int CMD_SYNC_PLAYER_INFO = 5;
    public const int CMD_GET_ACTIVITE_INFO = 6;
    public const int CMD_SET_ACTIVITE_DOWNED = 7;
    public const int CMD_SET_ACTIVITE_UPLOADED = 8;
    public const int CMD_GET_PAY_ORDER_ID = 9;
    public const int CMD_QUERY_PAY_ORDER = 10;
    public const int CMD_CHANGLE_IS_SUCCESS = 11;
    public const int CMD_EXIT_GAME = 12;
    public const int CMD_BUY_GOODS = 13;

    const int FileLength = 1024;
    static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true };

    class Player
    {
        public long id;
        public bool created;
        public string nickname = "";
        public int level, face, money = 100;
        public string playerData = "";
        public int downed, downReward, uploaded, uploadReward;
    }

    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    class Store
    {
        public Dictionary<string, string> tokenOfUser = new Dictionary<string, string>();
        public Dictionary<string, Player> players = new Dictionary<string, Player>();
        public HashSet<string> usedCodes = new HashSet<string>();
    }

    // Gift codes (server data): what each gives, as the game's PackageCodeResult reads it.
    static readonly Dictionary<string, string> GiftCodes = new Dictionary<string, string>
    {
        ["LOVE666"] = "{\"tiLi\":30,\"jingLi\":30,\"diamond\":100,\"itemData\":{\"manhua\":1},\"giftDataTable\":{\"jjcz\":1}}",
        ["DIAMOND88"] = "{\"diamond\":88}",
    };

    Store store = new Store();
    string storePath;
    readonly Dictionary<string, bool> orderPaid = new Dictionary<string, bool>();
    int orderCount;

    public string Url { get; private set; }
    // The game's clock (header X-Game-Clock, epoch ms) for the request in hand, else the wall clock.
    [ThreadStatic] static long gameClock;

    public void Start(int port, string storePath = null)
    {
        this.storePath = storePath;
        if (storePath != null && File.Exists(storePath))
        {
            store = JsonSerializer.Deserialize<Store>(File.ReadAllText(storePath), Plain);
        }
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(Loop);
    }

    public void Stop()
    {
        listener.Close();
    }

    /// <summary>Marks a pay order as paid (for tests only).</summary>
    public void MarkPaid(string orderId)
    {
        lock (gate) orderPaid[orderId] = true;
    }

    async Task Loop()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Handle(ctx));
        }
    }

    void Handle(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath;
        long.TryParse(ctx.Request.Headers["X-Game-Clock"], out gameClock);
        try
        {
            if (path == "/getServerConfig")
            {
                Send(ctx, 200, new JsonObject { ["url"] = Url + "/Game", ["videoUrl"] = Url + "/down", ["onlineVideoUrl"] = Url + "/online" }.ToJsonString(Plain));
            }
            else if (path == "/Game/activite/getInfo")
            {
                JsonObject info = new JsonObject
                {
                    ["apkpackagename"] = "com.example.partner", ["showall"] = 1,
                    ["beginActiviteTime"] = -1, ["endActiviteTime"] = -1, ["dayStartTime"] = -1, ["dayEndTime"] = -1,
                    ["downUrl"] = Url + "/down/partner.apk",
                };
                Send(ctx, 200, new JsonObject { ["code"] = 200, ["data"] = info }.ToJsonString(Plain));
            }
            else if (path == "/getPackageCodeInfo" || path == "/saveUsecode")
            {
                Send(ctx, 200, PackageCode(path == "/saveUsecode", ctx.Request.QueryString["userId"], ctx.Request.QueryString["code"] ?? ""));
            }
            else if (ctx.Request.HttpMethod == "POST" && path.StartsWith("/Game"))
            {
                string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                Send(ctx, 200, Dispatch(JsonNode.Parse(text)));
            }
            else if (path.StartsWith("/down/") || path.StartsWith("/online/"))
            {
                SendBlankFile(ctx);
            }
            else
            {
                Send(ctx, 404, "");
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(path + ": " + e.Message);
            try { Send(ctx, 500, ""); } catch (Exception) { }
        }
    }

    string Dispatch(JsonNode msg)
    {
        JsonNode header = msg["header"];
        JsonNode body = msg["body"] ?? new JsonObject();
        int cmd = (int)header["cmd"];
        string token = (string)body["token"] ?? (string)header["token"] ?? "";
        lock (gate)
        {
            string reply = Command(cmd, token, body);
            if (cmd != CMD_QUERY_PAY_ORDER)
            {
                Save();
            }
            return reply;
        }
    }

    void Save()
    {
        if (storePath != null)
        {
            // Written aside, then moved in place, so a server stopped mid-write keeps the last store.
            File.WriteAllText(storePath + ".tmp", JsonSerializer.Serialize(store, Plain));
            File.Move(storePath + ".tmp", storePath, true);
        }
    }

    /// <summary>A gift code's contents while this user has not used it; saving marks it used.</summary>
    string PackageCode(bool save, string user, string code)
    {
        string userCode = user + "|" + code;
        lock (gate)
        {
            if (!GiftCodes.TryGetValue(code, out string contents))
            {
                return new JsonObject { ["code"] = 404, ["message"] = "礼包码不存在" }.ToJsonString(Plain);
            }
            if (store.usedCodes.Contains(userCode))
            {
                return new JsonObject { ["code"] = 403, ["message"] = "礼包码已使用" }.ToJsonString(Plain);
            }
            JsonObject reply = JsonNode.Parse(contents).AsObject();
            reply["code"] = 200;
            reply["message"] = "";
            if (save)
            {
                store.usedCodes.Add(userCode);
                Save();
            }
            return reply.ToJsonString(Plain);
        }
    }

    string Command(int cmd, string token, JsonNode body)
    {
        if (cmd == CMD_REGISTER)
        {
            string user = (string)body["username"] ?? "";
            if (!store.tokenOfUser.TryGetValue(user, out string newToken))
            {
                newToken = Guid.NewGuid().ToString("N");
                store.tokenOfUser[user] = newToken;
                store.players[newToken] = new Player { id = store.players.Count + 1 };
            }
            return Reply(0, "", new JsonObject { ["data"] = newToken });
        }
        if (!store.players.TryGetValue(token, out Player p))
        {
            return Reply(2, "登录已失效", new JsonObject());
        }
        switch (cmd)
        {
            case CMD_INIT_CHARACTER:
            case CMD_SYNC_PLAYER_INFO:
                if (!p.created)
                {
                    return Reply(1, "角色不存在", new JsonObject());
                }
                return Reply(0, "", new JsonObject { ["data"] = PlayerJson(p) });
            case CMD_GENERATE_CHARACTER:
                p.created = true;
                p.nickname = (string)body["nickname"] ?? "";
                p.face = (int?)body["face"] ?? 0;
                p.playerData = "";
                return Reply(0, "", new JsonObject { ["data"] = PlayerJson(p) });
            case CMD_CHANGE_PLAYER_INFO:
                p.nickname = (string)body["nickname"] ?? p.nickname;
                p.face = (int?)body["face"] ?? p.face;
                p.money = (int?)body["money"] ?? p.money;
                p.level = (int?)body["level"] ?? p.level;
                p.playerData = (string)body["data"] ?? p.playerData;
                return Reply(0, "", new JsonObject { ["data"] = 0 });
            case CMD_GET_ACTIVITE_INFO:
                return Reply(0, "", new JsonObject { ["downed"] = p.downed, ["downReward"] = p.downReward, ["uploaded"] = p.uploaded, ["uploadReward"] = p.uploadReward });
            case CMD_SET_ACTIVITE_DOWNED:
                if (p.downed == 1)
                {
                    return Reply(3, "已经领取过下载奖励", new JsonObject());
                }
                p.downed = p.downReward = 1;
                return Reply(0, "", new JsonObject());
            case CMD_SET_ACTIVITE_UPLOADED:
                if (p.uploaded == 1)
                {
                    return Reply(3, "已经领取过上传奖励", new JsonObject());
                }
                p.uploaded = p.uploadReward = 1;
                return Reply(0, "", new JsonObject());
            case CMD_GET_PAY_ORDER_ID:
                orderCount++;
                string orderId = "order" + orderCount;
                orderPaid[orderId] = false;
                return Reply(0, "", new JsonObject { ["id"] = orderCount, ["order_id"] = orderId });
            case CMD_QUERY_PAY_ORDER:
            case CMD_CHANGLE_IS_SUCCESS:
                bool paid = orderPaid.TryGetValue((string)body["orderId"] ?? "", out bool isPaid) && isPaid;
                return Reply(0, "", new JsonObject { ["code"] = paid ? 200 : 404, ["msg"] = paid ? "" : "订单未支付" });
            case CMD_EXIT_GAME:
                return Reply(0, "", new JsonObject());
            default:
                return Reply(1, "不支持的请求", new JsonObject());
        }
    }

    static JsonObject PlayerJson(Player p)
    {
        return new JsonObject
        {
            ["id"] = p.id, ["nickname"] = p.nickname, ["level"] = p.level,
            ["face"] = p.face, ["playerData"] = p.playerData, ["money"] = p.money,
        };
    }

    static string Reply(int code, string desc, JsonObject body)
    {
        JsonObject header = new JsonObject { ["code"] = code, ["desc"] = desc, ["time"] = gameClock > 0 ? gameClock : DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
        return new JsonObject { ["header"] = header, ["body"] = body }.ToJsonString(Plain);
    }

    static void SendBlankFile(HttpListenerContext ctx)
    {
        long start = 0, end = FileLength - 1;
        string range = ctx.Request.Headers["Range"];
        HttpListenerResponse res = ctx.Response;
        res.ContentType = "application/octet-stream";
        res.StatusCode = 200;
        if (range != null && range.StartsWith("bytes="))
        {
            string[] parts = range.Substring(6).Split('-');
            start = long.Parse(parts[0]);
            if (parts.Length > 1 && parts[1].Length > 0)
            {
                end = Math.Min(long.Parse(parts[1]), end);
            }
            if (start > end)
            {
                res.StatusCode = 416;
                res.AddHeader("Content-Range", "bytes */" + FileLength);
                res.Close();
                return;
            }
            res.StatusCode = 206;
            res.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + FileLength);
        }
        res.ContentLength64 = end - start + 1;
        if (ctx.Request.HttpMethod != "HEAD")
        {
            res.OutputStream.Write(new byte[end - start + 1]);
        }
        res.Close();
    }

    static void Send(HttpListenerContext ctx, int status, string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes);
        ctx.Response.Close();
    }
}
