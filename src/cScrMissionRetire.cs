/*
 * Handles the retire confirmation dialog. Button events are wired at scene start. Retire closes
 * the dialog and changes to the Home group's Menu scene, while Cancel only closes the dialog and
 * leaves the mission running.
 */
using UnityEngine;

//******************************************************************************
// 冒険リタイア
//******************************************************************************
public class cScrMissionRetire : cScene
{
    // ボタンイベントリスト
    public cButtonEvent[] mRoundBeforeButtonList;

    //*************************************************************************
    // シーン開始
    //*************************************************************************
    public override void SceneStartNortifyMessage( IWaitListener listener )
    {
        base.SceneStartNortifyMessage( listener );

        //----------------------------------------------
        // 保存ボタンイベント設定
        foreach( cButtonEvent data in mRoundBeforeButtonList )
        {
            // Button names are used as full paths, with no root prefix, and each sends its method
            // name to this scene.
            cButtonUtl.AddButtonEvent( data.buttonName, this, data.methodName );
        }
    } // SceneStartNortifyMessage()

    //*************************************************************************
    // リタイアボタン押下
    //*************************************************************************
    public void Retire()
    {
        // リタイア確認ダイアログ終了
        cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Mission, "MissionRetire", false );
        // 戻る処理でループを抜けない遷移方式に変更
        cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Home, "Menu", false, true );
    } // Retire()

    //*************************************************************************
    // キャンセルボタン押下
    //*************************************************************************
    public void Cancel()
    {
        // リタイア確認ダイアログ終了
        cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Mission, "MissionRetire", false );
    } // Cancel()
}
