/*
 * Static helpers that turn doll identifiers into display data and race statistics. A string doll
 * id is resolved through a per-id character data cache to a model number. The doll info loaded for
 * that model yields personality, voice, height, bust and maker numbers, and these in turn key
 * further data records or text. The status and resist helpers start from an owned doll or a master
 * doll record and add the values of each non-null part; status also gets a boost bonus. Combat
 * power and total rank are derived from those status results, and the alternation helpers read the
 * main doll from the menu manager.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

public class cDollUtl
{
	/// <summary>
	/// Keyed by doll id and shared by every caller; entries are removed only by
	/// ClearCharaDataCache, so data loaded earlier keeps being returned until that runs.
	/// </summary>
	private static Dictionary<string, cCharacterData> charaDataCacheDictionary = new Dictionary<string, cCharacterData>();
	public static void ClearCharaDataCache()
	{
		charaDataCacheDictionary.Clear();
	}
	/// <summary>
	/// Returns the cached entry when present; otherwise it loads through cDataContainerUtl and
	/// stores only non-null results, so an id with no data is looked up again on every call and
	/// yields null each time.
	/// </summary>
	public static cCharacterData GetCharaDataFromCache(string dollId)
	{
		if (charaDataCacheDictionary.ContainsKey(dollId))
		{
			return charaDataCacheDictionary[dollId];
		}

		cCharacterData data = cDataContainerUtl.LoadData<cCharacterData>(dollId);
		if (data != null)
		{
			AddCharaDataCache(data, dollId);
		}

		return data;
	}

	private static void AddCharaDataCache(cCharacterData data, string dollId)
	{
		// Uses the indexer rather than Add, so a second entry for the same id replaces the first
		// instead of throwing.
		charaDataCacheDictionary[dollId] = data;
	}

	/// <summary>
	/// アシストになっているドールのデータを返す。
	/// </summary>
	/// <returns>アシストになっているドールのデータ</returns>
	public static cMenuDoll GetMainDoll()
	{
		// Returns null when no manager is available, so callers must handle a null main doll.
		cMenuDollManager manage = cMenuDollManager.GetManager();
		if ( manage == null )
			return null;

		return manage.GetMainDoll();
	}

	/// <summary>
	/// ドール情報からメニュー表示用のクラスを作成します。
	/// </summary>
	/// <param name="snapshot">ドール情報</param>
	/// <returns>メニュー表示用のクラス</returns>
	public static cMenuDoll GetMenuDoll( UserDollSnapshot snapshot )
	{
		// Returns null when the snapshot or its doll detail is missing. Null part lists are
		// replaced by empty ones, so the menu doll always receives non-null arrays.
		if (snapshot == null)
		{
			return null;
		}

		UserDoll_DollSnapshotContainer userDollSnapshot = snapshot.dollDetail;
		if (userDollSnapshot == null)
		{
			return null;
		}

		List<cPartsInfo> partsInfoArray = snapshot.GetPartsInfoList();
		if (partsInfoArray == null)
		{
			partsInfoArray = new List<cPartsInfo>();
		}
		
		List<cPartsInfo> visualPartsInfoArray = snapshot.GetVisualPartsInfoList();
		if (visualPartsInfoArray == null)
		{
			visualPartsInfoArray = new List<cPartsInfo>();
		}
		return new cMenuDoll(0
		                     , userDollSnapshot.dollId
		                     , (int)userDollSnapshot.level
		                     , partsInfoArray.ToArray()
		                     , visualPartsInfoArray.ToArray()
		                     );
	}

	/// <summary>
	/// ユーザの持っているドールの情報を返す。
	/// </summary>
	/// <param name="id">ドールのユニークID</param>
	/// <returns>ドールの情報</returns>
	public static UserDollData GetUserDoll( uint id )
	{
		// The user doll table is keyed by the unique id written as a decimal string, so id 42 is
		// looked up as "42".
		UserDollDataList doll = IDBManager.Instance[ eIDBD.user_doll ] as UserDollDataList;

		return doll[id.ToString()];
	}

	/// <summary>
	/// マスターに登録しているドールの情報を返す。
	/// </summary>
	/// <param name="id">ドールのマスターID</param>
	/// <returns>ドールの情報</returns>
	public static MstDoll GetMstDoll( string id )
	{
		// Reads the master doll table registered under eIDBD.m_doll and indexes it by the master
		// id string as given.
		MstDollList doll = IDBManager.Instance[ eIDBD.m_doll ] as MstDollList;

		return doll[id];
	}

	/// <summary>
	/// ドールの名前を取得
	/// </summary>
	/// <param name="dollId"></param>
	/// <returns>ドールの名前</returns>
	public static string GetDollName(string dollId)
	{
		// An id with no character data yields an empty name rather than null.
		cCharacterData data = GetCharaDataFromCache(dollId);
		if (data == null)
		{
			return string.Empty;
		}

		return data.Name;
	}

	/// <summary>
	/// ドールのモデルIDを返す。
	/// </summary>
	/// <param name="dollId">ドールID</param>
	/// <returns>モデルID</returns>
	public static int GetDollModelId(string dollId)
	{
		// The id "BDoll" skips the character data lookup and maps straight to model 10001.
		if (dollId == "BDoll")
		{
			return 10001;
		}

		// An unknown id gives model 0, and the string-id helpers below pass that 0 on to
		// LoadDollInfo.
		cCharacterData data = GetCharaDataFromCache(dollId);
		if (data == null)
		{
			return 0;
		}

		return data.ModelId;
	}

	/// <summary>
	/// ドールの情報を返す。
	/// </summary>
	/// <param name="doll">ドールのモデルID</param>
	/// <returns>ドール情報</returns>
	public static cDollInfo GetDollInfo( string dollId )
	{
		// The string id is first converted to a model number, so an unknown id loads whatever
		// LoadDollInfo returns for model 0.
		cDollInfo info = cCharacter.LoadDollInfo(GetDollModelId(dollId));
		return info;
	}

	/// <summary>
	/// ドールの情報を返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>ドール情報</returns>
	public static cDollInfo GetDollInfo( int modelNo )
	{
		cDollInfo info = cCharacter.LoadDollInfo( modelNo );
		return info;
	}

	/// <summary>
	/// ドールの性格を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>性格番号</returns>
	public static int GetPersonalityNo( string dollId )
	{
		// Every string-id attribute getter follows this pattern: id to model number, load the doll
		// info, and return 0 when no info exists. A result of 0 can therefore mean either a
		// missing doll or a stored value of 0.
		cDollInfo info = cCharacter.LoadDollInfo( GetDollModelId(dollId) );
		if ( info == null )
			return 0;

		return info.personality;
	}

	/// <summary>
	/// ドールの性格を返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>性格番号</returns>
	public static int GetPersonalityNo( int modelNo )
	{
		// Same lookup as the string overload, but it starts from a known model number and skips
		// the character data step.
		cDollInfo info = cCharacter.LoadDollInfo( modelNo );
		if ( info == null )
			return 0;

		return info.personality;
	}

	/// <summary>
	/// ドールのCV番号を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>CV番号</returns>
	public static int GetVoiceNo( string dollId )
	{
		// The voice number returned here is the key that GetVoiceActor and GetSampleVoiceId use to
		// load cVoiceData.
		cDollInfo info = cCharacter.LoadDollInfo( GetDollModelId(dollId) );
		if ( info == null )
			return 0;

		return info.voice;
	}

	/// <summary>
	/// ドールのCV番号を返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>CV番号</returns>
	public static int GetVoiceNo( int modelNo )
	{
		cDollInfo info = cCharacter.LoadDollInfo( modelNo );
		if ( info == null )
			return 0;

		return info.voice;
	}

	/// <summary>
	/// ドールの身長の値を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>身長の値</returns>
	public static int GetHeightNo( string dollId )
	{
		// The height number is the key GetHeight uses to load cHeightData.
		cDollInfo info = cCharacter.LoadDollInfo( GetDollModelId(dollId) );
		if ( info == null )
			return 0;

		return info.height;
	}

	/// <summary>
	/// ドールの身長の値を返す。
	/// </summary>
	/// <param name="modelNo">ドールモデルID</param>
	/// <returns>身長の値</returns>
	public static int GetHeightNo( int modelNo )
	{
		cDollInfo info = cCharacter.LoadDollInfo( modelNo );
		if ( info == null )
			return 0;

		return info.height;
	}

	/// <summary>
	/// ドールのバストの値を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>バストの値</returns>
	public static int GetBustNo( string dollId )
	{
		// The bust number is the key GetBust uses to load cBustData.
		cDollInfo info = cCharacter.LoadDollInfo( GetDollModelId(dollId) );
		if ( info == null )
			return 0;

		return info.bust;
	}

	/// <summary>
	/// ドールのバストの値を返す。
	/// </summary>
	/// <param name="modelNo">ドールモデルID</param>
	/// <returns>バストの値</returns>
	public static int GetBustNo( int modelNo )
	{
		cDollInfo info = cCharacter.LoadDollInfo( modelNo );
		if ( info == null )
			return 0;

		return info.bust;
	}

	/// <summary>
	/// ドールの企業の値を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>企業の値</returns>
	public static int GetMakerNo( string dollId )
	{
		// The maker number is the key GetMaker uses to load cMakerData.
		cDollInfo info = cCharacter.LoadDollInfo( GetDollModelId(dollId) );
		if ( info == null )
			return 0;

		return info.maker;
	}

	/// <summary>
	/// ドールの企業の値を返す。
	/// </summary>
	/// <param name="modelNo">ドールモデルID</param>
	/// <returns>企業の値</returns>
	public static int GetMakerNo( int modelNo )
	{
		cDollInfo info = cCharacter.LoadDollInfo( modelNo );
		if ( info == null )
			return 0;

		return info.maker;
	}

	/// <summary>
	/// ドールの性格を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>性格</returns>
	public static string GetPersonality( string dollId )
	{
		// Two lookups are chained: the doll gives a personality number, and that number loads
		// cPersonalityData, whose text id is resolved through cText. A missing record yields an
		// empty string.
		cPersonalityData data = cDataContainerUtl.LoadData<cPersonalityData>(GetPersonalityNo(dollId));
		if (data == null)
		{
			return string.Empty;
		}

		return cText.get( data.PersonalityTextId );
	}

	/// <summary>
	/// ドールの性格を返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>性格</returns>
	public static string GetPersonality( int modelNo )
	{
		// Same chain as the string overload, starting from the model number.
		cPersonalityData data = cDataContainerUtl.LoadData<cPersonalityData>(GetPersonalityNo(modelNo));
		if (data == null)
		{
			return string.Empty;
		}

		return cText.get(data.PersonalityTextId);
	}

	/// <summary>
	/// ドールのCVを返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>CV</returns>
	public static string GetVoiceActor( string dollId )
	{
		// A missing voice record yields an empty string; otherwise the actor text id is resolved
		// through cText.
		cVoiceData data = cDataContainerUtl.LoadData<cVoiceData>(GetVoiceNo(dollId));
		if (data == null)
		{
			return string.Empty;
		}

		return cText.get(data.ActorTextId);		
	}

	/// <summary>
	/// ドールのCVを返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>CV</returns>
	public static string GetVoiceActor( int modelNo )
	{
		cVoiceData data = cDataContainerUtl.LoadData<cVoiceData>(GetVoiceNo(modelNo));
		if (data == null)
		{
			return string.Empty;
		}

		return cText.get(data.ActorTextId);
	}

	/// <summary>
	/// サンプルボイスを再生するためのボイスIDを返す。
	/// ボイスファイル名に使われる。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>サンプルボイスの番号</returns>
	public static int GetSampleVoiceId( string dollId )
	{
		// Falls back to DEFAULT_SAMPLE_VOICE_ID instead of 0 when no voice record exists, so a
		// usable sample voice id is always returned.
		cVoiceData data = cDataContainerUtl.LoadData<cVoiceData>(GetVoiceNo(dollId));
		if (data == null)
		{
			return DEFAULT_SAMPLE_VOICE_ID;
		}

		return data.SampleVoice;
	}

	/// <summary>
	/// Fallback sample voice id shared by both GetSampleVoiceId overloads.
	/// </summary>
	private const int DEFAULT_SAMPLE_VOICE_ID = 1;

	/// <summary>
	/// サンプルボイスを再生するためのボイスIDを返す。
	/// ボイスファイル名に使われる。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>サンプルボイスの番号</returns>
	public static int GetSampleVoiceId( int modelNo )
	{
		cVoiceData data = cDataContainerUtl.LoadData<cVoiceData>(GetVoiceNo(modelNo));
		if (data == null)
		{
			return DEFAULT_SAMPLE_VOICE_ID;
		}

		return data.SampleVoice;
	}

	/// <summary>
	/// ドールの身長を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>身長</returns>
	public static cHeightData GetHeight( string dollId )
	{
		// Returns the loaded record itself, or null when the height number matches no record.
		cHeightData data = cDataContainerUtl.LoadData<cHeightData>(GetHeightNo(dollId));
		if (data == null)
		{
			return null;
		}

		return data;
	}

	/// <summary>
	/// ドールの身長を返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>身長</returns>
	public static cHeightData GetHeight( int modelNo )
	{
		cHeightData data = cDataContainerUtl.LoadData<cHeightData>(GetHeightNo(modelNo));
		if (data == null)
		{
			return null;
		}

		return data;
	}

	/// <summary>
	/// ドールのバストを返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>バスト</returns>
	public static cBustData GetBust( string dollId )
	{
		// Returns the bust record, or null when the bust number matches no record.
		cBustData data = cDataContainerUtl.LoadData<cBustData>(GetBustNo(dollId));
		if (data == null)
		{
			return null;
		}

		return data;
	}

	/// <summary>
	/// ドールのバストを返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>バスト</returns>
	public static cBustData GetBust( int modelNo )
	{
		cBustData data = cDataContainerUtl.LoadData<cBustData>(GetBustNo(modelNo));
		if (data == null)
		{
			return null;
		}

		return data;
	}

	/// <summary>
	/// ドールの企業名を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>企業名</returns>
	public static cMakerData GetMaker( string dollId )
	{
		// Returns the maker record, or null when the maker number matches no record.
		cMakerData data = cDataContainerUtl.LoadData<cMakerData>(GetMakerNo(dollId));
		if (data == null)
		{
			return null;
		}

		return data;
	}

	/// <summary>
	/// ドールの企業名を返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>企業名</returns>
	public static cMakerData GetMaker( int modelNo )
	{
		cMakerData data = cDataContainerUtl.LoadData<cMakerData>(GetMakerNo(modelNo));
		if (data == null)
		{
			return null;
		}

		return data;
	}

	/// <summary>
	/// ドールの誕生日を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <returns>誕生日</returns>
	public static string GetBirthday( string dollId )
	{
		return "１月１日";
	}

	/// <summary>
	/// ドールの誕生日を返す。
	/// </summary>
	/// <param name="modelNo">ドールのモデルID</param>
	/// <returns>誕生日</returns>
	public static string GetBirthday( int modelNo )
	{
		return "１月１日";
	}

	/// <summary>
	/// Bonus per skill boost, applied only to power, speed and technique. For example, boostNum 2
	/// adds 50 to each of those three and leaves stamina, mental, heat and gauge speed unchanged.
	/// </summary>
	private const int BOOST_ADD_STATUS_NUM = 25;

	/// <summary>
	/// 指定したドールのステータスを返す。
	/// 今はドールのステータスはGS配布だけなので、パーツの分も足してあります。
	/// </summary>
	/// <param name="uniqueNo">ドールの固有ID</param>
	/// <param name="boostNum">スキルブーストの回数</param>
	/// <returns>ドールのステータス</returns>
	public static cRaceDollStatusInfo GetDollStatus( int uniqueNo, int boostNum = 0 )
	{
		// Looks up the owned doll by unique id and builds part info for its six slots in a fixed
		// order: hair, body, arm, leg and two extension slots.
		UserDollData userDoll = GetUserDoll( (uint)uniqueNo );

		cPartsInfo[] partsKind = new cPartsInfo[]
		{
			cPartsInfo.Create( userDoll.hairPartsSlot )
			, cPartsInfo.Create( userDoll.bodyPartsSlot )
			, cPartsInfo.Create( userDoll.armPartsSlot )
			, cPartsInfo.Create( userDoll.legPartsSlot )
			, cPartsInfo.Create( userDoll.extendPartsSlot_1 )
			, cPartsInfo.Create( userDoll.extendPartsSlot_2 )
		};

		// The summing of parts and the boost are done by the UserDollData overload.
		return GetDollStatus( userDoll, partsKind, boostNum );
	}

	/// <summary>
	/// ユーザの持っているドールのステータスを返す
	/// </summary>
	/// <param name="userDoll">ドール</param>
	/// <param name="partsInfos">装備</param>
	/// <returns></returns>
	public static cRaceDollStatusInfo GetDollStatus( UserDollData userDoll, cPartsInfo[] partsInfos, int boostNum = 0 )
	{
		// Starts from the owned doll's own stats and adds every non-null part, so empty slots
		// contribute nothing. For example, power 100 with parts adding 20 and 15 and boostNum 1
		// gives 100 + 35 + 25 = 160.
		int power = (int)userDoll.Power;
		int speed = (int)userDoll.Speed;
		int technique = (int)userDoll.Technique;
		int stamina = (int)userDoll.Stamina;
		int mental = (int)userDoll.Mental;
		int heat = (int)userDoll.Heat;
		int guageSpeed = (int)userDoll.GaugeSpeed;

		// The array itself must be non-null here, because foreach over a null array throws; only
		// null elements are skipped.
		foreach( cPartsInfo info in partsInfos )
		{
			if( info == null )
			{
				continue;
			}

			power += (int)info.POW;
			speed += (int)info.SPD;
			technique += (int)info.TEC;
			stamina += (int)info.STA;
			mental += (int)info.MEN;
			heat += (int)info.HEA;
			guageSpeed += (int)info.GAU;
		}

		return new cRaceDollStatusInfo
			( 
			power + (boostNum * BOOST_ADD_STATUS_NUM)
			, speed + (boostNum * BOOST_ADD_STATUS_NUM)
			, technique + (boostNum * BOOST_ADD_STATUS_NUM)
			, stamina
			, mental
			, heat
			, guageSpeed
			);
	}

	/// <summary>
	/// ドールのステータスを返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <param name="dollLevel">ドールのレベル</param>
	/// <param name="partsInfos">装備</param>
	/// <returns></returns>
	public static cRaceDollStatusInfo GetDollStatus( string dollId, uint dollLevel, cPartsInfo[] partsInfos, int boostNum = 0 )
	{	
		// Base stats come from the master record. When no master record is found, every base stat
		// starts at 0 and the result is only the parts plus the boost.
		MstDollList doll = IDBManager.Instance[ eIDBD.m_doll ] as MstDollList;
		MstDoll mstDoll = doll[dollId];
		int power = mstDoll != null ? (int)mstDoll.GetPower() : 0;
		int speed = mstDoll != null ? (int)mstDoll.GetSpeed() : 0;
		int technique = mstDoll != null ? (int)mstDoll.GetTechnique() : 0;
		int stamina = mstDoll != null ? (int)mstDoll.GetStamina() : 0;
		int mental = mstDoll != null ? (int)mstDoll.GetMental() : 0;
		int heat = mstDoll != null ? (int)mstDoll.GetHeat() : 0;
		int guageSpeed = mstDoll != null ? (int)mstDoll.GetGaugeSpeed() : 0;

		//装備を反映
		if (partsInfos != null)
		{
			// A null partsInfos array is allowed in this overload and adds nothing.
			foreach( cPartsInfo info in partsInfos )
			{
				if( info == null )
				{
					continue;
				}
				
				power		+= (int)info.POW;
				speed		+= (int)info.SPD;
				technique	+= (int)info.TEC;
				stamina		+= (int)info.STA;
				mental		+= (int)info.MEN;
				heat		+= (int)info.HEA;
				guageSpeed	+= (int)info.GAU;
			}
		}

		// The boost is added once after all parts are summed, using the same formula as the
		// UserDollData overload.
		return new cRaceDollStatusInfo
		( 
			power + (boostNum * BOOST_ADD_STATUS_NUM)
			, speed + (boostNum * BOOST_ADD_STATUS_NUM)
			, technique + (boostNum * BOOST_ADD_STATUS_NUM)
			, stamina
			, mental
			, heat
			, guageSpeed
		);
	}

	/// <summary>
	/// GS兵士用パラメータ、パーツ、スキルブーストを考慮してステータスを返す
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <param name="dollLevel">ドールのレベル</param>
	/// <param name="dollStatus"></param>
	/// <param name="partsInfos"></param>
	/// <param name="partsLevel"></param>
	/// <param name="boostNum"></param>
	/// <returns></returns>
	public static cRaceDollStatusInfo GetDollStatus( string dollId, uint dollLevel, cRaceDollStatusInfo dollStatus, cPartsInfo[] partsInfos, uint partsLevel, int boostNum = 0 )
	{
		// Computes the master-based status including parts and boost, then adds the supplied
		// dollStatus onto that result through AddStatus before returning it.
		cRaceDollStatusInfo status = GetDollStatus( dollId, dollLevel, partsInfos, boostNum );
		status.AddStatus( dollStatus );
		return status;
	}

	/// <summary>
	/// 指定したドールのステータスを返す。
	/// 今はドールのステータスはGS配布だけなので、パーツの分も足してあります。
	/// </summary>
	/// <param name="uniqueNo">ドールの固有ID</param>
	/// <param name="boostNum">スキルブーストの回数</param>
	/// <returns>ドールのステータス</returns>
	public static cResistInfo GetDollResist( int uniqueNo, int boostNum = 0 )
	{
		// Uses the same slot order as GetDollStatus, so status and resist are computed from the
		// same equipment.
		UserDollData userDoll = GetUserDoll( (uint)uniqueNo );

		cPartsInfo[] partsKind = new cPartsInfo[]
		{
			cPartsInfo.Create( userDoll.hairPartsSlot )
			, cPartsInfo.Create( userDoll.bodyPartsSlot )
			, cPartsInfo.Create( userDoll.armPartsSlot )
			, cPartsInfo.Create( userDoll.legPartsSlot )
			, cPartsInfo.Create( userDoll.extendPartsSlot_1 )
			, cPartsInfo.Create( userDoll.extendPartsSlot_2 )
		};

		return GetDollResist( userDoll, partsKind, boostNum );
	}

	/// <summary>
	/// ユーザの持っているドールのステータスを返す
	/// </summary>
	/// <param name="userDoll">ドール</param>
	/// <param name="partsInfos">装備</param>
	/// <returns></returns>
	public static cResistInfo GetDollResist( UserDollData userDoll, cPartsInfo[] partsInfos, int boostNum = 0 )
	{
		// Resists start from the owned doll's own values and add the five resist values of each
		// non-null part.
		int resistHeat = (int)userDoll.ResistHeat;
		int resistRain = (int)userDoll.ResistRain;
		int resistSnow = (int)userDoll.ResistSnow;
		int resistDesert = (int)userDoll.ResistDesert;
		int resistWind = (int)userDoll.ResistWind;

		// As in the status overload, the array must be non-null while its null elements are
		// skipped.
		foreach( cPartsInfo info in partsInfos )
		{
			if( info == null )
			{
				continue;
			}

			resistHeat += (int)info.RESHEA;
			resistRain += (int)info.RESRAI;
			resistSnow += (int)info.RESSNO;
			resistDesert += (int)info.RESDES;
			resistWind += (int)info.RESWIN;
		}

		return new cResistInfo
			( 
			resistHeat
			, resistRain
			, resistSnow
			, resistDesert
			, resistWind
			);
	}
	
	/// <summary>
	/// ドールの耐性情報を返す。
	/// </summary>
	/// <param name="dollId">ドールのID</param>
	/// <param name="dollLevel">ドールのレベル</param>
	/// <param name="partsInfos">装備</param>
	/// <returns></returns>
	public static cResistInfo GetDollResist( string dollId, uint dollLevel, cPartsInfo[] partsInfos, int boostNum = 0 )
	{
		// Base resists come from the master record looked up by id; the parts are then added in
		// the same way as in the other overloads.
		MstDollList doll = IDBManager.Instance[ eIDBD.m_doll ] as MstDollList;
		MstDoll mstDoll = doll[dollId];

		int resistHeat = (int)mstDoll.GetResistHeat();
		int resistRain = (int)mstDoll.GetResistRain();
		int resistSnow = (int)mstDoll.GetResistSnow();
		int resistDesert = (int)mstDoll.GetResistDesert();
		int resistWind = (int)mstDoll.GetResistWind();

		//装備を反映
		if (partsInfos != null)
		{
			foreach( cPartsInfo info in partsInfos )
			{
				if( info == null )
				{
					continue;
				}
				
				resistHeat += (int)info.RESHEA;
				resistRain	+= (int)info.RESRAI;
				resistSnow	+= (int)info.RESSNO;
				resistDesert	+= (int)info.RESDES;
				resistWind	+= (int)info.RESWIN;
			}
		}

		return new cResistInfo(resistHeat, resistRain, resistSnow, resistDesert, resistWind);
	}

	/// <summary>
	/// Each combat power overload builds or receives a status object and passes it to
	/// CalcCombatPower, so all of them share one formula.
	/// </summary>
	public static int GetPlayerCombatPower(int uniqueNo, int boostNum = 0)
	{
		var status = GetDollStatus( uniqueNo, boostNum );
		return CalcCombatPower( status );
	}

	public static int GetPlayerCombatPower( UserDollData userDoll, cPartsInfo[] partsInfos, int boostNum = 0 )
	{
		var status = GetDollStatus( userDoll, partsInfos, boostNum );
		return CalcCombatPower( status );
	}

	/// <summary>
	/// Master-based variant that is always computed with no boost.
	/// </summary>
	public static int GetCombatPower(string dollId, uint dollLevel, cPartsInfo[] partsInfos)
	{
		var status = GetDollStatus( dollId, dollLevel, partsInfos, 0 );
		return CalcCombatPower( status );
	}

	/// <summary>
	/// Builds a status from a combined parameter set and reuses the status-based overload.
	/// </summary>
	public static int GetCombatPower( cPartsParam totalParam )
	{
		var status = new cRaceDollStatusInfo( totalParam );
		return GetCombatPower( status );
	}

	public static int GetCombatPower( cRaceDollStatusInfo statusInfo )
	{
		return CalcCombatPower( statusInfo );
	}

	/// <summary>
	/// Enemy power includes the grow status that the six-argument GetDollStatus adds, and it is
	/// computed with no boost.
	/// </summary>
	public static int GetEnemyCombatPower(string dollId, uint dollLevel, cRaceDollStatusInfo growStatus, cPartsInfo[] partsInfos, uint partsLevel)
	{
		var status = GetDollStatus( dollId, dollLevel, growStatus, partsInfos, partsLevel, 0 );
		return CalcCombatPower( status );
	}

	/// <summary>
	/// Sums power, speed, technique and stamina and adds half of mental, rounded down; heat and
	/// gauge speed are not counted. For example, 100 + 80 + 60 + 70 with mental 45 gives 310 + 22 =
	/// 332. A negative mental rounds toward minus infinity, so -5 contributes -3.
	/// </summary>
	private static int CalcCombatPower( cRaceDollStatusInfo statusInfo )
	{
		//戦闘力 = 各基礎能力 + メンタル/2
		return statusInfo.Power + 
				statusInfo.Speed + 
				statusInfo.Technique + 
				statusInfo.Stamina + 
				(int)UnityEngine.Mathf.Floor( (float)statusInfo.Mental / 2.0f);
	}

	/// <summary>
	/// ドール固有IDから総合評価値を返す。
	/// </summary>
	/// <param name="uniqueNo">ドール固有ID</param>
	/// <returns>総合評価値</returns>
	public static cStatusInfo.eRank GetTotalRank( int uniqueNo )
	{
		// Ranks the owned doll by its combat power computed with no boost.
		int power = GetPlayerCombatPower( uniqueNo );
		return cStatusInfo.GetTotalRank( (uint)power );
	}

	/// <summary>
	/// ドール固有IDから総合評価値の予測数値を返す。
	/// </summary>
	/// <param name="uniqueNo">ドール固有ID</param>
	/// <returns>総合評価値の予測値</returns>
	public static int GetTotalRankNum( int uniqueNo )
	{
		// Converts the rank rather than the raw power, so every power that falls within one rank
		// maps to the same number.
		cStatusInfo.eRank rank = GetTotalRank( uniqueNo );
		return cStatusInfo.GetTotalRankNum( rank );
	}

	/// <summary>
	/// ステータスから総合評価値を返す。
	/// </summary>
	/// <param name="uniqueNo">ステータス情報</param>
	/// <returns>総合評価値</returns>
	public static cStatusInfo.eRank GetTotalRank( cRaceDollStatusInfo statusInfo )
	{
		// Same as the unique id version, but it starts from a status that has already been
		// computed.
		int power = GetCombatPower( statusInfo );
		return cStatusInfo.GetTotalRank( (uint)power );
	}

	/// <summary>
	/// 総合評価値から予測値を返す。
	/// </summary>
	/// <param name="uniqueNo">ステータス情報</param>
	/// <returns>総合評価予測値</returns>
	public static int GetTotalRankNum( cRaceDollStatusInfo statusInfo )
	{
		cStatusInfo.eRank rank = GetTotalRank( statusInfo );
		return cStatusInfo.GetTotalRankNum( rank );
	}

	/// <summary>
	/// ドール詳細情報用のパラメータインフォ生成
	/// </summary>
	/// <param name="dollId"></param>
	/// <returns></returns>
	public static cMenuDollParameterInfo GetInitDollParamInfo(string dollId)
	{
		// Builds level 1 parameter info with six empty equipment slots, matching the six part
		// slots used above. CalcEnemyParams then fills the stats for level 1, with null passed for
		// the grow status and for the last argument.
		var lv = new cLevelInfo(1, 0, 0, 0);
		string[] partsInfos = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty,
											string.Empty, string.Empty, };
		var equipInfo = new cMenuDollEquipInfo(partsInfos);

		var param = new cMenuDollParameterInfo(0, dollId, string.Empty, null, lv, equipInfo, null, null, null);

		param.CalcEnemyParams(dollId, 1, null, null);

		return param;
	}


	/// <summary>
	/// 交代配布用ドールのパラメータ情報
	/// </summary>
	/// <param name="dollId"></param>
	/// <param name="growStatus"></param>
	/// <returns></returns>
	public static cMenuDollParameterInfo GetAlternationDollParamInfo(string dollId, cRaceDollStatusInfo growStatus)
	{
		// Same as GetInitDollParamInfo, except that the given grow status is passed to
		// CalcEnemyParams.
		var lv = new cLevelInfo(1, 0, 0, 0);
		string[] partsInfos = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty,
											string.Empty, string.Empty, };
		var equipInfo = new cMenuDollEquipInfo(partsInfos);

		var param = new cMenuDollParameterInfo(0, dollId, string.Empty, null, lv, equipInfo, null, null, null);

		param.CalcEnemyParams(dollId, 1, growStatus, null);

		return param;
	}

	public static uint GetAlternationCountMainDoll()
	{
		// The manager is tested through its boolean conversion, so a missing manager or a missing
		// main doll both give a count of 0.
		var doll = cMenuDollManager.GetManager() ? cMenuDollManager.GetManager().GetMainDoll() : null;
		if(doll == null)
		{
			return 0;
		}

		return GetAlternationCount((uint)doll.ParamInfo.UniqueId);
	}

	/// <summary>
	/// 交代のできる回数を取得
	/// 何年目かを取得して、ソートルールを参照して交代可能回数の上限数を返す。
	/// </summary>
	/// <returns>交代可能な回数</returns>
	public static uint GetAlternationCount(uint uniqueNo)
	{
		// The number of allowed frames is looked up from the owned doll's Age through
		// cInheritSkillFrameList and then cast to uint.
		var userDoll = GetUserDoll( uniqueNo );
		var skillFrameInfo = new cInheritSkillFrameList();		//交代枠を何個可能か返す。
		
		return (uint)skillFrameInfo.FrameNum( (int)userDoll.Age );
	}

	/// <summary>
	/// 今習得しているスキル数が、ドールのベース持ちスキル数を超えていて、何個追加しているのかを返す。
	/// </summary>
	/// <param name="skillCount"></param>
	/// <returns></returns>
	public static uint GetAlternationExpansionCount(uint skillCount)
	{
		// Counts skills beyond the main doll's frame limit, clamped at 0. With a limit of 3, five
		// skills give 2 and two skills give 0. Comparing before subtracting keeps the unsigned
		// subtraction from wrapping around.
		var alterCount = GetAlternationCountMainDoll();
		alterCount = skillCount <= alterCount ? 0 : skillCount - alterCount;

		return alterCount;
	}

	/// <summary>
	/// 交代枠を拡張するコストを返す。
	/// </summary>
	/// <param name="skillCount"></param>
	/// <returns></returns>
	public static uint GetAlternationCost(uint skillCount)
	{
		// Each extra frame costs 1000, so two extra frames cost 2000 and none costs 0.
		var alterCount = GetAlternationExpansionCount(skillCount);

		//１個拡張1000円
		return 1000 * alterCount;
	}

	public static int GetRefreshCount()
	{
		// Returns 0 when there is no main doll; otherwise it returns the main doll's Age as an
		// int.
		cMenuDoll mainDoll = GetMainDoll();
		if (mainDoll == null)
		{
			return 0;
		}
		return (int)mainDoll.ParamInfo.Age;
	}

	#region 服での表示色
	public static Color GetDollColor(string dollId)
	{
		var color = Color.white;

		// Each listed id maps to its own fixed color. Any other id, including null, falls through
		// to the default case.
		switch(dollId){
		case "N0011":
			color = new Color32(0xFF, 0xA2, 0x26, 0xFF);
			break;
		case "N0021":
			color = new Color32(0x4F, 0xD5, 0xEF, 0xFF);
			break;
		case "N0031":
			color = new Color32(0xFF, 0x6c, 0x9b, 0xFF);
			break;
		case "N0041":
			color = new Color32(0xc9, 0x66, 0xc1, 0xFF);
			break;
		case "N0051":
			color = new Color32(0x9c, 0x69, 0x7a, 0xFF);
			break;
		case "N0061":
			color = new Color32(0x56, 0x99, 0xf3, 0xFF);
			break;
		case "N0071":
			color = new Color32(0xFF, 0x5a, 0x4d, 0xFF);
			break;
		default:
			color = new Color32(0xc1, 0x44, 0x5e, 0xFF);
			break;
		}
			
		return color;
	}
	#endregion
}
