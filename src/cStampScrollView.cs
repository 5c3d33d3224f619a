/*
 * Builds a scrollable grid of stamp-sheet icons from sheet data fetched by sheet id, marks the
 * stamps already collected, and can play a stamping effect on the newest one. LoadStampSheetAsync
 * is a coroutine that clears the grid and creates one icon per block through CreateSheetPrizeIcon.
 * It spreads that work over frames by yielding every few rows, then sets the scroll bar and runs
 * the callback. The newest stamp's icon is kept in mCurrentStampObject; PlayStampAnimation waits
 * for it, spawns the effect, and OnStampAnimFinished marks that icon collected when the effect's
 * alpha tween ends. A long press on an icon calls ShowRewardDetail with its index, which reads the
 * stored sheet data, so a sheet must have been loaded first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GetCompeStampSheet;

/// <summary>
/// ガチャ情報のスクロールビュー用クラス
/// </summary>
public class cStampScrollView : cScrollInfoView
{
	/// <summary>
	/// If this is set when a new load begins, that coroutine is stopped before the grid is rebuilt.
	/// </summary>
	private Coroutine mPlayingCoroutine = null;
	private UIAtlas mSingleItemAtlas = null;                          // 単品アイテムのアトラス
	private UIAtlas mMultiItemAtlas = null;                           // 複数アイテムのアトラス
																	  /// <summary>
																	  ///   [INFO] スタンプシート画像.
																	  /// </summary>
	private Object mResSheetIcon = null;
	/// <summary>
	/// Effect prefab that coPlayStampAnimation spawns over the newest stamp.
	/// </summary>
	private Object mResStampAnim = null;
	/// <summary>
	/// Reward detail panel prefab that ShowRewardDetail and ShowRewardDetailForTest instantiate.
	/// </summary>
	private Object mDetailPrefab = null;

	/// <summary>
	/// 今のスタンプを埋めたアイコン
	/// </summary>
	private GameObject mCurrentStampObject = null;

	/// <summary>
	/// ガチャが引かれた時にスタンプアニメションを再生するか
	/// </summary>
	private bool isEnablePlayStamp = false;

	/// <summary>
	/// スクロールビューを初めて表示した時に設定したすクロール値
	/// </summary>
	private float firstScrollVal = 0f;

	/// <summary>
	/// スタンプシートの情報
	/// </summary>
	private oStampSheetData mSheetData = null;

	/// <summary>
	/// １行に表示するスタンプ数
	/// </summary>
	[SerializeField]
	public Vector2 mViewLine = new Vector2(0, 0);

	private float dd;

	/// <summary>
	/// 今のスタンプアイコンの上で再生させる効果エフェクト
	/// </summary>
	private GameObject objAnimStampIcon;
	/// <summary>
	/// メニューハンドラ呼出
	/// </summary>
	public System.Action Callback1 { get; set; }

	/// <summary>
	/// 今回のガチャのスタンプアイコン
	/// </summary>
	public GameObject CurrentStampObject
	{
		get { return mCurrentStampObject; }
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	protected override void Awake()
	{
		// Each prefab is loaded once here and reused for every icon and effect; Resources.Load
		// returns null for a missing path.
		base.Awake();
		// スタンプのシート絵フォルダ参照
		mResSheetIcon = Resources.Load("Prefabs/Gui/Menu/Button/FeverStampSheetIcon");
		//スタンプが埋められた時に再生する演出再生フォルダ参照
		mResStampAnim = Resources.Load("Prefabs/Gui/Menu/Other/FeverStampAnim");
		// スタンプの新報表示パネル
		mDetailPrefab = Resources.Load("Prefabs/Gui/Menu/Button/StampRewardDetail");
		//今回のガチャのスタンプアイコン(スタンプ埋められるアイコン)
		mCurrentStampObject = null;
		// スシートの情報
		mSheetData = null;
	}
	/// <summary>
	/// 単品スタンプシール用と報酬確認用アイコンのアトラスをそれぞれ設定
	/// </summary>
	/// <param name="atlas0"></param>
	public void SetIconAtlas(UIAtlas atlas0)
	{
		// Both fields receive the same atlas, and CreateSheetPrizeIcon hands both to every icon,
		// so this should run before LoadStampSheetAsync if icons are to use it.
		mSingleItemAtlas = atlas0;
		mMultiItemAtlas = atlas0;
	}

	/// <summary>更新処理.</summary>
	protected override void Update()
	{
		base.Update();
	}

	protected void OnDestroy()
	{
	}


	/// <summary>
	/// Icons 1..beforeStampCount are shown as already collected, and the icon at index
	/// afterStampCount becomes the current stamp for the effect; readLine sets how many rows are
	/// built per frame.
	/// </summary>
	public IEnumerator LoadStampSheetAsync(string sheetId, int beforeStampCount, int afterStampCount, bool playStampAnim, int readLine = 1, System.Action callback = null)
	{
		// コルーチン再生中の場合は停止
		if (mPlayingCoroutine != null)
		{
			StopCoroutine(mPlayingCoroutine);
			mPlayingCoroutine = null;
		}

		// オブジェクト全削除
		DeleteScrollObjectAll(false);
		//今回のガチャのスタンプアイコン(スタンプ埋められるアイコン)
		mCurrentStampObject = null;

		// ビューポジション初期化
		InitScrollViewPosion();

		GameObject parent = transform.FindChild("UIGrid").gameObject;
		UIGrid grid = parent.GetComponent<UIGrid>();
		// With sorting off, the grid keeps creation order, so icons appear in block order 1, 2, 3
		// and so on.
		grid.sorting = UIGrid.Sorting.None;

		//スタンプが埋められた時に再生する演出再生フォルダを再生するかのフラグ
		isEnablePlayStamp = playStampAnim;

		// スタンプ台紙の絵柄の情報を取得
		cStampSheetInfoDownloader com0 = SingletonBehaviour<cStampSheetInfoDownloader>.Instance;
		// The sheet data stays in a field because ShowRewardDetail reads blocks from it later by
		// index.
		mSheetData = com0.GetData(sheetId);

		int beforeStampNum = beforeStampCount;
		int currentStampNum = afterStampCount;

		// Block indices are 1-based, so the loop runs from 1 through Blocks inclusive.
		int nMaxBlk = mSheetData.Blocks;
		int maxStampCount = nMaxBlk;

		// 何行ごとに処理終了するか
		int yieldPoint = readLine * (int)mViewLine.x;

		// オブジェクト生成
		int nIdx = 1;
		while (nIdx <= maxStampCount)
		{
			cStampIcon stampIcon = null;
			oStampSheetData1 blk0 = mSheetData.Get(nIdx);
			int nCnt = blk0.Count;
			// An icon shows a prize only when its block has entries and at least one of them is an
			// ITEM payload; otherwise the empty icon below is made.
			int prizeCount = getStampPrizeCount(blk0.Sorted);
			if (nCnt > 0 && prizeCount > 0)
			{
				GetCompeStampSheet.StampPrizeInfo[] items = blk0.Sorted;
				// A single ITEM entry uses the first element of Sorted and builds a single-item
				// icon.
				if (prizeCount == 1)    //複数報酬が入っても一つのみのスタンプ表示向け
				{
					string strJson = items[0].reward_payload;
					Debug.Log(strJson);
					// The entry's reward_payload JSON is parsed into an ItemContainer, and the
					// item info shown on the icon comes from that container.
					ItemContainer ctn0 = ItemContainer.DeserializeItemContainer(strJson);
					cItemInfo inf0 = ctn0.GetItemInfo();

					stampIcon = CreateSheetPrizeIcon(nIdx, inf0, grid.transform, false);
				}
				else
				{
					//報酬が二つ以上入っているスタンプ表示向けですが
					//報酬が10個(エリクサー以外は一個なのでエリクサー以外のアイテムが含まれてなければスタンプを表示し終えて控えます)
					for (int i = 0; i < nCnt; ++i)
					{
						// Only the first ITEM entry among the first nCnt entries is shown, and the
						// icon is flagged as multi-item.
						StampPrizeInfo item = items[i];
						if (item.payload_type == "ITEM")
						{
							string strJson = item.reward_payload;
							ItemContainer ctn0 = ItemContainer.DeserializeItemContainer(strJson);
							cItemInfo inf0 = ctn0.GetItemInfo();

							stampIcon = CreateSheetPrizeIcon(nIdx, inf0, grid.transform, true);
							break;
						}
					}
				}
			}
			else
			{
				// A null item info gives an icon that carries no prize.
				stampIcon = CreateSheetPrizeIcon(nIdx, null, grid.transform, false);
			}
			// オブジェクトを追加
			AddScrollObject(stampIcon.gameObject, false);

			// 獲得済みであるか反映
			if (stampIcon != null && nIdx <= beforeStampNum)
			{
				// Example: with beforeStampCount 3 and afterStampCount 4, icons 1 to 3 are marked
				// collected now and icon 4 is left for the stamping effect to mark.
				stampIcon.SetGotStamp();
			}

			// 今回獲得したスタンプのオブジェクトを取得
			if (stampIcon != null && nIdx == currentStampNum)
			{
				// If afterStampCount is 0 or above Blocks, no icon matches and the current stamp
				// stays null.
				mCurrentStampObject = stampIcon.gameObject;
			}

			// 定義した回数/行ごとにループを抜ける
			if (nIdx % yieldPoint == yieldPoint - 1)  // １行に１０行有る場合は９行表示してるときに１行目が出現しておきたいので-1しました
			{
				// Example: with readLine 1 and mViewLine.x 5, yieldPoint is 5, so the build pauses
				// a frame after icons 4, 9, 14 and so on.
				yield return null;
			}
			nIdx++;
		}

		mPlayingCoroutine = null;

		// Waiting to the end of the frame gives the newly created icons a frame to settle before
		// the scroll position is computed.
		yield return new WaitForEndOfFrame();

		InitScrollViewPosion();
								//最初のスクロールビューの位置が行数が少なくと最後の行が下部に存在するように修正
		firstScrollVal = setScrollPosition(grid, currentStampNum, maxStampCount);

		// 完了
		if (callback != null)
		{
			callback();
		}
	}
	/// <summary>
	/// The scroll bar value is the number of full rows above the current stamp's row, divided by
	/// the rows that do not fit in view, clamped to 0..1. Example: mViewLine (5,3), cellHeight 100,
	/// stamp 17 of 30 gives (17-5)/5 = 2 rows = 200, total 600, hidden 600-300 = 300, value 0.667.
	/// </summary>
	private float setScrollPosition(UIGrid grid, int currentStampNum, int maxStampCount)
	{

		float setVal = 0;
		UIScrollView scrollview = this.gameObject.GetComponent<UIScrollView>();

		// A current stamp number of 10 or less leaves the view at the top.
		if (currentStampNum > 10)
		{
			int _stampedLineNum = (currentStampNum - (int)mViewLine.x) / (int)mViewLine.x;
			float _stampedPixel = _stampedLineNum * grid.cellHeight;
			float _allPixel = maxStampCount / (float)mViewLine.x * grid.cellHeight;
			float _shortPixel = (_allPixel - (grid.cellHeight * mViewLine.y));//３行看えてる場合は３行引く

			float _scrollRate = _stampedPixel / _shortPixel;
			_scrollRate = Mathf.Clamp(_scrollRate, 0f, 1f);
			setVal = _scrollRate;
		}
		else
			setVal = 0f;

		scrollview.verticalScrollBar.value = setVal;
		//位置を設定したらその後はバウンドは不要するスクリプトを削除
		SpringPanel mySpringPanel = mGuiScrollViewObject.GetComponent<SpringPanel>();
		if (mySpringPanel != null)
		{
			Object.Destroy(mySpringPanel);
		}
		return setVal;
	}



	/// <summary>
	/// 商品増減品等を除いた、アイテム取得の報酬の種類の数を数える
	/// 少なくともスタンプに1個はアイテムが入った場所が欲しいという仕様
	/// </summary>
	/// <returns>The stamp prize count.</returns>
	/// <param name="items">Items.</param>
	private int getStampPrizeCount(StampPrizeInfo[] items)
	{
		// Only entries whose payload_type is "ITEM" are counted. A null array logs an error and
		// returns 0, which makes the caller build an empty icon.
		int itemNum = 0;
		if (items != null)
		{
			foreach (StampPrizeInfo item in items)
			{
				if (item.payload_type == "ITEM")
				{//実際にはITEMしかこないが、商品増減会員資格付与、コンティニュー回復を除いた定義
					itemNum++;
				}
			}
		}
		else
		{
			Debug.LogError("items is null");
		}
		return itemNum;

	}

	/// <summary>
	/// スタンプシート報酬表示アイコン作成
	/// </summary>
	/// <param name="index"></param>
	/// <param name="itemInfo"></param>
	/// <param name="parent"></param>
	/// <returns></returns>
	private cStampIcon CreateSheetPrizeIcon(int index, cItemInfo itemInfo, Transform parent, bool isMultiItem)
	{
		// GameObjectを作成
		GameObject obj = cGameObjectUtl.CreateGameObject(mResSheetIcon, parent);
		// Returns null when instantiation fails or the prefab has no cStampIcon, so callers may
		// receive null.
		if (obj == null)
		{
			return null;
		}
		// The index is padded to two digits: 1 becomes "item01" and 12 becomes "item12".
		obj.name = string.Format("item{0:D2}", index);

		// 引数のアイテム情報からコピー
		cItemInfo copyInfo;
		if (itemInfo != null)
		{
			// The icon gets an info object created through cItemInfoFactory from the source's type
			// and id, with ItemNum then copied over, rather than the parsed object itself.
			copyInfo = cItemInfoFactory.Create(itemInfo.ItemType, itemInfo.ItemId, 1);
			copyInfo.ItemNum = itemInfo.ItemNum;
		}
		else
		{
			copyInfo = null;
		}
		cStampIcon stampIcon = obj.GetComponent<cStampIcon>();
		if (stampIcon == null)
		{
			return null;
		}


		stampIcon.SetItemInfo(copyInfo, isMultiItem, mMultiItemAtlas, mSingleItemAtlas);
		stampIcon.SetSheetIndex(index);

		//長押ししたイベント登録
		EventDelegate wEventDelegate = new EventDelegate();

		// The handler is bound by method name with the icon's index as its argument, so a long
		// press calls ShowRewardDetail(index), and renaming that method breaks the link.
		wEventDelegate.Set(this, "ShowRewardDetail");
		wEventDelegate.parameters[0].value = index;

		List<EventDelegate> list = new List<EventDelegate>();
		list.Add(wEventDelegate);
		UILongPressEvent longPress = obj.GetComponent<UILongPressEvent>();
		if (longPress == null)
		{
			longPress = obj.AddComponent<UILongPressEvent>();
		}
		// Assigning a new list replaces any long-press delegates the prefab already carried.
		longPress.onLongPress = list;

		return stampIcon;

	}

	/// <summary>
	/// スタンプのシール貼られる演出起動
	/// </summary>
	/// <returns></returns>
	public void PlayStampAnimation()
	{
		// Does nothing unless the latest load was started with playStampAnim set to true.
		if (isEnablePlayStamp)
		{
			StartCoroutine(coPlayStampAnimation());
		}
	}
	/// <summary>
	/// スタンプのシール貼られる演出起動
	/// </summary>
	/// <returns></returns>
	private IEnumerator coPlayStampAnimation()
	{
		//クリア報酬スタンプが存在しない為終了後に選択するスタンプ無しで動作するのを防ぐ
		float _waitTime = 0;
		// Polls each frame until the current stamp exists, giving up silently after about 10
		// seconds of accumulated frame time.
		while (CurrentStampObject == null)
		{
			_waitTime += Time.deltaTime;
			if (_waitTime >= 10.0f)
			{
				yield break;
			}
			yield return null;
		}
		// The effect is parented to this view's parent and placed at the current icon's world
		// position.
		objAnimStampIcon = cGameObjectUtl.CreateGameObject(mResStampAnim, transform.parent);
		objAnimStampIcon.transform.position = CurrentStampObject.transform.position;

		//シール貼ってる画像の終了を知る
		TweenAlpha _targetAlpha = objAnimStampIcon.transform.FindChild("Sprite (stamp)").GetComponent<TweenAlpha>();
		// NGUI calls the named method on eventReceiver when the tween ends, which routes
		// completion to OnStampAnimFinished.
		_targetAlpha.callWhenFinished = "OnStampAnimFinished";
		_targetAlpha.eventReceiver = gameObject;
	}
	private void OnStampAnimFinished()
	{
		// The icon is marked collected only when the effect finishes; the effect's stamp sprite is
		// then made fully transparent while the effect object stays in place.
		cStampIcon _targetIcon = CurrentStampObject.GetComponent<cStampIcon>();
		_targetIcon.SetGotStamp();

		UISprite _endAnim = objAnimStampIcon.transform.FindChild("Sprite (stamp)").GetComponent<UISprite>();
		_endAnim.color = new Color(1f, 1f, 1f, 0f);
	}

	public void ShowRewardDetailForTest()
	{
		// Places an empty detail panel at the world origin without filling in any rewards.
		GameObject reward = cGameObjectUtl.CreateGameObject(mDetailPrefab, transform.parent);
		if (reward != null)
		{
			reward.transform.position = Vector3.zero;

			cStampRewardDetail rdetail = reward.GetComponent<cStampRewardDetail>();
			if (rdetail != null)
			{
			}
		}
	}

	public void ShowRewardDetail(int index)
	{
		GameObject reward = cGameObjectUtl.CreateGameObject(mDetailPrefab, transform.parent);
		if (reward != null)
		{
			// Centers the panel in x and y but keeps the prefab's own z.
			reward.transform.position = new Vector3(0, 0, reward.transform.position.z);

			cStampRewardDetail rdetail = reward.GetComponent<cStampRewardDetail>();
			if (rdetail != null)
			{
				// The index is the same 1-based block index the icon was built with.
				oStampSheetData1 blk = mSheetData.Get(index);
				rdetail.SetRewards(index, blk);
			}
		}
	}
}
