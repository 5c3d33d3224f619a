using UnityEngine;

/// <summary>
/// 通信周りのCongig
/// </summary>
public abstract class CommConfig : ScriptableObject
{
	/// <summary>
	/// コンフィグレーション名を取得.
	/// </summary>
	public abstract string ConfiguratonName { get; }

	/// <summary>
	/// 参照サーバーの接続先URLを取得.
	/// </summary>
	public abstract string ApiServerAddress { get; }

	/// <summary>
	/// 参照サーバーへアクセスする際のURLパスを取得.
	/// </summary>
	public abstract string ApiServerPath { get; }

	/// <summary>
	/// クライアントバージョンを取得.
	/// </summary>
	public abstract string ClientVersion { get; }

	/// <summary>
	/// クライアントバージョン配下におけるクライアントタイプを取得.
	/// ここで指定されているクライアント、バージョンに一致した時に正式リリースと認める.
	/// </summary>
	public abstract string ClientVersionType { get; }

	/// <summary>
	/// ServerApi.ForceHttpProtocol 設定を有効にするか.
	/// </summary>
	public abstract bool IsEnableForceHttpProtocol { get; }

	/// <summary>
	/// 強制的に使用する通信プロトコルを取得.
	/// </summary>
	public abstract ServerApi.Protocol ForceHttpProtocol { get; }

	/// <summary>
	/// 通信時のエラーに対して何回リトライするかを取得.
	/// </summary>
	public abstract int InternalFailedRetryCount { get; }

	/// <summary>
	/// お知らせで使用する Web リソースの取得先を取得.
	/// </summary>
	public abstract string WebResourceHost_Announce { get; }

	/// <summary>
	/// 招待モジュールで使用する Web リソースの取得先を取得.
	/// </summary>
	public abstract string WebResourceHost_Invite { get; }

	/// <summary>
	/// アプリストアURL.
	/// </summary>
	public abstract string ApliStoreAddress { get; }



	/// <summary>
	/// スキーマを含んだAPIサーバURL.
	/// </summary>
	public string ApiServerURL 
	{
		// Example: "localhost" and "index.php" give "localhost/index.php". A null or empty path
		// gives the address alone, with no trailing slash.
		get
		{
			return this.ApiServerAddress 
				+ ((this.ApiServerPath != null && 0 < this.ApiServerPath.Length) ? "/" + this.ApiServerPath : string.Empty);
		}
	}
}


/// <summary>
/// 開発用コンフィグ
/// </summary>
public class CommConfig_Develop : CommConfig
{
	/// <summary>
	/// With [SerializeField], the values saved in the asset replace these field defaults when it
	/// loads.
	/// </summary>
	[SerializeField]
	private ServerApi.Protocol forceHttpProtocol;

	[SerializeField]
	private string apiServerAddress = "localhost";

	[SerializeField]
	private string apiServerPath = "index.php";
	
	[SerializeField]
	private string clientVersion = "1.01.00";

	[SerializeField] 
	private string m_supportedSuffix = string.Empty;

	[SerializeField]
	private bool useForceHttpProtocol = true;

	[SerializeField]
	private int internalFailedRetryCount = 5;

	[SerializeField]
	private string webResourceHost_Announce  = "http://static.game.example/";

	[SerializeField]
	private string webResourceHost_Invite = "http://invitation.game.example/";

	[SerializeField]
	private string apliStoreAddress = string.Empty;	//市場

	
	/// <summary>
	/// コンフィグレーション名を取得.
	/// </summary>
	public override string ConfiguratonName
	{
		get
		{
			return this.name;
		}
	}

	/// <summary>
	/// 参照サーバーの接続先URLを取得.
	/// </summary>
	public override string ApiServerAddress
	{
		get
		{
			return this.apiServerAddress;
		}
	}

	/// <summary>
	/// 参照サーバーへアクセスする際のURLパスを取得.
	/// </summary>
	public override string ApiServerPath
	{
		get
		{
			return this.apiServerPath;
		}
	}

	/// <summary>
	/// クライアントバージョンを取得.
	/// </summary>
	public override string ClientVersion
	{
		get
		{
			// The dot is added only with a suffix. "1.01.00" and "x" give "1.01.00.x"; an empty
			// suffix leaves "1.01.00".
			string suffix = (!string.IsNullOrEmpty(this.m_supportedSuffix)) ? "." : string.Empty;
			return this.clientVersion + suffix + this.m_supportedSuffix;
		}
	}

	/// <summary>
	/// クライアントバージョン配下におけるクライアントタイプを取得.
	/// ここで指定されているクライアント、バージョンに一致した時に正式リリースと認める.
	/// </summary>
	public override string ClientVersionType
	{
		get
		{
			// Fixed regardless of the asset's settings.
			return "android";
		}
	}

	/// <summary>
	/// ServerApi.ForceHttpProtocol 設定を有効にするか.
	/// </summary>
	public override bool IsEnableForceHttpProtocol
	{
		get
		{
			return this.useForceHttpProtocol;
		}
	}

	/// <summary>
	/// 強制的に使用する通信プロトコルを取得.
	/// </summary>
	public override ServerApi.Protocol ForceHttpProtocol
	{
		get
		{
			return this.forceHttpProtocol;
		}
	}

	/// <summary>
	/// 通信時のエラーに対して何回リトライするかを取得.
	/// </summary>
	public override int InternalFailedRetryCount
	{
		get
		{
			return this.internalFailedRetryCount;
		}
	}

	/// <summary>
	/// お知らせで使用する Web リソースの取得先を取得.
	/// </summary>
	public override string WebResourceHost_Announce
	{
		get
		{
			return this.webResourceHost_Announce;
		}
	}

	/// <summary>
	/// 招待モジュールで使用する Web リソースの取得先を取得.
	/// </summary>
	public override string WebResourceHost_Invite
	{
		get
		{
			return this.webResourceHost_Invite;
		}
	}
	
	
	/// <summary>
	/// アプリストアURL(市場)
	/// </summary>
	public override string ApliStoreAddress
	{
		get
		{
			return this.apliStoreAddress;
		}
	}
}


/// <summary>
/// 本番用コンフィグ, Androidの場合.
/// </summary>
public class CommConfig_Release_Android : CommConfig
{
	/// <summary>
	/// コンフィグレーション名を取得.
	/// </summary>
	public override string ConfiguratonName
	{
		get
		{
			// Release values are hard-coded, so changing them needs a rebuild and no asset edit.
			return "CCRIOS";
		}
	}

	/// <summary>
	/// 参照サーバーの接続先URLを取得.
	/// </summary>
	public override string ApiServerAddress
	{
		get
		{
			return "api.game.example";
		}
	}

	/// <summary>
	/// 参照サーバーへアクセスする際のURLパスを取得.
	/// </summary>
	public override string ApiServerPath
	{
		get
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// クライアントバージョンを取得.
	/// </summary>
	public override string ClientVersion
	{
		get
		{
			return "1.08.01";
		}
	}

	/// <summary>
	/// クライアントバージョン配下におけるクライアントタイプを取得.
	/// ここで指定されているクライアント、バージョンに一致した時に正式リリースと認める.
	/// </summary>
	public override string ClientVersionType
	{
		get
		{
			return "android";
		}
	}

	/// <summary>
	/// ServerApi.ForceHttpProtocol 設定を有効にするか.
	/// </summary>
	public override bool IsEnableForceHttpProtocol
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// 強制的に使用する通信プロトコルを取得.
	/// </summary>
	public override ServerApi.Protocol ForceHttpProtocol
	{
		get
		{
			// IsEnableForceHttpProtocol is true here, so this protocol is the one in effect.
			return ServerApi.Protocol.SSL_e;
		}
	}

	/// <summary>
	/// 通信時のエラーに対して何回リトライするかを取得.
	/// </summary>
	public override int InternalFailedRetryCount
	{
		get
		{
			return 5;
		}
	}
	
	/// <summary>
	/// お知らせで使用する Web リソースの取得先を取得.
	/// </summary>
	public override string WebResourceHost_Announce
	{
		get
		{
			return "http://static.game.example/";
		}
	}
	
	/// <summary>
	/// 招待モジュールで使用する Web リソースの取得先を取得.
	/// </summary>
	public override string WebResourceHost_Invite
	{
		get
		{
			return "http://invitation.game.example/";
		}
	}
	
	
	/// <summary>
	/// アプリストアURL(市場)
	/// </summary>
	public override string ApliStoreAddress
	{
		get
		{
			// Android market scheme; it opens the store app rather than a browser page.
			return "market://details?id=com.example.game";
		}
	}
}


/// <summary>
/// 本番用コンフィグ, iOSの場合.
/// </summary>
public class CommConfig_Release_IOS : CommConfig
{
	/// <summary>
	/// コンフィグレーション名を取得.
	/// </summary>
	public override string ConfiguratonName
	{
		get
		{
			return "CCRIOS";
		}
	}
	
	/// <summary>
	/// 参照サーバーの接続先URLを取得.
	/// </summary>
	public override string ApiServerAddress
	{
		get
		{
			return "api.game.example";
		}
	}
	
	/// <summary>
	/// 参照サーバーへアクセスする際のURLパスを取得.
	/// </summary>
	public override string ApiServerPath
	{
		get
		{
			return string.Empty;
		}
	}
	
	/// <summary>
	/// クライアントバージョンを取得.
	/// </summary>
	public override string ClientVersion
	{
		get
		{
			return "1.04.00";
		}
	}
	
	/// <summary>
	/// クライアントバージョン配下におけるクライアントタイプを取得.
	/// ここで指定されているクライアント、バージョンに一致した時に正式リリースと認める.
	/// </summary>
	public override string ClientVersionType
	{
		get
		{
			return "ios";
		}
	}
	
	/// <summary>
	/// ServerApi.ForceHttpProtocol 設定を有効にするか.
	/// </summary>
	public override bool IsEnableForceHttpProtocol
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// 強制的に使用する通信プロトコルを取得.
	/// </summary>
	public override ServerApi.Protocol ForceHttpProtocol
	{
		get
		{
			return ServerApi.Protocol.SSL_e;
		}
	}
	
	/// <summary>
	/// 通信時のエラーに対して何回リトライするかを取得.
	/// </summary>
	public override int InternalFailedRetryCount
	{
		get
		{
			return 5;
		}
	}
	
	/// <summary>
	/// お知らせで使用する Web リソースの取得先を取得.
	/// </summary>
	public override string WebResourceHost_Announce
	{
		get
		{
			return "http://static.game.example/";
		}
	}
	
	/// <summary>
	/// 招待モジュールで使用する Web リソースの取得先を取得.
	/// </summary>
	public override string WebResourceHost_Invite
	{
		get
		{
			return "http://invitation.game.example/";
		}
	}
	
	
	/// <summary>
	/// アプリストアURL(市場)
	/// </summary>
	public override string ApliStoreAddress
	{
		get
		{
			// iOS store scheme; it opens the App Store app.
			return "itms-apps://itunes.apple.com/jp/app/example/id0000000000?mt=8";
		}
	}
}


/// <summary>
/// Runtime-built configuration. Its fields carry no [SerializeField], so nothing comes from an
/// asset; values are the defaults below until the setters are called.
/// </summary>
public class CommCustomConfig : CommConfig
{
	private ServerApi.Protocol forceHttpProtocol;
	private string apiServerAddress = "localhost";
	private string apiServerPath = "index.php";
	private string clientVersion = "1.01.00";
	private string clientVersionType = "ios";
	private bool useForceHttpProtocol = true;
	private int internalFailedRetryCount = 5;
	
	
	/// <summary>
	/// コンフィグレーション名を取得.
	/// </summary>
	public override string ConfiguratonName
	{
		get
		{
			// The Unity object name doubles as the configuration name; SetConfiguratonName renames
			// the object itself.
			return base.name;
		}
	}
	
	/// <summary>
	/// 参照サーバーの接続先URLを取得.
	/// </summary>
	public override string ApiServerAddress
	{
		get
		{
			return this.apiServerAddress;
		}
	}
	
	/// <summary>
	/// 参照サーバーへアクセスする際のURLパスを取得.
	/// </summary>
	public override string ApiServerPath
	{
		get
		{
			return this.apiServerPath;
		}
	}
	
	/// <summary>
	/// クライアントバージョンを取得.
	/// </summary>
	public override string ClientVersion
	{
		get
		{
			return this.clientVersion;
		}
	}
	
	/// <summary>
	/// クライアントバージョン配下におけるクライアントタイプを取得.
	/// ここで指定されているクライアント、バージョンに一致した時に正式リリースと認める.
	/// </summary>
	public override string ClientVersionType
	{
		get
		{
			return this.clientVersionType;
		}
	}
	
	/// <summary>
	/// ServerApi.ForceHttpProtocol 設定を有効にするか.
	/// </summary>
	public override bool IsEnableForceHttpProtocol
	{
		get
		{
			return this.useForceHttpProtocol;
		}
	}
	
	/// <summary>
	/// 強制的に使用する通信プロトコルを取得.
	/// </summary>
	public override ServerApi.Protocol ForceHttpProtocol
	{
		get
		{
			return this.forceHttpProtocol;
		}
	}
	
	/// <summary>
	/// 通信時のエラーに対して何回リトライするかを取得.
	/// </summary>
	public override int InternalFailedRetryCount
	{
		get
		{
			return this.internalFailedRetryCount;
		}
	}

	/// <summary>
	/// お知らせで使用する Web リソースの取得先を取得.
	/// </summary>
	public override string WebResourceHost_Announce
	{
		get
		{
			// The web hosts and the store address are fixed and have no setters.
			return "http://static.game.example/";
		}
	}
	
	/// <summary>
	/// 招待モジュールで使用する Web リソースの取得先を取得.
	/// </summary>
	public override string WebResourceHost_Invite
	{
		get
		{
			return "http://invitation.game.example/";
		}
	}
	
	
	/// <summary>
	/// アプリストアURL(市場)
	/// </summary>
	public override string ApliStoreAddress
	{
		get
		{
			return string.Empty;
		}
	}
	
	
	public void SetConfiguratonName(string val)
	{
		// Renames the underlying ScriptableObject, so anything showing this object's name also
		// changes.
		base.name = val;
	}
	
	public void SetApiServerAddress(string val)
	{
		this.apiServerAddress = val;
	}
	
	public void SetApiServerPath(string val)
	{
		this.apiServerPath = val;
	}
	
	public void SetClientVersion(string val)
	{
		this.clientVersion = val;
	}
	
	public void SetClientVersionType(string val)
	{
		this.clientVersionType = val;
	}
	
	public void SetIsEnableForceHttpProtocol(bool val)
	{
		this.useForceHttpProtocol = val;
	}
	
	public void SetForceHttpProtocol(ServerApi.Protocol val)
	{
		this.forceHttpProtocol = val;
	}
	
	public void SetInternalFailedRetryCount(int val)
	{
		this.internalFailedRetryCount = val;
	}
}
