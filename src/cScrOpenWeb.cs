/*
 * Simple window scene. When start is notified, it writes the title and body labels under a fixed
 * window path, rebinds each entry of mButtonList to its handler on this scene, and plays the tween
 * on the window's scale node. CloseWindow ends the Home "OpenWeb" scene.
 */
using UnityEngine;

public class cScrOpenWeb : cScene
{
	//=========================================================================
    // メンバー取得・設定
    //=========================================================================
	public cScene.cButtonEvent[] mButtonList;
	
	//ルートオブジェクト名
	private string mRootObjectName = "Common/dummy/Anchor(center)/center_scale/cmn_window01/";
	
    //タイトル
    private string mTitleName = "cmn_font(title)";
	
	//テキスト
	private string mTextName = "cmn_font";

    public cScrOpenWeb()
    {
    }

    public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		
		Init();

		// ボタンのイベントを登録
		foreach (var item in mButtonList) {
			// Clearing first leaves each button with only the handler registered here.
			cButtonUtl.ClearButtonEvent(item.buttonName);
			cButtonUtl.AddButtonEvent(item.buttonName, this, item.methodName); 
		}
		
		//アニメーション
		cTweenUtl.PlayTween("Common/dummy/Anchor(center)/center_scale", 0);
	}
    
    /// --------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    /// --------------------------------------------------------
    private void Init()
    {
        SetDebugText();
    }
    
    /// --------------------------------------------------------
    /// <summary>
    /// デバッグテキスト設定
    /// </summary>
    /// --------------------------------------------------------
    private void SetDebugText()
    {
        // The root path ends with a slash, so label names append straight onto it; a label that is
        // not found is simply skipped.
        UILabel title = FindUILabel(mRootObjectName + mTitleName);
        if (title != null)
        {
            title.text = "公式Ｗｅｂ";
        }
        
        UILabel text = FindUILabel(mRootObjectName + mTextName);
        if (text != null)
        {
            text.text = "現状公式Ｗｅｂ画面が無い為\n"
                        + "仮画面として表示しています";
        }
    }
    
    /// --------------------------------------------------------
    /// <summary>
    /// ウィンドウ閉じる
    /// </summary>
    /// --------------------------------------------------------
    private void CloseWindow()
    {
        // Not called directly in this class; it is reached through a button entry that names it.
        cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "OpenWeb");
    }
}
