/*
 * Fills the shared header (currency, doll name, age, condition, calendar and rating) under a root
 * object, and offers static helpers for the energy gauge and timer. SetHeaderInfo and SetDateInfo
 * both store the root in mRootObj, which the private setters and ShowNewSeasonBanner then search,
 * so one of them must run before the banner is shown. As a plain serializable class, it runs its
 * rating update as a coroutine on the cScrHeader it is given. The static energy methods take their
 * own root and use no instance state.
 */
using UnityEngine;
using System;
using System.Collections;


[Serializable]
public class cHeaderInfoView
{
	private const string mTopObjectName = "Anchor(top)";
	/// <summary>
	/// Root of the header hierarchy; it is null until SetHeaderInfo or SetDateInfo runs, and each
	/// call replaces it.
	/// </summary>
	private GameObject mRootObj;
	private string mTopRootObjectName = "Anchor(top)/top_slide/Sprite (cmn_bg01)";
	private string mLeftRootObjectName = "Anchor(topleft)/left_slide/Sprite (cmn_bg01)";
	private string mRightRootObjectName = "Anchor(topright)/right_slide/Sprite (cmn_bg01)";
	private string mCenterBannerRootName = "Anchor(center)/bannerRoot";
	private string mNewSeasonBannerPath = "Prefabs/Gui/Menu/Scenes/Common/bannerNewSeasonStart";

	/// <summary>
	/// These names begin with a slash so they can be appended to a root path, e.g. the right root
	/// plus the jem name gives "Anchor(topright)/right_slide/Sprite (cmn_bg01)/JEM/cmn_font(jem)".
	/// </summary>
	private string mJemNumObjectName = "/JEM/cmn_font(jem)";
	private string mCristalNumObjectName = "/COIN/cmn_font(crystal)";
	private string mDollNameObjectName = "/Name/cmn_font(dollname)";
	private string mDollAgeObjectName = "/Age/cmn_font(dollage)";
	private string mDollConditionObjectName = "/Condition/cmn_font(Condition)";

	private string mRatingDispDayName = "cmn_font(LimitDay)";
	private string mEffectTriggerName = "ui_EFF_Trigger";
	private string mRatingDispNumName = "cmn_font(Section)";
	/// <summary>
	/// Evaluation sprites: the rating display shows every entry but the first, and the training-end
	/// display shows only the first.
	/// </summary>
	private string[] mRatingEva = new string[]{ "Sprite(cmn_ico_evaTxt01)", "Sprite(cmn_ico_evaTxt02)", "Sprite(cmn_ico_evaTxt03)"};
	private string mPhysicalIconObjectName = "Condition/Sprite(Condition)";

	private static string mEnergyRootObjectName = "Anchor(topright)/right_slide";
	private static string mEnergyIconObjectName = "/EN/EN_Gauge/ENGaugeFG"; 
	private static string mEnergyTimeObjectName = "/EN/cmn_font(TimeNum)"; 

	public void SetHeaderInfo(cHeaderInfo info, GameObject root)
	{
		//ルートオブジェクトを記録
		mRootObj = root;

		//ジェムの数字を描画
		SetJemNum(info.JemNum );

		//クリスタルの数字を描画
		SetCristalNum(info.CristalNum );

		//ドールの名前を描画
		SetDollName( info.DollName );

		//ドールの歳を描画
		SetDollAge( info.DollTurnInfo.MakePeriodText() );

		//ドールの状態を描画
	     SetDollCondition( info.ConditionInfo.Condition );

		//体調アイコンの切り替え
		SetPhysicalIcon(info.ConditionInfo.Condition);

		//年月日を描画
		SetGameTime(info.GameTurnInfo);
	}
	
	/// <summary>
	/// With no_anim false, the calendar sequence is restarted and the rating update waits for the
	/// effect trigger; with no_anim true, the update runs at once. Nothing happens when root is
	/// null, and the rating part is skipped when scr_header is null.
	/// </summary>
	public void SetDateInfo(cScrHeader scr_header, cHeaderInfo info, GameObject root, bool no_anim )
	{
		//ルートオブジェクトを記録
		mRootObj = root;

		if( mRootObj != null )
		{
			if( no_anim == false )
			{
				//カレンダーシート
				GameObject calseq_obj = cGameObjectUtl.FindInChildren( mRootObj, mTopObjectName );
				if( calseq_obj != null )
				{
					CompSequenceManager comp_seq =  calseq_obj.GetComponent<CompSequenceManager>();
					if( comp_seq != null )
					{
						comp_seq.Reset();
						// The sequence is reset before its "DayPass" value is set and it is
						// played, so each call replays it from the start.
						comp_seq.SetString("DayPass", "1");
						comp_seq.Play();
					}
				}
			}
			if( scr_header != null )
			{
				//日付のルート
				GameObject date_root = cGameObjectUtl.FindInChildren( mRootObj, mTopRootObjectName );

				//エフェクトが発動するまで待つ
				GameObject effect_obj = null;
				if( no_anim == false )
				{
					GameObject obj = cGameObjectUtl.FindInChildren( date_root, mRatingDispDayName );
					effect_obj = cGameObjectUtl.FindInChildren( obj, mEffectTriggerName );
				}

				// StartCoroutine runs co_ChangeEffect up to its first yield at once, so when
				// effect_obj is null the labels are already updated when this returns.
				scr_header.StartCoroutine( co_ChangeEffect(date_root, effect_obj, info.RatingDay, info.RatingNum) );
			}
		}
	}



	public GameObject ShowNewSeasonBanner()
	{
		UnityEngine.Object src_obj = Resources.Load( mNewSeasonBannerPath );
		GameObject root_obj = cGameObjectUtl.FindInChildren( mRootObj, mCenterBannerRootName );
		GameObject inst_obj = null;


		if( src_obj != null && root_obj != null )
		{
			if( root_obj.transform.FindChild( src_obj.name ) )
			{
				// A banner left by an earlier call is destroyed first; Destroy takes effect at the
				// end of the frame, so both objects exist for that frame.
				UnityEngine.Object.Destroy( root_obj.transform.FindChild( src_obj.name ).gameObject );
			}
			
			inst_obj = (GameObject)GameObject.Instantiate( src_obj );
			// Renaming drops the "(Clone)" suffix that Instantiate adds, so the next call finds
			// this instance by the prefab name and replaces it.
			inst_obj.name = src_obj.name;
			inst_obj.transform.parent = root_obj.transform;
			inst_obj.transform.localPosition = Vector3.zero;
			inst_obj.transform.localScale = Vector3.one;
		}

		return inst_obj;


	}//ShowNewSeasonBanner




	private IEnumerator co_ChangeEffect(GameObject top_obj, GameObject trig_obj, int day, int num)
	{

		//エフェクトが出て来るまで
		if( trig_obj != null )
		{
			// The trigger is switched off here and the loop polls once per frame until other code
			// switches it back on; until then, the labels stay unchanged.
			trig_obj.SetActive( false );
			while( trig_obj.activeSelf == false ){ yield return null; }
		}


		//session後
		if( num > -1 )
		{
			SetRatingDisp(top_obj, day, true);			
			SetRatingDispCommon(top_obj, num);
		}
		else
		{
			// A num of -1 or below gives the training-end state: the day label is emptied and then
			// hidden by SetTrainingEnd.
			SetRatingDisp(top_obj, -1, true);			
			SetTrainingEnd( top_obj );
		}

		
	}//co_ChangeEffect

	//ジェムの数を記録
	private void SetJemNum(int num)
	{
		if( string.IsNullOrEmpty( mJemNumObjectName ) == true )
		{
			return;
		}
		
		//ジェムの名前を指定
		GameObject jem_obj = cGameObjectUtl.FindInChildren(mRootObj, ( mRightRootObjectName + mJemNumObjectName ) );
		cNguiUtl.SetLabel( jem_obj, num.ToString() );
	}//SetJemNum



	//クリスタルの状態を記録
	private void SetCristalNum(int num)
	{
		if( string.IsNullOrEmpty( mCristalNumObjectName ) == true )
		{
			return;
		}
		
		//クリスタルの数を指定
		GameObject cristal_obj = cGameObjectUtl.FindInChildren(mRootObj, ( mRightRootObjectName + mCristalNumObjectName) );
		cNguiUtl.SetLabel( cristal_obj, cStringUtl.Price( num ) );
	}//SetCristalNum



	//ドールの名前を記録
	private void SetDollName(string name)
	{
		if( string.IsNullOrEmpty( mDollNameObjectName ) == true )
		{
			return;
		}
		
		//ドールの名前を指定
		GameObject doll_name_obj = cGameObjectUtl.FindInChildren(mRootObj, ( mLeftRootObjectName + mDollNameObjectName ) );
		cNguiUtl.SetLabel( doll_name_obj, name );
	}//SetDollName


	//ドールの年齢を記録
	private void SetDollAge(string period)
	{
		if( string.IsNullOrEmpty( mDollAgeObjectName ) == true )
		{
			return;
		}

		//ドールの年齢を指定
		GameObject doll_age_obj = cGameObjectUtl.FindInChildren(mRootObj, ( mLeftRootObjectName + mDollAgeObjectName ) );
		cNguiUtl.SetLabel( doll_age_obj, period );
	}//SetDollAge



	//ドールの状態を記録
	private void SetDollCondition(int condition)
	{
		if( string.IsNullOrEmpty( mDollConditionObjectName ) == true )
		{
			return;
		}

		//ドールの状態を指定
		GameObject doll_condition_obj = cGameObjectUtl.FindInChildren(mRootObj, ( mLeftRootObjectName + mDollConditionObjectName ) );
		cNguiUtl.SetLabel( doll_condition_obj, condition.ToString() + "%" );
	}//SetDollCondition




	//エネルギーアイコンの表示・非表示
	public static void SetEnergyIcon(Transform enRoot, bool active = true)
	{
		if(enRoot != null){
			// The gauge path ends at ENGaugeFG, so its grandparent is the EN object, and that
			// object is shown or hidden as a whole.
			Transform tr = enRoot.Find(mEnergyRootObjectName + mEnergyIconObjectName);
			if(tr != null){
				if(tr.parent != null &&  tr.parent.parent != null){
					tr.parent.parent.gameObject.SetActive(active);
				}

				if(active == true){

					UISlider sl = tr.GetComponent<UISlider>();
					if(sl != null){
						//フィルター値の更新
						cUserDataManager udm = cUserDataManager.GetManager();
						if(udm != null)
						{
							float max = (float)udm.GetStaminaMax();
							float num = (float)udm.GetStaminaNow();

							// The slider fraction is current stamina over maximum stamina, e.g. 30
							// of 60 gives 0.5; it is refreshed only when active is true.
							sl.value = (float)num / (float)max;
						}
					}
				}
			}
		}
	}//SetEnergyIcon
	//エネルギーあと何分表記の表示・非表示
	public static bool SetEnergyTime(Transform enRoot, bool active = true)
	{
		if(enRoot != null && string.IsNullOrEmpty( mEnergyTimeObjectName ) == false )
		{
			Transform tr = enRoot.Find(mEnergyRootObjectName + mEnergyTimeObjectName);
			if(tr != null){
				if(tr.parent != null && tr.parent.parent != null){
					// The time label sits directly under EN, so here the grandparent is
					// right_slide itself.
					tr.parent.parent.gameObject.SetActive(active);
				}

				if(active == true){

					cUserDataManager udm = cUserDataManager.GetManager();
					if(udm != null)
					{
						//ステータスタイム次項更新
						udm.GetStaminaInfo().Update();
						int sec = udm.GetStaminaInfo().Second;

						// Seconds are split into minutes and two-digit seconds, e.g. 125 becomes
						// "2:05" and 1200 becomes "20:00".
						cNguiUtl.SetLabel( tr, string.Format("{0}:{1:D2}",sec / 60,sec % 60));

						//スタミナの分カウントアップ
						if(sec % 1200 == 0){
							// True comes back only when the seconds are an exact multiple of 1200,
							// including 0. Any other value, or a missing root, label or manager,
							// gives false.
							return true;
						}
					}
				}
			}
		}

		return false;
	}//SetEnergyTime


	//エネルギー数の表示
	public static void SetCompeEnergyIcon(GameObject enRoot)
	{
		if(enRoot != null){


			cUserDataManager udm = cUserDataManager.GetManager();
			if(udm != null)
			{
				//エネルギー値の更新
				int max = udm.GetStaminaMax();
				int num = udm.GetStaminaNow();

				Transform tr;
				tr = enRoot.transform.Find("cmn_font(vs_num_R)");
				// The right label gets the maximum and the left one the current amount, e.g. 40 of
				// 60 shows 40 left and 60 right.
				cNguiUtl.SetLabel( tr, max.ToString());
				tr = enRoot.transform.Find("cmn_font(vs_num_L)");
				cNguiUtl.SetLabel( tr, num.ToString());
			}
		}
	}//SetCompeEnergyIcon
	//エネルギーあと何分表記の表示
	public static bool SetCompeEnergyTime(GameObject enRoot)
	{
		if(enRoot != null ){
			
			cUserDataManager udm = cUserDataManager.GetManager();
			if(udm != null)
			{
				//ステータスタイム次項更新
				udm.GetStaminaInfo().Update();
				int sec = udm.GetStaminaInfo().Second;
				
				Transform tr;
				tr = enRoot.transform.Find("cmn_font(TimeNum)");
				// This follows the same countdown format and return rule as SetEnergyTime, but the
				// label is found directly under enRoot and its visibility is never changed.
				cNguiUtl.SetLabel( tr, string.Format("{0}:{1:D2}",sec / 60,sec % 60));
				
				//スタミナの分カウントアップ
				if(sec % 1200 == 0){
					return true;
				}
			}
		}
		
		return false;
	}//SetCompeEnergyTime


	//体調のアイコンを切り替え
	private void SetPhysicalIcon(int physical)
	{
		// Unlike the other setters, this one finds the icon with GameObject.Find across the scene
		// rather than under mRootObj, so only an active object on that path is found.
		if( string.IsNullOrEmpty( mPhysicalIconObjectName ) == true )
		{
			return;
		}

		//現在の状態を取得
		cConditionInfo info = new cConditionInfo(physical);

		//オブジェクトを調査
		GameObject  obj = GameObject.Find( mPhysicalIconObjectName );


		//Spriteを切り替え
		cSpriteUtl.SetSprite(obj, info.MakeIconName());

	}//SetPhysicalIcon



	private void SetGameTime(cGameTurnInfo info)
	{
		// The calendar view lives on the left root; it is added on first use and reused by later
		// calls.
		GameObject root = cGameObjectUtl.FindInChildren(mRootObj, mLeftRootObjectName );
		if( root != null )
		{
			//カレンダー表示コンポーネント
			cCalendarInfoView cal_comp = root.GetComponent<cCalendarInfoView>();

			//見つからなければ作る
			if( cal_comp == null )
			{
				cal_comp = root.AddComponent<cCalendarInfoView>();
			}

			//情報作成
			cCalendarInfo cal_info = new cCalendarInfo( info );

			//反映
			cal_comp.SetCalendarInfo( cal_info );
		}

	}//SetGameTime

	private void SetRatingDisp(GameObject obj, int day, bool no_anim)
	{
		
		if( obj != null )
		{
			GameObject day_obj = cGameObjectUtl.FindInChildren(obj, mRatingDispDayName);
			if( day_obj != null )
			{
				day_obj.SetActive( true );
				UILabel label = day_obj.GetComponent<UILabel>();
				if( label != null )
				{
					// The label is activated either way, but its text is written only when no_anim
					// is true: a day of 5 shows "5", and -1 or below shows nothing.
					if( no_anim )
					{
						if( day > -1 )
						{
							label.text = day.ToString();
						}else
						{
							label.text = string.Empty;
						}
					}
				}
			}
		}
	}
	private void SetRatingDispCommon(GameObject obj, int num)
	{
		
		if( obj != null )
		{
			GameObject num_obj = cGameObjectUtl.FindInChildren(obj, mRatingDispNumName);
			if( num_obj != null )
			{
				num_obj.SetActive( true );
				UILabel label = num_obj.GetComponent<UILabel>();
				if( label != null )
				{
					// The rating number gets an R suffix, e.g. 3 becomes "3R".
					label.text = num.ToString() + "R";
				}
			}
			
			for(int i = 0; i < mRatingEva.Length; ++i){
				GameObject eva_obj = cGameObjectUtl.FindInChildren(obj, mRatingEva[i]);
				if( eva_obj != null )
				{
					eva_obj.SetActive( (i == 0) ? (false) : (true) );
				}
			}
		}
	}

	//序数の文字列を作成
	private string ChengeOrdinal(int num )
	{

		string result = num.ToString();

		// 11, 12 and 13 always take "th"; any other number takes its suffix from its last digit,
		// e.g. 21 gives "21st", 22 gives "22nd" and 40 gives "40th".
		if( num < 11 || 13 < num )
		{
			int keta = num % 10;

			//99,91, 98, 88,...
			
			
			if( keta == 1 )
			{
				result = result + "st";
			}
			else if( keta == 2 )
			{
				result = result + "nd";
			}
			else if( keta == 3 )
			{
				result = result + "rd";
			}
			else
			{
				result = result + "th";
			}
		}else
		{
			result = result + "th";
		}
		
		return result;
	}//ChengeOrdinal
	
	
	private void SetTrainingEnd(GameObject obj)
	{
		
		// Hides both rating labels and shows only the first evaluation sprite, the reverse of
		// SetRatingDispCommon.
		if( obj != null )
		{
			GameObject day_obj = cGameObjectUtl.FindInChildren(obj, mRatingDispDayName);
			if( day_obj != null )
			{
				day_obj.SetActive( false );
			}
			
			GameObject num_obj = cGameObjectUtl.FindInChildren(obj, mRatingDispNumName);
			if( num_obj != null )
			{
				num_obj.SetActive( false );
			}
			
			for(int i = 0; i < mRatingEva.Length; ++i){
				GameObject eva_obj = cGameObjectUtl.FindInChildren(obj, mRatingEva[i]);
				if( eva_obj != null )
				{
					eva_obj.SetActive( (i == 0) ? (true) : (false) );
				}
			}
		}
	}
	
}
