/*
 * Bundles one draw's server result with the effect type, atlas number and cost chosen for it, and
 * signals when the result is assigned. Setting GachaResult invokes ResponseResultCallback, so the
 * callback must be set before the result is stored. The constructor writes the field directly and
 * calls nothing.
 */
using UnityEngine;
using static GachaMain;

public class cGachaResultInfo {
	public cGachaResultInfo(GachaResult gachaResult, string actType, int atlasNum, uint cost) {
		mGachaResult = gachaResult;
		mActType = actType;
		mAtlasNum = atlasNum;
		mCost = cost;
	}

	// 通信結果取得時のコールバック
	public System.Action		ResponseResultCallback;

	//GachaAssistメソッド群
	public GachaResult GachaResult
	{ 
		get { return mGachaResult; }
		// 表示には「URL」と「ガチャ結果」の2種類必要だが、非同期でこの2種類の応答が来る。
		// 必ずガチャ結果取得時を最後にして、これが来たタイミングでコールバックを呼ぶことで、
		// 応答が1種類来るごとにコールバックを呼ばなくてよくして(来なくてよけいに処理がややこしくなるのを防ぐ)、
		// 2種類揃った時点でコールバック呼ぶようにした。
		set { mGachaResult = value; if(ResponseResultCallback != null) { ResponseResultCallback(); }}
	}

	public string ActType
	{ get { return mActType; } }
	public int DemoAtlas
	{ get { return mAtlasNum; } }

	public uint Cost { get { return mCost; } }

	// ガチャ数取得
	public int		CountItems(bool bOmake = false) {
		// Counts the main results and adds the extras only when bOmake is set. With 10 main and 1
		// extra this gives 11 with the flag and 10 without it; a null result gives 0.
		if(mGachaResult == null) return 0;

		int count = 0;
		if(mGachaResult.gachaResult != null) {
			count += mGachaResult.gachaResult.Length;
		}
		if(bOmake && (mGachaResult.extraResult != null)) {
			count += mGachaResult.extraResult.Length;
		}
		return count;
	}

	private GachaResult			mGachaResult;
	private string				mActType;
	private int					mAtlasNum;
	private uint				mCost;
};
