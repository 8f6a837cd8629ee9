// Stands in for the web URL shortener service: a plain stand-in written for this project, not the
// service. POST {"longUrl": "..."} answers {"kind","id","longUrl"} with id a short URL made here.
// Loopback only; runs until killed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
string prefix = "http://127.0.0.1:" + port + "/";
var listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine("listening on " + prefix);

var codeByLong = new Dictionary<string, string>();
const string Digits = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

while (true)
{
	HttpListenerContext ctx = listener.GetContext();
	HttpListenerResponse res = ctx.Response;
	try
	{
		if (ctx.Request.HttpMethod == "POST")
		{
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			string longUrl = null;
			try
			{
				using JsonDocument doc = JsonDocument.Parse(body);
				if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("longUrl", out JsonElement e) && e.ValueKind == JsonValueKind.String)
					longUrl = e.GetString();
			}
			catch (JsonException) { }
			if (longUrl == null) { Answer(res, 400, "{\"error\":\"longUrl missing\"}"); continue; }
			if (!codeByLong.TryGetValue(longUrl, out string code))
			{
				// The code is the entry's number (from 1) in base 62.
				code = "";
				for (int n = codeByLong.Count + 1; n > 0; n /= 62) code = Digits[n % 62] + code;
				codeByLong[longUrl] = code;
			}
			var answer = new Dictionary<string, string> { ["kind"] = "urlshortener#url", ["id"] = prefix + code, ["longUrl"] = longUrl };
			Answer(res, 200, JsonSerializer.Serialize(answer));
		}
		else Answer(res, 404, "{\"error\":\"not found\"}");
	}
	catch (Exception ex)
	{
		Console.WriteLine(ex.Message);
		try { res.Abort(); } catch (Exception) { }
	}
}

static void Answer(HttpListenerResponse res, int status, string json)
{
	byte[] bytes = Encoding.UTF8.GetBytes(json);
	res.StatusCode = status;
	res.ContentType = "application/json";
	res.ContentLength64 = bytes.Length;
	res.OutputStream.Write(bytes, 0, bytes.Length);
	res.Close();
}
