/*
 * Confirmation dialog shown before the gem purchase screen. Decide marks the choice and ends this
 * scene, and the scene end handler then starts PurchaseScreenJem. Cancel ends the scene with no
 * follow-up.
 */
using UnityEngine;

public class cScrAgeVerificationConfirm : cScene
{
    private cScene.cButtonEvent[] mAgeVerificationButtonList = new cScene.cButtonEvent[]
    {
        new cScene.cButtonEvent("cmn_button07(yes)", "Decide"),
        new cScene.cButtonEvent("cmn_button07(no)", "Cancel")
    };
    
    // プレハブにアタッチされているルートオブジェクトへのパス
    private string mRootObjectName = "Shop/shop07/Anchor(center)/center_scale/cmn_window01/";
    
    private bool mbDecide;
    
    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
    {
        base.ListenSceneBootPhaseWaitMessage( listener );
        
        // Reset at each boot, so an earlier Decide cannot open the purchase screen.
        this.mbDecide = false;
    }

    public override void SceneStartNortifyMessage( IWaitListener listener )
    {
        base.SceneStartNortifyMessage( listener );

        foreach( cScene.cButtonEvent buttonEvent in mAgeVerificationButtonList ) {
            // The root path already ends with '/', so button names are appended without a
            // separator.
            cButtonUtl.AddButtonEvent( this.mRootObjectName + buttonEvent.buttonName, this, buttonEvent.methodName );
        }
    }
    
    public override void SceneEndNortifyMessage( IWaitListener listener )
    {
        base.SceneEndNortifyMessage( listener );

        if( this.mbDecide ) {
            cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Common, "PurchaseScreenJem", false );
        }
    }
    
    private void Decide()
    {
        this.mbDecide = true;
        cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Shop, "AgeVerificationConfirm", false );
    }
    
    private void Cancel()
    {
        cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Shop, "AgeVerificationConfirm", false );
    }
}
