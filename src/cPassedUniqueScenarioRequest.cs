/*
 * Receives messages from the PassedUniqueScenario module. Success passes the module's result to
 * Succeeded, and a continue code calls Retry in the reported mode. An already-passed reply sets
 * State to StateAlreadyPassed and runs an optional callback. The AttachComponent(type, id)
 * overload also forwards the request type and ID to the module.
 */
using UnityEngine;

using GameSys.Data.IDB.Impl;

public class cPassedUniqueScenarioRequest : cAPIModuleRequest<PassedUniqueScenario>, PassedUniqueScenario.IMessageHandler
{
	/// <summary>既にパスリストに登録されていた状態</summary>
	public const int StateAlreadyPassed = 3;

	/// <summary>既にパスリストに登録されていた / コールバック</summary>
	public System.Action AlreadyPassedCallback { get; set; }

	public cPassedUniqueScenarioRequest() : base() { }

	// 継承での初期化処理
	public void AttachComponent(int type, int id)
	{
		base.AttachComponent();

		// Type and ID are written after the base attach, and are left unset if mLoadModule is
		// still null.
		if (mLoadModule != null) {
			mLoadModule.Req_Type = type;
			mLoadModule.Req_Id = id;
		}
	}

	// --------------------------------------------------
	// IMessageHandler
	// --------------------------------------------------

	public void IPassedUniqueScenarioSucceeded(PassedUniqueScenario.PassedUniqueScenarioResult result)
	{
		Debug.Log("********************** PASSED UNIQUE SCENARIO SUCCEEDED ************************");
		Succeeded(result);
	}

	public void IAlreadyPassed()
	{
		Debug.Log("********************** ALREADY PASSED SUCCEEDED ************************");
		AlreadyPassed();
	}

	public void IHasNeedContinueCode(PassedUniqueScenario.eMode current_mode)
	{
		Debug.Log("********************** NEED CONTINUE ************************");
		Retry((int)current_mode);
	}

	private void AlreadyPassed()
	{
		State = StateAlreadyPassed;

		// The callback is optional; State is set first, so the callback already sees
		// StateAlreadyPassed.
		if (AlreadyPassedCallback != null) {
			AlreadyPassedCallback();
		}
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.PassedUniqueScenario;
	}
}
