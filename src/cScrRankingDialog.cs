/*
 * Runs a ranking dialog scene. During boot it initializes its view root. When the scene starts it
 * finds that root again by name, wires the close button to CloseWindow, and gives each of eight
 * panel buttons a cRankingDialogButtonView that carries a doll code. A click then goes to
 * ChangeDoll, which finds the cScrRanking under "Scene/VS/Ranking" and asks it for that doll's
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

// ランキングダイアログ
public class cScrRankingDialog : cScene
{
	// 表示対象ドールコードリスト
	List<RDB> RDBList;
	private class RDB{
		public string path;       // ボタンGameObjetのパス
		public string doll_id;    // 対象ドールコード
		public GameObject obj;    // ボタンGameObject
		public RDB(string _path, string _doll_id, GameObject _root){
			path = _path; doll_id = _doll_id;
			obj = cGameObjectUtl.FindInChildren(_root, _path);
		}
	}

	// View初期化
	// 早めに初期化しておいてボタンの表示型を設ける
	public override void ListenSceneBootPhaseWaitMessage (IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage (listener);
		// Only the first GUI object name is used as the view root; with no names configured,
		// InitRoot is skipped here.
		if (mGUIObjectNames != null && mGUIObjectNames.Length > 0) {
			InitRoot (mGUIObjectNames [0]);
		}
	}

	// シーンロード開始のタイミング。画面演出開始。
	public override void ListenSceneStartingWaitMessage (IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage (listener);

		// The root is looked up by the same first name that boot passed to InitRoot.
		GameObject root = GameObject.Find (mGUIObjectNames [0]);
		
		// 閉じるボタンをタップイベント登録
		GameObject closeButton = cGameObjectUtl.FindInChildren( root , "close_window" ) ;
		cButtonUtl.AddPressEvent( closeButton , this , "CloseWindow" ) ;

		// 各ドールボタン初期化
		RDBList = new List<cScrRankingDialog.RDB>{
			new RDB("panelbutton01", "ALL", root),
			new RDB("panelbutton02", "N0011", root),
			new RDB("panelbutton03", "N0021", root),
			new RDB("panelbutton04", "N0031", root),
			new RDB("panelbutton05", "N0071", root),
			new RDB("panelbutton06", "N0041", root),
			new RDB("panelbutton07", "N0051", root),
			new RDB("panelbutton08", "N0061", root),
		};

		//各ボタンにイベント登録
		RDBList.ForEach((RDB x) => {
			UIButton uibutton = x.obj.GetComponent<UIButton>();
			cRankingDialogButtonView logic = x.obj.AddComponentOnce<cRankingDialogButtonView>();
			logic.doll_id = x.doll_id;
			// onClick is replaced rather than appended to, so each panel button fires only
			// ChangeDoll, named by string, with its own doll_id.
			uibutton.onClick = new List<EventDelegate> {new EventDelegate(logic, "ChangeDoll")};
		});
	}

	// ロードシーン終了のタイミング。画面演出終了。
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	// 自画面の終了
	public void CloseWindow()
	{
		// Ends the RankingDialog scene of the VS group, passing the "OnEndScene" name and an empty
		// string to the loader.
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.VS , "RankingDialog" , "OnEndScene" , string.Empty , false ) ;
	}
	
	// バックキー処理
	protected override void OnBackButton ()
	{
	    // The back key is handled only in the Main state with a view root.
	    if ( m_state == cScene.eState.Main && m_root != null)
	    {
	        TweenScale[] tweens = m_root.GetComponentsInChildren<TweenScale>() ;
	        if ( tweens != null )
	        {
	            foreach ( TweenScale twn in tweens )
	            {
	                // An enabled TweenScale means the dialog is still animating, so the back key
	                // is ignored.
	                if ( twn.enabled )
	                {
	                    return;
	                }
	            }
	        }
	 
	        cButtonExpand[] buttons = m_root.GetComponentsInChildren<cButtonExpand>() ;
	        foreach ( cButtonExpand button in buttons )
	        {
	            // Plays the sound effect on each expand button whose situation is not Decide,
	            // before closing.
	            if ( button != null && button.Situation != SoundController.SfxSituation.Decide)
	            {
	                button.SendMessage( "PlaySE" ) ;
	            }
	        }
	 
	        SendMessage( "CloseWindow" ) ;
	    }
	}
}

public class cRankingDialogButtonView : MonoBehaviour {
    public string doll_id;
    /// <summary>
    /// Each lookup step returns silently if its target is missing, so a click does nothing while
    /// the ranking scene is absent.
    /// </summary>
    private void ChangeDoll(){
    	// このスクリプトの生存期間中は、ランキングシーンは生存している。
    	// 直接叩く方法に走って、他の機能（演出とか）を潰さないようにしたい。
    	var scene = GameObject.Find("Scene");
        if(scene == null){ return; }
    	var target = scene.transform.FindChild("VS/Ranking");
    	if(target == null){ return; }
    	var rankingView = target.GetComponent<cScrRanking>();
    	if(rankingView == null){ return; }

    	// The doll id is stored on the ranking view before the list request for that doll is made.
    	rankingView.mCurrentDollId = doll_id;
    	rankingView.RankingListRequest(doll_id, 0, true);
    }
}
