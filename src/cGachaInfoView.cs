/*
 * Drives one gacha panel. SetInfo stores the cGachaInfo, loads a window atlas and a common atlas
 * from the Gacha bundle and applies them to the buttons, banner and title. It then shows either a
 * single large spin button or a one/ten pair, and wires the banner to the detail view. A spin
 * button records its entry index in mSelectGachaInfoNo, which Confirm, the dialogs and
 * co_GachaMain all read. Confirm checks the inventory limit, then the cost, and only then shows a
 * cost dialog whose callback runs co_GachaMain, which sends the request and moves to the staging
 * scene. OnDisable calls Clear, which unloads the atlas textures and drops the info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Common.Game.Const;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// 所持数情報用ビュー。
/// </summary>
public class cGachaInfoView : MonoBehaviour
{
	///	バナーのパス
	private const string mBannerPath = "banner";
	///	ガチャ回すのボタンのパス
	private const string mGachaOneLargePath = "cmn_button07(turnA)";
	///	ガチャ回すのボタンのパス
	private const string mGachaOnePath = "cmn_button07(turnB1)";
	///	ガチャ10回のボタンのパス
	private const string mGachaTenPath = "cmn_button07(turnB2)";
	///	ガチャ回すのボタン放出数ラベルのパス
	private const string mGachaButtonDischargeLabelPath = "/cmn_font(turn1)";
	///	ガチャ回すのボタングラベルのパス
	private const string mGachaButtonCostLabelPath = "/cmn_font(turn3)";
	///	タイトルのパス
	private const string mTitlePath = "title";
	///	ガチャ説明のパス
	private const string mGachaDetailPath = "banner";

	///	ガチャ情報
	protected cGachaInfo mGachaInfo;
	
	///	ガチャ詳細情報
	private GetGachaPrizeList.GachaDetailInfo mGachaDetailInfo;

	///	選択中の回すの番号
	private int mSelectGachaInfoNo;

	///	アトラスリスト
	private List<UIAtlas> mAtlasList = new List<UIAtlas>();

	/// <summary>
	/// 毎フレーム毎の処理
	/// </summary>
	void Update()
	{
	}

	/// <summary>
	/// ビュー初期化
	/// </summary>
	/// <param name='info'>ビュー情報</param>
	public void SetInfo(cGachaInfo info)
	{
		// Stored first, because every handler wired below reads mGachaInfo when pressed.
		mGachaInfo = info;
		
		// Each call appends two atlases to mAtlasList, and Clear later unloads their textures.
		SetGachaAtlas(info.GetGachaTexId(), info.GetSuffix());
		
		SetGachaButton(info);
		SetGachaButtonText(info);
		SetGachaDetailButton(info.IsDispGachaDetail());
	}
	
	/// <summary>
	/// 片付け
	/// </summary>
	public void Clear()
	{
		// For each tracked atlas that still has a texture, the texture is detached from the
		// material and unloaded, and a GCCollect is scheduled one second later; atlases without a
		// texture are skipped. With both atlases loaded, two collections are scheduled.
		int count = this.mAtlasList.Count;
		for ( int i = 0; i < count; i++ )
		{
			UIAtlas uiAtlas = this.mAtlasList[i];
			
			Texture tex = uiAtlas.spriteMaterial.mainTexture ;
			if ( tex == null )
			{
				continue;
			}
			
			// The material is emptied before unloading so it no longer refers to the unloaded
			// texture; SetGachaAtlas reloads a texture when it finds this slot null.
			uiAtlas.spriteMaterial.mainTexture = null ;

			Resources.UnloadAsset(tex);

			this.Invoke("GCCollect",1.0f);
		}
		
		this.mGachaInfo = null;
		this.mAtlasList.Clear();
	}

	/// <summary>
	/// GCCollectを呼ぶ。
	/// </summary>
	private void GCCollect()
	{
		System.GC.Collect();
	}

	/// <summary>
	/// ガチャ用アトラス作成
	/// </summary>
	/// <param name="texId">テクスチャID</param>
	/// <param name="suffix">サフィックス</param>
	private void SetGachaAtlas(string texId, string suffix)
	{
		const string bundlePath = "Gacha";
		
		// Example: suffix "A" and texId "B" give GachaWinAtlas_A and GachaAtlas_B; the same names
		// are used to load the fallback textures.
		string uiWinAtlasName = "GachaWinAtlas_" + suffix;
		string uiCommonAtlasName = "GachaAtlas_" + texId;

		FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();
		
		UIAtlas winAtlas = factory.load<UIAtlas>(bundlePath, uiWinAtlasName);
		UIAtlas commonAtlas = factory.load<UIAtlas>(bundlePath, uiCommonAtlasName);
		
		// The texture is loaded only when the atlas material has none, such as after Clear has
		// emptied it.
		if ( winAtlas.spriteMaterial.mainTexture == null )
		{
			Texture winTexture = factory.load<Texture>(bundlePath, uiWinAtlasName);										
			winAtlas.spriteMaterial.mainTexture = winTexture;
		}
		
		if ( commonAtlas.spriteMaterial.mainTexture == null )
		{
			Texture commonTexture = factory.load<Texture>(bundlePath, uiCommonAtlasName);										
			commonAtlas.spriteMaterial.mainTexture = commonTexture;
		}
		
		this.mAtlasList.Add( winAtlas );
		this.mAtlasList.Add( commonAtlas );
		
		// The root gets the window atlas first, then the three buttons get it too, and banner and
		// title get the common atlas; SetAtlas skips any child it does not find.
		cSpriteUtl.SetAtlas( this.gameObject, winAtlas );
		SetAtlas( mGachaOneLargePath,winAtlas );
		SetAtlas( mGachaOnePath,winAtlas );
		SetAtlas( mGachaTenPath,winAtlas );
		SetAtlas( mBannerPath, commonAtlas );
		SetAtlas( mTitlePath, commonAtlas );
	}
	
	/// <summary>
	/// アトラス設定
	/// </summary>
	/// <param name="target">設定対象のタブ</param>
	/// <param name="atlas">アトラス</param>
	private void SetAtlas(string target, UIAtlas atlas)
	{
		Transform uiTransform = base.transform.Find(target);
		if (uiTransform == null)
		{
			return;
		}
		
		cSpriteUtl.SetAtlas(uiTransform.gameObject, atlas);
	}
	
	/// <summary>
	/// ガチャボタン用のコンポーネント設定。
	/// </summary>
	/// <param name='info'>
	/// 情報。
	/// </param>
	private void SetGachaButton(cGachaInfo info)
	{
		// A count of 0 or 1 shows only the large button for entry 0. Any larger count shows the
		// one button for entry 0 and the ten button for entry 1, and entries past index 1 get no
		// button.
		bool isOnlyOne = info.GetGachaInfoCount() <= 1;
		
		if ( isOnlyOne ) {
			// 回すボタン
			Transform button = base.transform.Find(mGachaOneLargePath);
			if ( button != null ) {
				button.gameObject.SetActive(true);
				button.gameObject.AddComponent<cButtonExpand>();
				// A disabled entry gets no click handler, and its button is set inactive through
				// ChangeButtonActive.
				if ( info.IsEnableButton( 0 ) ) {
					cButtonUtl.AddButtonEvent( button.gameObject , new EventDelegate.Callback( ExeGachaOne ) );
				}
				else {
					cButtonUtl.ChangeButtonActive( button.gameObject , false , false);
				}
			}

			button = base.transform.Find(mGachaOnePath);
			if (button != null)
			{
				button.gameObject.SetActive(false);
			}

			button = base.transform.Find(mGachaTenPath);
			if (button != null)
			{
				button.gameObject.SetActive(false);
			}
		}
		else {
			Transform button = base.transform.Find(mGachaOneLargePath);
			if ( button != null ) {
				button.gameObject.SetActive(false);
			}

			// 回すボタン
			button = base.transform.Find(mGachaOnePath);
			if ( button != null ) {
				button.gameObject.SetActive(true);
				button.gameObject.AddComponent<cButtonExpand>();
				if ( info.IsEnableButton( 0 ) ) {
					cButtonUtl.AddButtonEvent( button.gameObject , new EventDelegate.Callback( ExeGachaOne ) );
				}
				else {
					cButtonUtl.ChangeButtonActive( button.gameObject , false , false);
				}
			}

			// 11回回すボタン
			button = base.transform.Find(mGachaTenPath);
			if ( button != null ) {
				button.gameObject.SetActive(true);
				button.gameObject.AddComponent<cButtonExpand>();
				// The ten button checks and runs entry 1, through ExeGachaTen.
				if ( info.IsEnableButton( 1 ) ) {
					cButtonUtl.AddButtonEvent( button.gameObject , new EventDelegate.Callback( ExeGachaTen ) );
				}
				else {
					cButtonUtl.ChangeButtonActive( button.gameObject , false , false);
				}
			}
		}
	}
	
	/// <summary>
	/// ガチャボタンテキスト設定
	/// </summary>
	/// <param name="info">ガチャ情報</param>
	private void SetGachaButtonText( cGachaInfo info )
	{
		// 回すボタン
		SetGachaButtonText( mGachaOneLargePath , info.GetGachaButtonText(0) , info.GetGachaCostText( 0 ) );
		// Labels are filled on all three buttons, hidden or not, so whichever button
		// SetGachaButton shows already has its text.
		SetGachaButtonText( mGachaOnePath , info.GetGachaButtonText(0) , info.GetGachaCostText( 0 ) );
		// ここも引き数が渡ってくるのはオカシイと思うが、11回回すボタンを表示することがあるので、、、
		SetGachaButtonText( mGachaTenPath , info.GetGachaButtonText(1) , info.GetGachaCostText( 1 ) );
	}

	/// <summary>
	/// ガチャボタン用のテキスト作成
	/// </summary>
	/// <param name='buttonRootPath'>
	/// ボタンルートのパス。
	/// </param>
	/// <param name='dischargeNum'>
	/// 放出数。
	/// </param>
	/// <param name='cost'>
	/// 費用。
	/// </param>
	private void SetGachaButtonText(string buttonRootPath, string dischargeNum, string cost )
	{
		// ガチャ放出数
		Transform label = base.transform.Find(buttonRootPath + mGachaButtonDischargeLabelPath);
		// Example: for the ten button the discharge label is looked up at
		// cmn_button07(turnB2)/cmn_font(turn1); a missing label is skipped.
		if(label != null)
		{
			cNguiUtl.SetLabel(label.gameObject, dischargeNum);
		}

		// ガチャ費用
		label = base.transform.Find(buttonRootPath + mGachaButtonCostLabelPath);
		if(label != null)
		{
			cNguiUtl.SetLabel(label.gameObject, cost);
		}
	}

	/// <summary>
	/// ガチャ詳細ボタン設定
	/// </summary>
	/// <param name="bActive">アクティブか</param>
	private void SetGachaDetailButton(bool bActive)
	{
		Transform transform = base.transform.Find(mBannerPath);
		if (transform != null)
		{
			// When detail is not shown, the banner gets no handler and its UIButton is destroyed
			// so it no longer responds to taps.
			if(bActive)
			{
				cButtonUtl.AddButtonEvent(transform.gameObject, new EventDelegate.Callback(OpenGachaDetail));
			}
			else
			{
				//一旦ボタンを消しておく
				UIButton uiButton = transform.GetComponent<UIButton>();
				if (uiButton != null)
				{
					UnityEngine.Object.Destroy(uiButton);
				}
			}
		}
	}

	/// <summary>
	/// ガチャ1回
	/// </summary>
	protected void ExeGachaOne()
	{
		// Index 0 must be set before Confirm, since every later step reads mSelectGachaInfoNo.
		mSelectGachaInfoNo = 0;
		
		Confirm();
	}
	
	/// <summary>
	/// ガチャ11回
	/// </summary>
	protected void ExeGachaTen()
	{
		mSelectGachaInfoNo = 1;
		
		Confirm();
	}
	
	/// <summary>
	/// 確認処理
	/// </summary>
	private void Confirm()
	{
		// Checks run in order: inventory limit, then cost. The confirm dialog appears only when
		// both pass, and each failure shows its own dialog instead.
		if ( cUserDataManager.GetManager().IsInvLimitOver() == true )
		{
			// サーバーキャッシュ上の所持件数上限数量
			InvLimitOverErrorDialog();
		}
		else if ( mGachaInfo.IsEnoughCost(mSelectGachaInfoNo) == false )	// 回しコスト不足判定
		{
			// ガチャによって　宝石不足エラー処理　と　ガチャ回すコスト不足エラー処理　を使い分ける。
			// ガチャコストがジェムの場合は宝石不足エラー、それ以外はガチャ回すコスト不足エラーになる。
			if( mGachaInfo.GetGachaType( mSelectGachaInfoNo ) == eGachaType.Gem )
			{
				CostGemShortErrorDialog();
			}
			else
			{
				CostShortErrorDialog();
			}
		}
		else
		{
			ConfirmDialog();
		}
	}

	/// <summary>
	/// 確認ダイアログ表示
	/// </summary>
	private void ConfirmDialog()
	{
		// The selected entry is initialised before its name, message and cost caption are read.
		mGachaInfo.InitGachaUnit(mSelectGachaInfoNo);

		string caption = mGachaInfo.GetGachaName();
		string message = mGachaInfo.GetDialogMessage();
		string costCaption = mGachaInfo.GetCostCaption();
		
		cCostDialogInfo costDialogInfo = new cCostDialogInfo(
			caption,
			message ,
			null
		);
		
		int currentVP = mGachaInfo.GetMyMoney( mSelectGachaInfoNo );
		// Example: 500 held and a cost of 300 show 500 going to 200; the cost is cast to int
		// before subtracting.
		int nextVP = currentVP - ( int )mGachaInfo.GetGachaCost( mSelectGachaInfoNo );

		UIAtlas atlas = mGachaInfo.CostIconAtlas;
		string spriteName = mGachaInfo.CostIconSpriteName;
		
		costDialogInfo.SetItem1(costCaption, atlas , spriteName , currentVP , nextVP);
		
		// GachaMain is passed as the dialog callback that starts the request.
		cScrGachaCostDialog.Show(costDialogInfo, null, GachaMain);
	}

	/// <summary>
	/// 所持限界オーバーエラーのダイアログ表示
	/// </summary>
	private void InvLimitOverErrorDialog()
	{
		cMenuTextManager menu = cMenuTextManager.GetManager() ;
		if ( menu == null )
		{
			return ;
		}
		
		// Index 1 is the title and index 2 the message; without the manager or the text set, no
		// dialog is shown.
		string[] texts = menu.GetMenuTexts( "ExpandCloset" ) ;
		if ( texts == null)
		{
			return ;
		}

		string title = texts[ 1 ] ;
		string message = texts[ 2 ] ;

		// The three buttons move to the shop, dress composition and item sale scenes.
		cScrDialogThreeButtons dialog = cScrCommon.ShowDialogThreeButtons( 
			title, message, "拡張する", "合成する", "売却する",
			() => cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Shop, "ShopSelect", false, true),
			() => cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "DressComposition", false, true),
			() => cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "ItemSale", false, true));
		
		if (dialog != null)
		{
			// While the dialog is open, the Gacha group's back-key message is sent with false and
			// the dialog name; the scene-end cancel callback sends true with an empty name.
			dialog.SetSceneEndCancelCallback(() => cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Gacha, true, string.Empty));
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Gacha, false, "DialogYesNo");
		}
	}
	
	/// <summary>
	/// ガチャ回すコストエラーのダイアログを表示する。
	/// </summary>
	private void CostShortErrorDialog()
	{
		string[] texts = mGachaInfo.GetCostShortErrorText( mSelectGachaInfoNo );
		if ( texts == null )
		{
			return;
		}

		// The OK callback sends the Gacha back-key message with true; the line after sends false
		// while the dialog is shown.
		cScrCommon.ShowDialogOK(texts[ 1 ], texts[ 2 ], string.Empty, null,() => cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Gacha, true, string.Empty));
		cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Gacha, false, "DialogOK");
	}

	/// <summary>
	/// 宝石足りないエラーのダイアログ表示
	/// </summary>
	private void CostGemShortErrorDialog()
	{
		string[] texts = mGachaInfo.GetCostShortErrorText( mSelectGachaInfoNo );
		if ( texts == null )
		{
			return;
		}

		// Yes moves to the shop scene; the scene-end cancel callback restores the Gacha back-key
		// message.
		cScrDialogYesNo dialog = cScrCommon.ShowDialogYesNo(texts[ 1 ], texts[ 2 ], string.Empty, null,
			() => cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Shop, "ShopSelect", false, true));
		
		if (dialog != null)
		{
			dialog.SetSceneEndCancelCallback(() => cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Gacha, true, string.Empty));
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Gacha, false, "DialogOK");
		}
	}
	
	/// <summary>
	/// ガチャ実施処理
	/// </summary>
	private void GachaMain()
	{
		StartCoroutine( co_GachaMain() );
	}

	/// <summary>
	/// 減算
	/// </summary>
	/// <param name="gachaId">gacha id</param>
	private void DecRest(uint gachaId)
	{
		// Every master row with this id and countViewFlg set has its remainingCount lowered by one
		// in place; when no row matches, nothing changes.
		MstGachaList gachaList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_gacha] as MstGachaList;
		
		foreach (MstGacha gacha in gachaList)
		{
			if (gacha == null)
			{
				continue;
			}
			
			if (gacha.gachaId != gachaId)
			{
				continue;
			}
			
			if (!gacha.countViewFlg)
			{
				continue;
			}
			
			gacha.remainingCount--;
		}
	}
	
	/// <summary>
	/// ガチャマスタ取得
	/// </summary>
	/// <param name="gachaId">The gacha identifier.</param>
	private MstGacha GetGachaMaster(uint gachaId)
	{
		// Returns the first row with this id, or null when none matches.
		MstGacha gacha = null;
		MstGachaList gachaList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_gacha] as MstGachaList;
		
		foreach (MstGacha u in gachaList)
		{
			if (u == null)
			{
				continue;
			}
			
			if (u.gachaId != gachaId)
			{
				continue;
			}
			
			gacha = u;
			break;
		}
		
		return gacha;
	}

	/// <summary>
	/// ガチャ種別取得
	/// </summary>
	/// <param name="costType">The cost type.</param>
	private eGachaType GetGachaType(uint costType)
	{
		// Cost types without a case return eGachaType.None, which no tracking branch handles.
		eGachaType type = eGachaType.None;
		
		switch (costType)
		{
		case 0:
			type = eGachaType.Free;
			break;
		case 1:
			type = eGachaType.Gem;
			break;
		case 10:
			type = eGachaType.Point;
			break;
		case 15:
			type = eGachaType.Ticket;
			break;
		case 20:
			type = eGachaType.Item;
			break;
		case 100:
			type = eGachaType.EventTicket;
			break;
		}

		return type;
	}

	/// <summary>
	/// ガチャメイン処理を呼ぶ。
	/// </summary>
	/// <returns>
	/// The co_ gacha main.
	/// </returns>
	private IEnumerator co_GachaMain()
	{
		// A temporary GameObject hosts the request, and DestroyCallback destroys it.
		GameObject apiRequest = new GameObject("GachaMain");
		cGachaMainRequest script = apiRequest.AddComponent<cGachaMainRequest>();

		uint gachaId = 0;
		uint dischargeNumber = 0;
		// The gacha id and discharge number come from the selected entry through out parameters.
		mGachaInfo.GetGachaMainInfo( mSelectGachaInfoNo, out gachaId, out dischargeNumber );
		script.AttachComponent( gachaId, dischargeNumber );
		// Runs when the request succeeds, which can be after the scene change below, since that
		// change does not wait for the request.
		script.SucceededCallback = () => {
			// 回数更新画面表示用　ガチャ回す度にガチャのローカルデータを更新
			DecRest(gachaId);

			// ガチャ結果入れとく
			cGachaResultInfo resultInfo = SingletonFactory<cTemporaryStorage>.getInstance(false).Load(eTemporaryStorage.GACHA_RESULT) as cGachaResultInfo;
			// The object saved before ReqStart is loaded back, and its GachaResult is replaced
			// with the request's result.
			resultInfo.GachaResult = script.GachaResult;
			SingletonFactory<cTemporaryStorage>.getInstance(false).Save(eTemporaryStorage.GACHA_RESULT, resultInfo);

			// アド／ビジット連携
			try 
			{
				// A missing master row or result throws here; the catch logs only the message, so
				// the result stored above is kept.
				MstGacha master = this.GetGachaMaster(gachaId);
				eGachaType type = this.GetGachaType(master.costType);

				string advertiserRefferer = string.Empty;
				
				// Example: name "Spring" with id 12 gives "Spring(12)".
				string eventName = string.Format( "{0}({1})", master.name, master.gachaId );

				uint cost = resultInfo.Cost;
				int lotteryCount = resultInfo.GachaResult.gachaResult.Length;
				
				// Free and None types send no tracking events.
				switch ( type )
				{
				case eGachaType.Gem:
					// アドオーン連携
					AdtechInterface.AdtechExt( cost );
					
					// タップジョイ連携
					TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.SpendDiamont, "Spend Diamond", "Gacha", TapjoyContentController.TrackRefferer, cost );
					TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.SpinGacha, "Spin Gacha", "Premium", eventName, lotteryCount );
					break;
				case eGachaType.Point:
					TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.SpendCheerPoint, "Spend CheerPoint", "Gacha", TapjoyContentController.TrackRefferer, cost );
					TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.SpinGacha, "Spin Gacha", "Cheer Point", eventName, lotteryCount );
					break;
				case eGachaType.Item:
				case eGachaType.Ticket:
				case eGachaType.EventTicket:
					// The referrer is the item type and the item id joined by a slash.
					advertiserRefferer =  string.Format("{0}/{1}", master.itemType.ToString(), master.itemId.ToString());
					TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.SpendTicket, "Spend Ticket", "Gacha", advertiserRefferer, cost );
					TapjoyContentController.TrackEvent( TapjoyContentController.TrackCategory.SpinGacha, "Spin Gacha", "Ticket Gacha", eventName, lotteryCount );
					break;
				}
			}
			catch ( Exception e ) 
			{
				Debug.LogError( e.Message );
			}
		};
		// A virtual-coin shortage shows the gem dialog; game coin and game point shortages show
		// the general cost dialog.
		script.NotEnoughTheVirtualcoinCallback = () => { CostGemShortErrorDialog(); };
		script.NotEnoughTheGamecoinCallback = () => { CostShortErrorDialog(); };
		script.NotEnoughTheGamepointCallback = () => { CostShortErrorDialog(); };
		script.DestroyCallback = () => {
			Destroy(apiRequest);
			apiRequest = null;
		};
		// Saved before ReqStart so the success callback finds it. It holds the request's result as
		// it is before sending, plus the act type, the atlas number and the selected entry's cost.
		SingletonFactory<cTemporaryStorage>.getInstance(false).Save( eTemporaryStorage.GACHA_RESULT, new cGachaResultInfo( script.GachaResult, mGachaInfo.GetGachaActType(), mGachaInfo.GetAtlasNum(), mGachaInfo.GetGachaCost(mSelectGachaInfoNo) ) );
		script.ReqStart();

		yield return null;

		// The scene changes one frame after ReqStart, without waiting for the response.
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Gacha, "GachaStaging", false, true);

		yield return null;
	}

	/// <summary>
	/// ガチャ詳細を開く
	/// </summary>
	protected void OpenGachaDetail()
	{
		uint gachaId = mGachaInfo.GetGachaId();
		
		// The gacha id is put in temporary storage before the web view opens.
		SingletonFactory<cTemporaryStorage>.getInstance( false ).Save( eTemporaryStorage.GACHA_ID , gachaId );
		cScrWebviewBase.StartWebView( cSceneGroup.Group.Gacha , "GachaDetailList" );
	}
	
	/// <summary>
	/// ガチャ一覧を取得。
	/// </summary>
	/// <returns>
	/// The co_ get gacha prize list.
	/// </returns>
	private IEnumerator co_GetGachaPrizeList()
	{
		// On success the detail info is stored and the dialog is built; the loop waits while the
		// request is pending, then destroys its host object.
		GameObject apiRequest = new GameObject("GetGachaPrizeList");
		cGetGachaPrizeListReqest script = apiRequest.AddComponent<cGetGachaPrizeListReqest>();

		script.AttachComponent( this.mGachaInfo.GetGachaId() );
		script.SucceededCallback = () => {
			mGachaDetailInfo = script.GachaDetailInfo;

			OpenGachaDetailExe();
		};
		script.ReqStart();
		
		while(script.IsWaitingRequest())
		{
			yield return null;
		}

		Destroy(apiRequest);
		apiRequest = null;
	}
	
	/// <summary>
	/// ガチャ詳細を開く処理。
	/// </summary>
	private void OpenGachaDetailExe()
	{
		// Nothing is shown until a prize list has been received.
		if ( mGachaDetailInfo == null )
		{
			return;
		}

		cMenuTextManager menu = cMenuTextManager.GetManager() ;
		if ( menu == null )
		{
			return ;
		}

		string[] texts = menu.GetMenuTexts( "GachaDetailList" ) ;
		
		// The caption fills {0} of text 1 with the localised title for this gacha's suffix.
		string caption = string.Format( texts[ 1 ] , cText.get( "gacha_unit_text.Title_" + this.mGachaInfo.GetSuffix() ) ) ;
		string message = texts[ 2 ] ;

		// 出現確率の作成
		string lineStr = "";
		// Example: rarity 5 with ratio 3 gives "・☆5：3%" followed by a newline.
		string format = "・☆{0}：{1}%\n";
		StringBuilder ratioSB = new StringBuilder();
		
		GetGachaPrizeList.RarityDispInfo[] rarityDispInfos = mGachaDetailInfo.GetRarityDispInfo();
		int rarityCount = rarityDispInfos.Length;
		for( int i = 0; i < rarityCount; i++ )
		{
			lineStr = string.Format(format, rarityDispInfos[ i ].rarity, rarityDispInfos[ i ].ratio);
			ratioSB.Append(lineStr);
		}
		
		// 放出アイテムの作成
		lineStr = "";
		format = "・☆{0}：{1}\n";
		StringBuilder prizeInfoSB = new StringBuilder();

		// カードは無いので気にしなくてOK
		GetGachaPrizeList.PrizeInfo[] prizeInfos = this.mGachaDetailInfo.GetPrizeInfo();
		int prizeInfoCount = prizeInfos.Length;
		for ( int j = 0 ; j < prizeInfoCount ; j++ )
		{ 
			GetGachaPrizeList.RatioInfo[] ratioInfos = prizeInfos[ j ].ratioInfo;
			int ratioInfoCount = ratioInfos.Length;
			for ( int k = 0 ; k < ratioInfoCount ; k++ )
			{
				// Only parts and materials add a line, and other item types are skipped. Material
				// prize ids are parsed as uint, and a non-numeric id throws FormatException.
				switch ( ratioInfos[ k ].itemType )
				{
				case eItemType.PART :
					cPartsInfo partsInfo = new cPartsInfo( ratioInfos[ k ].prizeId );
					lineStr = string.Format( format , partsInfo.Rarity , partsInfo.Name );
					prizeInfoSB.Append( lineStr );
					break;
				case eItemType.MTRL :
					cMaterialInfo materialInfo = new cMaterialInfo( uint.Parse( ratioInfos[ k ].prizeId ) );
					lineStr = string.Format( format , materialInfo.Rarity , materialInfo.Name );
					prizeInfoSB.Append( lineStr );
					break;
				}
			}
		}

		// {0} of the message gets the rarity ratios and {1} the prize list.
		message = string.Format(message, ratioSB.ToString(), prizeInfoSB.ToString());

		// notice dialogを表示する。
		cScrCommon.ShowDialogNotice(caption, message, string.Empty, null, null);
	}
	
	/// <summary>
	/// 破棄時イベント
	/// </summary>
	private void OnDisable()
	{
		// Clear nulls mGachaInfo and unloads the textures, so SetInfo must run again after
		// re-enabling, before any button is used.
		Clear();
	}
}
