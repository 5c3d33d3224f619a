// Stand-in of the game's server: the HTTP side. It listens on 127.0.0.1 at the given port, takes each form
// POST that the client's PacketBase sends to any path, and answers in the reply envelope that PacketBase reads:
// {"result_code":n,"server_time":{"date":"yyyy-MM-dd HH:mm:ss"},"data":"<payload as JSON text>"}, with a
// "partial" of data updates (PartialData) when the call changed the user's data. A GET under /AssetBundle/
// goes to the bundle host. Calls are answered one at a time, in the order they come.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	public class Server
	{
		private int mPort;
		private HttpListener mListener;
		private Thread mThread;
		private GameApi mApi;
		private BundleHost mBundles;

		/// <summary>
		/// What the server keeps of its users, through which a test sets up what no request reaches in a
		/// test's time (a doll's weeks of age).
		/// </summary>
		public ServerState State { get; private set; }

		/// <summary>
		/// A server with the data set that ships with it (Data/GameData.json and Data/Bundles beside the program).
		/// </summary>
		public Server(int port)
		{
			string data_path = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "Data");
			mPort = port;
			State = new ServerState();
			mApi = new GameApi(State, new GameData(Path.Combine(data_path, "GameData.json")), port);
			mBundles = new BundleHost(Path.Combine(data_path, "Bundles"));
		}

		public void Start()
		{
			mListener = new HttpListener();
			mListener.Prefixes.Add("http://127.0.0.1:" + mPort + "/");
			mListener.Start();
			mThread = new Thread(Run);
			mThread.IsBackground = true;
			mThread.Start();
		}

		public void Stop()
		{
			mListener.Close();
			mThread.Join();
		}

		private void Run()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = mListener.GetContext();
				}
				catch (Exception)
				{
					// The listener was closed.
					return;
				}
				Answer(context);
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			try
			{
				string path = context.Request.Url.AbsolutePath;
				if (context.Request.HttpMethod == "GET" && path.StartsWith(BundleHost.Root))
				{
					byte[] file = mBundles.Get(path);
					Console.WriteLine("GameServer: GET " + path + " -> " + ((file != null) ? 200 : 404));
					Write(response, (file != null) ? 200 : 404, "application/octet-stream", file ?? new byte[0]);
					return;
				}

				string form;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					form = reader.ReadToEnd();
				}
				ApiRequest request = new ApiRequest(form);
				ApiReply reply = mApi.Call(request);
				Console.WriteLine("GameServer: " + GameApi.FindApi(request.Api) + " (" + request + ") -> " + (int)reply.code + " " + reply.code);

				JsonData envelope = new JsonData();
				envelope["result_code"] = (int)reply.code;
				envelope["server_time"] = new JsonData();
				envelope["server_time"]["date"] = ServerDate.Now().date;
				if (reply.data != null)
				{
					envelope["data"] = reply.data;
				}
				if (reply.partial != null)
				{
					envelope["partial"] = reply.partial;
				}
				Write(response, 200, envelope.ToJson());
			}
			catch (Exception e)
			{
				Console.WriteLine("GameServer: " + e);
				Write(response, 500, string.Empty);
			}
		}

		private static void Write(HttpListenerResponse response, int status, string body)
		{
			Write(response, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(body));
		}

		private static void Write(HttpListenerResponse response, int status, string type, byte[] bytes)
		{
			response.StatusCode = status;
			response.ContentType = type;
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.OutputStream.Close();
		}
	}
}
