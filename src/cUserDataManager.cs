using System;
using UnityEngine;
using EvviNix.Game;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using SystemData;

/// <summary>
/// ユーザーデータ管理
/// </summary>
public class cUserDataManager : MonoBehaviour
{
	/// <summary>
	/// GetManager looks up the manager by this GameObject name, so the object holding this
	/// component must keep this exact name or lookups return null.
	/// </summary>
	public const string mObjName = "MenuManager";

	//体力値
	public const int STAMINA_BASE = 3;
	/// <summary>
	/// GetStaminaMax clamps STAMINA_BASE to this value, so raising the base alone has no effect
	/// past this cap.
	/// </summary>
	public const int STAMINA_MAX = 3;

	//回復時間
	public const int RECOVERY_TIME = 1200;

	//ヘッダー表示更新
	private bool mbUpdateHeader = false;

	//ユーザーデータ
	private UserCommonData mUserData;
	/// <summary>
	/// Each wallet field may be null when the wallet list or key is missing; every getter below
	/// treats null as a balance of 0.
	/// </summary>
	private UserWallet mUserWalletPaidPoint;
	private UserWallet mUserWalletFreePoint;
	private UserWallet mUserWalletFreeMedal;
	private UserWallet mUserWalletFreeTicket;

	//体力
	cStaminaInfo mStaminaInfo = null;

	//最大ダッシュブースト値
	private int mDashBoostMax = 0;

	//フレンド登録上限
	private int mFriendLimit;

	//体力減少を検知するための現在値一時保持.
	private uint mCurentStaminaLeft = 0;
	/// <summary>
	/// Kept with mCurentStaminaLeft so a user_data update only rebuilds stamina info when either
	/// value actually changed.
	/// </summary>
	private nLibAccess.DateTime mCurentRecoverBaseTime;

	//ゲーム内時刻(レース基準)
	cInGameDateTimeInfo mOriginDateTimeInfo = null;

	//ゲーム内時刻(通常進行)
	cInGameDateTimeInfo mProgressDateTimeInfo = null;

	//ゲーム内時刻(レース基準＋通常進行)
	cInGameDateTimeInfo mNowDateTimeInfo = null;


	/// <summary>
	/// Called ユーザーデータ初期化
	/// </summary>
	public void InitUserData()
	{
		//ユーザーデータ更新Delegateを登録.user_data.
		IDBManager.OnIDBDataChangedEventRegistry eventRegistryUserData 
			= SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(eIDBD.user_data);
		// Removing before adding keeps exactly one subscription when InitUserData runs more than
		// once.
		eventRegistryUserData.inGlobal -= OnUserDataUpdateDelegate;
		eventRegistryUserData.inGlobal += OnUserDataUpdateDelegate;

		//.user_wallet.
		IDBManager.OnIDBDataChangedEventRegistry eventRegistryUserWallet 
			= SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(eIDBD.user_wallet);
		// Same unsubscribe-then-subscribe pattern so repeated init does not fire the wallet
		// handler twice.
		eventRegistryUserWallet.inGlobal -= OnUserWalletUpdateDelegate;
		eventRegistryUserWallet.inGlobal += OnUserWalletUpdateDelegate;

		//ユーザーデータ更新.
		UpdateUserData();
	}

	/// <summary>
	/// ユーザーデータ更新
	/// </summary>
	private void UpdateUserData()
	{
		//ユーザー基本データ.
		mUserData = GetUserData();
		// The dash boost cap is fixed here and ignores the fetched user data.
		mDashBoostMax = 10;

		//所持データ.
		SetUserWallet();

		//体力情報を更新.
		SetStaminaInfo();

		//ゲーム内時刻を更新.
		SetInGameDateTimeInfo();

		//体力の現在値の一時保持
		if (mUserData != null)
		{
			// Seeds the change detector so the first update callback only refreshes stamina if the
			// server values differ from these.
			mCurentStaminaLeft = mUserData.staminaLeft;
			mCurentRecoverBaseTime = mUserData.recoverBasetime;
		}
	}

	/// <summary>
	/// user_data.
	/// </summary>
	/// <param name="idbd">Idbd.</param>
	/// <param name="idbdata">Idbdata.</param>
	/// <param name="keys">Keys.</param>
	private void OnUserDataUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys)
	{
		//ユーザー基本データ.
		UserCommonData userData = (UserCommonData)idbdata;
		//HTMLポーリングでスタミナパラメータに更新があった場合にここに入ります。
		if ( mCurentStaminaLeft != userData.staminaLeft
		  || mCurentRecoverBaseTime != userData.recoverBasetime )
		{
			// Store the new values before SetStaminaInfo so the next poll compares against them.
			mCurentStaminaLeft = userData.staminaLeft;
			mCurentRecoverBaseTime = userData.recoverBasetime;
			//体力情報を更新.
			SetStaminaInfo();
		}

		//ゲーム内時刻を最新の状態にする.
		SetInGameDateTimeInfo();

	}

	/// <summary>
	/// user_wallet.
	/// </summary>
	/// <param name="idbd">Idbd.</param>
	/// <param name="idbdata">Idbdata.</param>
	/// <param name="keys">Keys.</param>
	private void OnUserWalletUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys)
	{
		//所持データ.
		SetUserWallet();
	}

	/// <summary>
	/// GUI更新
	/// </summary>
	private void Update()
	{
		// Header refresh is deferred to the next frame, so several data updates in one frame cause
		// a single navigation refresh.
		if (mbUpdateHeader)
		{
			mbUpdateHeader = false;

			UpdateHeaderInfo();
		}
	}

	/// <summary>
	/// UserDataManager取得
	/// </summary>
	/// <returns></returns>
	public static cUserDataManager GetManager()
	{
		// UserDataManagerが途中で消えてしまうので通常の方法で取得します
		GameObject obj = GameObject.Find((mObjName));
		if (obj == null)
		{
			return null;
		}
		cUserDataManager script = obj.GetComponent<cUserDataManager>();
		return script;
	}

	/// <summary>
	/// ユーザー所持データ取得
	/// </summary>
	/// <returns></returns>
	private UserWallet GetUserWallet(string key)
	{
		UserWalletList userWalletList = SingletonBehaviour<IDBManager>.Instance[eIDBD.user_wallet] as UserWalletList;
		if (userWalletList == null)
		{
			return null;
		}
		return userWalletList [key];
	}

	/// <summary>
	/// ユーザー所持データ更新
	/// </summary>
	private void SetUserWallet()
	{
		//有償ジェム.
		mUserWalletPaidPoint = GetUserWallet("paid_point");
		//無償ジェム.
		mUserWalletFreePoint = GetUserWallet("free_point");
		mUserWalletFreeMedal = GetUserWallet("free_medal");
		mUserWalletFreeTicket = GetUserWallet("gacha_ticket");

		// Any wallet change marks the header for redraw on the next Update.
		mbUpdateHeader = true;
	}

	/// <summary>
	/// ユーザー基本データ取得
	/// </summary>
	/// <returns></returns>
	private UserCommonData GetUserData()
	{
		UserCommonData userData = SingletonBehaviour<IDBManager>.Instance[eIDBD.user_data] as UserCommonData;
		return userData;
	}

	// ユーザーIDを取得します。
	// 端末ごとに固有の連番。主キー。
	public string GetPublicUserId()
	{
		// Empty string, not null, when user data has not been loaded yet.
		string uid = ((mUserData==null) ? string.Empty : mUserData.userId);
		return uid;
	}

	/// <summary>
	/// ユーザーIDを取得する
	/// </summary>
	/// <returns>The user identifier.</returns>
	public string GetGameUserId()
	{
		string uid = SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val;
		return uid;
	}

	/// <summary>
	/// ユーザー名を取得
	/// </summary>
	/// <returns></returns>
	public string GetUserName()
	{
		// Provisional accounts get their name from local tutorial data, because the server does
		// not return one for them.
		if (!IsFixedAccount())
		{
			//仮登録の場合はサーバから返ってこない仕様.
			return SysDataManager.Get<SystemData.CommData>().tutorial.userName.Val;
		}
		string name = ((mUserData == null) ? string.Empty : mUserData.userName);

		// サーバーからはname empty、となっている。
		// 仕方ないのでここで置き換える
		if (string.IsNullOrEmpty(name))
		{
			// Replaces an empty server name with the localized default.
			name = cText.get("default_name_text.Master");
		}

		return name;
	}

	/// <summary>
	/// ジェム取得
	/// </summary>
	/// <returns></returns>
	public int GetJem()
	{
		// Summed as uint, then cast to int; a total above int.MaxValue turns negative in the cast.
		uint jem = 0;

		//有償.
		jem += GetPaidJem();

		//無償.
		jem += GetFreeJem();

		return (int)jem;
	}

	/// <summary>
	/// 有償ジェム取得
	/// </summary>
	/// <returns></returns>
	public uint GetPaidJem()
	{
		if (mUserWalletPaidPoint == null)
		{
			return 0;
		}
		return mUserWalletPaidPoint.point;
	}

	/// <summary>
	/// 無償ジェム取得
	/// </summary>
	/// <returns></returns>
	public uint GetFreeJem()
	{
		if (mUserWalletFreePoint == null)
		{
			return 0;
		}
		return mUserWalletFreePoint.point;
	}

	/// <summary>
	/// 指定数分のジェムがあるかどうか
	/// </summary>
	/// <param name="num"></param>
	/// <returns></returns>
	public bool CheckEnoughJem(int num)
	{
		int jem = GetJem();
		return (jem >= num);
	}

	/// <summary>
	/// クリスタル取得
	/// </summary>
	/// <returns></returns>
	public int GetCrystal()
	{
		// Returns 0 before user data is loaded, so the CheckEnough methods below return false for
		// any positive amount.
		return (int)((mUserData == null) ? 0 : mUserData.gameCoin);
	}

	/// <summary>
	/// 指定数分のクリスタルがあるかどうか
	/// </summary>
	/// <param name="num"></param>
	/// <returns></returns>
	public bool CheckEnoughCrystal(int num)
	{
		return (GetCrystal() >= num);
	}

	/// <summary>
	/// ガチャトークン取得
	/// </summary>
	/// <returns></returns>
	public int GetGamePoint()
	{
		return (int)((mUserData == null) ? 0 : mUserData.gamePoint);
	}

	/// <summary>
	/// 指定数分のガチャトークンがあるかどうか
	/// </summary>
	/// <param name="num"></param>
	/// <returns></returns>
	public bool CheckEnoughGamePoint(int num)
	{
		return (GetGamePoint() >= num);
	}

	/// <summary>
	/// ガチャチケット.
	/// </summary>
	/// <returns>The ticket.</returns>
	public int GetTicket()
	{
		return (int)((mUserWalletFreeTicket == null) ? 0 : mUserWalletFreeTicket.point);
	}

	/// <summary>
	/// 指定数分のガチャチケットがあるかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance check enough ticket the specified num; otherwise, <c>false</c>.</returns>
	/// <param name="num">Number.</param>
	public bool CheckEnoughTicket(int num)
	{
		return (GetTicket() >= num);
	}

	/// <summary>
	/// key指定のガチャチケット.
	/// </summary>
	/// <returns>The ticket.</returns>
	public int GetTicket(string key)
	{
		UserWallet wallet = GetUserWallet(key);
		return (int)((wallet == null) ? 0 : wallet.point);
	}

	/// <summary>
	/// key指定の指定数分のガチャチケットがあるかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance check enough ticket the specified key num; otherwise, <c>false</c>.</returns>
	/// <param name="key">Key.</param>
	/// <param name="num">Number.</param>
	public bool CheckEnoughTicket(string key, int num)
	{
		return (GetTicket(key) >= num);
	}

	/// <summary>
	/// ガチャメダル.
	/// </summary>
	/// <returns>The medal.</returns>
	public int GetMedal()
	{
		return (int)((mUserWalletFreeMedal == null) ? 0 : mUserWalletFreeMedal.point);
	}

	/// <summary>
	/// 指定数分のガチャメダルがあるかどうか.
	/// </summary>
	/// <returns><c>true</c> if this instance check enough medal the specified num; otherwise, <c>false</c>.</returns>
	/// <param name="num">Number.</param>
	public bool CheckEnoughMedal(int num)
	{
		return (GetMedal() >= num);
	}

	/// <summary>
	/// インベントリの上限数取得
	/// </summary>
	/// <returns></returns>
	public int GetInventoryLimit()
	{
		return cInvItem.GetManager().GetCount();
	}

	/// <summary>
	/// インベントリの上限越え
	/// </summary>
	/// <returns></returns>
	public bool IsInvLimitOver()
	{
		return cInvItem.GetManager().IsLimitOver();
	}

	/// <summary>
	/// 拡張数を取得.
	/// </summary>
	/// <returns></returns>
	public int GetInvExtendNum()
	{
		return cInvItem.GetManager().GetExtendNum();
	}

	/// <summary>
	/// インベントリ拡張上限数を取得.
	/// </summary>
	public int GetInvExtendLimit()
	{
		return cInvItem.GetManager().GetExtendLimit();
	}

	/// <summary>
	/// インベントリ拡張上限を超えているか.
	/// </summary>
	public bool IsInvExtendLimitOver()
	{
		return cInvItem.GetManager().IsExtendLimitOver();
	}

	/// <summary>
	/// アイテム総数取得
	/// </summary>
	/// <returns></returns>
	public int GetItemCount()
	{
		return cInvItem.GetManager().GetItemCount();
	}

	/// <summary>
	/// アイテム個数取得
	/// </summary>
	/// <param name="itemId"></param>
	/// <returns></returns>
	public int GetItemCount(string itemId)
	{
		return cInvItem.GetManager().GetItemCount(itemId);
	}

	/// <summary>
	/// 指定数分のアイテムがあるかどうか
	/// </summary>
	/// <param name="itemId"></param>
	/// <param name="count"></param>
	/// <returns></returns>
	public bool CheckEnoughItem(string itemId, int count)
	{
		return cInvItem.GetManager().CheckHaveItem(itemId, count);
	}

	/// <summary>
	/// 配布コール取得
	/// </summary>
	/// <returns></returns>
	public int GetBaseDoll()
	{
		return (int)((mUserData == null) ? 0 : mUserData.whiteDollAmount);
	}

	/// <summary>
	/// DashBoost取得
	/// </summary>
	/// <returns></returns>
	public int GetDashBoost()
	{
		return (int)((mUserData == null) ? 0 : mUserData.startEffectAmount);
	}

	/// <summary>
	/// DashBoost上限取得
	/// </summary>
	/// <returns></returns>
	public int GetDashBoostMax()
	{
		return mDashBoostMax;
	}

	/// <summary>
	/// フレンド登録上限設定
	/// </summary>
	/// <param name="limit"></param>
	public void SetFriendLimit(int limit)
	{
		mFriendLimit = limit;
	}

	/// <summary>
	/// フレンド登録上限取得
	/// </summary>
	public int GetFriendLimit()
	{
		return mFriendLimit;
	}

	/// <summary>
	/// メインドール番号取得
	/// </summary>
	/// <returns></returns>
	public uint GetMainDollNo()
	{
		return (mUserData == null) ? 0 : mUserData.currentDollNo;
	}

	/// <summary>
	/// ユーザードールリスト取得
	/// </summary>
	/// <returns></returns>
	public UserDollDataList GetDollDataList()
	{
		UserDollDataList dollDataList = SingletonBehaviour<IDBManager>.Instance[eIDBD.user_doll] as UserDollDataList;
		return dollDataList;
	}

	/// <summary>
	/// ドール情報リスト取得
	/// </summary>
	/// <returns></returns>
	public DollHeaderList GetDollList()
	{
		DollHeaderList dollList = SingletonBehaviour<IDBManager>.Instance[eIDBD.doll_headers] as DollHeaderList;
		return dollList;
	}

	/// <summary>
	/// ユーザーランクパラメータ取得
	/// </summary>
	/// <returns></returns>
	public uint GetUserRankParam()
	{
		DollHeaderList dollList = GetDollList();
		uint rankNumTotal = 0;
		// GetDollList can return null, and this loop does not check for it. The result is the sum
		// of each doll's rank number, taken from combat power.
		foreach (DollHeader doll in dollList)
		{
			uint combatPower = (uint)cDollUtl.GetPlayerCombatPower((int)doll.dollNo, 0);
			cStatusInfo.eRank rank = cStatusInfo.GetTotalRank(combatPower);
			rankNumTotal += (uint)cStatusInfo.GetTotalRankNum(rank);
		}
		return rankNumTotal;
	}

	/// <summary>
	/// ユーザーランク取得
	/// </summary>
	/// <returns></returns>
	public cUserInfo.eUserRank GetUserRank()
	{
		return cUserInfo.GetUserRank(GetUserRankParam());
	}

	/// <summary>
	/// ユーザー固定用アカウント作成済かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsFixedAccount()
	{
		string uuid = SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val;
		// An account counts as fixed once a public user ID is stored locally; an empty or missing
		// ID means provisional.
		return !string.IsNullOrEmpty(uuid);
	}

	/// <summary>
	/// 最終ログイン表示テキスト取得
	/// </summary>
	/// <returns></returns>
	public string GetLatestLoginText()
	{
		if (mUserData == null)
		{
			return string.Empty;
		}
		// Either check returning empty keeps GetLatestLoginDate from being reached with null data.
		if(mUserData.latestLoginDate == null)
		{
			return string.Empty;
		}

		System.DateTime timeNow = nLibAccess.DateTime.AdjustUtcNow;
		System.DateTime timeLogin = GetLatestLoginDate().Parse();
		return cStringUtl.LatestDateTimeByHourString(timeNow, timeLogin);
	}

	// 最終ログイン時刻.
	public nLibAccess.DateTime GetLatestLoginDate()
	{
		// Throws when user data is not loaded; GetLatestLoginText checks for that before calling.
		return mUserData.latestLoginDate;
	}

	/// <summary>
	/// 体力情報を取得.
	/// </summary>
	/// <returns></returns>
	public cStaminaInfo GetStaminaInfo()
	{
		return mStaminaInfo;
	}

	/// <summary>
	/// 最大体力を算出.
	/// </summary>
	/// <returns></returns>
	public int GetStaminaMax()
	{
		int max = STAMINA_BASE;

		//上限値.
		max = Mathf.Min(max, STAMINA_MAX);

		return max;
	}

	/// <summary>
	/// 現在の体力を算出.
	/// </summary>
	/// <returns></returns>
	public int GetStaminaNow()
	{
		//回復できる体力を算出.
		int staminaMax = GetStaminaMax();
		if (mUserData == null)
		{
			// With no data or base time, stamina is reported as full.
			return staminaMax;
		}
		if (mUserData.recoverBasetime == null)
		{
			return staminaMax;
		}
		System.DateTime timeNow = nLibAccess.DateTime.AdjustUtcNow;
		System.DateTime timeBase = mUserData.recoverBasetime.Parse();
		// 値返却のときintの範囲を超えることがある
		int recovery = (int)(mUserData.staminaLeft + CalcTimebaseRecoveryAmount(timeBase, timeNow) );

		//最大値で頭打ち.
		recovery = Mathf.Min(recovery, staminaMax);

		// Capped at the maximum, so long idle periods never exceed 3.
		return recovery;
	}

	/// <summary>
	/// 経過時間から回復した体力量を算出.
	/// </summary>
	/// <returns></returns>
	private uint CalcTimebaseRecoveryAmount(System.DateTime baseDate, System.DateTime nowDate)
	{
		TimeSpan timeSpan = nowDate - baseDate;
		// A base time in the future, for example from clock skew, yields no recovery instead of a
		// negative count.
		if (nowDate < baseDate)
		{
			//規定時間内で返すため強制.
			return 0;
		}
		int nowSeconds = (int)timeSpan.TotalSeconds;
		int oneElapsedSeconds = RECOVERY_TIME;
		// Integer division drops the partial interval: 3599 s / 1200 = 2.
		int recoveryNum = nowSeconds / oneElapsedSeconds;
		return (uint)recoveryNum;
	}

	/// <summary>
	/// 回復残り時間を算出(取得)
	/// </summary>
	/// <returns></returns>
	public int GetRecoverySeconds()
	{
		if (mUserData == null)
		{
			return 0;
		}
		if (mUserData.recoverBasetime == null)
		{
			return 0;
		}
		// Full stamina shows no countdown. This reads the current stamina, not the previous
		// mStaminaInfo snapshot.
		if (GetStaminaNow() == GetStaminaMax())
		{
			return 0;
		}
		System.DateTime timeNow = nLibAccess.DateTime.AdjustUtcNow;
		System.DateTime timeBase = mUserData.recoverBasetime.Parse();
		int recoveryNum = (int)CalcTimebaseRecoveryAmount(timeBase, timeNow);
		TimeSpan timeSpan = timeNow - timeBase;
		int secondsBase = (int)timeSpan.TotalSeconds;
		int treatedBase = recoveryNum * RECOVERY_TIME;
		// Seconds left in the current interval. For example, 2500 s elapsed gives 2 full intervals
		// (2400 s), so 1200 - 100 = 1100 remain.
		return RECOVERY_TIME - (secondsBase - treatedBase);
	}

	/// <summary>
	/// 体力情報を更新する.
	/// </summary>
	public void SetStaminaInfo()
	{
		int nowStamina = GetStaminaNow();
		int maxStamina = GetStaminaMax();
		int nowSeconds = GetRecoverySeconds();
		// Stamina, cap and countdown are captured as a snapshot here; they do not update until the
		// next call.
		mStaminaInfo = new cStaminaInfo(nowStamina, maxStamina, nowSeconds, RECOVERY_TIME);
		//体力が0ならばプッシュ通知の設定更新.
		bool isEnablePush = (nowStamina != 0);

		// Push stays disabled unless a main doll exists and reports IsHaveLifeOK.
		cMenuDollManager dollMan = cMenuDollManager.GetManager();
		if (dollMan != null)
		{
			cMenuDoll mainDoll = dollMan.GetMainDoll();
			if (mainDoll != null)
			{
				if (!mainDoll.ParamInfo.IsHaveLifeOK())
				{
					isEnablePush = false;
				}
			}
			else
			{
				isEnablePush = false;
			}
		}
		else
		{
			isEnablePush = false;
		}

		//ナビゲーション情報を更新する.
		cScrNavigation.UpdateInfo();

		mbUpdateHeader = true;
	}

	/// <summary>
	///  取得したゲーム内時刻を返す.
	/// </summary>
	/// <returns>ゲーム内時刻.</returns>
	public cInGameDateTimeInfo GetGameDateTimeInfoNow()
	{
		return mNowDateTimeInfo;
	}

	/// <summary>
	///  ゲーム内で使用している現在のターンナンバーを返す.
	/// </summary>
	/// <returns>現在のターン.</returns>
	public int GetGameDateTimeInfoNowTurn()
	{
		return (mNowDateTimeInfo == null) ? 0 : (mNowDateTimeInfo.Turn);
	}

	/// <summary>
	/// 現在の日付から最も近い指定した曜日のターンナンバーを返す.
	/// 現在のターンナンバーが指定した曜日なら現在ターンと同じ.
	/// </summary>
	/// <param name="day_of_week">曜日.</param>
	/// <returns>ターンナンバー.</returns>
	public int GetGameDateTimeInfoDayOfWeekTurn(System.DayOfWeek day_of_week)
	{
		cInGameDateTimeInfo date_time_info = GetGameDateTimeInfoNow();
		if (date_time_info == null)
		{
			return 0;
		}

		System.DayOfWeek now_week = date_time_info.WeekType;
		// Days ahead to the requested weekday, wrapped to 0..6. For example, Friday(5) from
		// Saturday(6) gives -1 + 7 = 6. This assumes one turn per day.
		int diff_week = (int)day_of_week - (int)now_week;
		if (diff_week < 0)
		{
			diff_week = diff_week + 7;
		}
		return GetGameDateTimeInfoNowTurn() + diff_week;
	}

	/// <summary>
	/// ゲーム内で使う日時情報を設定.
	/// </summary>
	public void SetInGameDateTimeInfo() {
		if (mUserData == null)
		{
			// Lazily loads user data so this works when called before InitUserData. If nothing is
			// loaded, the previous date info is kept.
			mUserData = GetUserData();
			if (mUserData == null)
			{
				return;
			}
		}
		mOriginDateTimeInfo = new cInGameDateTimeInfo(mUserData.ingameOriginTime);
		mProgressDateTimeInfo = new cInGameDateTimeInfo(mUserData.ingameProgressTime);
		// Copies the origin time so adding the progress time does not change mOriginDateTimeInfo.
		mNowDateTimeInfo = new cInGameDateTimeInfo(mOriginDateTimeInfo);
		mNowDateTimeInfo.AddGameDateTime(mProgressDateTimeInfo);

		//各シーンから直接呼ばれているので、通信関係、シーン遷移による例外を受けないように
		// 対策として、「DollChangeMenuシーン」以外で処理する。
		var context = cSceneLoader.GetContext();
		// Header redraw is skipped in DollChangeMenu, since this is called directly from scenes
		// and must not trigger navigation work there.
		if (context.sceneCurrent != "DollChangeMenu")
		{
			//日付情報を再描画.
			mbUpdateHeader = true;
		}
	}

	/// <summary>
	/// ヘッダー情報更新.
	/// </summary>
	private void UpdateHeaderInfo()
	{
		var context = cSceneLoader.GetContext();
		// No scene name, or the TrainingResult scene, skips the navigation refresh.
		if (!string.IsNullOrEmpty(context.sceneCurrent) && context.sceneCurrent != "TrainingResult")
		{
			cScrNavigation.UpdateInfo();
		}
	}

	/// <summary>
	/// アプリケーションの一時停止状態が変わった場合に呼ばれます。
	/// </summary>
	/// <param name="pause"></param>
	private void OnApplicationPause(bool pause)
	{
		// On resume, stamina recovery and game time are recomputed from the clock, because no
		// updates ran while paused.
		if (!pause)
		{
			//バックグラウンドから復帰した.
			//体力情報更新.
			SetStaminaInfo();
			//ゲーム内時刻を最新の状態にする.
			SetInGameDateTimeInfo();
		}
	}

	/// <summary>
	/// チュートリアル進捗取得
	/// </summary>
	/// <returns></returns>
	public uint GetTutorialProgress()
	{
		if (mUserData == null)
		{
			return 0;
		}
		return mUserData.tutorialProgress;
	}
}
