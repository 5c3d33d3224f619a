/*
 * Asks the server for the stamp preview data of one mission category and hands the decoded result
 * to listeners on the same GameObject. CoMain builds a packet carrying Req_MissionCategoryId,
 * registers the response delegate, posts the request, then yields until the delegate clears
 * ResWait. On success the delegate re-keys the returned JSON map from strings to uint, stores it
 * in Res_MissionStampPreviewInfo and sets ResSuccess. CoMain then sends
 * IGetMissionStampPreviewInfoSucceeded with that result. Error codes are routed to the other
 * IMessageHandler callbacks by SendMessage instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ServerAccess;
using EvviNix.Game.Const;
using LitJson;

/// <summary>
/// Get mission stamp preview information of a mission category.
/// </summary>
public class GetMissionStampPreviewInfo : ApiModuleBase
{
    #region Public enumerators definition
    /// <summary>
    /// Define API instructions mode of this module
    /// </summary>
    public enum eMode
    {
        GetMissionStampPreviewInfo = 0,
    }
    #endregion
	#region Public methods.
	public GetMissionStampPreviewInfo () { }
	#endregion
	#region Public Properties
	/// <summary>
	/// Sent as the "category_id" parameter and must be set before the module runs; the delegate
	/// also copies it into the result's MissionCategoryId, so a handler can tell which category a
	/// result belongs to.
	/// </summary>
	public string	Req_MissionCategoryId						{ get; set; }
	/// <summary>
	/// Assigned only by the response delegate on a decoded success, and passed as the argument of
	/// the success message.
	/// </summary>
	public GetMissionStampPreviewInfoResult	Res_MissionStampPreviewInfo	{ get; private set; }
	#endregion
	#region Define for MessageEvent
	/// <summary>
	/// Per-entry preview values filled by LitJson's JsonMapper, which maps by name, so these field
	/// names must match the response's JSON keys exactly.
	/// </summary>
	[Serializable]
	public class CurrentMinimumStampdata
	{
		public bool is_multiple_reward;
		public int next_stamp_num ;
		public string json_reward;
	}

	[Serializable]
	public class GetMissionStampPreviewInfoResult
	{
		public string MissionCategoryId;
		
		/// <summary>
		/// Keys are the response's JSON object keys parsed as uint; a key that does not parse is
		/// stored as 0.
		/// </summary>
		public Dictionary<uint,CurrentMinimumStampdata> prevInfo;
	}
	/// <summary>
	/// Define for message handler
	/// </summary>
	private enum eMessageHandler
	{
		/// <summary>
		/// Member names are sent verbatim through SendMessage, so each must match a method name in
		/// IMessageHandler or its base interface.
		/// </summary>
		IGetMissionStampPreviewInfoSucceeded = 0,

		IHasNeedContinueCode,
		IHasComCanceledByUser,
		IHasFatalErrorCode,
		IInvalidParam,
	}

	#endregion

	#region Module main functions
	protected override IEnumerator CoMain ()
    {
		switch ((eMode)Mode) {
		case eMode.GetMissionStampPreviewInfo:
			ResWait = true;
			APIPacket.ClearPacket ();
			APIPacket.InitPacket ();			
			APIPacket.Delegate = _GetCompeStampSheet_DelegateWithData;
			APIPacket.SetParam ("category_id", Req_MissionCategoryId);
			APIPacket.post<ServerAccess.Result> (eApiInfo.GetMissionStampPreviewInfo);

			// The delegate sets ResWait to false after its switch for every result code, so this
			// loop ends on errors as well as on success.
			while (ResWait) {
				yield return genDefaultApiResponceWaitObject ();
			}
			// ResSuccess is set only on a decoded success; on failure the delegate has already
			// sent its error message, so the coroutine ends here without the success message.
			if (!ResSuccess) {
				yield break;
			}
			break;
		}
		gameObject.SendMessage (eMessageHandler.IGetMissionStampPreviewInfoSucceeded.ToString (), Res_MissionStampPreviewInfo);
	}
	#endregion
	#region private methods

	/// <summary>
	/// API response delegate
	/// </summary>
	private void _GetCompeStampSheet_DelegateWithData (eApiResultCode result_code,string result_data)
	{

		switch (result_code)
		{
	    	case eApiResultCode.Success:
		    
			GetMissionStampPreviewInfoResult evb = new GetMissionStampPreviewInfoResult();
			evb.MissionCategoryId = Req_MissionCategoryId;
			try {
				// The map is first read with string keys and then re-keyed to uint in the loop
				// below.
				Dictionary<string,CurrentMinimumStampdata> prevInfo = JsonMapper.ToObject<Dictionary<string,CurrentMinimumStampdata>> (result_data);
				evb.prevInfo = new Dictionary<uint, CurrentMinimumStampdata>();
				foreach(var p in prevInfo)
				{
					var sk = p.Key;
					var pv = p.Value;
					uint key = 0 ;
					// The TryParse result is ignored: a key such as "12" becomes 12, but a
					// non-numeric key leaves 0, and a second such key makes Add throw, which the
					// catch logs while prevInfo keeps the entries added so far.
					uint.TryParse(sk,out key);
					evb.prevInfo.Add(key,pv);
				}
			} catch (System.Exception e) {
				Debug.LogException (e);
				Debug.LogError ("Data parse error in GetMissionStampPreviewInfo");
			}
			// prevInfo is still null only when JsonMapper threw before the dictionary was created;
			// that case is reported as CommResponseDecodeFailed.
			if (evb.prevInfo == null) {
				APIPacket.currentResultDump ();
				gameObject.SendMessage (eMessageHandler.IHasFatalErrorCode.ToString (), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			Res_MissionStampPreviewInfo = evb;
			ResSuccess = true;
			break;
			
		case eApiResultCode.InvalidParam:		// ƒpƒ‰ƒ[ƒ^[ˆ«
			APIPacket.currentResultDump();		
			gameObject.SendMessage(eMessageHandler.IInvalidParam.ToString(), result_code);
			break;
			
		case eApiResultCode.CommConnectionCanceledByUser:
			gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
			
		default:
			APIPacket.currentResultDump();
			gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		// Cleared on every path, including the error cases, so the waiting loop in CoMain can
		// exit.
		ResWait = false;
	}
	#endregion
	#region Message handler define

	/// <summary>
	/// This module-specified message-handler interface
	/// if you want callback functions
	/// Must to implement.
	/// </summary>
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IGetMissionStampPreviewInfoSucceeded (GetMissionStampPreviewInfoResult result);		/* This event success */
		void IInvalidParam			(eApiResultCode result_code);

		/// <summary>
		/// A retry is needed for the current mode.
		/// </summary>
		void IHasNeedContinueCode	(GetMissionStampPreviewInfo.eMode current_mode);
	}
	#endregion
}
