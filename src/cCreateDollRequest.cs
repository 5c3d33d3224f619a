/*
 * Drives a CreateDoll API module through the cAPIModuleRequest base and receives its callbacks by
 * implementing CreateDoll.IMessageHandler. AttachComponent sets the doll number on the attached
 * module. The success callback passes the new doll number to Succeeded, and the retry callback
 * re-runs the given mode through Retry.
 */
using UnityEngine;

/// <summary>
/// 現在のドール情報の変更
/// ドールの生成
/// </summary>
public class cCreateDollRequest : cAPIModuleRequest<CreateDoll>
,ApiModuleBase.IMessageHandlerBase
,CreateDoll.IMessageHandler
{

	#region Public methods
	public cCreateDollRequest () : base ()
	{
	}
	/// <summary>
	/// Interfaceの呼び出し関数
	/// </summary>
	public void AttachComponent(uint dollNo)
	{
		base.AttachComponent ();
		// Req_DollNo is set only when the base call has left a module in mLoadModule.
		if (mLoadModule != null) {
			mLoadModule.Req_DollNo = dollNo;
		}
	}
	#endregion

	#region implemented abstract members of cAPIModuleRequest
	/// <summary>
	/// Event success
	/// </summary>
	public void ICreateDollSucceeded (uint new_doll_no)
	{
		Debug.Log ("********************** CURRENT DOLL CHANGE SUCCEEDED ************************");
		CreateDollSucceeded (new_doll_no);
	}
	public void IProgressUpdateNortify (CreateDoll.eMode mode)
	{
		Debug.Log ("********************** SUCCESS : "+mode+" ************************");
	}
	public void IHasNeedContinueCode (CreateDoll.eMode current_mode)
	{
		Debug.Log ("********************** NEED RETRY " + current_mode + "  ************************");
		// The mode is passed to Retry as its underlying int value.
		Retry((int) current_mode );
	}
	private void CreateDollSucceeded(uint new_doll_id)
	{
		Succeeded (new_doll_id);
	}
	/// <summary>
	/// Gets A.P.I info.
	/// このAPIの情報取得.
	/// </summary>
	/// <returns>The A.P.I info.</returns>
	protected override EvviNix.Game.Const.eApiInfo GetAPIInfo ()
	{
		return EvviNix.Game.Const.eApiInfo.MakeNewDollCurrentChange;
	}
	#endregion
}
