/*
 * Generic request wrapper for MissionList modules. The module's loaded message becomes Succeeded,
 * and a database-failure message becomes Retry with the same mode. GetAPIInfo reports the module's
 * MissionApiName, so T decides which API is named.
 */
using UnityEngine;

using EvviNix.Game.Const;

public class cMissionListRequestBase<T> : cAPIModuleRequest<T>, MissionList.IMessageHandler where T : MissionList
{
	public cMissionListRequestBase() : base()
	{}

	#region 
	#region Responce　IMissionDataLoadingSucceeded
	public void IMissionDataLoadingSucceeded()
	{
		Debug.Log("********************** MISSION DATA LOADING SUCCEEDED ************************");
		Succeeded();
	}
	public void IHasNeedContinueCode(MissionList.eMode current_mode)
	{
        Debug.Log("********************** NEED CONTINUE ************************");
        Retry((int)current_mode);
	}
	#endregion
	#endregion
	
	protected override eApiInfo GetAPIInfo()
	{
		T module = mLoadModule;		// 派生クラスでGetComponent<TYPE>はできないので
		return module.MissionApiName;
	}
}
