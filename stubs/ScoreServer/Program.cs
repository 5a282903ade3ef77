// Stands in for the scores database: prints each posted entry, with its own time in place of
// {".sv": "timestamp"}, and answers with a new key.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

var listener = new HttpListener { Prefixes = { (args.Length > 0 ? args[0] : "http://127.0.0.1:5080").TrimEnd('/') + "/" } };
listener.Start();
while (true)
{
    HttpListenerContext context = listener.GetContext();
    if (context.Request.HttpMethod == "POST")
    {
        JsonNode entry = JsonNode.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
        if (entry["time"] is JsonObject time && (string)time[".sv"] == "timestamp")
        {
            entry["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
        Console.WriteLine(context.Request.Url.AbsolutePath + " " + entry.ToJsonString());
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes($"{{\"name\": \"{Guid.NewGuid():N}\"}}"));
    }
    context.Response.Close();
}
