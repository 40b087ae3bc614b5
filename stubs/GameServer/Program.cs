// Stand-in for the game's HTTP server: fast registration only. It serves 127.0.0.1 on the port
// that GAME_SERVER_PORT gives (8090 by default) and keeps the registered ids in the file that
// GAME_SERVER_DATA names (gameserver-ids.json in the working folder by default), so a device
// keeps its id across runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

static class GameServer
{
    static void Main()
    {
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8090";
        string file = Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? "gameserver-ids.json";
        Dictionary<string, int> ids = File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(file))
            : new Dictionary<string, int>();

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Game server on http://127.0.0.1:" + port + "/");
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            int status = 200;
            string body;
            if (ctx.Request.HttpMethod != "GET" || ctx.Request.Url.AbsolutePath != "/racegame/api/user/fastRegister.do")
            {
                status = 404;
                body = "{\"code\":\"404\",\"msg\":\"not found\"}";
            }
            else
            {
                string mac = ctx.Request.QueryString["macAddress"];
                if (string.IsNullOrEmpty(mac))
                {
                    status = 400;
                    body = "{\"code\":\"1\",\"msg\":\"macAddress is required\"}";
                }
                else
                {
                    int id;
                    if (!ids.TryGetValue(mac, out id))
                    {
                        id = ids.Count == 0 ? 1 : ids.Values.Max() + 1;
                        ids[mac] = id;
                        File.WriteAllText(file, JsonSerializer.Serialize(ids));
                    }
                    body = "{\"code\":\"0\",\"dataList\":[{\"id\":\"" + id + "\"}]}";
                }
            }
            Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + status);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
