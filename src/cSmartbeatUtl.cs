using UnityEngine;
using SmartBeat;

/// <summary>
/// 機能詳細	：SmartbeatUtlクラス
/// </summary>
public class cSmartbeatUtl
{
	/// <summary>
	/// sid設定処理
    /// 
    /// デバッグ端末の場合はID 末尾に _(端末名) をつける（StrDbg
    /// </summary>
	public static void SetUserId( string strDbg = "" )
	{
		// The account app id is used as the crash-report user id.
		string userId = SysDataManager.Get<SystemData.CommData>().account.appID.Val;
        // A non-empty strDbg is appended as "_strDbg" to mark debug devices.
        if (strDbg != string.Empty)
        {
			userId+= "_" + strDbg;
        }

		SmartBeat.SmartBeat.setUserId( userId );
	}
}
