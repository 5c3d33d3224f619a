/*
 * A request wrapper for GetRivalList. AttachComponent creates the module, and SetReqParam copies
 * the mission id, doll pid, rival type, ratio and group id into it. Success hands the
 * RivalListResult to Succeeded, and a continue code calls Retry with the mode.
 */
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;
using UnityEngine;

/// <summary>
/// ライバルのリスト情報を取得するリクエストクラス
/// </summary>
public class cGetRivalListRequest
	: cAPIModuleRequest<GetRivalList>
	, ApiModuleBase.IMessageHandlerBase
	, GetRivalList.IMessageHandler
{
	/// <summary>
	/// ライバル情報を取得
	/// </summary>
	public void AttachComponent(string missionId, uint dollPid, int rivalType, int ratio, int groupId )
	{
		base.AttachComponent();
		SetReqParam(missionId, dollPid, rivalType, ratio, groupId);
	}

	void SetReqParam(string missionId, uint dollPid, int rivalType, int ratio, int groupId)
	{
		// With no module attached, this check makes SetReqParam do nothing; in AttachComponent it
		// runs after base.AttachComponent, which sets mLoadModule.
		if (null != mLoadModule) {
			mLoadModule.Req_MissionId = missionId;
			mLoadModule.Req_DollPid = (uint)dollPid;
			mLoadModule.Req_RivalType = rivalType;
			mLoadModule.Req_Ratio = ratio;
			mLoadModule.Req_GroupId = groupId;
		}
	}

	//==================================================================
	// IMessageHandler
	public void IGetRivalListSucceeded(GetRivalList.RivalListResult rivalListResult)
	{
		Debug.Log("********************** GETRIVALLIST SUCCEEDED ************************");
		Succeeded(rivalListResult);
	}

	public void IHasNeedContinueCode(GetRivalList.eMode current_mode)
	{
		Debug.Log("********************** NEED RETRY " + current_mode + "  ************************");
		Retry((int)current_mode);
	}


	//==================================================================
	// Override
	protected override eApiInfo GetAPIInfo()
	{
		return eApiInfo.GetRivalList;
	}

}
