/*
 * Holds the master rows for one gacha box in display order and answers each purchase question the
 * gacha screen asks, by row index. The first row added is parsed into a shared box description
 * (texture, effect, atlas, tab, detail flag), and later rows only add buttons. Each row's costType
 * chooses the cost kind. The cost kind then drives the balance lookups through cUserDataManager
 * and the text lookups through cText. InitGachaUnit must run before the keyword getters and the
 * icon properties, because it fills the cached name, unit, cost and count they read.
 */
using UnityEngine;
using System.Collections.Generic;
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cGachaInfo {
	/// <summary>
	/// The shared description is parsed from the first added row and is reset and refilled in place
	/// by SetGachaBoxInfo.
	/// </summary>
	public cGachaBoxInfo Box
	{ get { return mGachaBoxInfo; } }
	public List<GameSys.Data.IDB.Impl.MstGacha> List
	{ get { return mGachaInfoList; } }

	//========================================================
	//ガチャ情報を追加
	//[引数]
	//	info	-- ガチャ情報
	//[戻り値]
	//	無し
	//========================================================
	public void	AddGachaInfo(MstGacha info) {
		mGachaInfoList.Add(info);
		// Only the first row sets the box description, so rows added later never change the
		// texture, effect or tab settings.
		if(GetGachaInfoCount() == 1) {
			// 先頭の要素をガチャ情報に設定する
			SetGachaBoxInfo(info);
		}
	}

	//========================================================
	//ガチャ情報の数を取得
	//[引数]
	//	無し
	//[戻り値]
	//	ガチャ情報の数
	//========================================================
	public int		GetGachaInfoCount() {
		return mGachaInfoList.Count;
	}

	//========================================================
	//ガチャ情報を設定する
	//[引数]
	//	MstGacha	info	-- ガチャ情報
	//[戻り値]
	//	無し
	//========================================================
	public void	SetGachaBoxInfo(MstGacha info) {
		// Init runs before the empty check. A row with no webviewSpaceId therefore leaves the box
		// reset, and its balloon flag and dates are not copied either.
		mGachaBoxInfo.Init();

		System.String	texid = info.webviewSpaceId;
		if(System.String.IsNullOrEmpty(texid))	return;

		mGachaBoxInfo.isBalloon = info.dayViewFlg;

		mGachaBoxInfo.startDate = info.startDate;
		mGachaBoxInfo.endDate = info.endDate;

		char	delimiter = '&';
		char	equal = '=';
		// Parses key=value pairs split on '&'. For example, "p=abc123&s=2&a=3&d=1&t=x" sets texId
		// abc123, actType 2, atlasNum 3, isDetail true and tabType x. Unknown keys are ignored.
		// Each recognised key needs text after '=', since keyvalue[1] is read.
		string[]	temp = texid.Split(delimiter);
		int			count = temp.Length;
		string		param;
		string[]	keyvalue;
		for(int i = 0; i < count; ++i) {
			param = temp[i];
			keyvalue = param.Split(equal);
			string	c = keyvalue[0];
			switch(c) {
				case "p"://テクスチャのID
					mGachaBoxInfo.texId = keyvalue[1];
					// The box type is the first character of a six-character texture ID and the
					// first two characters otherwise: abc123 gives a, and abcd123 gives ab.
					if(mGachaBoxInfo.texId.Length == 6) {
						mGachaBoxInfo.boxType = mGachaBoxInfo.texId.Substring(0, 1);	// レアor恋人 パーフェクト
					} else {
						mGachaBoxInfo.boxType = mGachaBoxInfo.texId.Substring(0, 2);	// パーティー、覚醒
					}
					break;
				case "s"://演出パターンのID
					mGachaBoxInfo.actType = keyvalue[1];
					break;
				case "a":
					mGachaBoxInfo.atlasNum = keyvalue[1];
					break;
				case "d":
					// Only the exact text 1 turns the detail view on; any other value leaves it
					// false.
					mGachaBoxInfo.isDetail = (keyvalue[1] == "1") ? true : false;
					break;
				case "t":
					mGachaBoxInfo.tabType = keyvalue[1];
					break;
			}
		}
	}

	//========================================================
	//ガチャ購入タイプを取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャ購入タイプ
	//========================================================
	public eGachaType	GetGachaType(int no) {
		eGachaType	type0 = eGachaType.None;
		// Maps costType 0, 1, 10, 15, 20 and 100 to Free, Gem, Point, Ticket, Item and
		// EventTicket. An index past the end, or any other costType, yields None.
		if(mGachaInfoList.Count <= no)	return eGachaType.None;
		switch(mGachaInfoList[no].costType) {
			case 0:
				type0 = eGachaType.Free;
				break;
			case 1:
				type0 = eGachaType.Gem;		//渡されるのはこちら
				break;
			case 10:
				type0 = eGachaType.Point;
				break;
			case 15:
				type0 = eGachaType.Ticket;
				break;
			case 20:
				type0 = eGachaType.Item;
				break;
			case 100:
				type0 = eGachaType.EventTicket;
				break;
		}
		return	type0;
	}
	
	//========================================================
	//ガチャ購入タイプを取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャ購入タイプ
	//========================================================
	public eItemType	GetCostItemType(int no) {
		EvviNix.Game.Const.eItemType	type0 = EvviNix.Game.Const.eItemType.non;
		// Reads the same costType codes as GetGachaType and maps them in the same order to FCN,
		// GCN, GPT, GTIC, PART and EVPT. Anything else, or an index past the end, gives non.
		if(mGachaInfoList.Count <= no)	return EvviNix.Game.Const.eItemType.non;
		switch(mGachaInfoList[no].costType) {
			case 0:
				type0 = EvviNix.Game.Const.eItemType.FCN;
				break;
			case 1:
				type0 = EvviNix.Game.Const.eItemType.GCN;		//渡されるのはこちら
				break;
			case 10:
				type0 = EvviNix.Game.Const.eItemType.GPT;
				break;
			case 15:
				type0 = EvviNix.Game.Const.eItemType.GTIC;
				break;
			case 20:
				type0 = EvviNix.Game.Const.eItemType.PART;
				break;
			case 100:
				type0 = EvviNix.Game.Const.eItemType.EVPT;
				break;
		}
		return	type0;
	}

	//========================================================
	//テクスチャの識別子を取得
	//[引数]
	//	無し
	//[戻り値]
	//	テクスチャの識別子
	//========================================================
	public string	GetSuffix() {
		// Returns the one- or two-character prefix cut from the texture ID when a p key was
		// parsed.
		return	mGachaBoxInfo.boxType;
	}
			
	//========================================================
	//ガチャ購入タイプテキストを取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャ購入タイプテキスト
	//========================================================
	public string	GetGachaTypeText(int no) {
		// The index is not read. Every caller gets the bare format "{0}", which GetGachaCostText
		// fills with the cost.
		return	"{0}";	//伝達は各引数で埋め込み時のためテキストは単純なフォーマット記号にする
	}
	
	//========================================================
	//ガチャ購入アイテムを取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャ購入タイプテキスト
	//========================================================
	public string	GetGachaCostItem(int no) {
		if(mGachaInfoList.Count <= no)	return string.Empty;

		string itemId = mGachaInfoList[no].itemId;
		// Event-ticket rows pass their itemId through cGachaTicketUtl.GetTicketId before it is
		// used as a balance key. Every other kind returns itemId as stored.
		return GetGachaType( no ) == eGachaType.EventTicket ? cGachaTicketUtl.GetTicketId( itemId ): itemId;
	}

	//========================================================
	//ガチャ金額を取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャ金額
	//========================================================
	public uint	GetGachaCost(int no) {
		// An index past the end reports a cost of 0.
		if(mGachaInfoList.Count <= no)	return 0;
		return mGachaInfoList[no].cost;
	}

	//========================================================
	//ガチャ金額テキストを取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャ金額テキスト
	//========================================================
	public string	GetGachaCostText(int no) {
		string	text = GetGachaTypeText(no);
		if(string.IsNullOrEmpty(text))	return text;

		// With the "{0}" format from GetGachaTypeText, a cost of 300 yields "300".
		text = string.Format(text, GetGachaCost(no));
		return	text;
	}

	//========================================================
	//所持金を取得
	//[引数]
	//	無し
	//[戻り値]
	//	ガチャ所持金
	//========================================================
	public int		GetMyPoints() {
		// Always reads row 0, so the balance shown follows the first row's cost kind. GetMyMoney
		// does the same lookup for any index.
		int				no		= 0;
		cUserDataManager	mng		= cUserDataManager.GetManager();
		eGachaType		type0	= GetGachaType(no);
		int				num		= 0;

		switch(type0) {
			case eGachaType.Free:		// 無料ガチャ
				num = mng.GetCrystal();
				break;
			case eGachaType.Gem:		// フェムガチャ
				num = mng.GetJem();
				break;
			case eGachaType.Point:		// ポイントガチャ
				num = mng.GetGamePoint();
				break;
			case eGachaType.Item:		// アイテムガチャ
				// Item rows count the stock of the row's item ID, and event tickets look up the
				// ticket balance by the converted ID.
				num = mng.GetItemCount(GetGachaCostItem( no ));
				break;
			case eGachaType.Ticket:		// チケットガチャ
				num = mng.GetTicket();
				break;
			case eGachaType.EventTicket:		// イベントチケットガチャ
				num = mng.GetTicket( GetGachaCostItem( no ) );
				break;
		}
		return num;
	}

	//========================================================
	//回数制限に引っかかっているかどうかを取得する
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャ購入ボタン可否
	//========================================================
	bool	IsLimited(int no) {
		// An index with no row counts as limited. A row whose countViewFlg is off is never
		// limited; otherwise it is limited once remainingCount reaches 0.
		if(mGachaInfoList.Count <= no)	return true;
		if(!mGachaInfoList[no].countViewFlg)	return false;
		return mGachaInfoList[no].remainingCount == 0 ? true : false;	// 残回数(ゼロだと回数制限に引っかかる)
	}

	//========================================================
	//ボタンが押下できるかどうかを取得する
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャ購入ボタン可否
	//========================================================
	public bool		IsEnableButton(int no) {
		bool		result	= false;
		if(mGachaInfoList.Count <= no)	return false;
		
		result = IsEnoughCost(no);

		// ジェム所持数は表示の都合で参照できないので、
		// 表示をされているならば、支払い可能の状態で設定する
		if(GetGachaType(no) == eGachaType.Gem) {
			result = true;
		}

		if(IsLimited(no)) {
			result = false;
		}
		
		return	result;
	}
	
	//========================================================
	//支払える金額か
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	有効
	//========================================================
	public bool	IsEnoughCost(int no) {
		bool					result	= false;
		if(mGachaInfoList.Count <= no)	return false;
		
		eGachaType				type0	= GetGachaType(no);
		cUserDataManager			mng		= cUserDataManager.GetManager();
		// Each cost kind is checked against its matching balance, with the row's cost cast to int.
		// A kind of None leaves the result false.
		switch(type0) {
			case eGachaType.Free:		// 無料ガチャ
				result = mng.CheckEnoughCrystal((int)GetGachaCost(no));
				break;

			case eGachaType.Gem:		// フェムガチャ
				result = mng.CheckEnoughJem((int)GetGachaCost(no));
				break;

			case eGachaType.Point:		// ポイントガチャ
				result = mng.CheckEnoughGamePoint((int)GetGachaCost(no));
				break;

			case eGachaType.Item:		// アイテムガチャ
				result = mng.CheckEnoughItem(GetGachaCostItem(no), (int)GetGachaCost(no));
				break;

			case eGachaType.Ticket:		// チケットガチャ
				result = mng.CheckEnoughTicket((int)GetGachaCost(no));
				break;

			case eGachaType.EventTicket:	// イベントチケットガチャ
				result = mng.CheckEnoughTicket(GetGachaCostItem(no), (int)GetGachaCost(no));
				break;
		}

		return result;
	}

	//========================================================
	//確認テキストを取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	確認メッセージ格納配列
	//========================================================
	public string[]	GetConfirmText(int no) {
		string[]				texts	= null;
		cMenuTextManager			menu	= cMenuTextManager.GetManager();
		if(menu == null)	return	null;

		if(mGachaInfoList.Count <= no)	return null;
			
		eGachaType				gtype0		= GetGachaType(no);
		string					name		= GetGachaTitle(gtype0);
		string					type		= GetCostName(gtype0);
		string					unit		= GetCostUnit(gtype0);
		// The GachaConfirm text set needs at least three entries, since entries 1 and 2 are
		// overwritten with formatted text.
		texts = menu.GetMenuTexts("GachaConfirm");
		if(texts != null) {
			int						money		= 0;//現在の所持金
			int						remain		= 0;//ガチャ後、残るであろう所持金
			cUserDataManager			mngUD		= cUserDataManager.GetManager();

			switch(gtype0) {
				case eGachaType.Free:		// 無料ガチャ
					money = mngUD.GetCrystal();
					break;
		
				case eGachaType.Gem:		// フェムガチャ
					money = mngUD.GetJem();
					break;
		
				case eGachaType.Point:		// ポイントガチャ
					money = mngUD.GetGamePoint();
					break;
		
				case eGachaType.Item:		// アイテムガチャ
					money = mngUD.GetItemCount(GetGachaCostItem(no));
					break;
		
				case eGachaType.Ticket:		// チケットガチャ
					money = mngUD.GetTicket();
					break;

				case eGachaType.EventTicket:		// イベントチケットガチャ
					money = mngUD.GetTicket( GetGachaCostItem( no ) );
					break;
			}
			// The projected balance after the draw is floored at 0: holding 50 against a cost of
			// 100 shows 0, not -50.
			remain = money - (int)mGachaInfoList[no].cost;
			if(remain < 0)  remain = 0;

			texts[1] = string.Format(texts[1], name       );	//1 -- ガチャ名
			// Entry 2 receives the name, cost name, unit, current balance and projected balance as
			// {0} to {4}.
			texts[2] = string.Format(texts[2], name, type, unit, money, remain);	//2 -- ガチャ名、消費種類、消費単位、現在の所持金、ガチャ後の予測所持金
		}
		
		return texts;
	}
	
	//========================================================
	//所持金がたりない時のエラーテキストを取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	エラーメッセージ格納配列
	//========================================================
	public string[]	GetCostShortErrorText(int no) {
		string[]	texts = null;
		cMenuTextManager	menu = cMenuTextManager.GetManager();
		if(menu == null)	return	null;

		if(mGachaInfoList.Count <= no)	return null;
			
		eGachaType	gtype0		= GetGachaType(no);
		string		type		= GetCostName(gtype0);
		
		switch(gtype0) {
			case eGachaType.Gem:	// フェムガチャ
			{
				//ジェムの場合はジェム購入ダイアログにリンクする
				texts = menu.GetMenuTexts("GemShortError");
				cUserDataManager mngUD = cUserDataManager.GetManager();
				// Shows the shortfall: a cost of 300 with 120 gems held formats 180.
				texts[2] = string.Format(texts[2], (int)GetGachaCost(no) - mngUD.GetJem());	//2 -- 足りないジェム数
			}
			break;

			case eGachaType.Free:		// 無料ガチャ
			case eGachaType.Point:		// ポイントガチャ
			case eGachaType.Item:		// アイテムガチャ
			case eGachaType.Ticket:		// チケットガチャ
			case eGachaType.EventTicket:		// イベントチケットガチャ
				{
					// All other payable kinds share one message, with the cost name placed into
					// entries 1 and 2. None matches no case, so the method returns null.
					texts = menu.GetMenuTexts("GachaShortError");
					texts[1] = string.Format(texts[1], type);	//1 -- ガチャ金額消費種別
					texts[2] = string.Format(texts[2], type);	//2 -- ガチャ金額消費種別
				}
				break;
		}

		return texts;
	}

	//========================================================
	//ガチャボタンの入力ボタンテキストを取得
	//[引数]
	//	no	-- 表示番号
	//[戻り値]
	//	ガチャボタンの入力ボタンテキスト
	//========================================================
	public string	GetGachaButtonText(int no) {
		if(mGachaInfoList.Count <= no)	return string.Empty;
		// The button label is just the number of draws, for example 10 for a ten-draw row.
		string	text = string.Format("{0}", mGachaInfoList[no].dischargeNumber);
		return	text;
	}

	//========================================================
	//ガチャボタンからデータ内の情報を探して情報を取得する
	//[引数]
	//	no			-- 表示番号
	//	id			-- ガチャID
	//	num			-- ガチャ数
	//[戻り値]
	//	処理結果
	//========================================================
	public void		GetGachaMainInfo(int no, out uint id, out uint num) {
		// An index past the end sets both outputs to 0.
		if(mGachaInfoList.Count <= no) {
			id = 0;
			num = 0;
			return;
		}
		id = mGachaInfoList[no].gachaId;
		num = mGachaInfoList[no].dischargeNumber;
	}
		
	//========================================================
	//ワンパチの表示番号を取得する
	//[引数]
	//  無し
	//[戻り値]
	//  ワンパチの表示番号
	//========================================================
	int				GetGachaOneInfoNo() {
		int		no		= 0;
		int		count	= mGachaInfoList.Count;
		// Finds the first row that draws once. For draw counts 10 then 1 it returns 1, and it
		// returns -1 when no row draws once.
		for(no = 0; no < count; ++no) {
			if(mGachaInfoList[no].dischargeNumber == 1) {
				break;
			}
		}
		if(count <= no)	no = -1;
		return	no;
	}

	//========================================================
	//ガチャボタンの回数制限数を取得する
	//[引数]
	//  無し
	//[戻り値]
	//  ガチャボタンの回数制限数
	//========================================================
	public int		GetGachaButtonLimit() {
		return 2;
	}
	
	//========================================================
	//ガチャボタンが回数制限が引っかかっているかどうかを取得する
	//[引数]
	//  無し
	//[戻り値]
	//  判定結果
	//========================================================
	public bool		IsGachaButtonLimit() {
		// True once two or more rows exist, since the limit is fixed at 2.
		return mGachaInfoList.Count >= GetGachaButtonLimit();
	}
	
	//========================================================
	//ガチャIDを取得する
	//[引数]
	//  無し
	//[戻り値]
	//  ガチャID
	//========================================================
	public uint		GetGachaId() {
		int	idx = 0;
		// The gacha and group IDs come from row 0. An empty list gives 0 and -1 respectively.
		if(mGachaInfoList.Count <= idx)	return 0;
		return mGachaInfoList[idx].gachaId;
	}


	//========================================================
	//ガチャグループIDを取得する
	//[引数]
	//  無し
	//[戻り値]
	//  ガチャグループID
	//========================================================
	public int	GetGachaGroupId() {
		int	idx = 0;
		if(mGachaInfoList.Count <= idx)	return -1;
		return mGachaInfoList[idx].groupId;
	}

	//========================================================
	//テクスチャのIDを取得する
	//[引数]
	//  無し
	//[戻り値]
	//  テクスチャのID
	//========================================================
	public string	GetGachaTexId() {
		return mGachaBoxInfo.texId;
	}

	//========================================================
	//演出パターンのIDを取得する
	//[引数]
	//  無し
	//[戻り値]
	//  演出パターンのID
	//========================================================
	public string	GetGachaActType() {
		return mGachaBoxInfo.actType;
	}

	//========================================================
	//アトラス番号を取得する
	//[引数]
	//  無し
	//[戻り値]
	//  アトラス番号
	//========================================================
	public int		GetAtlasNum() {
		// int.Parse throws if atlasNum does not hold integer text.
		return int.Parse(mGachaBoxInfo.atlasNum);
	}

	//========================================================
	//詳細を表示するかどうかを取得する
	//[引数]
	//  無し
	//[戻り値]
	//  詳細表示の有無
	//========================================================
	public bool		IsDispGachaDetail() {
		return mGachaBoxInfo.isDetail;
	}


	//========================================================
	//支払名を取得
	//支払単位を取得
	//支払アイコン名を取得
	//支払アイコンのアトラスを取得
	//========================================================
	string			GetCostName(eGachaType type0) {
		// These four lookups build a cText key from the cost kind. For event tickets the key
		// suffix is itself looked up: the text stored under gacha_unit_text plus row 0's converted
		// ticket ID becomes the ending of the key, so both entries must exist.
		string				ret	= string.Empty;
		switch(type0) {
			case eGachaType.Free:		// 無料ガチャ
				{
					ret = cText.get("gacha_unit_text.Param_F");
				}
				break;
			case eGachaType.Gem:		// フェムガチャ
				{
					ret = cText.get("gacha_unit_text.Param_G");
				}
				break;
			case eGachaType.Point:		// ポイントガチャ
				{
					ret = cText.get("gacha_unit_text.Param_P");
				}
				break;
			case eGachaType.Ticket:		// チケットガチャ
				{
					ret = cText.get("gacha_unit_text.Param_T");
				}
				break;
			case eGachaType.EventTicket:		// イベントチケットガチャ
				{
					ret = cText.get("gacha_unit_text.Param_" + cText.get("gacha_unit_text." + GetGachaCostItem(0)));
				}
				break;
			default:
				// None and Item reach this default, log an error and return empty. GetCostUnit has
				// no default and returns empty without logging.
				Debug.LogError("illegal gacha-type. type:" + type0.ToString());
				break;
		}
		return	ret;
	}

	string			GetCostUnit(eGachaType type0) {
		string				ret	= string.Empty;
		switch(type0) {
			case eGachaType.Free:		// 無料ガチャ
				{
					ret = cText.get("gacha_unit_text.ParamUnit_F");
				}
				break;
			case eGachaType.Gem:		// フェムガチャ
				{
					ret = cText.get("gacha_unit_text.ParamUnit_G");
				}
				break;
			case eGachaType.Point:		// ポイントガチャ
				{
					ret = cText.get("gacha_unit_text.ParamUnit_P");
				}
				break;
			case eGachaType.Ticket:		// チケットガチャ
				{
					ret = cText.get("gacha_unit_text.ParamUnit_T");
				}
				break;
			case eGachaType.EventTicket:	// イベントチケットガチャ
				{
					ret = cText.get("gacha_unit_text.ParamUnit_" + cText.get("gacha_unit_text." + GetGachaCostItem(0)));
				}
				break;
		}
		return ret;
	}

	string			GetCostIconSpriteName(eGachaType type0) {
		string				ret	= string.Empty;
		switch(type0) {
			case eGachaType.Free:		// 無料ガチャ
				{
					ret = cText.get("gacha_unit_text.CostIcon_F");
				}
				break;
			case eGachaType.Gem:		// フェムガチャ
				{
					ret = cText.get("gacha_unit_text.CostIcon_G");
				}
				break;
			case eGachaType.Point:		// ポイントガチャ
				{
					ret = cText.get("gacha_unit_text.CostIcon_P");
				}
				break;
			case eGachaType.Ticket:		// チケットガチャ
				{
					ret = cText.get("gacha_unit_text.CostIcon_T");
				}
				break;
			case eGachaType.EventTicket:	// イベントチケットガチャ
				{
					ret = cText.get("gacha_unit_text.CostIcon_" + cText.get("gacha_unit_text." + GetGachaCostItem(0)));
				}
				break;
			default:
				Debug.LogError("illegal gacha-type. type:" + type0.ToString());
				break;
		}
		return ret;
	}

	string			GetGachaTitle(eGachaType type0) {
		string				ret	= string.Empty;
		switch(type0) {
			case eGachaType.Free:		// 無料ガチャ
				{
					ret = cText.get("gacha_unit_text.Title_F");
				}
				break;
			case eGachaType.Gem:		// フェムガチャ
				{
					ret = cText.get("gacha_unit_text.Title_G");
				}
				break;
			case eGachaType.Point:		// ポイントガチャ
				{
					ret = cText.get("gacha_unit_text.Title_P");
				}
				break;
			case eGachaType.Ticket:		// チケットガチャ
				{
					ret = cText.get("gacha_unit_text.Title_T");
				}
				break;
			case eGachaType.EventTicket:	// イベントチケットガチャ
				{
					ret = cText.get("gacha_unit_text.Title_" + cText.get("gacha_unit_text." + GetGachaCostItem(0)));
				}
				break;
			default:
				Debug.LogError("illegal gacha-type. type:" + type0.ToString());
				break;
		}
		return	ret;
	}
	
	// 支払い単位アイコンのアトラスを取得
	UIAtlas			GetCostIconAtlas() {
		// 多いほうだけで決める
		int		no		= 0;
		// Builds a single-count item from row 0's cost item type and ID just to read its icon
		// atlas. A null item gives a null atlas.
		cItemInfo	info = cItemInfoFactory.Create(GetCostItemType(no), GetGachaCostItem(no), 1u);
		if(info == null) {
			return null;
		}
		return	info.IconAtlas;
	}

	public cGachaButtonInfo GetButtonInfo( int nIdx )
	{
		// Returns null past the end. Otherwise it returns a new cGachaButtonInfo that copies the
		// balloon flag, remaining count, draw count, cost, raw costType and unit text.
		if(mGachaInfoList.Count <= nIdx)	return null;

		GameSys.Data.IDB.Impl.MstGacha Paramers = mGachaInfoList[nIdx];
		
		cGachaButtonInfo info = new cGachaButtonInfo();

		info.DispBalloon = Paramers.countViewFlg;
		info.BalloonVal = (int)Paramers.remainingCount;

		info.TurnNum = (int)Paramers.dischargeNumber;
		info.CostNum = (int)Paramers.cost;
		info.CostType = (int)Paramers.costType;
		eGachaType type0	= GetGachaType(nIdx);
		info.CostUnit = GetCostUnit(type0);
		
		return info;
	}
		
	int GetTurnCount(int nIdx) {
		if(mGachaInfoList.Count <= nIdx)	return 0;
		GameSys.Data.IDB.Impl.MstGacha Paramers = mGachaInfoList[nIdx];
		return (int)Paramers.dischargeNumber;
	}

	public void InitGachaUnit( int nSelected )
	{
		// Name, unit, sprite and atlas follow row 0's cost kind, while cost and draw count come
		// from the selected row. If the selected index has no row, cost and count become 0.
		eGachaType type0	= GetGachaType(0);
		m_strCostName		= GetCostName(type0);
		m_strCostUnit		= GetCostUnit(type0);
		m_strCostSprite		= GetCostIconSpriteName(type0);
		m_strCostAtlas		= GetCostIconAtlas();
		m_nCost				= (int)GetGachaCost(nSelected);
		m_nCount			= GetTurnCount(nSelected);
		m_strGachaName		= GetGachaTitle(type0) + "ガチャ";
	}

	string ReaplaceKeyword( string strBase )
	{
		// Replaces [gachaName], [costName], [costUnit], [cost] and [count], in that order, from
		// the cached fields. With the name Foo and count 10, "[gachaName] x[count]" becomes "Foo
		// x10". Because the name is inserted first, any token inside it is filled as well.
		string strResult = strBase;

		//キーワード一覧
		//[gachaName]	ガチャ名

		//[costName]	支払タイプの名前
		//[costUnit]	支払タイプの単位
		//[cost]		支払タイプの単価
		//[count]		回数

		//ガチャ名
		string Res1 = strResult.Replace( "[gachaName]", this.m_strGachaName );

		//支払タイプ名
		strResult = Res1.Replace( "[costName]", this.m_strCostName );

		//支払単位
		Res1 = strResult.Replace( "[costUnit]", this.m_strCostUnit );

		//支払金額
		strResult = Res1.Replace( "[cost]", this.m_nCost.ToString() );

		//回数
		Res1 = strResult.Replace( "[count]", this.m_nCount.ToString() );

		return Res1;
	}

	public string GetGachaName()
	{
		string strTitle = "[gachaName]";
	
		return ReaplaceKeyword( strTitle );
	}

	public string GetDialogMessage() {
		cMenuTextManager menu = cMenuTextManager.GetManager();
		string[]			texts = (menu != null) ? menu.GetMenuTexts("GachaConfirm") : null;
		// A missing manager or text set gives an empty message. Otherwise entry 2 of GachaConfirm
		// is filled from the cache by keyword, not by format placeholders.
		string				text  = (texts == null) ? string.Empty : texts[2];

		return ReaplaceKeyword( text );
	}

	public string GetCostCaption()
	{
		string strTitle = "所持[costName]";

		return ReaplaceKeyword( strTitle );
	}

	/// <summary>
	/// The atlas and sprite name are set only by InitGachaUnit. Before that call the atlas is null
	/// and the sprite name is empty.
	/// </summary>
	public UIAtlas	CostIconAtlas
	{ get { return m_strCostAtlas; } }

	public string	CostIconSpriteName
	{ get { return m_strCostSprite; } }

	public int GetMyMoney(int nSelected)
	{
		// Same balance lookup as GetMyPoints but for the given index; a kind of None returns 0.
		eGachaType type0	= GetGachaType(nSelected);
		cUserDataManager mng		= cUserDataManager.GetManager();
		int num = 0;
		switch(type0) {
			case eGachaType.Free:		// 無料ガチャ
				num = mng.GetCrystal();
				break;
			case eGachaType.Gem:		// フェムガチャ
				num = mng.GetJem();
				break;
			case eGachaType.Point:		// ポイントガチャ
				num = mng.GetGamePoint();
				break;
			case eGachaType.Item:		// アイテムガチャ
				num = mng.GetItemCount( GetGachaCostItem( nSelected ) );
				break;
			case eGachaType.Ticket:		// チケットガチャ
				num = mng.GetTicket();
				break;
			case eGachaType.EventTicket://イベントチケットガチャ
				num = mng.GetTicket( GetGachaCostItem( nSelected ) );
				break;
		}
		return num;
	}

	public bool CheckEnableGacha()
	{
		bool result = true;

		// Checks only rows 0 and 1, and a missing row counts as limited. With one row, the result
		// depends on that row alone.
		bool limited_1 = this.IsLimited( 0 );
		bool limited_2 = this.IsLimited( 1 );

		if( limited_1 && limited_2 )
		{
			result = false;
		}

		return result;
	}

	/// <summary>
	/// SetGachaBoxInfo resets and refills this description in place.
	/// </summary>
	cGachaBoxInfo									mGachaBoxInfo	= new cGachaBoxInfo();
	List<GameSys.Data.IDB.Impl.MstGacha>			mGachaInfoList = new List<GameSys.Data.IDB.Impl.MstGacha>();

	/// <summary>
	/// Cache filled by InitGachaUnit and read by ReaplaceKeyword and the icon properties. Cost and
	/// count default to 1.
	/// </summary>
	string m_strGachaName		= string.Empty;
	string m_strCostName		= string.Empty;
	string m_strCostUnit		= string.Empty;
	string m_strCostSprite		= string.Empty;
	UIAtlas m_strCostAtlas		= null;
	int m_nCost					= 1;
	int m_nCount				= 1;

}
