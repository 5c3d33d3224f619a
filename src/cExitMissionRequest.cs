/*
 * Wraps the ExitMission module and adds two optional hooks. FatalErrorCallback runs right after
 * the base fatal-error handling, and FatalErrorDecideCallback runs after the base FatalError step.
 * An invalid mission context shows an OK dialog whose close calls FatalError, so it joins that
 * same path and also triggers FatalErrorDecideCallback.
 */
using System;
using UnityEngine;

public class cExitMissionRequest : cAPIModuleRequest<ExitMission>, ExitMission.IMessageHandler
{
	#region Public Properties
	public System.Action FatalErrorCallback { get; set; }
    public System.Action FatalErrorDecideCallback { get; set; }      // 全てのリクエストにデフォルト実装する必要があるなら、抽象化する必要があるが、このクラスに**だけ**実行しかし実行箇所がたくさんあるから厄介
	#endregion

	#region Private Properties
    public const int StateMissionInvalidContext = 3;
    #endregion

	public override void AttachComponent()
	{
		base.AttachComponent();
	}

	#region ExitMission.IMessageHandler
	public void IExitMissionSucceeded()
	{
		Debug.Log("********************** EXIT MISSION SUCCEEDED ************************");
		Succeeded();
	}

    /// <summary>
    /// ミッション情報の再取得
    /// </summary>
    /// <param name="err_code"></param>
	public void IHasMissionInvalidContext( EvviNix.Game.Const.eApiResultCode err_code )
	{
		Debug.Log("********************** MISSION INVALID CONTEXT ************************");
		SetDialog(new ErrorDialogInfo(eDialogType.OK, "ConnectError", GetAPIInfo(), err_code, null, FatalError));
	}

	public void IHasNeedContinueCode( ExitMission.eMode current_mode )
	{
        Debug.Log("********************** NEED CONTINUE ************************");
        Retry((int)current_mode);
	}

    public override void IHasFatalErrorCode(EvviNix.Game.Const.eApiResultCode err_code)
    {
        base.IHasFatalErrorCode(err_code);
        // Either hook may be unset; each one runs only when assigned.
        if (FatalErrorCallback != null)
        {
            FatalErrorCallback();
        }
    }
    #endregion

    /// <summary>
    /// Base handling runs first, then the optional decide hook.
    /// </summary>
    protected override void FatalError()
    {
        base.FatalError();
        if (FatalErrorDecideCallback != null)
            FatalErrorDecideCallback();
    }

    private void MissionInvalidContext()
    {
        State = StateMissionInvalidContext;
    }

    protected override EvviNix.Game.Const.eApiInfo GetAPIInfo()
	{
		return EvviNix.Game.Const.eApiInfo.ExitMission;
	}
}
