/// <summary>
/// サーバーへのアクセス先とセッション.
/// ServerApi.InitServerApi sets the server URL; PacketBase posts to the API endpoint once
/// GetApiEndpoint has stored one in ServerEndPoint, and to the server URL until then.
/// </summary>
public class ServerAccess
{
	/// <summary>
	/// 応答の外枠 (PacketBase.cs の先頭に書式).
	/// </summary>
	public class Result
	{
		/// <summary>
		/// A reply that carries no code reads as an illegal format.
		/// </summary>
		public int result_code = (int)EvviNix.Game.Const.eApiResultCode.CommResponseIllegalFormat;
		public nLibAccess.DateTime server_time;
		public string data;
		public string partial;
	}

	private static ServerAccess instance = null;

	public static ServerAccess Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ServerAccess();
			}
			return instance;
		}
	}

	/// <summary>
	/// ログインで得たセッションキー. Empty until the first login.
	/// </summary>
	public static string SessionKey { set; get; }

	/// <summary>
	/// 接続先サーバーURL(スキーマ付き).
	/// </summary>
	public string ServerURL { set; get; }

	/// <summary>
	/// APIの送信先URL.
	/// </summary>
	public string ApiURL
	{
		get
		{
			string end_point = SingletonBehaviour<ServerEndPoint>.Instance.ApiEndPoint;
			return string.IsNullOrEmpty(end_point) ? this.ServerURL : end_point;
		}
	}

	static ServerAccess()
	{
		SessionKey = string.Empty;
	}
}
