/*
 * Wraps the EnterMission module for one mission. AttachComponent passes the mission id and kind to
 * the module when one was attached. Success becomes Succeeded, and a database failure becomes
 * Retry with the same mode. The not-open and closing messages both store the result code and show
 * an OK dialog. Closing that dialog calls MissionClosing, which sets State to StateMissionClosing.
 */
using UnityEngine;

using EvviNix.Game.Const;
using GameSys.Data.IDB;
using LitJson;

public class cEnterMissionRequest : cAPIModuleRequest<EnterMission>, EnterMission.IMessageHandler
{
	// 状態追加
	public const int StateMissionClosing = 3;	// ミッション終了のお知らせ

	public cEnterMissionRequest() : base()
	{}

	public void AttachComponent( string missionId, EvviNix.Game.Const.eMissionKind missionKind )
	{
		base.AttachComponent();
		if( mLoadModule != null ) {	// ApiModuleがない場合も多い
			mLoadModule.Req_MissionId = missionId;
			mLoadModule.Req_MissionKind = missionKind;
		}
	}

	#region 
	#region Responce EnterMission.IMessageHandler
	public void IEnterMissionSucceeded()
	{
		Debug.Log("********************** ENTER MISSION SUCCEEDED ************************");
		Succeeded();
	}
	public void IMissionNotOpen(EvviNix.Game.Const.eApiResultCode resultCode)
	{
		// ミッション募集から作戦選択の間に、ミッション公開期間が外れた or 公開前になってしまった
		Debug.Log("********************** MISSION NOT OPEN ************************");
		// Both error paths end in the same State, so ResultCode keeps which of the two codes
		// occurred.
		ResultCode = resultCode;
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), resultCode, null, MissionClosing));
	}
	public void IMissionClosing(EvviNix.Game.Const.eApiResultCode resultCode)
	{
		// ゲーム開始選択から開始までの間に、ミッション公開期間が外れてしまった or 締切時間になってしまった
		Debug.Log("********************** MISSION CLOSING ************************");
		ResultCode = resultCode;
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), resultCode, null, MissionClosing));
	}
	public void IHasNeedContinueCode(EnterMission.eMode mode)
	{
        Debug.Log("********************** NEED CONTINUE ************************");
        Retry((int)mode);
	}
    public override void IHasFatalErrorCode(EvviNix.Game.Const.eApiResultCode err_code)
    {
        base.IHasFatalErrorCode(err_code);
    }
    #endregion
    #endregion

    /// <summary>
    /// Dialog close callback shared by the not-open and closing paths.
    /// </summary>
    public void MissionClosing()
    {
		// 次の画面への遷移を中止
		State = StateMissionClosing;
    }

    protected override eApiInfo GetAPIInfo() {
		return eApiInfo.EnterMission;
	}
}
