/*
 * Configures and drives a ResultRound API module for one finished round and turns the module's
 * callbacks into request outcomes. AttachComponent lets the base class add the module, copies the
 * round parameters onto it, and gathers stat readings from CheatProtect as JSON. It also sets a
 * change flag. The module then calls the I* methods: success forwards the result, and continue
 * codes retry the same mode. Mission errors and network failures open dialogs whose buttons set
 * State and end in FatalError, or send the request again.
 */
using UnityEngine;
using System.Collections.Generic;

using EvviNix.Game.Const;

// 
// Request, API.ResultRound require component.
//
public class cResultRoundRequest : cAPIModuleRequest<ResultRound>, ApiModuleBase.IMessageHandlerBase, ResultRound.IMessageHandler {
	#region Request parameter
	/// <summary>
	/// Round data copied field by field onto the module in AttachComponent. SkillList may arrive
	/// null.
	/// </summary>
	public class RequestParameter {
		public uint DollNo { get; set; }
		public uint RecordTime { get; set; }
		public bool Result { get; set; }
		public int CryptTime { get; set; }
		public int Point { get; set; }
		public string EnemyUserId { get; set; }
		public Dictionary<string, Skill.cSkillKey> SkillList { get; set; }
		public uint SlotNo { get; set; }
	}
	#endregion

	#region Request cheat info
	/// <summary>
	/// Serialized to JSON as a whole. Each of the five stats has a current, an after and a max
	/// value.
	/// </summary>
	public class CheatInfoParameter {
		public int Power { get; set; }
		public int Speed { get; set; }
		public int Technique { get; set; }
		public int Stamina { get; set; }
		public int Mental { get; set; }
		public int AfterPower { get; set; }
		public int AfterSpeed { get; set; }
		public int AfterTechnique { get; set; }
		public int AfterStamina { get; set; }
		public int AfterMental { get; set; }
		public int MaxPower { get; set; }
		public int MaxSpeed { get; set; }
		public int MaxTechnique { get; set; }
		public int MaxStamina { get; set; }
		public int MaxMental { get; set; }
	}
	#endregion

	/// <summary>
	/// Values written to State when a mission error dialog is closed, so the caller can tell which
	/// path ended the request.
	/// </summary>
	public const int StateMissionInvalidContext = 3;
	public const int StateMissionInvaldRequest = 4;

	public cResultRoundRequest() : base() {}

	//ちーとってる値を入れる
	void SetupCheatInfoParameter(CheatInfoParameter cheatInfoParameter)
	{
		// Max* values come from the CheatProtect Variable* fields, the plain values from Status*,
		// and After* from StatusInfo, giving three readings of every stat.
		cheatInfoParameter.MaxPower = CheatProtect.VariablePower;
		cheatInfoParameter.MaxSpeed = CheatProtect.VariableSpeed;
		cheatInfoParameter.MaxTechnique = CheatProtect.VariableTechnique;
		cheatInfoParameter.MaxStamina = CheatProtect.VariableStamina;
		cheatInfoParameter.MaxMental = CheatProtect.VariableMental;

		cheatInfoParameter.Power = CheatProtect.StatusPower;
		cheatInfoParameter.Speed = CheatProtect.StatusSpeed;
		cheatInfoParameter.Technique = CheatProtect.StatusTechnique;
		cheatInfoParameter.Stamina = CheatProtect.StatusStamina;
		cheatInfoParameter.Mental = CheatProtect.StatusMental;

		cheatInfoParameter.AfterPower = CheatProtect.StatusInfo.Power;
		cheatInfoParameter.AfterSpeed = CheatProtect.StatusInfo.Speed;
		cheatInfoParameter.AfterTechnique = CheatProtect.StatusInfo.Technique;
		cheatInfoParameter.AfterStamina = CheatProtect.StatusInfo.Stamina;
		cheatInfoParameter.AfterMental = CheatProtect.StatusInfo.Mental;

	}

	public void AttachComponent(RequestParameter param) {
		
		base.AttachComponent();

		// If the base class did not provide a module, all parameter copying is skipped.
		if (mLoadModule != null) {
			// Set Parameter to load module.
			mLoadModule.Req_DollNo		= param.DollNo;
			mLoadModule.Req_Time		= param.RecordTime;
			mLoadModule.Req_Victory		= param.Result;
			mLoadModule.Req_CryptTime	= param.CryptTime;
			mLoadModule.Req_Point		= param.Point;
			mLoadModule.Req_EnemyUserId = param.EnemyUserId;
			mLoadModule.Req_SlotNo		= param.SlotNo;

			//cheat値受け取り用
			CheatInfoParameter cheatInfo = new CheatInfoParameter();

			SetupCheatInfoParameter (cheatInfo);

			// ChangeFlg starts as 1 only when the race data is flagged. It is then forced to 1 if
			// any time-cheat info exists. For example, clean race data with non-empty
			// TimeCheatInfo still ends with 1.
			if(CheatProtect.IsCheatUserRaceData()){
				mLoadModule.Req_ChangeFlg = 1;
			}else{
				mLoadModule.Req_ChangeFlg = 0;
			}

			// Serialized after SetupCheatInfoParameter has filled the object, so the JSON carries
			// the copied values.
			string cheatJson = LitJson.JsonMapper.ToJson (cheatInfo);

			mLoadModule.Req_CheatParameter = cheatJson;

			mLoadModule.Req_TimeCheatInfo = CheatProtect.TimeCheatInfo;

			if(CheatProtect.TimeCheatInfo.Length > 0){
				mLoadModule.Req_ChangeFlg = 1;
			}

			// 技一覧
			if (param.SkillList == null) {
				param.SkillList = new Dictionary<string, Skill.cSkillKey>();
			}
			mLoadModule.Req_SkillList = param.SkillList;

		}
	}

	#region Delegated process
	public void IResultRoundSucceeded(ResultRound.ResultRoundResult result_round_result) {
		Debug.Log("********************** RESULT ROUND SUCCEEDED ************************");
		Succeeded(result_round_result);
	}

	/// <summary>
	/// Shows an OK dialog; closing it runs MissionInvalidRequest, which records the state and ends
	/// as a fatal error.
	/// </summary>
	public void IHasMissionInvalidRequest(eApiResultCode err_code) {
		Debug.Log("********************** MISSION INVALID REQUEST ************************");

		// Show dialog
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "CheatError", this.GetAPIInfo(), err_code, null, this.MissionInvalidRequest));
	}

	public void IHasMissionInvalidContext(eApiResultCode err_code) {
		Debug.Log("********************** MISSION INVALID CONTEXT ************************");
		
		// Show dialog
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", this.GetAPIInfo(), err_code, null, this.MissionInvalidContext));
	}
	
	/// <summary>
	/// Retries with the mode the module reported, so the same ResultRound call is sent again.
	/// </summary>
	public void IHasNeedContinueCode(ResultRound.eMode current_mode) {
		Debug.Log("********************** NEED CONTINUE ************************");
		Retry((int)current_mode);
	}
	
	/// <summary>
	/// Only network errors and unreachable-network codes get the Yes/No dialog, with ResultCode
	/// saved first. Yes calls ReqStart(0) to send the request again; No calls FatalError. Every
	/// other code goes to the base class unchanged.
	/// </summary>
	public override void IHasFatalErrorCode(eApiResultCode err_code) {
		switch (err_code) {
		case eApiResultCode.CommNetworkError:		// Network error
		case eApiResultCode.CommNotReachable:		// Network unreachable
			Debug.LogError("********************** FATAL ERROR ************************");
			Debug.LogError("ErrorCode:" + err_code.ToString());

			this.ResultCode = err_code;
			
			// Show dialog
			SetDialog(new ErrorDialogInfo(eDialogType.YesNo, "RaceResultError", eApiInfo.ResultRound, err_code, null, delegate(){ this.ReqStart(0); }, this.FatalError));
			
			break;
		default:
			base.IHasFatalErrorCode(err_code);
			break;
		}
	}
	#endregion

	#region Sub Process
	private void MissionInvalidRequest() {
		// State is set before FatalError, so it already reads StateMissionInvaldRequest when
		// FatalError runs.
		State = StateMissionInvaldRequest;
		FatalError();
	}

	private void MissionInvalidContext() {
		// Same order as MissionInvalidRequest, with StateMissionInvalidContext.
		State = StateMissionInvalidContext;
		FatalError();
	}
	#endregion

	#region Internal overriden
	protected override eApiInfo GetAPIInfo() {
		return eApiInfo.ResultRound;
	}
	#endregion
}
