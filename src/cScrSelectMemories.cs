/*
 * Shows a memories selection screen over six slots of the main doll, in one of three modes that
 * ChangeScene stores in cTemporaryStorage before loading the scene. Boot reads the mode back,
 * points the back button at the scene for that mode, and starts a coroutine that holds the boot
 * listener until the album snapshot download reports success or error. When the scene starts, the
 * view gets the doll array plus decide, cancel and page-change callbacks. A confirmed decision
 * sets m_decide_flag, and the shutdown handler then either uploads the chosen page (Save) or
 * records it as the album slot (Vs).
 */
using UnityEngine;
using System;
using System.Collections;
using Common.Game.Const;

/// <summary>
/// メモリーズセレクト画面
/// </summary>
public class cScrSelectMemories : cScene
{
	// 画面モード
	public enum enmType{
		Save,	// 保存もできるタイプ
		Vs,		// VS用
		Reading	// 閲覧モード
	}
	/// <summary>
	/// When no mode is found in temporary storage, this keeps its previous value, which is Save,
	/// the first enum member, on a fresh component.
	/// </summary>
	private enmType m_type					;	// 表示タイプ
	
	/// <summary>
	/// Gates Decide and Cancel so that only one of them acts. It is set after the view is filled
	/// and again when the confirm dialog is cancelled.
	/// </summary>
	private bool m_active_select			;	// 決定処理を処理するか
	/// <summary>
	/// Set only by DialogDecide; it is what makes the shutdown handler save anything.
	/// </summary>
	private bool m_decide_flag				;	// 決定ボタンが押されたか
	private bool m_download_finished		;	// データのダウンロード終了フラグ
	private bool m_download_error			;	// データのダウンロードエラーフラグ

	private bool m_upload_finished			;	// データの登録終了フラグ
	private bool m_upload_error				;	// データの登録エラーフラグ

	// ヘルプ
	private GameObject m_tutorial_help		;
	
	// ドール情報
	private cMenuDoll[] m_dolls				;	// ドール情報
	/// <summary>
	/// Slot 0 is the live main doll and slots 1 to 5 come from album snapshots, as built by
	/// CreateMenuDoll.
	/// </summary>
	private readonly int m_doll_num = 6		;	// ドール数

	/// <summary>
	/// Index into m_dolls of the page on screen, read by Decide and by the Vs save at shutdown.
	/// </summary>
	private int m_page_no					;	// ページ数

	////////////////////////////////////////

	/// <summary>
	/// シーンチェンジ
	/// </summary>
	public static void ChangeScene( enmType type )
	{
		cSceneLoader loader = cSceneLoader.GetMan() ;
		if( loader )
		{
			cTemporaryStorage temporary_storage = SingletonFactory<cTemporaryStorage>.getInstance() ;
			if( temporary_storage != null )
			{
				// The mode must be stored before the scene change, because boot reads it back from
				// the same storage key.
				temporary_storage.Save( eTemporaryStorage.MEMORIES_TYPE , type ) ;
			}
			
			loader.ChangeScene( cSceneGroup.Group.Mission , "SelectMemories" , false , true ) ;
		}
	}

	/// <summary>
	/// Viewリクエスト
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener ) ;

		cMenuDoll doll = cDollUtl.GetMainDoll();
		if( doll != null )
		{
			// The main doll's parameters are recalculated before the slot dolls are built.
			doll.ParamInfo.CalcParameters( null ) ;
		}

		// 各変数初期化
		m_active_select			= false ;
		m_decide_flag			= false ;
		m_download_finished		= false ;
		m_download_error		= false ;

		m_upload_finished		= false ;
		m_upload_error			= false ;
		m_tutorial_help			= null ;

		m_page_no				= 0;

		// ドールの初期化
		m_dolls = new cMenuDoll[m_doll_num];
		if(m_dolls != null)
		{
			for(int i=0; i<m_dolls.Length; i++)
			{
				// Built from whatever snapshots are loaded now, then rebuilt in DownloadSucceeded
				// once fresh data arrives.
				m_dolls[i] = CreateMenuDoll((uint)i);
			}
		}

		// Viewの初期化
		InitRoot( mGUIObjectNames[ 0 ] ) ;

		// 表示状態を取得して変数に保存して置きたい
		cTemporaryStorage temporary_storage = SingletonFactory<cTemporaryStorage>.getInstance() ;
		if( temporary_storage != null )
		{
			object value = temporary_storage.Load( eTemporaryStorage.MEMORIES_TYPE ) ;
			if( value != null )
			{
				// The stored object is unboxed directly as enmType.
				m_type = (enmType)value ;
			}
		}

		// 戻るボタンの調整
		cScrBackButton back_button = GetComponent<cScrBackButton>() ;
		if( back_button != null )
		{
			// Save returns to the home menu, Vs returns to the competition mission select, and
			// Reading returns to doll maintenance.
			if( m_type == enmType.Save )
			{
				back_button.SetBackScene( cSceneGroup.Group.Home , "Menu" ) ;
			}
			else if( m_type == enmType.Vs )
			{
				back_button.SetBackScene( cSceneGroup.Group.Mission , "MissionSelectCompe" ) ;
			}
			else
			{
				back_button.SetBackScene( cSceneGroup.Group.Doll , "DollMaintenanceSelect" ) ;
			}
		}

		// データのダウンロード開始(ここで開始しておく)
		StartCoroutine( DownloadData( listener ) )  ;

		// 表示状況に応じてフッター制御
		if( m_type != enmType.Reading )
		{
			// The footer is lowered in Save and Vs modes only; SceneEndNortifyMessage raises it
			// again under the same condition.
			cScrNavigation.DownFooter() ;
		}
	}

	/// <summary>
	/// シーンの削除処理
	/// </summary>
	public override void ListenSceneEndingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneEndingWaitMessage( listener ) ;
	}

	/// <summary>
	/// ロードシーン開始後のちょい遅れ
	/// </summary>
	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );
	}

	/// <summary>
	/// シーンの開始処理
	/// データを読み込んでからの画面処理
	/// </summary>
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener ) ;

		// After a download error the screen backs out instead of filling the view, and selection
		// stays disabled.
		if( m_download_error )
		{
			// ダウンロードに失敗していれば戻る
			StartCoroutine( co_DownloadError() ) ;
		}
		else if( m_root )
		{
			cSelectMemoriesInfoView view = m_root.GetComponent<cSelectMemoriesInfoView>() ;
			if( view != null )
			{
				cMenuDoll doll = cDollUtl.GetMainDoll() ;
				// Page defaults to 1 and slot to 0. In Vs mode the page becomes the album slot
				// saved for the main doll; for example, a saved slot 3 opens page 3, and no album
				// entry opens page 0.
				uint page = 1 ;
				uint slot = 0 ;
				if( doll != null )
				{
					cAlbumInfo albuminfo = SystemData.CompeData.GetAlbum( doll.ParamInfo.DollPid ) ;
					if( albuminfo != null )
					{
						slot = albuminfo.SlotNo ;
					}
					if( m_type == enmType.Vs )
					{
						// VS用は登録済みのスロットを表示する
						page = slot ;
					}
					else if( m_type == enmType.Save && SingletonBehaviour<cTutorial>.Instance.IsFirstMemories() )
					{
						// 初回はヘルプを表示する
						m_tutorial_help = CreateHelpIcon( 0 , true , true ) ;
					}
				}
				m_page_no = (int)page ;
				view.SetInfo( m_dolls , m_type , (int)page , (int)slot , new Action( Decide ) , new Action( Cancel ) , new Action<int>( PageChange ) , m_tutorial_help ) ;
			}
			// Selection is enabled only here, after the view root was found and the download
			// succeeded.
			m_active_select = true ;
		}

		// 表示タイプによってシーンテキストを切り替える
		if( m_type == enmType.Save )
		{
			// Vs mode keeps the default scene text.
			SetSceneText( "SaveMemories" ) ;
		}
		else if( m_type == enmType.Reading )
		{
			SetSceneText( "ReadingMemories" ) ;
		}
	}

	/// <summary>
	/// シーンの終了処理
	/// </summary>
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);

		// 決定ボタンを押して戻ってくるときはデータ更新
		if( m_decide_flag )
		{
			// 表示タイプによって処理を切り替える
			if( m_type == enmType.Save )
			{
				if( m_root != null )
				{
					cSelectMemoriesInfoView view = m_root.GetComponent<cSelectMemoriesInfoView>() ;
					if( view != null )
					{
						// データをアップロードしてから戻る
						StartCoroutine( UploadData( listener , m_page_no ) );
					}
				}
			}
			else if( m_type == enmType.Vs )
			{
				cSelectMemoriesInfoView view = m_root.GetComponent<cSelectMemoriesInfoView>() ;
				if( view != null )
				{
					int combatpower = 0;
					cMenuDoll doll = null;
					// The bounds check keeps the index within the six dolls; an empty or
					// out-of-range page saves a combat power of 0.
					if( m_dolls != null && m_page_no > -1 && m_page_no < m_dolls.Length )
					{
						// 数字で認識してるので、配列順が変わるとここも変わる
						doll = m_dolls[m_page_no];
					}
					if( doll != null )
					{
						combatpower = cDollUtl.GetCombatPower( doll.ParamInfo.TotalParam );
					}
					// The page number becomes the main doll's album slot, which
					// SceneStartNortifyMessage later reads back as the Vs start page.
					SystemData.CompeData.SaveAlbum( cDollUtl.GetMainDoll().ParamInfo.DollPid , (uint)m_page_no , combatpower );
				}
			}
		}
	}

	/// <summary>
	/// シーンの終了処理
	/// </summary>
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		// 保存時に保存を実行していれば通知する
		if( m_upload_finished && !m_upload_error )
		{
			cTemporaryStorage temporary_storage = SingletonFactory<cTemporaryStorage>.getInstance();
			if(temporary_storage != null)
			{
				temporary_storage.Save( eTemporaryStorage.MEMORIES_SAVE , false );
			}
		}

		if( m_tutorial_help != null )
		{
			// Only the help icon made on a first Save visit exists here; the field is cleared
			// either way.
			Destroy( m_tutorial_help );
		}
		m_tutorial_help = null;

		// ドールの初期化
		if( m_dolls != null )
		{
			for( int i=0; i<m_dolls.Length; i++ )
			{
				m_dolls[i] = null;
			}
			m_dolls = null;
		}

		if( m_type != enmType.Reading )
		{
			cScrNavigation.UpFooter() ;
		}
	}

	/// <summary>
	/// データのダウンロード開始
	/// </summary>
	IEnumerator DownloadData( IWaitListener listener)
	{
		// 初期動作開始
		listener.Enter( this ) ;

		// データのダウンロードを開始する
		m_download_finished = false ;
		m_download_error = false ;
		// The request coroutine is awaited, and the loop then also waits for one of the two
		// callbacks, so listener.Exit follows DownloadSucceeded or DownloadError.
		yield return StartCoroutine( cGetAlbumDollSnapshotRequest.co_GetAlbumDollSnapshot( DownloadSucceeded, DownloadError, false)) ;
		while(!m_download_finished)
		{
			yield return null;
		}
		
		// 初期化全体終了
		listener.Exit( this ) ;
	}

	/// <summary>
	/// データのダウンロード完了
	/// </summary>
	void DownloadSucceeded()
	{
		// ドールの初期化
		if( m_dolls != null )
		{
			for( int i=0; i<m_dolls.Length; i++ )
			{
				// All six slots are rebuilt so snapshots fetched by the download are picked up.
				m_dolls[i] = CreateMenuDoll((uint)i);
			}
		}
		
		// 取得終了
		m_download_finished = true ;
		m_download_error = false ;
	}

	/// <summary>
	/// データのダウンロードエラー
	/// </summary>
	void DownloadError()
	{
		// 取得終了
		m_download_finished = true ;
		m_download_error = true ;
	}

	/// <summary>
	/// ダウンロードエラー時の処理
	/// </summary>
	IEnumerator co_DownloadError()
	{
		// サーバー通信エラー画面の表示待ち
		yield return null ;	
		// Two frames pass first so the server communication error screen can appear before the
		// scene goes back.
		yield return null ;

		// 戻るボタンを取得する
		cScrBackButton back = GetComponent<cScrBackButton>() ;
		if( back != null )
		{
			// 戻るボタンが効いていれば戻る
			back.SendMessage( "SceneBack" ) ;
		}
		yield return null ;	
	}

	/// <summary>
	/// データのアップロード
	/// </summary>
	IEnumerator UploadData( IWaitListener listener , int page_no )
	{
		// 初期動作開始
		listener.Enter( this ) ;

		// ダウンロード処理開始
		m_upload_finished = false ;
		m_upload_error = false ;

		// API通信用のスクリプト
		GameObject obj = new GameObject("cSetAlbumDollSnapshotRequest");
		cSetAlbumDollSnapshotRequest api = obj.AddComponentOnce< cSetAlbumDollSnapshotRequest >();

		// 成功時
		api.SucceededCallback = () => {
			UploadSucceeded();
		} ;

		// 失敗時の登録
		api.ErrorCallback = () => {
			UploadError();
		};

		// 削除用コールバック
		api.DestroyCallback = ()=> {
			Destroy(obj);
		};

		// データの設定
		api.AttachComponent( (uint)page_no );

		// API開始
		api.ReqStart();

		// 取得待ち
		while( !m_upload_finished )
		{
			yield return null ;
		}

		// 初期化終了
		listener.Exit( this ) ;
	}

	/// <summary>
	/// データのアップロード完了
	/// </summary>
	void UploadSucceeded()
	{
		m_upload_finished = true;
		m_upload_error = false;
	}

	/// <summary>
	/// データのアップロードエラー
	/// </summary>
	void UploadError()
	{
		m_upload_finished = true;
		m_upload_error = true;
	}

	/// <summary>
	/// アルバムのアイコン情報をとってくる
	/// </summary>
	cMenuDoll CreateMenuDoll(uint slot)
	{
		// Slot 0 is the manager's main doll. Other slots look up the main doll's snapshot by its
		// pid and the slot number. Any missing piece yields null.
		if(slot == 0)
		{
			cMenuDollManager manager = cMenuDollManager.GetManager();
			if(manager != null)
			{
				return manager.GetMainDoll();
			}
		}
		else
		{
			cMenuDoll doll = cDollUtl.GetMainDoll();
			if(doll != null)
			{
				GameSys.Data.IDB.Impl.UserDollData dolldata = doll.DollData;
				if(dolldata != null)
				{
					GameSys.Data.IDB.Impl.AlbumDollSnapshot snapshot = null;
					GameSys.Data.IDB.Impl.AlbumDollSnapshotList list = IDBManager.Instance[GameSys.Data.IDB.eIDBD.album_doll_snapshot] as GameSys.Data.IDB.Impl.AlbumDollSnapshotList;
					if(list != null)
					{
						snapshot = list.GetSnapshot(dolldata.dollPid, slot);
						if(snapshot != null)
						{
							return new cMenuDoll(snapshot);
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 決定
	/// </summary>
	void Decide()
	{
		if( m_active_select )
		{
			// 保存or読み込みを確認するダイアログを表示
			string command = "SavingMemories" ;	// 保存の場合はこちらを使用
			// The command stays SavingMemories unless the current page already holds a doll, in
			// which case WriteMemories is used. Entries 1 and 2 of its dialog texts become the
			// title and message, used only when at least three texts exist.
			string title = string.Empty ;
			string message = string.Empty ;

			// Vs mode skips confirmation and decides at once.
			if( m_type == cScrSelectMemories.enmType.Vs )
			{
				// 表示画面によって更新するかどうかを変化させる
				DialogDecide() ;
			}
			else
			{
				cSelectMemoriesInfoView view = m_root.GetComponent<cSelectMemoriesInfoView>();
				cMenuDoll doll = null;
				if( m_dolls != null && m_page_no > -1 && m_page_no < m_dolls.Length )
				{
					doll = m_dolls[m_page_no];
				}
				if( view != null && doll != null )
				{
					command = "WriteMemories" ;
				}

				string[] texts = cMenuTextManager.GetDialogTexts(command) ;
				if(texts != null && texts.Length > 2)
				{
					title = texts[1];
					message = texts[2] ;
				}
				cScrDialogYesNo scr = cScrCommon.ShowDialogYesNo(title,
				                                  message,
				                                  string.Empty,
				                                  new Action (DialogDecide),
				                                  null,
				                                  13) ;
				
				if( scr != null )
				{
					// Cancelling the dialog goes to DialogCancel, which re-enables selection.
					scr.SetSceneEndCancelCallback( new Action( DialogCancel ) ) ;
					cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Mission , false , "DialogYesNo" ) ;
				}
			}
		}
		// Cleared on every path, so further taps do nothing until DialogCancel turns selection
		// back on.
		m_active_select = false ;
	}

	/// <summary>
	/// キャンセル
	/// </summary>
	void Cancel()
	{
		if( m_active_select )
		{
			// 戻るボタンを取得する
			cScrBackButton back = GetComponent<cScrBackButton>() ;
			if( back != null )
			{
				// 戻るボタンが効いていれば戻る
				back.SendMessage( "SceneBack" ) ;
			}
		}
		// Like Decide, this clears the flag whether or not it acted.
		m_active_select = false ;
	}

	/// <summary>
	/// 指定のページ番号リストアップ
	/// </summary>
	/// <param name="page_no">ページ番号</param>
	void PageChange( int page_no )
	{
		cSelectMemoriesInfoView view = m_root.GetComponent<cSelectMemoriesInfoView>() ;
		if( view != null )
		{
			cMenuDoll doll = cDollUtl.GetMainDoll();
			uint slot = 0;
			if( doll != null && doll.ParamInfo != null )
			{
				// The saved album slot is re-read on each page change and handed to the view
				// together with the new page.
				cAlbumInfo albuminfo = SystemData.CompeData.GetAlbum( doll.ParamInfo.DollPid );
				if( albuminfo != null )
				{
					slot = albuminfo.SlotNo;
				}
			}
			view.SetViewInfo( m_dolls , m_type , page_no , (int)slot , false );
			// The page index is updated only after the view has been refreshed, and only when the
			// view exists.
			m_page_no = page_no;
		}
	}

	/// <summary>
	/// ダイアログ決定
	/// </summary>
	void DialogDecide()
	{
		// 戻るボタンを取得する
		cScrBackButton back = GetComponent<cScrBackButton>() ;
		cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Mission , true , string.Empty ) ;
		if( back != null )
		{
			// 戻るボタンが効いていれば戻る
			back.SendMessage( "SceneBack" ) ;
		}
		// シーンシャットダウンで更新処理がある
		m_decide_flag = true ;
	}

	/// <summary>
	/// ダイアログキャンセル
	/// </summary>
	void DialogCancel()
	{
		cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Mission , true , string.Empty ) ;
		m_active_select = true ;
	}

	/// <summary>
	/// シーンスタートイベント
	/// </summary>
	protected override void OnStartScene( object parameter )
	{
		// サブシーンにバックボタンを閉じるように指示する
		cScrBackButton back = GetComponent<cScrBackButton>() ;
		if( back != null )
		{
			// While a sub scene runs, the back button here is switched off.
			back.BackOff = true ;
		}
	}

	/// <summary>
	/// シーンエンドイベント
	/// </summary>
	protected override void OnEndScene( object parameter )
	{
		// The parameter must be a string or null; only a null or empty value turns the back button
		// on again.
		string value = (string)parameter ;

		cScrBackButton back = GetComponent<cScrBackButton>() ;
		if( back != null && string.IsNullOrEmpty( value ) == true )
		{
			// 全体バックボタンを許可
			back.BackOff = false ;
		}
	}
}
