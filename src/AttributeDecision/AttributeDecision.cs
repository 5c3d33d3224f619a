using System;
using System.Collections.Generic;
using LitJson;



namespace AttributeDecision
{
	#region AttributeDecisionDataList
	/// <summary>※自動生成クラス※ AttributeDecisionで利用する情報をクラスにする データリスト用クラス
	/// </summary>
	public class AttributeDecisionDataList
	{
		/// <summary>
		/// スキル全体に関わる設定
		/// </summary>
		private AttrViewParams mAttrParams; 							// スキル全体に関わるパラメーター
		private List<AttributeDecisionData> mAttrDataList = new List<AttributeDecisionData> (); // データリスト
		/// <summary>
		/// データリスト数を返す
		/// </summary>
		public int DataListCount { get { return this.mAttrDataList.Count; } }
		/// <summary>
		/// Json文字からバラバラに作成する
		/// </summary>
		/// <param name="dataJson">Data json.</param>
		/// <param name="paramaJson">Paramater json.</param>
		public void Deserialize ( string dataJson, string paramaJson = null ) {
			// Parameters must exist before the data is parsed, because each entry takes the shared
			// parameters when it is created. In the other order entries get null parameters and
			// never check the rank limit.
			DeserializeAttrViewParams ( paramaJson ); // 最初にスキルパラメーター
			DeserializeAttrRankLimit ( dataJson ); // 次に各スキルデータ
		}
		/// <summary>
		/// スキル全体に関わるパラメーターを作成
		/// </summary>
		/// <param name="json">Json.</param>
		private void DeserializeAttrViewParams( string json ) {

			// The shared parameters are always rebuilt with their defaults, under which the girl
			// rank limit is checked for All and Disp views but not for Hide.
			this.mAttrParams = new AttrViewParams ();

		}
		/// <summary>
		/// スキルリストをJson文字からクラスデータに変換
		/// </summary>
		/// <param name="json">Json.</param>
		private void DeserializeAttrRankLimit( string json ) {
			
			// Clearing first makes a repeated Deserialize replace the list instead of appending to
			// it. For empty, null or "null" input the list stays empty, and every condition then
			// passes.
			this.mAttrDataList.Clear ();
			
			if ( string.IsNullOrEmpty(json) ) {
				return;
			}
			if ( json == "null" ) {
				return;
			}
			
			AttributeDecisionData jsondata = null;
			
			// Each '#'-separated piece is parsed as one AttrRankLimit JSON object. For example,
			// "{...}#{...}" gives two entries.
			string [] jsonText = json.Split ( new char[]{ '#' } ); // 受け取ったデータを#で分ける
			for ( int rn = 0; rn < jsonText.Length; rn++ ) { // #を除いた数分繰り返し
				
				jsondata = new AttributeDecisionData ();
				jsondata.DeserializeAttrRankLimit ( jsonText[rn] );
				// Every entry shares the same parameters instance.
				jsondata.SetAttrParams ( this.mAttrParams );
				this.mAttrDataList.Add ( jsondata );
			}
		}
		/// <summary>
		/// スキルの条件を調べてOKかどうかをboolで返す
		/// </summary>
		/// <param name="doll">Doll.</param>
		/// <param name="viewType">View type.</param>
		public bool IsConditionOK ( cMenuDoll doll, AttrViewParams.eViewType viewType = AttrViewParams.eViewType.All ) {
			
			AttributeDecisionData skill = null;
			// Every entry must pass, and the first failure stops the loop. An empty list returns
			// true.
			for ( int rn = 0; rn < this.mAttrDataList.Count; rn++ ) { // スキルリストの数繰り返し
				
				skill = this.mAttrDataList[rn];
				if ( skill == null ) continue;
				
				if ( ! skill.IsConditionOK ( doll, viewType ) ) { // スキルリストに設定されている条件をみたしているかどうか
					return false; // falseを返す
				}
			}
			return true; // trueを返す
		}
		/// <summary>
		/// スキルの条件が満たしているか調べて、条件を満たしていない場合は、何の条件で満たない設定をしているか調べて返す
		/// 条件を満たしていない場合は何の条件で満たないかを返す
		/// すべて条件を満たしている場合はNoneを返す
		/// </summary>
		/// <returns>The error type.</returns>
		/// <param name="doll">Doll.</param>
		/// <param name="viewType">View type.</param>
		public AttributeDecisionData.eErrorType GetErrorType ( cMenuDoll doll, AttrViewParams.eViewType viewType = AttrViewParams.eViewType.All ) {
			
			AttributeDecisionData skill = null;
			AttributeDecisionData.eErrorType result = AttributeDecisionData.eErrorType.None;
			// Returns the first error found in list order. It returns None when every entry passes
			// or the list is empty.
			for ( int rn = 0 ; rn < this.mAttrDataList.Count; rn++ ) { // スキルリストの数繰り返し
			
				skill = this.mAttrDataList[rn];
				if ( skill == null ) continue;
				
				result = skill.GetErrorType ( doll, viewType ); // エラータイプを受け取る
				if ( result != AttributeDecisionData.eErrorType.None ){ // エラータイプが「なし以外」だったら
					break; // ループを抜ける
				}
			}
			return result;
		}
		/// <summary>
		/// 表示の場合のエラータイプを返す
		/// </summary>
		/// <returns>The error type view type disp.</returns>
		/// <param name="doll">Doll.</param>
		public AttributeDecisionData.eErrorType GetErrorTypeViewTypeDisp ( cMenuDoll doll ) {
			return this.GetErrorType ( doll, AttrViewParams.eViewType.Disp );
		}
		/// <summary>
		/// 非表示の場合のエラータイプを返す
		/// </summary>
		/// <returns>The error type view type hide.</returns>
		/// <param name="doll">Doll.</param>
		public AttributeDecisionData.eErrorType GetErrorTypeViewTypeHide ( cMenuDoll doll ) {
			return this.GetErrorType ( doll, AttrViewParams.eViewType.Hide );
		}
	}
	#endregion
    
	#region AttributeDecisionData
	/// <summary>※自動生成クラス※ データリスト内で利用されるデータクラス
	/// </summary>
	public class AttributeDecisionData
	{
		private AttrViewParams mAttrParams; 							// スキル全体に関わるパラメーター

		private AttrRankLimit mDollRankLimit = null;

		/// <summary>
		/// エラータイプ
		/// 上から：条件を満たしている、子ランク数を満たしていない、これ以外の条件を満たしていない
		/// </summary>
		public enum eErrorType
		{
			None,		// いずれの条件も満たしている
			DollRank,	// 子のランク条件を満たしていない
			Other,		// 上記以外の条件を満たしていない
		}

		/// <summary>
		/// パラメーターセット
		/// </summary>
		/// <param name="param">Paramater info.</param>
		public void SetAttrParams ( AttrViewParams param ) {
			
			this.mAttrParams = param;
			
		}
		/// <summary>
		/// スキルデータの各項目をJsonからクラスへ
		/// </summary>
		/// <param name="json">Json.</param>
		public void DeserializeAttrRankLimit ( string json ) {
			this.mDollRankLimit  = JsonMapper.ToObject<AttrRankLimit>(json);
		}

		/// <summary>
		/// 条件OK
		/// </summary>
		/// <returns><c>true</c>, if condition O was oked, <c>false</c> otherwise.</returns>
		/// <param name="doll">Doll.</param>
		/// <param name="viewType">View type.</param>
		public bool IsConditionOK ( cMenuDoll doll, AttrViewParams.eViewType viewType = AttrViewParams.eViewType.All ) {
			return ( this.GetErrorType ( doll, viewType ) == eErrorType.None );
		}
		/// <summary>
		/// エラータイプを返す
		/// </summary>
		/// <returns>The error type.</returns>
		/// <param name="doll">Doll.</param>
		/// <param name="viewType">View type.</param>
		public eErrorType GetErrorType ( cMenuDoll doll, AttrViewParams.eViewType viewType = AttrViewParams.eViewType.All ) {

			// A missing doll counts as Other, not DollRank.
			if ( doll == null ) return eErrorType.Other;

			// チェックするかどうか
			bool isCheckRankLimit = false;
			// Without parameters the rank limit is skipped, so the result is None.
			if ( this.mAttrParams != null ) {
				isCheckRankLimit	= this.mAttrParams.IsCheckDollRankLimit ( viewType );
			}

			// 検索
			if ( this.mDollRankLimit != null ) {

				// The rank total comes from a status built from the doll's total parameters.
				cRaceDollStatusInfo raceStatus = new cRaceDollStatusInfo(doll.ParamInfo.TotalParam); // 新規でエミュレートする

				if ( isCheckRankLimit ) {
					if ( ! this.mDollRankLimit.IsConditionOK((uint)cDollUtl.GetTotalRankNum(raceStatus)) ) {
						return eErrorType.DollRank;
					}
				}

			}

			return eErrorType.None;
		}
		/// <summary>
		/// 表示の場合のエラータイプを返す
		/// </summary>
		/// <returns>The error type view type disp.</returns>
		/// <param name="doll">Doll.</param>
		public eErrorType GetErrorTypeViewTypeDisp ( cMenuDoll doll ) {
			return this.GetErrorType ( doll, AttrViewParams.eViewType.Disp );
		}
		/// <summary>
		/// 非表示の場合のエラータイプを返す
		/// </summary>
		/// <returns>The error type view type hide.</returns>
		/// <param name="doll">Doll.</param>
		public eErrorType GetErrorTypeViewTypeHide ( cMenuDoll doll ) {
			return this.GetErrorType ( doll, AttrViewParams.eViewType.Hide );
		}

		/// <summary>
		/// DollRank and Other show the same text, and None shows nothing. Entries 1 and 2 of the
		/// dialog texts are read, so the key needs at least three texts.
		/// </summary>
		public static void ShowErrorDialog ( eErrorType errorType ) {
			
			string key = null;
			switch ( errorType ) {
			
			case eErrorType.DollRank:
				key = "AttrGirlRankError";	// ガールのランクが足りません
				break;
			case eErrorType.Other:
				key = "AttrGirlRankError";	// ガールのランクが足りません
				break;
			}
			
			if ( ! string.IsNullOrEmpty(key) ) {
				string[] texts = cMenuTextManager.GetDialogTexts(key);
				cScrCommon.ShowDialogOK ( texts[1], texts[2], string.Empty, null, null, 0 );
			}
			
		}
		
	}
	#endregion
    
	#region AttrRankLimit
	/// <summary>
	/// ランク制限クラス
	/// </summary>
	public class AttrRankLimit {

		/// <summary>
		/// 下の制限
		/// </summary>
		public uint lower;
		/// <summary>
		/// 上の制限
		/// </summary>
		public uint upper;

		/// <summary>
		/// Both bounds are inclusive: lower 3 and upper 5 accept 3, 4 and 5. If lower is above
		/// upper, no rank passes. A bound missing from the JSON stays 0.
		/// </summary>
		public bool IsConditionOK ( uint rank ) {
			return ( this.lower <= rank && rank <= this.upper );
		}
	}
	#endregion

	#region AttrViewParams
	
	/// <summary>
	/// スキル専用パラメーター
	/// </summary>
	public class AttrViewParams {

		/// <summary>
		/// 属性のタイプフラグ
		/// </summary>
		public enum eAttrType {
			GirlRank,							// ガールのランク制限
		};
		/// <summary>
		/// スキルの表示するタイプ
		/// </summary>
		public enum eViewType {
			/// <summary>
			/// All is 0, the default value, and it always forces the check.
			/// </summary>
			All = 0x00,	// すべて
			Disp,	// 表示するもののみ
			Hide,	// 表示しないもののみ
		};

		/// <summary>
		/// クラス内で受け取ったデータを保存する辞書
		/// key = スキルのタイプ, value ... 表示するか
		/// </summary>
		private Dictionary<eAttrType,eViewType> mDict = new Dictionary<eAttrType, eViewType>();

		/// <summary>
		/// Storing GirlRank as Disp means the rank limit is checked for Disp and All but skipped
		/// for Hide.
		/// </summary>
		public AttrViewParams () {

			// ガールランク
			this.mDict.Add(eAttrType.GirlRank, eViewType.Disp );

		}

		/// <summary>
		/// ドールランク制限の条件を確認するかどうか
		/// </summary>
		/// <returns><c>true</c>, if skill rank limit was ised, <c>false</c> otherwise.</returns>
		/// <param name="viewType">View type.</param>
		public bool IsCheckDollRankLimit ( eViewType viewType ) {
			return this.IsCheck ( eAttrType.GirlRank, viewType );
		}

		/// <summary>
		/// 条件の確認するかをbool内で返す
		/// </summary>
		/// <returns><c>true</c>, if check was ised, <c>false</c> otherwise.</returns>
		/// <param name="attrType">Skill type.</param>
		/// <param name="viewType">View type.</param>
		public bool IsCheck ( eAttrType attrType, eViewType viewType ) {
			
			if ( viewType == eViewType.All ) {
				return true;
			}
			// A type with no entry in the dictionary is checked for every view type.
			if ( ! this.mDict.ContainsKey(attrType) ) {
				return true;
			}
			if ( this.mDict[attrType] == viewType ) {
				return true;
			}
			return false;
		}

	}
	#endregion
}
