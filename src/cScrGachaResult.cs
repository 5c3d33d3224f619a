/*
 * Shows the items won by a gacha draw. At scene start it reads the result saved under
 * GACHA_RESULT, removes that entry, and counts the normal and extra items. It then builds one
 * button per normal item under the scene's UIGrid and fills each one a frame later. If any normal
 * item went to the present box, or there is any extra item, a notice dialog is shown. Buttons from
 * mGachaButtonList are rebound on each start, and the back key triggers the first one's method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ガチャの結果
public class cScrGachaResult : cScene
{
    public  cButtonEvent[]  mGachaButtonList;

	/// <summary>
	/// 結果
	/// </summary>
	private cGachaResultInfo    m_result;

    /// <summary>
    /// 件数
    /// </summary>
    private int                 m_count1;
    /// <summary>
    /// m_count1 counts normal results and m_count2 extra results; for example, 10 normal and 1
    /// extra give an m_total of 11.
    /// </summary>
    private int                 m_count2;
    private int                 m_total;


    /// <summary>
    /// プレゼントボックス
    /// </summary>
    private bool                m_boolPresentBox;


    /// <summary>
    /// Marked obsolete with error set to true, so any call to it fails to compile.
    /// </summary>
    [System.Obsolete("", true)]
    public static bool IsActiveScene()
    {
        return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Gacha, "GachaResult");
    }

    private void LoadParameters()
    {
        cTemporaryStorage storage = SingletonFactory<cTemporaryStorage>.getInstance();

        object obj = storage.Load(Common.Game.Const.eTemporaryStorage.GACHA_RESULT);
        // When nothing is stored, the previous result and counts are kept unchanged.
        if (obj != null)
        {
            m_result = obj as cGachaResultInfo;

            var origin    = m_result.GachaResult;
            m_count1    = (origin.gachaResult == null) ? 0 : origin.gachaResult.Length;
            m_count2    = (origin.extraResult == null) ? 0 : origin.extraResult.Length;
            m_total     = m_count1 + m_count2;
        }
        // The entry is removed even when it was missing, so a second start of this scene finds
        // nothing new.
        storage.Remove(Common.Game.Const.eTemporaryStorage.GACHA_RESULT);

    }

    //シーン開始通知
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);

        LoadParameters();

        Init();
        foreach(var e in mGachaButtonList)
        {
            // Existing events are cleared first so that restarting the scene does not bind a
            // button twice.
            cButtonUtl.ClearButtonEvent(e.buttonName);
            cButtonUtl.AddButtonEvent(e.buttonName, this, e.methodName);
        }

		// 左右の座標補正
		cTweenUtl.PlayTween("Common/dummy/Anchor(center)/center_scale",
			(int)uTweenScaleItem.TWEEN_SCALE_ITEM.SCREEN_CENTER);

        cScrNavigation.ChangeFooterButtonDisableFlag(false);
    }

    // シーン終了通知
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
		// Destroys the root found in Init, so the next start has to find it again.
		Object.Destroy(m_root);
        m_root = null;
    }
    /// <summary>
    /// 初期化
    /// </summary>
    void Init()
    {
        GameObject  tempListObj = null;
        GameObject  temp        = null;
        cPartsInfo  parts       = null;

        // このタイミングではまだ有効ではないので探す
        m_root = GameObject.Find("/UI_2D/Camera/Anchor/Panel/Gacha/gacha11");

        // Without the root nothing is built and no dialog is shown.
        if ( m_root==null) {
            Debug.LogError( "no scene-object");
            return;
		}

        tempListObj = FindObj( "Anchor(center)/right_slide/Sprite (cmn_bg07)01/Scroll View/UIGrid");
		//ここでガチャの結果を復元
		cGameObjectUtl.RemoveChildren(tempListObj);

        m_boolPresentBox = false;

		cInfoViewButtonCreator  creator = cInfoViewButtonCreator.GetCreator();
		// The arrays are sized to m_total, but only the first m_count1 slots are filled and read.
		string[]                itemIds = new string[ m_total];
        EvviNix.Game.Const.eItemType[] itemTypes = new EvviNix.Game.Const.eItemType[m_total];
        bool[]                  newFlags = new bool[m_total];
		
		GachaMain.GachaResult origin   = m_result.GachaResult;
        if(origin.gachaResult != null)
		{
			for( int i=0; i<m_count1; i++)
			{
				itemIds[i] = origin.gachaResult[i].itemId;
				itemTypes[i] = origin.gachaResult[i].itemType;
				newFlags[i] = origin.gachaResult[i].newFlag;

				// プレゼントボックスが適応されているか(通常アイテム)
				m_boolPresentBox |= origin.gachaResult[i].toPresent;
			}
		}

		// プレゼントボックスが適応されているか(おまけアイテム)
		m_boolPresentBox |= (0 < m_count2);

		// One button is made per normal item; extra items get no button here.
		for( int i=0; i<m_count1; i++)
		{
			cDressInfoButtonDetailInfo info  = new cDressInfoButtonDetailInfo();
			info.PartsInfo                 = new cPartsInfo(itemIds[i]);
			info.DispNew                   = newFlags[i];
			info.Button                    = false;
            info.DispLevel                  = false;
            info.DispRest                   = false;

			temp     = creator.CreateButton( parts, tempListObj.transform);
			// Each button is filled by its own coroutine, so all of them update on the next frame.
			StartCoroutine(co_SetDressInfo(temp, info));
		}

        UIGrid gridObj = tempListObj.GetComponent<UIGrid>();
		if (gridObj != null)
		{
			gridObj.Reposition();
	    }
        else
        {
            Debug.LogError("no UIGrid");
        }

		// プレゼントボックス
		if(m_boolPresentBox == true)
		{
			cMenuTextManager mmt = cMenuTextManager.GetManager();
			// From the OverflowBox text set, index 1 is used as the dialog title and index 2 as
			// its message.
			string[] presentMessage = mmt.GetMenuTexts("OverflowBox");
			if(presentMessage == null)
			{
				Debug.LogError("no-text");
				// Falls back to fixed text when the OverflowBox set is missing.
				cScrCommon.ShowDialogOK("おしらせ", "プレゼントボックスに送りました！", "", null, null);
			}
			else
			{
				cScrCommon.ShowDialogOK(presentMessage[1], presentMessage[2], string.Empty, null, null);
			}
		}
    }

        /// <summary>
        /// ドレス情報記入処理
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="info"></param>
        /// <returns></returns>
    private IEnumerator co_SetDressInfo(GameObject obj, cDressInfoButtonDetailInfo info)
	{
		if (obj == null)
		{
			yield break;
		}

		// 一回coroutine飛ばさないと子供オブジェクトの情報が更新されないため飛ばす
		yield return null;

		// parts
		cDressInfoButtonDetailView com = obj.GetComponent<cDressInfoButtonDetailView>();
		com.SetInfo(info);
	}

    /// <summary>
    /// ガチャ一覧へ戻る
    /// </summary>
    private void OpenGachaList()
    {
        bool is_gacha_action;

        // IsGacha(true) decides whether the tutorial continues; outside the tutorial the scene
        // returns to GachaList.
        is_gacha_action = SingletonBehaviour<cTutorial>.Instance.IsGacha(true);

        if ( is_gacha_action == false)
        {

            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Gacha, "GachaList");
        }
        else
        {
            // 続けて演出
            SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.Gacha);
		}
    }
	/// <summary>
	/// バックキーが押されたなら
	/// </summary>
	protected override void OnBackButton()
	{
		// The back key is handled only in the Main state and only while a root is present.
		if ((m_state == eState.Main) && (m_root != null))
		{
            {
                // 演出タイム中に触ると不具合が出るため粉砕
                TweenScale[] tset = m_root.GetComponentsInChildren<TweenScale>();
                if (tset != null)
                {
                    foreach (var ts in tset)
                    {
                        if (ts.enabled == true)
                        {
                            // Any TweenScale still enabled means an animation is running, so the
                            // key press is ignored.
                            return;
                        }
                    }
                }
            }

            cButtonExpand button = m_root.GetComponentInChildren<cButtonExpand>();
			if (button != null)
			{
				button.SendMessage("PlaySE");
            }

            if(mGachaButtonList != null && 0 < mGachaButtonList.Length)
            {
                // The back key acts like pressing the first configured button, calling its method
                // by name on this object.
                SendMessage(mGachaButtonList[0].methodName);
            }
		}
	}
}
