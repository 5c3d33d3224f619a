/*
 * Loads UI button prefabs from Resources once in Awake, keeps them as templates, and instantiates
 * copies under a given parent Transform on request, passing each new instance the data it should
 * show through a view component found on or added to it. Other code reaches the instance through
 * GetCreator, which finds it under the scene object named by mObjName. Nearly every Create method
 * follows the same path: return null if its template is missing, instantiate through
 * cGameObjectUtl.CreateGameObject, return null if that fails, then fetch the view and hand it the
 * info. The templates are set only in Awake, so Awake must have run before any Create call, and
 * UnloadAll clears them all.
 */
using UnityEngine;

//! ボタンアイテムの生成クラス
public class cInfoViewButtonCreator : MonoBehaviour
{

	
	/// <summary>
	/// Name of the scene GameObject that GetCreator searches for; the component may sit on that
	/// object itself or on any of its children.
	/// </summary>
	public const string		mObjName	=	"MenuManager";
	
	
	// メール情報
	private Object				mGiftMailInfoObject;

	
	// お知らせ情報
	private Object				mNoticeInfoObject;
	
	// ヘルプ
	private Object				mHelpInfoObject;
	
	
	// 衣装情報
	private Object				mDressInfoObject;
	
	// 衣装選択項目無し
	private Object				mDressEmptyObject;
	
	// 詳細衣装情報
	private Object				mDressInfoDetailObject;

	
	// 素材情報
	private Object				mMaterialInfoObject;

	/// <summary>
	/// Template for the detailed material button, used by CreateButton(cMaterialInfo);
	/// CreateButtonSimple(cMaterialInfo) uses mMaterialInfoObject instead.
	/// </summary>
	private Object				mMaterialInfoDetailObject;

	
	// 選択ボタン(大)
	private Object				mSelectButtonLargeObject;
	
	// 選択ボタン(小)
	private Object				mSelectButtonSmallObject;
	

	// バナー
	private Object				mBannerButtonObject;

	
	// ミッション情報
	private Object				mMissionCategoryObject;

	/// <summary>
	/// Template for normal-section mission buttons; CreateButton(cCompeMissionInfo) instantiates
	/// the same prefab.
	/// </summary>
	private Object				mMissionObject;

	/// <summary>
	/// Template for Extra-section mission buttons, whose view is cExMissionInfoView rather than
	/// cMissionInfoView.
	/// </summary>
	private Object				mMissionExObject;

	/// <summary>
	/// Template used only by CreateMonthButton, the one caller that passes true to SetMissionInfo.
	/// </summary>
	private Object				mMissionMonthObject;

	
	// 特別ミッション情報
	private Object				mExMissionCategoryObject;

	// サブメニュー情報
	private Object				mSubmenuObject;

	// ユーザ情報
	private Object				mUserInfoObject;

	// トレーニング情報
	private Object				mTrainigInfoObject;

	/// <summary>
	/// Alternative training template, chosen when CreateButtonTraining is called with bRare set to
	/// true.
	/// </summary>
	private Object				mRareTrainigInfoObject;
	
	
	// スキル情報
	private Object				mSkillInfoObject;

	/// <summary>
	/// Template instantiated bare by CreateSelectSkillButton, with no view filled in.
	/// </summary>
	private Object				mSkillEmptyObject;

	// シナリオ選択
	private Object				mScenarioSelectInfoObject;
	
	
	// 進行イベント情報
	private Object[]			mProgressEventInfoObject;

	// サブイベント情報
	private Object				mSubEventInfoObject;

	// デートイベント情報
	private Object				mDateEventInfoObject;

	// 引き換えるアイテム情報
	private Object				mExchangeItemInfoObject;

	// 装備解除
	private Object				mUnequipDressObject;

	// コンペ競合情報
	private Object[]			mCompeEnemyInfoObject;
	
	
	
	
	// 初期化
	void Awake() 
	{
		// 進行イベントボタンを読み込む
		mProgressEventInfoObject	= new Object[7];
		if (mProgressEventInfoObject != null)
		{
			// Resources.Load returns null when no asset exists at a path, which leaves that slot
			// null; CreateProgressEventButton checks each slot before using it.
			for(int i = 0; i < mProgressEventInfoObject.Length; i++)
			{
				// The index is appended unpadded after "CHR0", so i = 0 loads EventButton_CHR01
				// and i = 6 loads EventButton_CHR07. Slot i later serves dollNo i+1 in
				// CreateProgressEventButton.
				mProgressEventInfoObject[i]	= Resources.Load("Prefabs/Gui/Menu/Button/EventButton_CHR0" + (i+1));
			}
		}

		// コンペ競合ボタンを読み込む
		mCompeEnemyInfoObject		= new Object[3];
		if (mCompeEnemyInfoObject != null)
		{
			// The D2 format pads the number to two digits, so i = 0, 1, 2 load Opponent01,
			// Opponent02 and Opponent03. Index 2 is the one CreateButton(cCompeEnemyInfo) maps to
			// a different button type.
			string name	= "Prefabs/Gui/Menu/Button/Opponent{0:D2}";
			for(int i = 0; i < mCompeEnemyInfoObject.Length; i++)
			{
				mCompeEnemyInfoObject[i]	= Resources.Load( string.Format(name,(i+1)) );
			}
		}

		// メール情報ボタン
		mGiftMailInfoObject			= Resources.Load("Prefabs/Gui/Menu/Button/GiftMailInfoButton");
		
		// お知らせ情報ボタン
		mNoticeInfoObject			= Resources.Load("Prefabs/Gui/Menu/Button/NoticeButton");
		
		// ヘルプ情報ボタン
		mHelpInfoObject				= Resources.Load("Prefabs/Gui/Menu/Button/HelpButton");
		
		// 衣装情報ボタン
		mDressInfoObject			= Resources.Load("Prefabs/Gui/Menu/Button/DressInfoButton");
		
		// 衣装情報ボタン(無し)
		mDressEmptyObject			= Resources.Load("Prefabs/Gui/Menu/Button/SelectDressButton");

		// 詳細衣装情報ボタン
		mDressInfoDetailObject		= Resources.Load("Prefabs/Gui/Menu/Button/DressInfoButtonDetail");
		
		// 素材情報ボタン
		mMaterialInfoObject			= Resources.Load("Prefabs/Gui/Menu/Button/MaterialInfoButton");

		mMaterialInfoDetailObject	= Resources.Load("Prefabs/Gui/Menu/Button/MaterialInfoButtonDetail");
		
		// 選択ボタン
		mSelectButtonLargeObject	= Resources.Load("Prefabs/Gui/Menu/Button/SelectButtonLarge");
		
		mSelectButtonSmallObject	= Resources.Load("Prefabs/Gui/Menu/Button/SelectButtonSmall");
		

		// バナー
		mBannerButtonObject			= Resources.Load("Prefabs/Gui/Menu/Button/BannerButton");
		
		
		// ミッションカテゴリ
		mMissionCategoryObject		= Resources.Load("Prefabs/Gui/Menu/Button/mission_panel01");

		// ミッションボタン
		mMissionObject				= Resources.Load("Prefabs/Gui/Menu/Button/mission_panel02");

		// 特別ミッションボタン
		mMissionExObject			= Resources.Load("Prefabs/Gui/Menu/Button/mission_panel02_EX");
		
		// 期間限定ミッションボタン
		mMissionMonthObject			= Resources.Load("Prefabs/Gui/Menu/Button/mission_panel03");


		// 特別ミッションカテゴリ
		mExMissionCategoryObject	= Resources.Load("Prefabs/Gui/Menu/Button/mission_panel01_EX");
		
		
		// サブメニュー
		mSubmenuObject				= Resources.Load("Prefabs/Gui/Menu/Button/SubmenuButton");
		
		
		// ユーザ情報
		mUserInfoObject				= Resources.Load("Prefabs/Gui/Menu/Button/FriendInfoButton2");
		
		
		// トレーニング情報
		mTrainigInfoObject			= Resources.Load("Prefabs/Gui/Menu/Button/training_panel01");

		mRareTrainigInfoObject		= Resources.Load("Prefabs/Gui/Menu/Button/training_panel01_Rare");
		
		
		// スキル情報
		mSkillInfoObject			= Resources.Load("Prefabs/Gui/Menu/Button/SkillButton");

		mSkillEmptyObject			= Resources.Load("Prefabs/Gui/Menu/Button/SelectSkillButton");
		
		
		// シナリオ選択
		mScenarioSelectInfoObject	= Resources.Load("Prefabs/Gui/Menu/Button/SubmenuButton");
		
		
		// サブイベント情報
		mSubEventInfoObject			= Resources.Load("Prefabs/Gui/Menu/Button/EventButton_Sub");

		// デートイベント情報
		mDateEventInfoObject		= Resources.Load("Prefabs/Gui/Menu/Button/EventButton_Date");

		
		// 引き換えるアイテム情報
		mExchangeItemInfoObject		= Resources.Load("Prefabs/Gui/Menu/Button/ExchangeButton");

		// 装備解除
		mUnequipDressObject			= Resources.Load("Prefabs/Gui/Menu/Button/NoDressPanel");
	}

	// リソースのアンロード
	public void UnloadAll()
	{
		// リソースを解放する
		// Each field is nulled and the assets no longer used are unloaded at the end, so every
		// Create method that checks its template returns null instead of instantiating a released asset.
		mGiftMailInfoObject	= null;

		mNoticeInfoObject	= null;
		
		mHelpInfoObject		= null;
		
		mDressInfoObject	= null;
		
		mDressEmptyObject	= null;

		mDressInfoDetailObject = null;
		
		mMaterialInfoObject	= null;

		mMaterialInfoDetailObject = null;
		
		mSelectButtonLargeObject = null;
		
		mSelectButtonSmallObject = null;
		
		
		
		mBannerButtonObject	= null;
		
		
		mMissionCategoryObject	= null;
		
		mMissionObject			= null;

		mMissionExObject		= null;
		
		mMissionMonthObject		= null;
		
		mExMissionCategoryObject = null;
		
		
		mSubmenuObject = null;

		mUserInfoObject = null;
		
		
		mTrainigInfoObject = null;

		mRareTrainigInfoObject = null;

		mSkillInfoObject		= null;

		mSkillEmptyObject		= null;

		mScenarioSelectInfoObject = null;
		
		
		mSubEventInfoObject		= null;

		mDateEventInfoObject	= null;

		mExchangeItemInfoObject = null;

		
		mUnequipDressObject = null;

		// The arrays are emptied slot by slot and then dropped, so this component no longer holds
		// any loaded prefab when the unload below runs.
		if(mProgressEventInfoObject != null)
		{
			for(int i = 0; i < mProgressEventInfoObject.Length; i++)
			{
				mProgressEventInfoObject[i] = null;
			}
			mProgressEventInfoObject = null;
		}

		if(mCompeEnemyInfoObject != null)
		{
			for(int i = 0; i < mCompeEnemyInfoObject.Length; i++)
			{
				mCompeEnemyInfoObject[i] = null;
			}
			mCompeEnemyInfoObject = null;
		}

		// Resources.UnloadUnusedAssets returns an AsyncOperation and frees only assets that
		// nothing still references. Clearing the fields above is what takes this component's
		// references away.
		Resources.UnloadUnusedAssets();
	}
	
	
	
	
    //! 生成クラス取得
	public static cInfoViewButtonCreator GetCreator()
	{
		// GameObject.Find matches by name and finds only active objects, so a missing or inactive
		// manager object gives null.
		GameObject obj = GameObject.Find(mObjName);
		if (obj == null) 
		{
			return null;
		}

		// 生成クラスを取得する
		cInfoViewButtonCreator infoViewCreator	= obj.GetComponentInChildren<cInfoViewButtonCreator>();
		
		// This can still be null when the manager exists but neither it nor its children carry
		// this component, so callers must check the result.
		return infoViewCreator;
	}
	
	
	
	// メール情報
	public GameObject CreateButton( cGiftMailInfo info, Transform parent, UIAtlas atlas0 )
	{
		if (mGiftMailInfoObject == null) 
		{
			return null; 
		}
		
		// メール情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mGiftMailInfoObject, parent );
		if( obj == null)
		{
			return null;
		}

		// 情報クラスを取得する
		cGiftMailInfoView	infoView	= obj.GetComponentInChildren<cGiftMailInfoView>();
		// When the prefab lacks the view, the bare instance is still returned unfilled instead of
		// null. Most CreateButton overloads below handle a missing view the same way.
		if (infoView == null) 
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetGiftMailInfoView( info, atlas0);
		
		return obj;
	}
	
	// お知らせボタン
	public GameObject CreateButton( cNoticeInfo info, Transform parent )
	{
		if ( mNoticeInfoObject == null ) 
		{
			return null; 
		}
		
		// お知らせ情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mNoticeInfoObject, parent );
		if( obj == null)
		{
			return null;
		}
		
		// 情報クラスを取得する
		cNoticeButtonInfoView	infoView	= obj.GetComponentInChildren<cNoticeButtonInfoView>();
		if (infoView == null)
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetInfoView( info );
		
		return obj;
	}

	/// <summary>
	/// Banner button: the same handling of a missing template, a failed instantiation and a missing
	/// view as the notice button above.
	/// </summary>
	public GameObject CreateButton( cBannerInfo info, Transform parent )
	{
		if ( mBannerButtonObject == null ) 
		{
			return null; 
		}

		// バナー情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mBannerButtonObject, parent );
		if( obj == null)
		{
			return null;
		}
		
		// 情報クラスを取得する
		cBannerInfoView	infoView = obj.GetComponentInChildren<cBannerInfoView>();
		if (infoView == null)
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetInfoView( info );
		
		return obj;	
	}

	// ヘルプボタン
	public GameObject CreateButton( cHelpInfo info, Transform parent )
	{
		if ( mHelpInfoObject == null ) 
		{
			return null; 
		}
		
		// ヘルプ情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mHelpInfoObject, parent );
		if( obj == null)
		{
			return null;
		}
		
		// 情報クラスを取得する
		cHelpButtonInfoView	infoView	= obj.GetComponentInChildren<cHelpButtonInfoView>();
		if (infoView == null)
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetInfoView( info );
		
		return obj;
	}
	
	// ヘルプ目次ボタン
	public GameObject CreateButton( cHelpIndex info, Transform parent )
	{
		// Help index entries reuse the help-button template and the cHelpButtonInfoView view; only
		// the SetInfoView overload taking cHelpIndex differs from the cHelpInfo version.
		if ( mHelpInfoObject == null ) 
		{
			return null; 
		}

		// ヘルプ目次情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mHelpInfoObject, parent );
		if( obj == null)
		{
			return null;
		}
		
		// 情報クラスを取得する
		cHelpButtonInfoView	infoView	= obj.GetComponentInChildren<cHelpButtonInfoView>();
		if (infoView == null)
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetInfoView( info );
		
		return obj;
	}
	
	
	
	// 衣装情報ボタン(衛旋パネルで使用)
	public GameObject CreateButtonSimple( cPartsInfo info, Transform parent = null )
	{
		// This path calls SetDressInfo without a null check on the view. It relies on the template
		// carrying a cDressInfoButtonView somewhere in its hierarchy. The instance is then renamed
		// to the string cItemSort.GetSortItemStr builds from the info.
		if ( mDressInfoObject == null ) 
		{
			return null; 
		}
		
		// 衣装情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mDressInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cDressInfoButtonView	infoView = obj.GetComponentInChildren<cDressInfoButtonView>();
		
		// 情報を設定する
		infoView.SetDressInfo( info );
		
		// 汎用アイテム情報をソート調整する
		obj.name	= cItemSort.GetSortItemStr( info );
		
		return obj;
	}

	/// <summary>
	/// The template comes from the caller rather than a loaded field, and the view is looked for
	/// only on the root object. Unlike most methods here, a missing view returns null even though
	/// the instance has already been created under parent.
	/// </summary>
	public GameObject CreateCompositionConfirmDressInfoButton( cPartsInfo info, Transform parent, Object buttonPrefab )
	{
		if( buttonPrefab == null ) 
		{
			return null; 
		}

		// 衣装情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( buttonPrefab, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cDressInfoButtonView	infoView = obj.GetComponent<cDressInfoButtonView>();
		if (infoView == null) 
		{
			return null; 
		}
		
		// 情報を設定する
		infoView.SetDressInfo( info );
		
		// 汎用アイテム情報をソート調整する
		obj.name	= cItemSort.GetSortItemStr( info );
		
		return obj;
	}


	// 衣装情報ボタン作成(衛旋パネルで使用)
	public GameObject CreatePartsButton( cPartsInfo info, Transform parent )
	{
		// Uses the same template as CreateButtonSimple(cPartsInfo) but fills it through
		// cDressInfoViewSimple, and gives it the fixed name reg000 instead of a sort string from
		// the info.
		if ( mDressInfoObject == null ) 
		{
			return null; 
		}
		
		// 衣装情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mDressInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		cDressInfoViewSimple	infoView	= obj.GetComponentInChildren<cDressInfoViewSimple>();
		infoView.SetDressInfo( info );

		// 衣装ボタン
		obj.name	= "reg000";
		
		return obj;
	}

	// 衣装情報ボタン(空情報版)(衛旋パネルで使用)
	public GameObject CreateEmptyButtonSimple(cDummyPartsInfo info, Transform parent)
	{
		// The empty-slot template gets its view by AddComponent rather than by lookup, so each
		// call attaches a cDressInfoButtonView to the root before filling it with the dummy info.
		// The fixed name matches CreatePartsButton.
		if (mDressEmptyObject == null)
		{
			return null;
		}
		
		// 衣装情報を生成する
		GameObject obj	= cGameObjectUtl.CreateGameObject(mDressEmptyObject , parent);
		if (obj == null)
		{
			return null;
		}
		
		// 情報クラスを追加する
		cDressInfoButtonView infoView = obj.AddComponent<cDressInfoButtonView>();

		// 情報を設定する
		infoView.SetDressInfo(info);
		
		// 衣装ボタン
		obj.name = "reg000";
		
		return obj;
	}


	// 衣装情報ボタン(詳細)
	public GameObject CreateButton( cPartsInfo info, Transform parent = null )
	{
		// Detailed dress button: a missing cDressInfoViewDetail anywhere in the hierarchy returns
		// the unfilled instance.
		if ( mDressInfoDetailObject == null ) 
		{
			return null; 
		}

		// 詳細衣装情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mDressInfoDetailObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cDressInfoViewDetail	infoView	= obj.GetComponentInChildren<cDressInfoViewDetail>();
		if (infoView == null) 
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetDressInfo( info );
		
		return obj;
	}
	
	// 素材情報ボタン
	public GameObject CreateButtonSimple( cMaterialInfo info, Transform parent = null )
	{
		// Material counterpart of CreateButtonSimple(cPartsInfo): it fills cMaterialInfoViewSimple
		// without a null check and renames the instance from cItemSort.GetSortItemStr.
		if ( mMaterialInfoObject == null ) 
		{
			return null; 
		}
		
		// 素材情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mMaterialInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cMaterialInfoViewSimple	infoView	= obj.GetComponentInChildren<cMaterialInfoViewSimple>();
		
		// 情報を設定する
		infoView.SetMaterialInfo( info );
		
		// 汎用アイテム情報をソート調整する
		obj.name	= cItemSort.GetSortItemStr( info );
		
		return obj;
	}
	

	// 素材情報ボタン(詳細)
	public GameObject CreateButton( cMaterialInfo info, Transform parent = null )
	{
		if ( mMaterialInfoDetailObject == null ) 
		{
			return null; 
		}
		
		// 詳細素材情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mMaterialInfoDetailObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cMaterialInfoViewDetail	infoView	= obj.GetComponentInChildren<cMaterialInfoViewDetail>();
		if (infoView == null) 
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetMaterialInfo( info );
		
		return obj;
	}
	
	
	// ミッションパネル
	public GameObject CreateButton( cMissionCategoryInfo info, Transform parent = null )
	{
		// A null info returns null before the template is touched, so no instance is created for
		// it.
		if (info == null)
		{
			return null;
		}
		if (mMissionCategoryObject == null)
		{
			return null;
		}
		
		// ミッション情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mMissionCategoryObject, parent );
		if (obj == null)
		{
			return null;
		}
		
		// 情報クラスを取得する
		cMissionCategoryInfoView	infoView	= obj.GetComponentInChildren<cMissionCategoryInfoView>();
		if (infoView == null) 
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetMissionCategoryInfo( info );
		
		return obj;
	}
	
	// ミッションボタン
	public GameObject CreateButton( cMissionInfo info, Transform parent, cMissionCategoryInfo.eSectionType section)
	{
		// obj stays null if the section's template is missing. A section value that matches
		// neither case skips the switch and also returns null.
		GameObject			obj = null;

		switch (section)
		{
		// 通常ミッション
		case cMissionCategoryInfo.eSectionType.Normal:
			{
				// Normal missions look up cMissionInfoView only on the root object and pass false,
				// the non-monthly mode.
				if (mMissionObject != null)
				{
					obj = cGameObjectUtl.CreateGameObject(mMissionObject, parent);
				}
				if (obj == null) 
				{
					return null; 
				}
		
				// 情報クラスを取得する
				cMissionInfoView	infoView	= obj.GetComponent<cMissionInfoView>();
				// 情報を設定する
				infoView.SetMissionInfo( info, false );
			}
			break;
		// 特別ミッション
		case cMissionCategoryInfo.eSectionType.Extra:
			{
				// Extra missions use their own template and view type with the same false flag.
				// Neither case checks the view for null, unlike CreateMonthButton.
				if (mMissionExObject != null)
				{
					obj = cGameObjectUtl.CreateGameObject(mMissionExObject, parent);
				}
				if (obj == null) 
				{
					return null; 
				}

				cExMissionInfoView exMissionInfoView = obj.GetComponent<cExMissionInfoView>();
				exMissionInfoView.SetMissionInfo( info, false );
			}
			break;
		}
		
		return obj;
	}


	// 期間限定ミッション用ボタン

	public GameObject CreateMonthButton( cMissionInfo info, Transform parent )
	{
		// A missing cMissionInfoView only skips the fill here. The instance is still returned,
		// with true passed for the monthly variant.
		if (mMissionMonthObject == null) 
		{
			return null; 
		}
		
		// ミッション情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mMissionMonthObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cMissionInfoView	infoView	= obj.GetComponent<cMissionInfoView>();
		if (infoView != null) 
		{
			// 情報を設定する
			infoView.SetMissionInfo( info, true );
		}
		
		return obj;
	}	


	// 特別ミッションパネル
	public GameObject CreateButton( cExMissionCategoryInfo info, Transform parent )
	{
		// Same flow as the mission category panel, but with the extra-mission category template.
		// The view type is still cMissionCategoryInfoView.
		if (info == null)
		{
			return null;
		}
		if (mExMissionCategoryObject == null)
		{
			return null;
		}
		
		// ミッション情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mExMissionCategoryObject, parent );
		if (obj == null)
		{
			return null;
		}
		
		// 情報クラスを取得する
		cMissionCategoryInfoView	infoView	= obj.GetComponentInChildren<cMissionCategoryInfoView>();
		if (infoView == null) 
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetMissionCategoryInfo( info );
		
		return obj;
	}
	
	
	
	// コンペミッションパネル
	public GameObject CreateButton( cCompeMissionCategoryInfo info, Transform parent = null )
	{
		if (info == null)
		{
			return null;
		}

		// The prefab is not a field here. GroupId and DetailId select detail data whose ResourceNo
		// picks the race button through cCompeUtl, and a null at any step of that chain returns
		// null before any instance is made.
		cCompeDetailData compeDetailData = cCompeUtl.GetCompeDetailData(info.GroupId, info.DetailId);
		if (compeDetailData == null)
		{
			return null;
		}

		Object objContent = cCompeUtl.GetCompeRaceButton(compeDetailData.ResourceNo);
		if (objContent == null)
		{
			return null;
		}
		
		// ミッション情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( objContent, parent );
		if (obj == null)
		{
			return null;
		}
		
		// 情報クラスを取得する
		cCompeMissionCategoryInfoView infoView = cGameObjectUtl.AddComponentOnce<cCompeMissionCategoryInfoView>( obj );
		
		// 情報を設定する
		infoView.SetMissionCategoryInfo( info );
		
		return obj;
	}

	
	// コンペミッションボタン
	public GameObject CreateButton( cCompeMissionInfo info, Transform parent )
	{
		// Compe missions reuse the normal mission template and view, always with the false flag.
		if ( mMissionObject == null ) 
		{
			return null; 
		}
		
		// ミッション情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mMissionObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cMissionInfoView	infoView	= obj.GetComponent<cMissionInfoView>();
		if (infoView == null) 
		{
			return obj; 
		}
		
		// 情報を設定する
		infoView.SetMissionInfo( info, false );
		
		return obj;
	}
	
	


	// コンペ競合ボタン
	public GameObject CreateButton( cCompeEnemyInfo info, int type, System.Action action, Transform parent)
	{
		if (info == null)
		{
			return null;
		}
		
		// type indexes the opponent templates loaded in Awake: 0, 1 and 2 pick Opponent01 to
		// Opponent03, and 3 or more returns null.
		if (type >= mCompeEnemyInfoObject.Length)
		{
			return null;
		}
		
		// コンペ競合情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mCompeEnemyInfoObject[type], parent );

		if (obj == null)
		{
			return null;
		}
		
		// 情報クラスを取得する
		cCompeEnemyInfoView infoView = cGameObjectUtl.AddComponentOnce<cCompeEnemyInfoView>( obj );
		
		// 情報を設定する
		infoView.SetCompeEnemyInfo( info, (cCompeEnemyInfoView.eButtonType)((type == 2) ? 1 : 0) );
		// The line above derives the view's button type from type: 2 maps to enum value 1, and 0
		// or 1 map to 0, so only Opponent03 gets the second type. The caller's action is stored as
		// the click handler after the info is set.
		infoView.ClickAction = action;
		
		return obj;
	}
	
	// トレーニング情報
	public GameObject CreateButtonTraining( Transform parent, bool bRare  )
	{
		// bRare swaps in the rare template. If the chosen template is null the method returns null
		// even when the other one loaded, and no view is filled, so the raw instance is returned.
		Object	obj = mTrainigInfoObject;
		if( bRare) 
		{
			obj = mRareTrainigInfoObject;
		}
		
		if (obj == null)
		{
			return null;
		}
		
		// トレーニング情報を生成する
		GameObject	gobj = cGameObjectUtl.CreateGameObject( obj, parent );
		return gobj;
	}

	/// <summary>
	/// Both select-button methods return an unfilled instance of their template, or null if it is
	/// missing or instantiation fails.
	/// </summary>
	public GameObject CreateSelectButtonLarge( Transform parent )
	{
		if (mSelectButtonLargeObject == null)
		{
			return null;
		}
		
		// 選択ボタン生成する
		GameObject gobj = cGameObjectUtl.CreateGameObject( mSelectButtonLargeObject, parent );
	
		return gobj;
	}
	
	public GameObject CreateSelectButtonSmall( Transform parent )
	{
		if (mSelectButtonSmallObject == null)
		{
			return null;
		}
		
		// 選択ボタン生成する
		GameObject gobj = cGameObjectUtl.CreateGameObject( mSelectButtonSmallObject, parent );

		return gobj;
	}
	
	// サブメニュー
	public GameObject CreateSubmenuButton( int num = 0, Transform parent = null )
	{
		if (mSubmenuObject == null)
		{
			return null;
		}
		
		// サブメニュー情報
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mSubmenuObject, parent );
		if (obj == null) 
		{
			return null; 
		}

		// カウント設定
		Transform cmn_font = obj.transform.Find("badge/Sprite(smn_bg2)/cmn_font(badge)");
		// The badge label is found by a fixed child path. If the template lacks that path, the
		// count is skipped without error and the badge is left as the prefab has it.
		if (cmn_font != null)
		{
			// A positive num turns on the label's parent and the label and writes the count, so
			// num = 3 shows "3". Zero or a negative value deactivates the parent, which hides the
			// label with it.
			if (num > 0)
			{
				cmn_font.parent.gameObject.SetActive(true);
				cmn_font.gameObject.SetActive(true);
				cNguiUtl.SetLabel(cmn_font, num.ToString() );
			}
			else
			{
				cmn_font.parent.gameObject.SetActive(false);
			}
		}

		return obj;
	}
	
	//シナリオ用サブメニュー
	public GameObject CreateScenarioSelectButton(zScn.oScnOption info,  Transform parent)
	{
		// The scenario template is loaded from the same SubmenuButton path as mSubmenuObject, so
		// these buttons differ from submenu buttons only in the cScenarioSelectInfoView filled in
		// below.
		if (mScenarioSelectInfoObject == null)
		{
			return null;
		}

		// シナリオ選択情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mScenarioSelectInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		cScenarioSelectInfoView scenarioSelectInfoView = cUtl.GetComponent<cScenarioSelectInfoView>(obj);
		scenarioSelectInfoView.SetInfoView(info);
		
		return obj;
	}

	// イベントボタン(進行イベント)
	public GameObject CreateProgressEventButton( cEventButtonInfo info, Transform parent, int dollNo )
	{
		GameObject	obj	= null;
		// dollNo arrives 1-based. After the decrement, dollNo 1 uses slot 0 (EventButton_CHR01)
		// and dollNo 7 uses slot 6. A dollNo of 0, one above 7, or an empty slot returns null with
		// no instance created.
		dollNo--;
		if(mProgressEventInfoObject != null && dollNo > -1 && dollNo < mProgressEventInfoObject.Length && mProgressEventInfoObject[dollNo] != null)
		{
			obj	= cGameObjectUtl.CreateGameObject( mProgressEventInfoObject[dollNo], parent );
			if (obj != null)
			{	
				cProgressEventButtonInfoView	infoView = cUtl.GetComponent<cProgressEventButtonInfoView>( obj );
				// 情報を設定する
				infoView.SetProgressEventButtonInfo( info );
			}
		}
		return obj;
	}
	
	// イベントボタン(サブイベント)
	public GameObject CreateSubEventButton( cSubEventButtonInfo info, Transform parent )
	{
		// Sub-event and date-event buttons follow the same steps: check the template, instantiate
		// it, then fill the view that cUtl.GetComponent returns, with no null check on it.
		if (mSubEventInfoObject == null) 
		{
			return null; 
		}
		
		// サブイベント情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mSubEventInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cSubEventButtonInfoView	infoView = cUtl.GetComponent<cSubEventButtonInfoView>( obj );
				// 情報を設定する
		infoView.SetSubEventButtonInfo( info );
		
		return obj;
	}
	
	
	// イベントボタン(デートイベント)
	public GameObject CreateDateEventButton( cDateEventButtonInfo info, Transform parent = null )
	{
		if (mDateEventInfoObject == null) 
		{
			return null; 
		}
		
		// デートイベント情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mDateEventInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cDateEventButtonInfoView	infoView = cUtl.GetComponent<cDateEventButtonInfoView>( obj );
		// 情報を設定する
		infoView.SetDateEventButtonInfo( info );
		
		return obj;
	}
	

	// 引き換えるアイテム情報
	public GameObject CreateButton( cExchangeItemInfo info, Transform parent = null )
	{
		// Exchange items follow the event-button pattern: the view comes from cUtl.GetComponent
		// and is filled without a null check.
		if (mExchangeItemInfoObject == null) 
		{
			return null; 
		}
		
		// 引き換えるアイテム情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mExchangeItemInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cExchangeItemInfoView infoView = cUtl.GetComponent<cExchangeItemInfoView>( obj );
		// 情報を設定する
		infoView.SetExchangeItemInfo( info );
		
		return obj;
	}

	// シリアルコードボタン
	public GameObject CreateSerialCodeButton( GetSerialCodeCampaignList.SerialCodeInfo info, Transform parent )
	{
		// Reuses the submenu template. The view is looked up on the root and added only if absent,
		// so a template that already carries cSerialCodeInfoView is not given a second one.
		if( mSubmenuObject == null )
		{
			return null;
		}
		
		//  サブメニューボタンを流用
		//  表示形式は異なるため、スクリプトのみ差し替え
		GameObject obj = cGameObjectUtl.CreateGameObject(mSubmenuObject, parent);
		if ( obj == null ) 
		{
			return null;
		}
		
		cSerialCodeInfoView infoView = obj.GetComponent<cSerialCodeInfoView>();
		if ( infoView == null ) 
		{
			infoView = obj.AddComponent<cSerialCodeInfoView>();
		}
		infoView.SetSerialCodeInfoView(info);
		
		return obj;
	}



	// ユーザ情報
	public GameObject CreateUserInfoButton( eUserButtonType buttonType, cUserInfo info, Transform parent )
	{
		// The user view is found on the root or added there. SetViewType is applied before
		// SetUserInfo, so the button type is set when the user data arrives.
		if( mUserInfoObject == null ) 
		{
			return null; 
		}
		
		// ユーザ情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mUserInfoObject, parent );
		if ( obj == null ) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cUserInfoView infoView = obj.GetComponent<cUserInfoView>();
		if ( infoView == null ) 
		{
			infoView = obj.AddComponent<cUserInfoView>();
		}
		infoView.SetViewType( buttonType );
		infoView.SetUserInfo( info );
		
		return obj;
	}
	
	// スキル情報(イベントスキル)
	public GameObject CreateEventSkillButton( cSkillData info, Transform parent = null )
	{
		if (mSkillInfoObject == null) 
		{
			return null; 
		}
		
		// スキル情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mSkillInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cSkillButtonInfoView infoView= cUtl.GetComponent<cSkillButtonInfoView>( obj );
		// 情報を設定する
		infoView.SetSkillInfo( info );
		
		return obj;
	}

	// スキル情報(保有スキル)
	public GameObject CreatePassiveSkillButton( cSkillData info, Transform parent = null )
	{
		// Same body as CreateEventSkillButton: the same template, view and SetSkillInfo call, so
		// the two differ only in name.
		if (mSkillInfoObject == null) 
		{
			return null; 
		}
		
		// スキル情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mSkillInfoObject, parent );
		if (obj == null) 
		{
			return null; 
		}
		
		// 情報クラスを取得する
		cSkillButtonInfoView infoView= cUtl.GetComponent<cSkillButtonInfoView>( obj );
		// 情報を設定する
		infoView.SetSkillInfo( info );
		
		return obj;
	}
	
	/// <summary>
	/// Returns the bare empty-skill instance with no data attached, or null.
	/// </summary>
	public GameObject CreateSelectSkillButton( Transform parent = null )
	{
		if (mSkillEmptyObject == null) 
		{
			return null; 
		}
		
		// 選択スキル情報を生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mSkillEmptyObject, parent );
		
		return obj;
	}
	

	// no dress selection
	public GameObject CreateUnequipDress( Transform parent )
	{
		// Instantiates the NoDressPanel template with no view or data, returning the raw object or
		// null.
		if (mUnequipDressObject == null) 
		{
			return null; 
		}
		
		// 装備解除ボタンを生成する
		GameObject	obj	= cGameObjectUtl.CreateGameObject( mUnequipDressObject, parent );		
		return obj;
	}

}
