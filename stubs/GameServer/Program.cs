// Stand-in for the game's HTTP server (the real server cannot be had).
// Usage: dotnet run --project stubs/GameServer -- <port>
// A POSTed form (as Unity's WWWForm sends it) is answered with {"ret":0,"msg":"","data":"<cipher>"}: the fields
// as a JSON object, enciphered as GameUtility.Decrypt reads it (AES-256, ECB, PKCS7, the game's key, base64).
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

internal static class Program
{
    private const string Key = "YOUR_32_BYTE_AES_KEY_PLACEHOLDER";

    // Relaxed escaping keeps non-ASCII text and the '+' of base64 as they are.
    private static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    private static int Main(string[] args)
    {
        int port;
        if (args.Length < 1 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535)
        {
            Console.Error.WriteLine("usage: GameServer <port>");
            return 2;
        }
        string prefix = "http://127.0.0.1:" + port + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("GameServer listening on " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Serve(context);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e.Message);
                context.Response.Abort();
            }
        }
    }

    private static void Serve(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        bool post = request.HttpMethod == "POST";
        JsonObject fields = new JsonObject();
        if (post)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                fields = ParseForm(reader.ReadToEnd());
            }
        }
        Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " fields=" + fields.Count);
        if (!post)
        {
            response.StatusCode = 405;
            response.AddHeader("Allow", "POST");
            response.Close();
            return;
        }
        var envelope = new { ret = 0, msg = "", data = Encrypt(fields.ToJsonString(SerializerOptions)) };
        byte[] reply = JsonSerializer.SerializeToUtf8Bytes(envelope, SerializerOptions);
        response.StatusCode = 200;
        response.ContentType = "application/json; charset=utf-8";
        response.ContentLength64 = reply.Length;
        response.OutputStream.Write(reply, 0, reply.Length);
        response.Close();
    }

    // Values stay strings, in the posted order; a repeated name keeps its first place and its last value.
    private static JsonObject ParseForm(string body)
    {
        JsonObject fields = new JsonObject();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            fields[name] = WebUtility.UrlDecode(eq < 0 ? "" : pair.Substring(eq + 1));
        }
        return fields;
    }

    private static string Encrypt(string plain)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(Key);
            return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(plain), PaddingMode.PKCS7));
        }
    }
}
