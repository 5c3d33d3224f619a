/// <summary>
/// APIサーバーの設定. Builds the server URL from ConfigSelector.Comm.
/// </summary>
public class ServerApi
{
	/// <summary>
	/// 通信プロトコル.
	/// </summary>
	public enum Protocol
	{
		HTTP_e,		// http://
		SSL_e,		// https://
	}

	/// <summary>
	/// 初期化. The protocol is the forced one when the config enables it, and SSL otherwise.
	/// </summary>
	public static void InitServerApi(ServerAccess access)
	{
		CommConfig comm = SingletonBehaviour<ConfigSelector>.Instance.Comm;

		Protocol protocol = comm.IsEnableForceHttpProtocol ? comm.ForceHttpProtocol : Protocol.SSL_e;

		access.ServerURL = ((protocol == Protocol.SSL_e) ? "https://" : "http://") + comm.ApiServerURL;
	}
}
