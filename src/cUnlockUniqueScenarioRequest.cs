/*
 * Receives messages from the UnlockUniqueScenario module, marking success or retrying in the
 * reported mode; its AttachComponent overload also copies a request type and ID onto the module.
 */
using UnityEngine;


public class cUnlockUniqueScenarioRequest : cAPIModuleRequest<UnlockUniqueScenario>, UnlockUniqueScenario.IMessageHandler
{
	public cUnlockUniqueScenarioRequest() : base() { }

	// 継承での初期化処理
	public void AttachComponent(int type, int id)
	{
		base.AttachComponent();

		// This is skipped when base.AttachComponent leaves mLoadModule null, and type and ID then
		// stay unset.
		if (mLoadModule != null) {
			mLoadModule.Req_Type = type;
			mLoadModule.Req_Id = id;
		}
	}

	// --------------------------------------------------
	// IMessageHandler
	// --------------------------------------------------

	public void IUnlockUniqueScenarioSucceeded()
	{
		Debug.Log("********************** UNLOCK UNIQUE SCENARIO SUCCEEDED ************************");
		Succeeded();
	}

	public void IHasNeedContinueCode(UnlockUniqueScenario.eMode current_mode)
	{
		Debug.Log("********************** NEED CONTINUE ************************");
		Retry((int)current_mode);
	}

	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.UnlockUniqueScenario;
	}
}
