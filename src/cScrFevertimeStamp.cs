/*
 * Shows the stamp sheet in the result flow after a competition round. When this round added
 * stamps, it animates them together with the rewards of the stamp slot that was reached. Boot
 * reads the cached mission result and the sheet data that cStampSheetInfoDownloader already holds.
 * It sets isEnablePlayStamp according to whether the stamp counts before and after the round
 * differ. On start, the close button is wired, the scroll view gets the icon atlas, the reward
 * icons are hidden, and two coroutines fill the reward icons and then wait before starting the
 * sheet animation. The UI camera state is saved at start and restored in the ending phase, and the
 * atlases set up at boot are released at scene end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * リザルト画面用のスタンプシート表示シーン
 */
public class cScrFevertimeStamp : cScene
{
	private const int VIEW_MAX = 10;

	oStampSheetData mSheetData;
	/// <summary>
	/// The stamp index whose rewards are shown; createCurrentRewards sets it to the after-round
	/// stamp count.
	/// </summary>
	uint mCurrentStampIdx;
	cStampScrollView mStampScrollView;
	private bool isEnablePlayStamp = false;

	/// <summary>
	/// Button paths are relative to the first GUI object name and are bound to methods by name in
	/// SceneStartNortifyMessage.
	/// </summary>
	cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]{
		new cScene.cButtonEvent( "/Anchor(center)/center_scale/cmn_window01/Sprite(BG_01)/Sprite(Tap2NextBG)/close_window", 	"CloseWindow" ),
	};

	string mCurrentRewardRoot = "/Anchor(center)/center_scale/cmn_window01/Sprite(BG_01)/Sprite(BG_04)Get/UIGrid";
	string mStampSheetRoot = "/Anchor(center)/center_scale/cmn_window01/Sprite(BG_01)/Sprite(cmn_bg09)/Scroll View";

	/// <summary>
	/// Pending deferred actions. CloseWindow and the back button only proceed while this queue is
	/// empty.
	/// </summary>
	private Queue< System.Action > ActionQueue;
	/// <summary>
	/// The UI camera's enabled state, saved at start and restored in the ending phase.
	/// </summary>
	private bool mbEnableCamera;

	private ResultRound.ResultRoundResult mResultInfo = null;

	/// <summary>
	/// The number of reward icon slots, named StampRewardIcon0 to StampRewardIcon4 under the reward
	/// grid.
	/// </summary>
	int REWARD_MAX = 5;

    public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
    {
        base.ListenSceneBootPhaseWaitMessage( listener );

		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.CompeRace);
		cIconUtl.InitGeneralIconAtlas();

		//ルートを見つけて保持
		if ( mGUIObjectNames != null && 0 < mGUIObjectNames.Length )
		{
			InitRoot( this.mGUIObjectNames[ 0 ] );
		}

		ActionQueue = new Queue< System.Action >();

		//コンペMISSIONINFO取得
		cMissionInfoCache misInfo = cMissionManager.LoadMissionCache();
		mResultInfo = misInfo.ResultInfo;

		//結果画面で取得したシートのデータをもらう
		cStampSheetInfoDownloader com = SingletonBehaviour<cStampSheetInfoDownloader>.Instance;
		// Sheet data is looked up only when a result exists. It reads what the downloader already
		// holds for the result's sheet id; no download happens here.
		mSheetData = mResultInfo == null ? null : com.GetData(mResultInfo.sheet_id);

		// The animation plays only when a result exists and the stamp count changed. For example,
		// before 3 and after 4 enables it, while before 4 and after 4 disables it.
		if(mResultInfo == null)
		{
			isEnablePlayStamp = false;
		}
		else if(mResultInfo.befor_stamp_num == mResultInfo.after_stamp_num)
		{
			isEnablePlayStamp = false;
		}
		else
		{
			isEnablePlayStamp = true;
		}
		
		Debug.Log("isEnablePlayStamp:" + isEnablePlayStamp);
	}
	
	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );
	}
	
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );

        // ボタンメソッド登録（1つだけ）
        //@メモ：標準BACKボタンは、アプリケーションメニューのBackPressで処理させている為、登録しても無駄
        foreach( var method in mButtonList )
        {
            cButtonUtl.AddButtonEvent( mGUIObjectNames[0] + method.buttonName, this, method.methodName );
        }

		{
			//スタンプシート画面描画
			UnityEngine.GameObject obj = FindUIObject( mGUIObjectNames[0] + mStampSheetRoot );
			if ( obj != null )
			{
				mStampScrollView = obj.GetComponent< cStampScrollView >();

				cAtlasManager man = cAtlasManager.GetManager();

				UIAtlas atlas = man.GetAtlas( cAtlasManager.eAtlasType.GeneralIcon );
				mStampScrollView.SetIconAtlas( atlas );
			}

			//このリザルトで取得するスタンプを空の状態で設置
			hydeCurrentRewards();

			//アニメしないときは描画しない
			if(isEnablePlayStamp)
			{
				//このリザルトで獲得するスタンプ描画
				StartCoroutine( createCurrentRewards() );

				//このリザルトの分のスタンプアニメーション開始
				StartCoroutine( playStampAnimation() );
			}

			PlayNextAction();

			//感嘆符だせるようにカメラ行進
			mbEnableCamera = cNguiUtl.IsEnableUICamera();
			cNguiUtl.EnableUICamera( true );
		}
	}
	
	public override void ListenSceneEndingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneEndingWaitMessage( listener );

		cNguiUtl.EnableUICamera( mbEnableCamera );
	}

	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );

		cAtlasManager atlasMan = cAtlasManager.GetManager();
		// Releases both the CompeRace menu texture and the general icon atlas that were set up
		// during boot.
		atlasMan.DeleteTexture( cAtlasManager.eSceneType.CompeRace );

		atlasMan.DeleteTexture( cAtlasManager.eAtlasType.GeneralIcon );
	}

	protected override void SceneUpdate()
	{
		base.SceneUpdate();
	}

	void End()
	{
	}

	/**
	 * 獲得報酬を表示しているオブジェクトを事前に押さえておいて非表示
	 */
	void hydeCurrentRewards()
	{

		for(int i = 0; i < REWARD_MAX; i++)
		{
			GameObject obj = FindUIObject( mGUIObjectNames[0] + mCurrentRewardRoot + "/StampRewardIcon" + i.ToString());
			if(obj != null)
			{
				obj.SetActive(false);
			}
		}
	}

	/**
	 * アニメーションしているページの景品を描画
	 */
	IEnumerator createCurrentRewards()
	{
		// Rewards come from the sheet block indexed by the after-round stamp count.
		mCurrentStampIdx = mResultInfo.after_stamp_num;
		cAtlasManager man = cAtlasManager.GetManager();
		UIAtlas atlas = man.GetAtlas( cAtlasManager.eAtlasType.GeneralIcon );
		oStampSheetData1 currentBlock = mSheetData.Get((int)mCurrentStampIdx);

		int currentCount = currentBlock.Count;
		int currentPrizeCount = getStampPrizeCount(currentBlock.Sorted);

		// Icons are filled only if the block has entries and at least one ITEM prize. The loop
		// walks every entry by position, so slot i matches entry i in the sorted list, and
		// non-ITEM entries leave their slot hidden.
		if(currentCount > 0 && currentPrizeCount > 0)
		{
			for(int i = 0; i < currentCount; i++)
			{
				GetCompeStampSheet.StampPrizeInfo item = currentBlock.Sorted[i];
				if(item.payload_type == "ITEM")
				{
					string strJson = item.reward_payload;
					ItemContainer resCtn = ItemContainer.DeserializeItemContainer(strJson);
					cItemInfo info = resCtn.GetItemInfo();
					GameObject objIcon = FindUIObject(mGUIObjectNames[0] + mCurrentRewardRoot + "/StampRewardIcon" + i.ToString());
					cStampIcon stampIcon = objIcon.GetComponent<cStampIcon>();
					if(stampIcon != null)
					{
						stampIcon.SetIconAtlas(atlas);
						stampIcon.SetItemInfo(info);
						stampIcon.gameObject.SetActive(true);
					}
				}

				// Yields a frame after every second entry (i = 1, 3, ...), so at most two icons
				// are set up per frame.
				if( i % 2 == 1 )
				{
					yield return null;
				}
			}
		}
	}
	
	/// <summary>
	/// Counts the entries whose payload type is ITEM. A null array logs an error and counts as
	/// zero.
	/// </summary>
	int getStampPrizeCount(GetCompeStampSheet.StampPrizeInfo[] items)
	{
		int cnt = 0;

		if(items != null)
		{
			foreach( GetCompeStampSheet.StampPrizeInfo item in items)
			{
				if(item.payload_type == "ITEM")
				{
					cnt++;
				}
			}
		}
		else
		{
			Debug.LogError("items is null");
		}

		return cnt;
	}

	/**
	 * アニメーションさせる
	 */
	IEnumerator playStampAnimation()
	{
		//アニメーション開始前に獲得景品が描画されている必要あり。
		GameObject obj = FindUIObject( mGUIObjectNames[0] + mCurrentRewardRoot);
		// Polls each frame until the reward grid object is active in itself; only then does the
		// scroll view start its stamp animation.
		while(!obj.activeSelf)
		{
			yield return null;
		}

		mStampScrollView.PlayStampAnimation();
	}

	void CloseWindow()
	{
		// Closing is ignored while actions are pending. Otherwise the Mission group scene named
		// after this object is ended with the OnEndScene callback.
		if ( 0 < ActionQueue.Count ) return;
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Mission, this.gameObject.name, "OnEndScene", string.Empty );
		End();
	}

	/// <summary>
	/// Runs one action per call, taken from the head of the queue. A null or empty queue, or a null
	/// entry, does nothing.
	/// </summary>
	private void PlayNextAction()
	{
		if( null == ActionQueue ) return;
		if( ActionQueue.Count <= 0 ) return;

		System.Action action = ActionQueue.Dequeue();
		if( null != action )
		{
			action();
		}
	}

	//------------------------------------
	// バックボタン処理
	//------------------------------------
	protected override void OnBackButton()
	{
        // ボタンの演出中は戻るとボタンの受付ができないので、演出中か確認する
        if ( eState.Main == this.m_state && null != m_root )
        {
            Animation[] aAnimations = m_root.GetComponentsInChildren<Animation>();
            if ( null != aAnimations )
            {
                foreach ( var vAnimation in aAnimations )
                {
                    if ( null != vAnimation )
                    {
                            if( UnityEngine.WrapMode.Default == vAnimation.wrapMode
                            || UnityEngine.WrapMode.Once == vAnimation.wrapMode )
                        {
                            if ( vAnimation.isPlaying )
                            {
                                return;
                            }
                        }
                    }
                }
            }

            // With no pending actions, the first button whose situation is not Decide plays its
            // sound, and then CloseWindow is invoked through SendMessage.
            if ( 0 == this.ActionQueue.Count )
            {
                // シーン遷移でボタンの演出が中途半端になる為、先にボタンの演出だけを優先でさせる。
                // ※遷移ボタン以外は、遷移できない状態になるだけなので、全て再生させる。
                cButtonExpand[] aButtons = m_root.GetComponentsInChildren<cButtonExpand>();
                if ( null != aButtons )
                {
                    foreach ( var vButton in aButtons )
                    {
                        if( SoundController.SfxSituation.Decide != vButton.Situation )
                        {
                            vButton.SendMessage( "PlaySE" );
                            break;
                        }
                    }
                }

                //シーンを呼ぶ
                this.SendMessage( "CloseWindow" );
            }
        }
		return;
	}
}
