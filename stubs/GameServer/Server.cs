// Stand-in for the game's server (the server is not rebuilt): a small HTTP listener on 127.0.0.1 that answers
// the paths of WWWKit.WWWClient.GetApiUrl the way WWWClientObject reads them (values and answers through the
// game's ConnectCode or plain as the request came, gzip when the response_zip header asks, session cookie from home/login), from one player's
// state (data/player.json), a few other players (data/others.json) and the master data (data/master.json).
// It also serves (under pack/) the resource packs it zips from resources/<folder>/ and a plain page for the web views.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public partial class Server
	{
		static readonly string Dir = AppContext.BaseDirectory;
		static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		// Paths answered without a session
		static readonly string[] Open = { "inspection/check", "resource/get_mst", "regist/account", "home/login", "changedevice/change" };

		HttpListener _listener;
		HttpListenerResponse _response;
		string _session = Guid.NewGuid().ToString("N");
		string _dataRevision;
		bool _plain;	// the form of the last request with values: plain when the client's debug menu switched Encode off

		/// <summary>Base URL (ends with '/'), what ConnectData.urlApp takes.</summary>
		public string Url { get; private set; }
		public JsonObject Master { get; private set; }
		/// <summary>The player's state, changed by the requests.</summary>
		public JsonObject Player { get; private set; }
		public JsonObject Others { get; private set; }
		/// <summary>Maintenance switch: every request answers error 1020 while it is on.</summary>
		public bool Maintenance;

		public Server()
		{
			Master = Load("master.json");
			Player = Load("player.json");
			Others = Load("others.json");
			Maintenance = (int)Master["maintenance"] != 0;
		}

		static JsonObject Load(string name)
		{
			return JsonNode.Parse(File.ReadAllText(Path.Combine(Dir, "data", name)), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
		}

		/// <summary>Starts listening at a free port of 127.0.0.1 and returns the base URL.</summary>
		public string Start()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			_listener = new HttpListener();
			_listener.Prefixes.Add(Url);
			_listener.Start();
			Task.Run(Loop);
			return Url;
		}

		public void Stop()
		{
			_listener.Close();
		}

		public static void Main()
		{
			Server server = new Server();
			Console.WriteLine(server.Start());
			Console.ReadLine();
			server.Stop();
		}

		// One request at a time: the state is plain JSON.
		async Task Loop()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = await _listener.GetContextAsync();
				} catch (Exception) {
					return;	// stopped
				}
				try {
					Serve(context);
				} catch (Exception e) {
					Console.Error.WriteLine("[GameServer] " + e);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		void Serve(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			_response = context.Response;
			string path = request.Url.AbsolutePath.Trim('/');
			byte[] body;
			if (path.StartsWith("pack/")) {
				body = Pack(path.Split('/')[2]);
			} else if (path.StartsWith("webview/")) {
				body = Encoding.UTF8.GetBytes("<html><body>" + path + "</body></html>");
			} else {
				string text = Answer(path, request).ToJsonString(Relaxed);
				body = Encoding.UTF8.GetBytes(_plain ? text : ConnectCode.encode(text));	// in the form the request came in
				if (request.Headers["response_zip"] == "1" && path != "inspection/check") {
					MemoryStream zipped = new MemoryStream();
					using (GZipStream gzip = new GZipStream(zipped, CompressionLevel.Fastest)) gzip.Write(body);
					body = zipped.ToArray();
					_response.AddHeader("Content-Encoding", "gzip");
				}
			}
			_response.ContentLength64 = body.Length;
			_response.OutputStream.Write(body);
			_response.Close();
		}

		JsonObject Answer(string path, HttpListenerRequest request)
		{
			Dictionary<string, string> q = new Dictionary<string, string>();
			foreach (string pair in new StreamReader(request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int i = pair.IndexOf('=');
				q[pair.Substring(0, i)] = Uri.UnescapeDataString(pair.Substring(i + 1));
			}
			// WWWClient.CONECT_CODE off sends the values as they are, unmarked: a request is plain when one of its values is not
			// ConnectCode's form of a text; one without values is in the form of the last
			if (q.Values.Any(value => value != "")) _plain = !q.Values.All(Encoded);
			if (!_plain) foreach (string key in q.Keys.ToList()) q[key] = ConnectCode.decode(q[key]);
			Console.Error.WriteLine("[GameServer] " + path + " " + string.Join(" ", q));
			_dataRevision = request.Headers["data_rev"];
			// inspection/check still gives an old app the store address
			if (path != "inspection/check" && request.Headers["app_ver"] != (string)Master["appVer"]) {
				return Error(1010, "新しいバージョンのアプリがあります。\nストアから更新してください。");
			}
			// on the title the client opens the message as the maintenance page
			if (Maintenance) {
				return Error(1020, Url + "webview/maintenance");
			}
			if (Array.IndexOf(Open, path) < 0 && request.Cookies["sid"]?.Value != _session) {
				return Error(1111, "ログインしていません");
			}
			if (!Api.ContainsKey(path)) {
				return Error(404, "unknown API " + path);
			}
			return Api[path](q);
		}

		static bool Encoded(string value)
		{
			try {
				return ConnectCode.encode(ConnectCode.decode(value)) == value;
			} catch (FormatException) {
				return false;
			}
		}

		static JsonObject Error(int code, string message)
		{
			return new JsonObject { ["error"] = new JsonObject { ["errorCode"] = code, ["errorMessage"] = message } };
		}

		static JsonObject NormalError(int code, string message)
		{
			return new JsonObject { ["normalError"] = new JsonObject { ["normalErrorCode"] = code, ["normalErrorMessage"] = message } };
		}

		// Session cookies as WWWClientObject reads them: the user id cookie first, the session cookie second.
		void SetSession(string uuid)
		{
			_session = Guid.NewGuid().ToString("N");
			_response.AppendHeader("Set-Cookie", "uid=" + uuid + "; path=/");
			_response.AppendHeader("Set-Cookie", "sid=" + _session + "; path=/");
		}

		// A resource pack: resources/<folder>/ zipped, its entries relative to the folder the client unzips into.
		static byte[] Pack(string folder)
		{
			MemoryStream stream = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create)) {
				string root = Path.Combine(Dir, "resources", folder);
				foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories)) {
					zip.CreateEntryFromFile(file, Path.GetRelativePath(root, file).Replace('\\', '/'));
				}
			}
			return stream.ToArray();
		}
	}
}
