/*
 * Asks the server for the outcome of the stored training on the current main doll and turns the
 * JSON reply into a TrainingApiResult. The delegate parses the reply into api_result. CoMain then
 * sends it in two messages, IApiDataLoadingSucceeded first and ITrainingDataLoadingSucceeded
 * second, so cTrainingResultRequest runs its data callback before it marks the request succeeded.
 * Training-specific rejections go to the parent object instead of this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class TrainingResult : ApiModule_CheckTimeSpan
{
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void ITrainingDataLoadingSucceeded(TrainingApiResult api_result);
		void IHasNeedContinueCode(TrainingResult.eMode current_mode);
	};
	private enum eMessageHandler
	{
		ITrainingDataLoadingSucceeded,
		IApiDataLoadingSucceeded,
		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,

		IAPIError,
	};
	public enum eMode
	{
		Default,
		GetTrainingResult,

		MAX,
	}

	protected override double CheckSpanSec { get { return 300; } }
	public virtual EvviNix.Game.Const.eApiInfo TrainingApiName { get { return EvviNix.Game.Const.eApiInfo.GetTrainingResult; } }

	public bool Req_ForceGet
	{
		set;
		get;
	}

	protected override IEnumerator CoMain()
	{
		switch((eMode)Mode)
		{
		case eMode.Default:
			ResWait = true;
			ResSuccess = false;

			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _TrainingResult_DelegateWithData;

			// current_doll_id is the main doll's unique id at the moment the request is built.
			cMenuDoll md = cMenuDollManager.GetManager().GetMainDoll();
			APIPacket.SetParam("training_id", (uint)SingletonFactory<cTemporaryStorage>.getInstance(false).Load(global::Common.Game.Const.eTemporaryStorage.TRAINING_ID));
			APIPacket.SetParam("current_doll_id", md.ParamInfo.UniqueId);
			APIPacket.post<ServerAccess.Result>(TrainingApiName, false, false);

			while(ResWait)
			{
				yield return genDefaultApiResponceWaitObject();
			}

			if(ResSuccess == false)
			{
				yield break;
			}
			break;
		case eMode.GetTrainingResult:
			goto case eMode.Default;

		default: break;
		}

		this.gameObject.SendMessage(eMessageHandler.IApiDataLoadingSucceeded.ToString(), api_result);
		this.gameObject.SendMessage(eMessageHandler.ITrainingDataLoadingSucceeded.ToString(), api_result);
		yield break;
	}

	[Serializable]
	public class TrainingApiResult
	{
		public List<Skill.cSkillKey> skills;
		public string skill;
		public uint success_flg;
		public string changed_param;
		public cStatusInfo status;
		public bool is_max_status;
	}

	TrainingApiResult api_result { get; set; }

	private void _TrainingResult_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch(result_code)
		{
		case eApiResultCode.Success:
			TrainingApiResult new_api_result = null;
			try
			{
				// Decoding runs in three steps: the outer object, then changed_param through
				// ParamsContainer into status, then skill into the skills list. An exception at
				// any step discards the whole result.
				new_api_result = LitJson.JsonMapper.ToObject<TrainingApiResult>(result_data);
				var param_container = LitJson.JsonMapper.ToObject<ParamsContainer>(new_api_result.changed_param);
				new_api_result.status = param_container.GetStatusInfo();
				new_api_result.skills = LitJson.JsonMapper.ToObject<List<Skill.cSkillKey>>(new_api_result.skill);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Debug.LogError("Data parse error in TrainingResult");
				new_api_result = null;
			}
			// If parsing fails, a fatal error is sent and ResSuccess stays false below,
			// so no success message follows.
			if(new_api_result == null)
			{
				APIPacket.currentResultDump();
				// The fatal message carries CommResponseDecodeFailed, not the Success code that
				// actually arrived.
				this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
			}
			// api_result is replaced even when parsing failed, so it never keeps a result from an
			// earlier call.
			this.api_result = new_api_result;

			ResSuccess = new_api_result != null;
			break;

		case eApiResultCode.DbReadFailed:
			this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), eMode.GetTrainingResult);
			break;

		case eApiResultCode.CommConnectionCanceledByUser:
			this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;

		case eApiResultCode.NotEnoughTheGamecoin:
		case eApiResultCode.TrainingNotExists:
		case eApiResultCode.TrainingOutOfPeriod:
		case eApiResultCode.TrainingClosing:
		case eApiResultCode.TrainingShortedCoin:
		case eApiResultCode.TrainingShortedPhysical:
		case eApiResultCode.TrainingShortedDollLife:
		case eApiResultCode.DollNotExists:
			// These codes go to the parent transform's game object, so a handler there decides the
			// response. ResSuccess stays false and CoMain ends without a success message.
			gameObject.transform.parent.SendMessage(eMessageHandler.IAPIError.ToString(), result_code);
			break;

		case eApiResultCode.AlreadyMaxStatus:
			// An already-maxed status counts as success, with a result that has only is_max_status
			// set. Skills, status and both strings stay null, and success_flg stays 0.
			TrainingApiResult result = new TrainingApiResult();
			result.is_max_status = true;
			api_result = result;
			ResSuccess = true;
			break;

		default:
			APIPacket.currentResultDump();
			this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}

		ResWait = false;
	}
}
