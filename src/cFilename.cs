/// <summary>
/// アセットバンドル名・ファイル名を作るクラス
/// Bundle names start with the prefixes the download check sorts by (Dolls_, Parts_, Hairs_,
/// voice_, mot_, EventData_, Event_BG_, Scenario_).
/// </summary>
public class cFilename
{
	/// <summary>
	/// シナリオ・イベントを1バンドルにまとめる数
	/// </summary>
	private const int SCENARIO_BUNDLE_UNIT = 100;

	// 通し番号をバンドル番号にする
	public static int CalcBundleId(int nId, int nUnit)
	{
		// For example with a unit of 40, ids 0 to 39 give 0 and 40 to 79 give 1.
		return nId / nUnit;
	}

	// バンドル番号を文字列にする
	private static string MakeBundleNo(int nId, int nUnit)
	{
		return (string.Empty + CalcBundleId(nId, nUnit)).PadLeft(3, '0');
	}

	//==========================================================
	// 人形・ドレス

	// 人形のバンドル名(色版は同じバンドル)
	public static string MakeBundleName_Doll(int nDollId)
	{
		// For example doll 12305 gives "Dolls_123".
		return "Dolls_" + cChrId.GetDollNumStr(nDollId);
	}

	// ドレスのバンドル名(色版は同じバンドル)
	public static string MakeBundleName_Dress(int nPartsId)
	{
		// Hair regions go to "Hairs_" and body regions to "Parts_"; for example 123405 gives
		// "Parts_123".
		return cChrId.GetPartsDir(nPartsId) + "_" + cChrId.GetTopIdStr(nPartsId);
	}

	// 顔形状のバンドル名
	public static string MakeBundleName_FaceShape(int nFaceId)
	{
		return "FaceShape_" + (string.Empty + nFaceId).PadLeft(3, '0');
	}

	// カメラのバンドル名
	public static string MakeBundleName_Camera2(int nCameraId)
	{
		return D.dirCamera2 + "_" + (string.Empty + nCameraId).PadLeft(3, '0');
	}

	//==========================================================
	// モーション

	// モーション名
	public static string MakeMotionName(int nMotId, int nVarNum)
	{
		return cChrMot.MakeName(nMotId, nVarNum);
	}

	// 表情モーション名(モーションと同じ番号)
	public static string MakeFacialName(int nMotId, int nVarNum)
	{
		// For example id 10 with variant 2 gives "facial_00010_2".
		return "facial_" + (string.Empty + nMotId).PadLeft(5, '0') + "_" + nVarNum;
	}

	// 人格別モーショングループのファイル名("Data"バンドル内)
	public static string MakeMotionGroupFilename(int nPsnId)
	{
		return "MotionGroup_" + (string.Empty + nPsnId).PadLeft(3, '0');
	}

	//==========================================================
	// 音声

	// 声のバンドル名
	public static string VoiceSet(int nVoiceId)
	{
		// Same name SoundController gives its voice stockers, e.g. 7 gives "voice_007".
		return "voice_" + (string.Empty + nVoiceId).PadLeft(3, '0');
	}

	// ボイスパックのバンドル名
	public static string VoicePacks()
	{
		return "voice_packs";
	}

	//==========================================================
	// シナリオ・イベント

	public static string MakeBundleName_Scenario(int nScnId)
	{
		return "Scenario_" + MakeBundleNo(nScnId, SCENARIO_BUNDLE_UNIT);
	}

	public static string MakeFilename_Scenario(int nScnId)
	{
		return "scenario_" + nScnId;
	}

	public static string MakeBundleName_EventData(int nEvtId)
	{
		return "EventData_" + MakeBundleNo(nEvtId, SCENARIO_BUNDLE_UNIT);
	}

	public static string MakeFilename_EventData(int nEvtId)
	{
		return "event_" + nEvtId;
	}

	public static string MakeBundleName_EventBg(int nBg)
	{
		return "Event_BG_" + MakeBundleNo(nBg, SCENARIO_BUNDLE_UNIT);
	}

	public static string MakeFilename_EventBg(int nBg, int nBgTime)
	{
		// One atlas per background and time of day, e.g. background 12 at time 2 gives
		// "event_bg_12_2".
		return "event_bg_" + nBg + "_" + nBgTime;
	}
}
