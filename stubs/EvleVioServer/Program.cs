// Stand-in for the game's account and coin web service: a console HTTP service on 127.0.0.1 (System.Net.HttpListener).
// Start: dotnet run --project stubs/EvleVioServer [port]. Port: the argument, else EVLEVIO_PORT, else 8710.
// Games list: EVLEVIO_GAMES, else games.json beside this file. Password key for forgotten passwords: EVLEVIO_SECRET_KEY,
// else the key the game's client uses. Every request is a GET with the request type and its fields in the query string.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

static class Program
{
	static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("EVLEVIO_PORT") ?? "8710";
		string gamesFile = Environment.GetEnvironmentVariable("EVLEVIO_GAMES") ?? Path.Combine(Here(), "games.json");
		string secretKey = Environment.GetEnvironmentVariable("EVLEVIO_SECRET_KEY") ?? "YOUR_SECRET_KEY";
		Service service = new Service(JsonNode.Parse(File.ReadAllText(gamesFile)).AsObject(), secretKey);

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("EvleVioServer listening on http://127.0.0.1:" + port + "/");
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			NameValueCollection query = HttpUtility.ParseQueryString(context.Request.Url.Query);
			string answer = service.Answer(query);
			Console.WriteLine(query["request"] + " -> " + answer);
			byte[] body = Encoding.UTF8.GetBytes(answer);
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}

	// The folder of this source file, where games.json lies.
	static string Here([CallerFilePath] string path = "") => Path.GetDirectoryName(path);
}
