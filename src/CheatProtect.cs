/*
 * Keeps static, process-wide copies of a racer's status so they can be checked later.
 * SetUserStatusInfo caches the five stats and clears the in-race values. IsCheatUserRaceData
 * reports true when the stored status object no longer matches that cache.
 * CalcMaxParamWithUpdateParam keeps the highest in-race value per stat, and UpdateTime and
 * CheckTime record a description when time goes backwards. All callers share one set of values,
 * and SetUserStatusInfo must run before IsCheatUserRaceData.
 */
using UnityEngine;

public class CheatProtect : MonoBehaviour
{
	//ステータス監視
	private static int mStatusPower = 0;    //パワー
	private static int mStatusSpeed = 0;    //スピード
	private static int mStatusTechnique = 0;    //テクニック
	private static int mStatusStamina = 0;    //スタミナ
	private static int mStatusMental = 0;    //メンタル

	//競技中の変化値監視
	private static int mVariablePower = 0;  //競技中のパワー+-値
	private static int mVariableSpeed = 0;  //競技中のスピード+-値
	private static int mVariableTechnique = 0;  //競技中のテクニック+-値
	private static int mVariableStamina = 0;    //競技中のスタミナ+-値
	private static int mVariableMental = 0; //競技中のメンタル+-値

	// タイムチートチェック
	private static float mBeforeFrameTime = 0.0f;
	/// <summary>
	/// Empty until CheckTime sees time go backwards. Only CheckTime assigns it, so later good
	/// checks keep the old text.
	/// </summary>
	private static string mTimeCheatInfo = string.Empty;

	//ユーザーのステータス
	private static cRaceDollStatusInfo mStatusInfo = null;

	//メソッド群
	//---------------------------------------------------------------------------
	//ステータス参照
	public static int StatusPower { get { return mStatusPower; } }
	public static int StatusSpeed { get { return mStatusSpeed; } }
	public static int StatusTechnique { get { return mStatusTechnique; } }
	public static int StatusStamina { get { return mStatusStamina; } }
	public static int StatusMental { get { return mStatusMental; } }

	//プレイ中変化値
	public static int VariablePower { get { return mVariablePower; } }
	public static int VariableSpeed { get { return mVariableSpeed; } }
	public static int VariableTechnique { get { return mVariableTechnique; } }
	public static int VariableStamina { get { return mVariableStamina; } }
	public static int VariableMental { get { return mVariableMental; } }

	//タイムチートフラグ
	public static string TimeCheatInfo { get { return mTimeCheatInfo; } }

	//ユーザーステータス参照
	public static cRaceDollStatusInfo StatusInfo { get { return mStatusInfo; } }

	// ================================================================================ //

	public static void UpdateTime(float time)
	{
		mBeforeFrameTime = time;
	}

	public static void CheckTime(float time)
	{
		// Flags only when a time was recorded and the new one is smaller. For example, 12.5 after
		// 13 stores "13 -> 12.5". CheckTime does not update mBeforeFrameTime itself.
		if (0.0f < mBeforeFrameTime && mBeforeFrameTime > time)
		{
			// タイムチート
			mTimeCheatInfo = string.Empty + mBeforeFrameTime + " -> " + time;
		}
	}


	//ダブルチェックを行うための呼び出し
	//本来はここでステータス情報を増減させて、適正処理を行うのだが、ダブルチェック用なので
	//単にステータスとの鑑定のみ行えば良い
	public static void CheatStatusUp(cRaceDollStatusInfo statusInfo)
	{
		//本来ここでステータスの加算を行う
	}

	//ゲーム中のパラメータ更新でCheatPlotectの変動値を適正値にする
	//本来はここの値を加算していき、ステータスと比較するようにするのだが、
	//ダブルチェック用としては単にステータスとの鑑定のみ行えば良い
	public static void CalcMaxParamWithUpdateParam(int side, int power, int speed, int technique, int stamina, int mental)
	{
		//デッキ情報1 or 2で呼び出されます
		if (side == 0)
		{
			// Only side 0 is tracked, and each stat keeps the largest value passed so far, so 50
			// then 40 leaves 50.
			bool isChged = false;
			if (mVariablePower < power)
			{
				isChged = true;
				mVariablePower = power;
			}
			if (mVariableSpeed < speed)
			{
				isChged = true;
				mVariableSpeed = speed;
			}
			if (mVariableTechnique < technique)
			{
				isChged = true;
				mVariableTechnique = technique;
			}
			if (mVariableStamina < stamina)
			{
				isChged = true;
				mVariableStamina = stamina;
			}
			if (mVariableMental < mental)
			{
				isChged = true;
				mVariableMental = mental;
			}

			if (isChged)
			{
				//もし増加している場合は、本来の値をここから加算し、足しこんで、格納してやる
				//逆に言えば、ここでは絶対にパラメータを変化、又は能力を橋渡しで扱わせない
			}
		}
	}

	//はじめのユーザー情報格納
	public static void SetUserStatusInfo(cRaceDollStatusInfo statusInfo)
	{
		mStatusInfo = statusInfo;
		//ユーザーのステータス情報をキャッシュさせておく
		mStatusPower = statusInfo.Power;
		mStatusSpeed = statusInfo.Speed;
		mStatusTechnique = statusInfo.Technique;
		mStatusStamina = statusInfo.Stamina;
		mStatusMental = statusInfo.Mental;

		//競技中の値を初期化しておく
		mVariablePower = 0;
		mVariableSpeed = 0;
		mVariableTechnique = 0;
		mVariableStamina = 0;
		mVariableMental = 0;
	}

	//ユーザーステータスとの該当チェック
	public static bool IsCheatUserRaceData()
	{
		bool result = true;
		// Reads mStatusInfo directly, so SetUserStatusInfo must have run. The result is false only
		// when all five stats still equal the cache.
		if (mStatusPower == mStatusInfo.Power &&
			mStatusSpeed == mStatusInfo.Speed &&
			mStatusTechnique == mStatusInfo.Technique &&
			mStatusStamina == mStatusInfo.Stamina &&
			mStatusMental == mStatusInfo.Mental)
		{
			result = false;
		}

		return result;
	}

};
