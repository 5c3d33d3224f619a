/*
 * Shows a stamp sheet for the login bonus and animates the stamp received now. The Boot phase
 * reads the stored login-bonus result into the stamp counters and the prize list. The Starting
 * phase builds one page of up to ten stamp icons and queues three timed steps, and the StartNotify
 * phase starts the first one. Each step's coroutine starts the next through PlayNextAction when it
 * finishes, and closing by button or back key is ignored until the last step has been dequeued.
 * Ending restores the UI camera state, and EndNotify frees the atlases loaded at boot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class cScrLoginBonus : cScene {

    #region variables
    /// <summary>
    /// Stamps shown per page.
    /// </summary>
    private const int VIEW_MAX = 10;
	// メンバ変数.
	public cLoginBonusInfo mLoginInfo;

	/// <summary>
	/// Reward for the stamp received now, built by SetBonusItemInfo; it is a placeholder of type
	/// non when no prize matches.
	/// </summary>
	private cBonusItemInfo mGetItemInfo;
	private cBonusItemInfo mNextItemInfo;

	/// <summary>
	/// Prize list from the stored result, indexed by stamp number minus one when icons and the
	/// received-item text are built; entries are nulled by ClearPrizeInfo on close.
	/// </summary>
	private GetLoginBonus.LoginBonusPrize[] mPrizeInfo;

	/// <summary>
	/// 1-based; decides which page is shown and which icon gets the animated stamp.
	/// </summary>
	private int mNowStamp;		// 今回受け取ったスタンプNo.

	private int mNextStamp;

	/// <summary>
	/// Number of stamps on the sheet; it caps how many icons the last page gets.
	/// </summary>
	private int mStampCount;	// 受け取ったスタンプ数.

	/// <summary>
	/// Each entry pairs a child path, appended to the UI root name, with the name of the method
	/// registered as its click handler at StartNotify.
	/// </summary>
	private cScene.cButtonEvent[] mButtonList = {
		new cScene.cButtonEvent("/Anchor(center)/center_scale/cmn_window01/close_window", "CloseWindow"),
	};

	// アイコン表示オブジェクト名.
	private string mIconObjName = "Anchor(center)/center_scale/cmn_window01/UIGrid";
	/// <summary>
	/// Holds the current page's icons in creation order; co_affixStamp indexes it by the current
	/// stamp's slot on the page.
	/// </summary>
	private List<GameObject> icons;				// 貰ったアイコンを格納しておくリスト.
	private bool mbFinishDownload;
	private bool mbLoginBonusNone;

	// スタンプオブジェクト名.
	private GameObject mStampIconObj;

	// キュー.
	private Queue<System.Action> ActionQueue;

	/// <summary>
	/// UI camera enabled state saved at StartNotify and put back at Ending.
	/// </summary>
	private bool mbEnableCamera;

	// フレームスプライト名.
	private string[] mFrameSpriteNames = {
		"icon_frame_LoginG",
		"icon_frame_LoginN",
		"icon_frame_LoginN",
		"icon_frame_LoginN",
		"icon_frame_LoginR",
	};

	// BGスプライト名.
	private string[] mBGSpriteNames = {
		"icon_BG_LoginG",
		"icon_BG_LoginN",
		"icon_BG_LoginN",
		"icon_BG_LoginN",
		"icon_BG_LoginR",
	};

	#endregion

	//----- method -----

	// BootPhase
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		// メニューとホーム用のアトラス読み込んでおく.
		cAtlasManager man = cAtlasManager.GetManager();
		man.SetMenuTexture(cAtlasManager.eSceneType.LoginBonus);
		// 共通アイコンのアトラスは画面ごとに読んで解放しているので、対象画面外で読み込んでおく.
		cIconUtl.InitGeneralIconAtlas();

		// check UIRoot.
		if (mGUIObjectNames != null && mGUIObjectNames.Length > 0) {
			InitRoot(mGUIObjectNames[0]);
		}

		// キュー作成.
		ActionQueue = new Queue<System.Action>();

		// LoginBonus取得.
		cGetLoginBonus loginBonus = SingletonFactory<cTemporaryStorage>.getInstance(false).Load("LoginBonus") as cGetLoginBonus;
		// Must run in Boot, because Init in the Starting phase reads the counters and prize list
		// that SetInfo fills.
		SetInfo(loginBonus);
	}

	// StartingPhase
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		// Init relies on ActionQueue and the stamp data set up in the Boot phase.
		Init ();
	}

	// StartingNortifyPhase
	public override void SceneStartNortifyMessage (IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// ボタンイベント登録.
		foreach(cScene.cButtonEvent be in mButtonList)
		{
			cButtonUtl.AddButtonEvent(mGUIObjectNames[0] + be.buttonName, this, be.methodName);
		}
		// Starts the queued chain: the first action is the stamp animation, whose coroutine calls
		// PlayNextAction again when done.
		PlayNextAction();
		mbEnableCamera = cNguiUtl.IsEnableUICamera();
		cNguiUtl.EnableUICamera(true);
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		// Puts back the camera state recorded at StartNotify.
		cNguiUtl.EnableUICamera(mbEnableCamera);
	}

	// EndNortifyPhase
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		// アトラス解放.
		cAtlasManager man = cAtlasManager.GetManager();
		man.DeleteTexture(cAtlasManager.eSceneType.LoginBonus);
		// Frees the scene atlas and the general icon atlas loaded in the Boot phase; SetIcon draws
		// non-PART items from the general icon atlas.
		man.DeleteTexture(cAtlasManager.eAtlasType.GeneralIcon);
	}

	protected override void SceneUpdate() {
		base.SceneUpdate();
	}

	// 初期化処理.
	private void Init()
	{
		// インスタンス作成.
		icons = new List<GameObject>();
		// リストを初期化.
		icons.Clear();

		// 音声再生.
		cMenuDollManager mdm = cMenuDollManager.GetManager();
		if (mdm != null) {
			mdm.PlayVoice(SoundController.VoiceSituation.LoginBonus);
		}

		// UIRootの取得.
		GameObject uiroot = FindUIObject(mGUIObjectNames[0]);

		//アイコン格納オブジェクト検索.
		GameObject gridObj = cGameObjectUtl.FindInChildren(uiroot, "UIGrid");

		// UIGridコンポーネント取得.
		UIGrid grid = gridObj.GetComponent<UIGrid>();
		// 参照渡しでできないのでコンポーネントをもつゲームオブジェクトを取得しておく.
		mStampIconObj = gridObj.transform.Find("icon").gameObject;

		UnityEngine.GameObject root = FindUIObject(mGUIObjectNames[0]);
		// The sheet view component only lays out the sheet for normal or event mode and is
		// destroyed right after SetSheet.
		cLoginBonusSheetView view_parts = root.AddComponent<cLoginBonusSheetView>();
		view_parts.SetSheet(mGUIObjectNames[0],IsEventLoginBonus());
		UnityEngine.Object.Destroy(view_parts);

		// Pages hold VIEW_MAX stamps; with mNowStamp 13, page is 12 / 10 = 1 and index is 10, so
		// the loop creates stamps 10 up to min(20, mStampCount) - 1, e.g. five icons when
		// mStampCount is 15.
		int page = (mNowStamp - 1) / VIEW_MAX;
		int index = page * VIEW_MAX;
		for(int i = Mathf.Min(index + VIEW_MAX, mStampCount), j = index; j < i; j++)
		{

			GameObject icon = cGameObjectUtl.CreateGameObject(mStampIconObj, grid.transform);
			if (icon == null){
				continue;
			}

			NGUITools.SetActive(icon, true);
			// k is the slot on the page, 0 to 9; the zero-padded suffix keeps names in order for
			// the grid's sorted layout.
			int k = j - index;
			// 属性をそろえるために名前を変更.
			icon.name = icon.name + string.Format("{0:D4}", k);

			// フレーム,BG,アイコンアイテムの画像をセットしておく.
			cSpriteUtl.SetSprite(cGameObjectUtl.FindInChildren(icon,"Sprite (icon_Frame01)"), GetFrameSpriteName(k+1));
			// Frame and BG names cycle through five entries by (k + 1) % 5: slot 0 uses entry 1,
			// slot 3 uses entry 4, and slots 4 and 9 use entry 0.
			cSpriteUtl.SetSprite(cGameObjectUtl.FindInChildren(icon,"Sprite (icon_BG01)"), GetBGSpriteName(k+1));
			cSpriteUtl.SetSprite(cGameObjectUtl.FindInChildren(icon,"Sprite (icon_Item01)"), string.Empty);

			// スタンプ画像の表示フラグ.
			TransformUtl.SetActiveChild(icon.transform, "Sprite (stamp)", j < mNowStamp - 1);
			// Stamps before the current one show their static stamp sprite (with mNowStamp 13,
			// indices 10 and 11); the animated Stamp child stays off here and co_affixStamp turns
			// it on for the current slot only.
			TransformUtl.SetActiveChild(icon.transform, "Stamp", false);


			// 報酬アイテムアイコンセット.
			cItemInfo attachItem = cItemInfoFactory.Create(mPrizeInfo[j].itemType, mPrizeInfo[j].itemId, 1u);
			// A count of 1 is used only to pick the item's graphic; the real count is shown later
			// by co_ShowItemInfo.
			SetIcon (cGameObjectUtl.FindInChildren(icon,"Sprite (icon_Item01)"), attachItem);

			// リストに格納しておく.
			icons.Add(icon);
		}

		// UIGridから切り離しておくために非表示にしておく.
		NGUITools.SetActive(mStampIconObj, false);
		// enableも切っておく.
		grid.hideInactive = true;
		// With the template hidden and hideInactive set, Reposition lays out only the created
		// icons, ordered by name.
		grid.sorted = true;
		// アイコンを並べるために
		grid.Reposition();

		// 前のシーンでDisableにしている可能性があるので、最後に非表示.
		Hide(grid.gameObject);
		// [Anchor(center)/center_scale/cmn_window01]
		Hide(GetItemPanelObject());
		Hide(GetStampNumObject());
		Hide(GetItemInfoObject());
		Hide(GetGuideObject());

		// The three steps run in this order, each started by the previous one's PlayNextAction:
		// about 2 seconds until the grid and stamp appear, 1 second more for the item text, 1
		// second more for the guide.
		ActionQueue.Enqueue(StartAffixStamp);
		ActionQueue.Enqueue ( () => StartCoroutine(co_ShowItemInfo()));
		ActionQueue.Enqueue ( () => StartCoroutine(co_ShowNextPageGuide()) );
	}

	// アイテム情報をセットする.
	private void SetIcon(GameObject obj, cItemInfo item)
	{
		if (item == null) {
			return;
		}

		// PART items draw a dress icon texture and all other types draw a sprite from the general
		// icon atlas; whichever of UITexture or UISprite is not used is disabled.
		bool isTexture = item.ItemType.Equals( eItemType.PART );

		UITexture tex = obj.GetComponent<UITexture>();
		if (tex != null) {
			tex.enabled = isTexture;
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite != null) {
			sprite.enabled = !isTexture;
		}

		if (isTexture) {
			if (tex != null) {
				tex.mainTexture = cIconUtl.LoadDressIcon((int)item.ItemNo, eIconSize.Icon128);
			}
		} else {
			// アトラスを取得.
			cAtlasManager man = cAtlasManager.GetManager();
			sprite.atlas = man.GetAtlas(cAtlasManager.eAtlasType.GeneralIcon);
			cSpriteUtl.SetSprite(obj, item.IconName);
		}
	}

	// スタンプ番号をセットする.
	private void SetStampNum(int num)
	{
		string StampText = String.Format("スタンプ{0}個目！", num);	// スタンプ〇個目の日本語はスタンプセンターで〇〇日目と書いてあるので合わせるのにこの表記.
		GameObject ui = GetStampNumObject();
		cNguiUtl.SetLabel(ui, StampText);
	}

	private GameObject GetStampNumObject()
	{
		GameObject ui = this.FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/cmn_font(stampNum)");
		return ui;
	}

	private GameObject GetItemInfoObject()
	{
		GameObject ui = FindUIObject (mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/cmn_font(itemNum)");
		return ui;
	}

	// [Anchor(center)/center_scale/cmn_window01/Sprite(BG_05)]
	private GameObject GetItemPanelObject()
	{
		GameObject ui = FindUIObject (mGUIObjectNames[0] + "/Anchor(center)/center_scale/cmn_window01/Sprite(BG_05)");
		return ui;
	}

	// 貰ったアイテム情報セット.
	private void SetItemInfo(cItemInfo item)
	{
		string itemName = item == null ? string.Empty : item.Name;
		uint itemNum = item == null ? 0 : item.ItemNum;
		// With a null item the text shows an empty name, a count of zero and the default unit.
		string unit = item == null ? "個" : cItemInfo.GetUnit(item.ItemType);
		string ItemText = String.Format("{0}が{1}{2}貰えました！", itemName, cStringUtl.Price((int)itemNum), unit);
		GameObject ui = GetItemInfoObject();
		cNguiUtl.SetLabel(ui, ItemText);
	}

	// オブジェクト表示有効化.
	private void Show(GameObject obj)
	{
		if (obj == null) {
			return;
		}
		obj.SetActive (true);
	}

	// オブジェクト表示無効化.
	private void Hide(GameObject obj)
	{
		if (obj == null) {
			return;
		}
		obj.SetActive (false);
	}

	// 次の操作案内表示.
	private GameObject GetGuideObject()
	{
		return FindUIObject (mGUIObjectNames [0] + "/Anchor(center)/center_scale/Sprite(Tap2NextBG)");
	}




	/// <summary>
	/// Detaches the LoginBonus and LoginBonus2 children under the Home panel before destroying
	/// them, so they leave the hierarchy at once rather than when Destroy takes effect at the end
	/// of the frame.
	/// </summary>
	public static void RemoveResource(){
		GameObject go = null;
		Transform trs = null;
		go = GameObject.Find("UI_2D/Camera/Anchor/Panel/Home");
		trs = go.transform.Find ("LoginBonus");
		if (trs != null) {
			Debug.Log("remove-resource:LoginBonus");
			trs.parent = null;
			UnityEngine.Object.Destroy(trs.gameObject);
		}
		trs = go.transform.Find ("LoginBonus2");
		if (trs != null) {
			Debug.Log("remove-resource:LoginBonus2");
			trs.parent = null;
			UnityEngine.Object.Destroy(trs.gameObject);
		}
	}

	/// <summary>
	/// Called after EndScene in CloseWindow; it drops references, destroys this page's icons and
	/// removes the stored login-bonus result that the Boot phase read.
	/// </summary>
	private void End()
	{
		// UIのリソースを解放.
		RemoveResource();

		// スタンプオブジェクトのリソースを解放.
		mStampIconObj = null;

		// 貰ったアイコンのインスタンスを解放.
		ClearIconList();

		// 報酬アイテム一覧のリストを解放.
		ClearPrizeInfo();

		// インスタンスを解放.
		mLoginInfo = null;
		mGetItemInfo = null;
		mNextItemInfo = null;

		// 取得した情報を破棄.
		SingletonFactory<cTemporaryStorage>.getInstance(false).Remove("LoginBonus");
	}

	// 閉じるボタン.
	private void CloseWindow()
	{
		// キューにアクションセットされていたらスキップ.
		if (ActionQueue.Count != 0) {
			// The queue is empty only once the last step, the next-page guide, has been dequeued;
			// until then close requests are dropped.
			return;
		}

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, gameObject.name, "OnEndScene", string.Empty);
		End ();
	}

	#region co_routine

	// スタンプアニメーション.
	private IEnumerator co_affixStamp()
	{
		// 1.3秒待機.
		yield return new WaitForSeconds(1.3f);

		GameObject root = FindUIObject(mGUIObjectNames[0]);
		GameObject gridObj = cGameObjectUtl.FindInChildren(root, "UIGrid");
		// UIGridを表示
		Show(gridObj);

		yield return new WaitForSeconds(0.7f);

		// スタンプを画像のみOnにする.
		int index = (mNowStamp - 1) % VIEW_MAX;
		// (mNowStamp - 1) % VIEW_MAX is the current stamp's slot on its page, e.g. 2 for stamp 13,
		// which matches its position in icons when every icon of the page was created.
		GameObject stamp = icons[index].transform.FindChild("Stamp").gameObject;
		stamp.SetActive(true);

		PlayNextAction ();
	}

	/// <summary>
	/// Runs the next queued step if there is one; with an empty or uncreated queue it does nothing,
	/// which ends the chain after the guide step.
	/// </summary>
	private void PlayNextAction()
	{
		if(ActionQueue == null){
			return;
		}
		if (ActionQueue.Count <= 0){
			return;
		}
		System.Action queueAction = ActionQueue.Dequeue();
		if(queueAction != null){
			queueAction();
		}
	}

	// アニメーションスタート.
	private void StartAffixStamp()
	{
		StartCoroutine(co_affixStamp());
	}


	/// <summary>
	/// One second after the stamp appears, shows the item panel, the stamp number and the received
	/// item with its real count, then starts the guide step.
	/// </summary>
	private IEnumerator co_ShowItemInfo()
	{

		yield return new WaitForSeconds(1f);

		// blackpanel
		Show(GetItemPanelObject());

		// スタンプ情報セット.
		SetStampNum(mNowStamp);

		// アイテム情報セット.
		SetItemInfo(cItemInfoFactory.Create(mPrizeInfo[mNowStamp-1].itemType, mPrizeInfo[mNowStamp-1].itemId, mPrizeInfo[mNowStamp-1].count));

		PlayNextAction ();
	}

	private IEnumerator co_ShowNextPageGuide()
	{
		// 1秒待機.
		yield return new WaitForSeconds(1f);

		// 次ページへいくの案内.
		GameObject ui = GetGuideObject();
		cTweenUtl.PlayTween(ui);
		Show (ui);

		PlayNextAction ();
	}

	/// <summary>
	/// Returns the reward for one stamp number; when several prizes share that number the last one
	/// wins, and with none it returns a placeholder of type non with an empty name and zero count.
	/// </summary>
	private cBonusItemInfo SetBonusItemInfo(int StampNo, GetLoginBonus.LoginBonusPrize[] prize)
	{
		cBonusItemInfo item = null;
		item = new cBonusItemInfo (StampNo, eItemType.non, string.Empty, 0);
		foreach (GetLoginBonus.LoginBonusPrize p in prize) {
			if (p.stamp.Equals((uint)StampNo)) {
				cItemInfo i = cItemInfoFactory.Create (p.itemType, p.itemId, p.count);
				item = new cBonusItemInfo (StampNo, p.itemType, i.Name, (int)i.ItemNum);
			}
		}
		return item;
	}

	// 貰ったアイコンのリスト削除.
	private void ClearIconList()
	{
		if (icons == null) {
			return;
		}
		for (int i = 0; i < icons.Count; i++) {
			UnityEngine.Object.Destroy (icons [i]);
		}
	}

	// 報酬リスト削除.
	private void ClearPrizeInfo()
	{
		if (mPrizeInfo == null) {
			return;
		}
		for (int i = 0; i < mPrizeInfo.Length; i++) {
			mPrizeInfo[i] = null;
		}
	}

	// frame
	private string GetFrameSpriteName(int num)
	{
		// num % 5 indexes the five-entry table, so any non-negative num is in range.
		return mFrameSpriteNames[num % 5];
	}

	// Background
	private string GetBGSpriteName(int num)
	{
		return mBGSpriteNames[num % 5];
	}

	// 情報セット.
	private void SetInfo(cGetLoginBonus loginBonus)
	{
		// Both the received and the next-stamp rewards are resolved here so cLoginBonusInfo can be
		// built from them.
		mNowStamp = (int)loginBonus.LoginBonusResult.now_stamp_number;
		mNextStamp = (int)loginBonus.LoginBonusResult.next_stamp_number;
		mStampCount = (int)loginBonus.LoginBonusResult.stamp;
		mPrizeInfo = loginBonus.LoginBonusResult.bonus_prize_list;
		mGetItemInfo = SetBonusItemInfo(mNowStamp, mPrizeInfo);
		mNextItemInfo = SetBonusItemInfo(mNextStamp, mPrizeInfo);
		mLoginInfo = new cLoginBonusInfo(IsEventLoginBonus(),mNowStamp, mGetItemInfo, mNextItemInfo);
		mbFinishDownload = true;
	}

	private bool IsEventLoginBonus()
	{
		// Event mode is chosen by this GameObject's name, not by the result data.
		return this.name == "EventLoginBonus";
	}

	#endregion


	// アイコンからTweenくんを消してくれる関数.
	private void RemoveTweensforStampObject(GameObject obj)
	{
		// Disables the rotation, scale and alpha tweens on the object; components that are missing
		// are skipped.
		if (obj == null) {
			return;
		}
		// 回転アニメ.
		TweenRotation tr = obj.GetComponent<TweenRotation>();
		if (tr != null) {
			tr.enabled = false;
		}
		// スケールアニメ.
		TweenScale ts = obj.GetComponent<TweenScale>();
		if (ts != null) {
			ts.enabled = false;
		}
		// マスクフェードアウト.
		TweenAlpha ta = obj.GetComponent<TweenAlpha>();
		if (ta != null) {
			ta.enabled = false;
		}
	}

	// 対象オブジェクトのUIコンポーネントを初期化する.
	// tag:3D化対策により強引に値をコピーするだけの処理しか書かないこと.
	private void SetUIStretch(UIStretch obj, UIStretch copy)
	{
		// Copies only style, container and padding from copy, and sets the stretch to run once
		// while leaving it disabled.
		obj.enabled = false;
		obj.runOnlyOnce = true;
		obj.style = copy.style;
		obj.container = copy.container;
		obj.borderPadding = copy.borderPadding;
	}

	protected override void OnBackButton()
	{
		// The back key is handled only in the Main state with a root present.
		if( m_state != eState.Main || m_root == null){return;}

		// Animationチェック.
		Animation[] anim = m_root.GetComponentsInChildren<Animation>();
		// Playing 演出の多いページなので早送りはしない.
		if( anim != null ){
			foreach( Animation at in anim ) {
				if( at != null ) {
					// Only one-shot animations (Default or Once wrap) block the back key while
					// playing; looping ones are ignored, so a looping animation cannot lock it.
					if( at.wrapMode == WrapMode.Default || at.wrapMode == WrapMode.Once ){
						if( at.isPlaying ){
							return;
						}
					}
				}
			}
		}

		// Same rule as CloseWindow: the key is ignored until all queued steps have started.
		if (ActionQueue.Count == 0) {
			// 音声再生.
			cButtonExpand[] buttonList = m_root.GetComponentsInChildren<cButtonExpand>();
			if (buttonList != null) {
				foreach (cButtonExpand button in buttonList) {
					// Plays the sound of the first button whose situation is not Decide, then
					// closes as if the close button had been pressed.
					if (button.Situation != SoundController.SfxSituation.Decide) {
						button.SendMessage("PlaySE");
						break;
					}
				}
			}

			// ボタン押した扱いで閉じる
			SendMessage("CloseWindow");
		}
	}

}
