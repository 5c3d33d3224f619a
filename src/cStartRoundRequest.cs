/*
 * Sets up a StartRound API module with a doll and slot number and handles its callbacks. Success
 * passes the result to Succeeded, and continue codes retry the reported mode. A lack of energy
 * sets State and calls an optional callback. An invalid mission context shows an OK dialog;
 * closing it sets State and returns to the mission select scene for the cached mission kind.
 */
using UnityEngine;
using System;

using EvviNix.Game.Const;

//
// Request, API.StartRound require component.
//
public class cStartRoundRequest : cAPIModuleRequest<StartRound>, ApiModuleBase.IMessageHandlerBase, StartRound.IMessageHandler {

	/// <summary>
	/// State values set by the sub processes below, so the caller can see why the request stopped.
	/// </summary>
	public const int StateMissionInvalidContext = 3;
	public const int StateNotEnoughEnergy = 4;

	/// <summary>
	/// Optional; invoked after State becomes StateNotEnoughEnergy. When it is null, only State
	/// changes.
	/// </summary>
	public Action NotEnoughEnergyCallback { get; set; }

	public cStartRoundRequest() : base() {}

	public void AttachComponent(uint dollNo, uint slotNo) {
		base.AttachComponent();

		// When the base class added no module, the doll and slot numbers are not applied.
		if (mLoadModule != null) {
			// Set Parameter to load module.
			mLoadModule.Req_DollNo		= dollNo;
			mLoadModule.Req_SlotNo		= slotNo;
		}
	}

	#region Delegated process
	public void IStartRoundSucceeded(StartRound.StartRoundResult start_round_result) {
		Debug.Log("********************** START ROUND SUCCEEDED ************************");
		Succeeded(start_round_result);
	}
	
	/// <summary>
	/// No dialog is shown for this code; any user-facing handling is left to
	/// NotEnoughEnergyCallback.
	/// </summary>
	public void INotEnoughEnergy(eApiResultCode err_code) {
		Debug.Log("********************** NOT ENOUGH ENERGY ************************");

		NotEnoughEnergy();
	}

	public void IHasMissionInvalidContext(eApiResultCode err_code) {
		Debug.Log("********************** MISSION INVALID CONTEXT ************************");
		
		// Show dialog
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", this.GetAPIInfo(), err_code, null, this.MissionInvalidContext));
	}

	public void IHasNeedContinueCode(StartRound.eMode current_mode) {
		Debug.Log("********************** NEED CONTINUE ************************");
		// Sends the StartRound call again in the same mode the module reported.
		Retry((int)current_mode);
	}
	
	public override void IHasFatalErrorCode(eApiResultCode err_code) {
		// Every code goes to the base handling unchanged.
		base.IHasFatalErrorCode(err_code);
	}
	#endregion

	#region Sub Process
	private void NotEnoughEnergy() {
		State = StateNotEnoughEnergy;

		if (NotEnoughEnergyCallback != null)
		{
			NotEnoughEnergyCallback ();
		}
	}

	private void MissionInvalidContext() {
		State = StateMissionInvalidContext;

		// The cached mission record decides which select scene to return to.
		var cache_data = cMissionManager.LoadMissionCache ();

		// Normal, special-event and competition missions each map to their own select scene in the
		// Mission group. Any other kind leaves the scene unchanged, with only State set.
		switch (cache_data.MissionType) {
		case eMissionKind.Normal:
			cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelect", false, true);
			break;

		case eMissionKind.SpEvent:
			cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelectSpecial", false, true);
			break;
		case eMissionKind.Compe:
			cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission, "MissionSelectCompe", false, true);
			break;

		}

	}
	#endregion

	#region Internal overriden
	protected override eApiInfo GetAPIInfo() {
		return eApiInfo.StartRound;
	}
	#endregion
}
