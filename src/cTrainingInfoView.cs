/*
 * Fills one training entry in a scrolling list and handles taps on it. Outside code sets the
 * public fields, including locked_status, and then calls SetInfoView. That method chooses which
 * press handler is wired and which lock, level, badge and new icons show, fills the labels, and
 * loads a background texture through cUtl's static cache. It also shows a failure percentage
 * worked out from the doll's condition. On unlocked, enhanceable and max-level entries, the first
 * tap selects the entry and the second tap opens the result scene if the player has enough
 * crystals. Every handler that opens a scene or dialog first saves training_id (plus level and
 * group for enhancing) in cTemporaryStorage, where the next scene reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Game.Const;
using GameSys;
using GameSys.Data;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cTrainingInfoView : MonoBehaviour
{
	/*
	 *  子供のオブジェクト検索用文字列 
	 */
	private const string unlock_obj_name = "Icon/Sprite(LockMask)/Sprite(cmn_ico_UnLock)";
	private const string lock_obj_name = "Icon/Sprite(LockMask)/Sprite(Lock)";
	private const string icon_name = "Icon";
	private const string lock_top_obj_name = "Icon/Sprite(LockMask)";
	private const string levelup_button_name = "Icon/Sprite(menu)";
	private const string levelup_icon_name = "Icon/Sprite(menu)/Sprite(cmn_ico78)";
	private const string icon_new_name = "Icon/Sprite(cmn_ico44)";
	private const string levelup_badge_name = "LvUP_Badge";
	private const string common_name = "common";
	private const string levelup_font_name = "common/cmn_font(Lv)";
	private const string title_name = "common/cmn_font(Tittle)";
	private const string comment_name = "common/cmn_font(comment)";
	private const string level_max_name = "Sprite(cmn_btn_LvMax)";
	private const string cost_num_name = "cost/cmn_font(count)";
	private const string fail_name = "Fail";
	private const string fail_prob_name = "Fail/cmn_font(Fail)";
	private const string select_panel_name = "Select";
	private const string select_icon_panel_name = "SelectIconPanel";				// NO.314
	/// <summary>
	/// Searched for under the Select panel to find the decide icon whose TweenPosition replays when
	/// the panel opens.
	/// </summary>
	private const string ico_decide_name = "Sprite(cmn_ico_Decide";	// 選択中アイコン識別文字列 NO.314
	// 備考：
	// 調教の成否確率は赤文字で表示する為の基準より、成功率が低い調教を指す

	// NO.445
	/*
	 *  クラスユーティリティ
	 */
	public class cUtl
	{
		// キャッシュ
		private static Dictionary<string, Texture2D> m_cacheIcon = null;
		/// <summary>
		/// Creates the dictionary lazily on first access, so callers always get a non-null cache.
		/// The cache is static, so every view shares it until ClearIconCache runs.
		/// </summary>
		private static Dictionary<string, Texture2D> IconCache
		{
			get
			{
				if( m_cacheIcon == null )
				{
					m_cacheIcon = new Dictionary<string, Texture2D>();
				}

				return m_cacheIcon;
			}
		}

		/*
		 *	調教結果背景画像を取得
		 */
		public static Texture2D LoadTexture(int bgId)
		{
			Texture2D tex = null;

			// IDを用いた画像へのアクセス
			string bg = "Bg" + bgId.ToString().PadLeft( 4, '0' );
			// Builds the key by zero-padding the id to four digits; bgId 12 gives "Bg0012" and
			// then "icon_Bg0012". PadLeft never truncates, so 12345 gives "Bg12345".
			string strKey = "icon_" + bg;

			Dictionary<string, Texture2D> cache = IconCache;

			// すでにキャッシュにあったら
			if( cache != null && cache.ContainsKey( strKey ) )
			{
				return cache[ strKey ];
			}

			// Asset Bundleから画像へのアクセス
			FactoryAssetFromAssetBundle<Texture2D> factory = new FactoryAssetFromAssetBundle<Texture2D>();
			// A null result is not cached, so a later call for the same id tries the bundle again.
			tex = factory.load( "Training", strKey );

			// キャッシュする
			if( tex != null )
			{
				// The ContainsKey check above makes sure Add never sees a duplicate key.
				cache.Add( strKey, tex );
			}

			return tex;
		}

		/// <summary>
		/// キャッシュのクリア
		/// 　元に戻る時に呼び出して
		/// 　読み込んだ画像がメモリに残らないようにする
		/// </summary>
		public static void ClearIconCache()
		{
			// Clear only drops the dictionary's references; it does not destroy the textures
			// themselves.
			Dictionary<string, Texture2D> cache = IconCache;
			if( cache !=null )
			{
				cache.Clear();
			}
		}
	}

	/// <summary>
	/// SetInfoView tests each value with its own if; locked and notPurchased both show the lock
	/// mask.
	/// </summary>
	public enum LockedStatus
	{
		unlocked,    //! 調教が開放済み
		locked,      //! 調教が未開で現在以下の条件で未開
		notPurchased,//! 調教が未開で前提条件を満たしているが購入がされていない
		enhanceable, //! 調教が未開で前提条件を満たしており購入がされている(部分達成時などの)
		maxLevel     //! 調教が開放済みだがレベルが上限になっている
	}

	/// <summary>
	/// Saved into cTemporaryStorage before every scene or dialog this entry opens.
	/// </summary>
	public uint	training_id;
	/// <summary>
	/// Used with group_id to find the master row of the next level, and passed to the enhance
	/// dialog.
	/// </summary>
	public uint next_level;
	public uint group_id;
	/// <summary>
	/// Compared with the player's crystal count on the second tap; the cost label shows the master
	/// coin quantity instead.
	/// </summary>
	public int	training_cost;//! 調教の消費コスト
	public bool tutorial_not_level_up;//チュートリアル中でレベルアップが行えない調教か(Trainingcotroller()より設定)
	public LockedStatus locked_status = LockedStatus.unlocked;

	/// <summary>
	/// Called with training_id on a first tap, and only when the entry has a grandparent transform.
	/// </summary>
	public System.Action<uint> OnClickCallback;

	private int m_tap_id = -1;
	/// <summary>
	/// Counts taps since the last reset: a value above zero shows the Select panel, and above one
	/// goes to the result scene.
	/// </summary>
	private int m_tap_count;	// 2度目のタップで開く為に失敗確率等を見せるValueのタップ回数を記憶しておく

	// 通常の確率計算用
	class __FailureTable
	{
		public int threshold;
		public float ratio;

		public __FailureTable( int threshold, float ratio)
		{
			this.threshold = threshold;
			this.ratio = ratio;
		}
	}

	static List<__FailureTable>	phys2failur_ratio_table = new List<__FailureTable>
	{
		new __FailureTable(   5, 99 ),
		new __FailureTable(  10, 85 ),
		new __FailureTable(  15, 71 ),
		new __FailureTable(  20, 57 ),
		new __FailureTable(  25, 49 ),
		new __FailureTable(  30, 41 ),
		new __FailureTable(  35, 33 ),
		new __FailureTable(  40, 26 ),
		new __FailureTable(  45, 19 ),
		new __FailureTable(  50, 12 ),
		new __FailureTable(  55,  9 ),
		new __FailureTable(  60,  6 ),
		new __FailureTable(  65,  3 ),
		new __FailureTable( 9999999, 0 ),// 最大値が来たらここで諦めてもらう
	};

	static readonly int FAILURE_RATIO_THRESHOLD_BY_TENSION = 60;

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void End()
	{
		// Turns off every collider under this entry so it can no longer be tapped.
		Collider[] collder_list = gameObject.GetComponentsInChildren<Collider>();
		
		if( collder_list != null  )
		{
			foreach( Collider item in collder_list )
			{
				item.enabled = false;
			}
		}
	}

	// Dataをセットする
	public void SetInfoView( MstTraining training, cTrainingData trainingData, UserAchievementTrainingDataList achieveList, cMenuDoll doll )
	{
	
		GameObject title_obj=cGameObjectUtl.FindInChildren( this.gameObject, title_name );
		GameObject comment_obj= cGameObjectUtl.FindInChildren( this.gameObject, comment_name );
		GameObject cost_obj= cGameObjectUtl.FindInChildren( this.gameObject, cost_num_name );
		GameObject levelup_button = cGameObjectUtl.FindInChildren( this.gameObject, levelup_button_name );
		GameObject fail_prob= cGameObjectUtl.FindInChildren( this.gameObject, fail_prob_name );
		GameObject icon_new_root= cGameObjectUtl.FindInChildren( this.gameObject, icon_new_name );
		GameObject levelup_badge = cGameObjectUtl.FindInChildren( this.gameObject, levelup_badge_name );
		GameObject levelup_icon = cGameObjectUtl.FindInChildren( this.gameObject, levelup_icon_name );
		GameObject levelup_font = cGameObjectUtl.FindInChildren( this.gameObject, levelup_font_name );
		GameObject level_max_obj = cGameObjectUtl.FindInChildren( this.gameObject, level_max_name );
		GameObject lock_obj = cGameObjectUtl.FindInChildren( this.gameObject, lock_top_obj_name );
		GameObject lock_icon_obj = cGameObjectUtl.FindInChildren( this.gameObject, lock_obj_name );
		GameObject unlock_icon_obj = cGameObjectUtl.FindInChildren( this.gameObject, unlock_obj_name );

		bool is_levelup_badge_active = false;// 強化アイコンをアクティベートしていいか
		bool is_enhance = false;// 強化済みの調教か
		bool is_level_max = false;// レベルが上限に達しているか
		bool is_lock = false;// 未開放の調教か
		bool is_not_purchased = false;// 未開放 かつ 条件を満たしているが購入していない調教か
		bool is_tutorial_disable = false;// チュートリアルで選択できない状態か
		// The "new" icon shows until the training data flag for this id has been set.
		bool isActiveIconNewRoot = !SystemData.TrainingData.checkFlag( training.id );

		// 失敗確率用
		int physical = doll.ParamInfo.ConditionInfo.Condition;
		int tension = (int)doll.ParamInfo.TensionInfo.Tension;
		int tension_term = (int)doll.ParamInfo.TensionInfo.TensionTerm;

		// 入り口のシーン
		if(locked_status == LockedStatus.unlocked)
		{
			cButtonUtl.AddPressEvent( gameObject, this, "OpenTrainingResult" );

			// 強化ボタン非活性化
			if( levelup_button != null )
			{
				// Stops the level-up button from scaling on press for entries that cannot be
				// enhanced.
				UIButtonScale btn_scale = levelup_button.GetComponent<UIButtonScale>();
				if( btn_scale != null )
				{
					if( btn_scale.enabled == true )
					{
						btn_scale.enabled = false;
					}
				}
			}

			// NO.448 チュートリアルでスタミナUI解放フラグが立ってる場合
			if (SingletonBehaviour<cTutorial>.Instance.IsStuminaUnlock())
			{
				// 調教を選択できないようにする
				UIButton btn = GetComponent<UIButton>();
				if (btn != null) { btn.isEnabled = false; }

				// 鍵アイコンを付けるためにtrueに
				is_tutorial_disable = true;
			}
			else
			{
				// チュートリアルで常に成功する調教を指定してある場合
				uint disable_show_id = uint.MaxValue;
				// In rare-only tutorial mode every entry except one fixed id is disabled and gets
				// the lock mask; uint.MaxValue means no restriction.
				if( SingletonBehaviour<cTutorial>.Instance.IsRareTrainingOnly() )
				{
					disable_show_id = 441;
				}

				// 特定の調教指定の場合
				if( disable_show_id != uint.MaxValue
					&& training_id != disable_show_id )
				{
					// 調教を選択できないようにする
					UIButton btn = GetComponent<UIButton>();
					if (btn != null) { btn.isEnabled = false; }

					// 鍵アイコンを付けるためにtrueに
					is_tutorial_disable = true;
				}
			}
		}
		// 未開放調教
		if(locked_status == LockedStatus.locked)
		{
			// 鍵アイコンを押したらダイアログが開くように修正
			cButtonUtl.AddPressEvent( this.gameObject, this, "OpenPaymentNonAchievedTraining" );
			is_lock = true;// 鍵アイコンあるやつ
		}
		// 購入していない調教
		if(locked_status == LockedStatus.notPurchased )
		{
			// Only the unlock icon gets a handler here, unlike the other states, which attach to
			// the whole entry.
			cButtonUtl.AddPressEvent( unlock_icon_obj, this, "OpenPaymentLockedTraining" );
			is_lock = true; // 鍵アイコンあるやつ
			is_not_purchased = true;// アンロック可能アイコンあるやつ
		}
		// 強化可能な調教
		if(locked_status == LockedStatus.enhanceable)
		{
			cButtonUtl.AddPressEvent( this.gameObject, this, "OpenTrainingResult" );

			GameObject btn = cGameObjectUtl.FindInChildren( this.gameObject, levelup_button_name );
			cButtonUtl.AddPressEvent( btn, this, "OpenPaymentEnhanceTraining");

			// Finds the master row for the next level in the same group; its manageNo picks the
			// achievement flag that shows the level-up badge.
			MstTrainingList master_training_list = SingletonBehaviour<IDBManager>.Instance[ eIDBD.m_training ] as MstTrainingList;
			MstTraining raw_data = master_training_list.Find( (v) => {
				return v.level == next_level && v.groupId == group_id;
			});

			

			if( achieveList != null )
			{
				is_levelup_badge_active = achieveList.CheckFlag( (int)raw_data.manageNo );
			}
			is_enhance = true;
		}

		// MAXレベルの調教
		if(locked_status == LockedStatus.maxLevel)
		{
			cButtonUtl.AddPressEvent( this.gameObject, this, "OpenTrainingResult" );
			is_level_max = true;// LV:MAXのアイコンを表示していいか
		}

		if( levelup_badge )
		{
			levelup_badge.SetActive( is_levelup_badge_active );
		}
		if( levelup_icon )
		{
			levelup_icon.SetActive( is_enhance );
		}
		if( levelup_font )
		{
			levelup_font.SetActive( is_enhance );
		}
		if( level_max_obj )
		{
			level_max_obj.SetActive( is_level_max );
		}

		if( lock_obj )
		{
			// Locked gives the mask plus the lock sprite; notPurchased gives the mask plus the
			// unlock sprite; an unlocked entry disabled by the tutorial gets the mask only.
			lock_obj.SetActive( ( is_lock || is_tutorial_disable ) );
		}
		if( lock_icon_obj )
		{
			lock_icon_obj.SetActive( ( is_lock && !is_not_purchased ) );
		}
		if( unlock_icon_obj )
		{
			unlock_icon_obj.SetActive( is_not_purchased );
		}

		if( icon_new_root )
		{
			icon_new_root.SetActive( isActiveIconNewRoot );
		}

		// 鍵がかかっていたら見えなくする
		if( is_lock )
		{
			// Repaints the button in its disabled colour while leaving it pressable, so the
			// registered handler still runs.
			var lock_button = this.GetComponent<UIButton>();
			if( lock_button != null )
			{
				lock_button.defaultColor = this.GetComponent<UIButton>().disabledColor;
				lock_button.UpdateColor( true );
			}
		}

		cNguiUtl.SetLabel( title_obj, training.name );
		cNguiUtl.SetLabel( comment_obj, training.note );
		// Level 0 shows an empty label and level 3 shows "Lv.3"; at max level the next line
		// overwrites it with "Lv.MAX".
		cNguiUtl.SetLabel( levelup_font, (training.level == 0 ? "" : "Lv." + training.level ) );
		if( is_level_max )
		{
			cNguiUtl.SetLabel( levelup_font, "Lv.MAX" );
		}
		cNguiUtl.SetLabel( cost_obj, training.consumeContainer.getCoinQty().ToString() );

		// 背景画像表示
		if( trainingData != null && levelup_button != null )
		{
			UITexture tex = levelup_button.GetComponent<UITexture>();
			if( tex != null )
			{
				// Goes through cUtl's static cache, so entries with the same background id share
				// one texture.
				tex.mainTexture = cUtl.LoadTexture( trainingData.ResultBgId );
			}
		}

		// 良い調教？　苦手調教マークを表示
		MstGoodTrainingList good_training_list = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_good_training] as MstGoodTrainingList;
		// Type 2 shows the great mark and type 1 shows the specialty mark; any other type, or no
		// row, hides both.
		MstGoodTraining target_dollid = good_training_list.GetGoodTraining( training.id, doll.DollData.dollId);
		GameObject obj_gight_great = cGameObjectUtl.FindInChildren( this.gameObject, "Icon/Sprite(cmn_ico_great)" );
		GameObject obj_gight_specialty = cGameObjectUtl.FindInChildren( this.gameObject, "Icon/Sprite(cmn_ico_specialty)" );
		if( target_dollid !=null )
		{
			bool is_great = (target_dollid.type == 2) ? true : false;
			bool is_specialty = ( is_great == false && target_dollid.type == 1 ) ? true : false;
			obj_gight_great.SetActive( is_great );
			obj_gight_specialty.SetActive( is_specialty );
		}
		else
		{
			obj_gight_great.SetActive( false );
			obj_gight_specialty.SetActive( false );
		}

		// 失敗確率
		uint failure_ratio = GetFailureRatio( training.failureRatio, physical, tension, tension_term );
		cNguiUtl.SetLabel( fail_prob, failure_ratio.ToString()  );
		// 黒の周辺だと見にくいので
		if( failure_ratio > 30 )
			cNguiUtl.SetLabelColor( fail_prob, UnityEngine.Color.red );

		// Each refresh hides the Select panel, but m_tap_count is left unchanged.
		SelectedPanel(0);
	}

	/// <summary>
	/// 選択中パネル表示 NO.314
	/// </summary>
	/// <param name="count"></param>
	private void SelectedPanel(int count)
	{
		// Nothing happens without a Select child; otherwise any positive count shows the panel and
		// starts the decide icon.
		GameObject selectPanel = cGameObjectUtl.FindInChildren(gameObject, select_panel_name);
		if (selectPanel != null)
		{
			bool isActive = count > 0;
			selectPanel.SetActive(isActive);
			SetDecideIconActive(isActive);
		}
	}

	/// <summary>
	/// 決定アイコンのON/OFF NO.314
	/// </summary>
	/// <param name="isActive"></param>
	private void SetDecideIconActive(bool isActive)
	{
		GameObject selectPanel = cGameObjectUtl.FindInChildren(gameObject, select_panel_name);
		if (selectPanel != null)
		{
			selectPanel.SetActive(isActive);    // NO.314
			if (isActive)
			{
				GameObject obj = cGameObjectUtl.FindInChildren(selectPanel, ico_decide_name);
				if (obj != null)
				{
					TweenPosition tween = obj.GetComponent<TweenPosition>();
					// The tween restarts only after it has finished, so repeated taps do not cut
					// an animation short.
					if (tween != null && tween.is_finished)
					{
						tween.enabled = true;
						tween.position = tween.from;
						tween.ResetToBeginning();
						tween.Play(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// タップ数の初期化 NO.314
	/// </summary>
	private void ResetTapCount()
	{
		m_tap_count = 0;
		SelectedPanel(m_tap_count);
	}

	/// <summary>
	/// タップ数の加算 NO.314
	/// </summary>
	/// <param name="count"></param>
	private void AddTapCount(int count)
	{
		// Nothing resets the count after a successful second tap, so any later tap also goes
		// straight to the result scene.
		m_tap_count += count;
		SelectedPanel(m_tap_count);
	}

	// 調教結果を開く処理
	private void OpenTrainingResult()
	{
		// タップ数を＋1
		AddTapCount(1);
		// The first tap takes the count to 1 and only selects the entry; the second tap takes it
		// to 2 and enters this branch.
		if (m_tap_count > 1)
		{
			// 一応ポインタチェック
			cUserDataManager user_data_man = cUserDataManager.GetManager();
			if (user_data_man == null) return;

			// コイン所持数チェック
			int old_value = user_data_man.GetCrystal();
			int input_value = training_cost;

			// With training_cost 30, holding 50 crystals opens the scene and holding 20 shows the
			// shortage dialog.
			if (input_value <= old_value)
			{
				// 調教IDの登録
				SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_ID, training_id);

				// 結果シーンへ
				cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Training, "TrainingResult", false, false);
			}
			else
			{
				// エラー
				OpenDialog("TrainingShortedCoin2");
			}
		}
		else
		{
			// 2回目ではないので他の調教のタップ数をリセットする
			if (transform.parent != null && transform.parent.parent != null)
			{
				// Sibling resets and the click callback both need the cScrollInfoView two levels
				// up; without a grandparent neither happens.
				cScrollInfoView scrollInfoView = transform.parent.parent.GetComponent<cScrollInfoView>();
				if (scrollInfoView != null)
				{
					scrollInfoView.ExecuteAction<cTrainingInfoView>(
						(v) => !v.Equals(gameObject),
						(v) => v.ResetTapCount()
					);
				}

				if (OnClickCallback != null) OnClickCallback(training_id);
			}
		}
		
	}

	/// <summary>
	/// 未開の調教を購入できるダイアログに遷移する
	/// </summary>
	private void OpenPaymentLockedTraining()
	{
		// 調教IDの登録
		SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_ID, training_id);

		// Both unlock paths open the same dialog scene, which tells them apart only through the
		// stored training id.
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Training, "TrainingUnlockDialog", "OnStartScene", "TrainingUnlockDialog", false);
	}

	/// <summary>
	/// 未開で条件を満たしていない調教へ開放マスターを表示
	/// </summary>
	private void OpenPaymentNonAchievedTraining()
	{
		// 調教IDの登録
		SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_ID, training_id);

		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Training, "TrainingUnlockDialog", "OnStartScene", "TrainingUnlockDialog", false);
	}

	/// <summary>
	/// A master failure ratio of zero always gives 0; otherwise the first threshold above physical
	/// sets the percentage. Physical 12 stops at 15 and gives 71; physical 5 fails "&lt;5", so it
	/// gives 85; physical 70 reaches the last entry and gives 0.
	/// </summary>
	private uint GetFailureRatio( uint failure_ratio, int physical, int tension = 1500, int tension_term = 1500 )
	{
		// 通常の確率計算
		int[] phys2failur_ratio_table_threshold = new int[]{ 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 9999999 };
		float[] phys2failur_ratio_table_ratio = new float[]{ 99.0f, 85.0f, 71.0f, 57.0f, 49.0f, 41.0f, 33.0f, 26.0f, 19.0f, 12.0f, 9.0f, 6.0f, 3.0f, 0.0f };

		if( failure_ratio > 0 )
		{
			for( int i = 0; i < phys2failur_ratio_table_threshold.Length; ++i )
			{
				if( physical < phys2failur_ratio_table_threshold[i] )
				{
					return (uint)phys2failur_ratio_table_ratio[i];
				}
			}
		}

		return 0;
	}

	// NO.377
	// 強化可能な調教へ調教強化画面を表示
	private void OpenPaymentEnhanceTraining()
	{
		// 調教IDの登録
		SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_ID, training_id);
		// Stored alongside the training id so the enhance dialog can find the next level's master
		// row.
		SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_NEXT_LEVEL, next_level);
		SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.TRAINING_GROUP_ID, group_id);

		// 調教強化画面へ
		cSceneLoader.GetMan().StartScene( cSceneGroup.Group.Training, "TrainingEnhanceDialog", "OnStartScene", "TrainingEnhanceDialog", false);
	}

	/// <summary>
	/// ダイアログ表示用
	/// </summary>
	/// <param name="key"></param>
	private void OpenDialog( string key )
	{
		// メニュー文章を引く
		cMenuTextManager manager = cMenuTextManager.GetManager();
		if (manager != null)
		{
			// Index 1 holds the message and index 2 the OK label, so the text entry needs at least
			// three strings.
			string[] data = manager.GetMenuTexts(key);

			string message = data[1];
			string ok_button_str = data[2];

			// ここからはゲームシステムごとに記述しないといけなさそうだにゃ
			// ダイアログを表示したいシーンの呼び出し
			cScrDialogYesNo dialog = cScrCommon.ShowDialogYesNo(message, ok_button_str, string.Empty, delegate()
			{
				// 了承
				cShopUtl.ViewMerchandise(1u, null);
			}, null, 13, null);
			// When the dialog opens, the back key is handed to it; the cancel callback hands
			// control back to the Training group when the dialog closes.
			if (dialog != null)
			{
				dialog.SetSceneEndCancelCallback(delegate()
				{
					// 終わったら
					cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, true, string.Empty);
				});
				cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Training, false, "DialogYesNo");
			}
		}
	}
}
