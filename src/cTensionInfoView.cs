/*
 * Displays a tension value as a gauge fill and a sliding wave sprite, optionally animating from
 * the last shown value and leaving trailing afterimages of the tension icon. SetTensionInfo maps
 * TensionRate to an internal rate and either applies it at once or runs co_SetTensionRate. That
 * coroutine steps the rate by 0.05 per frame, calling SetTensionRate and UpdateAfterimages on each
 * step, and plays the icon tween when the target is reached. GetWaveRate and GetGaugeRate fold the
 * rate into a repeating cycle, and mOldTensionRate carries the last shown value between calls.
 * Afterimages pile up in a list until DeleteTensionIconAfterimage destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// テンション情報を変更するスクリプトの基底クラス.
/// </summary>
public class cTensionInfoView : MonoBehaviour
{
	/// <summary>
	/// Caps the number of animation steps that move and spawn afterimages; with one spawn every 3
	/// steps and counters starting at 0, at most 34 objects are created.
	/// </summary>
	private const int afterimageMaxCount = 100;			// テンションアイコン残像最大生成数

	// パス定数
	public const string mTensionPanelPath = "Panel";					//テンション情報パネル
	public const string mTensionGaugePath = "Panel/TensionGauge";       // テンションゲージパス
	public const string mTensionWavePath = "Panel/Sprite(TensionFG)";	// テンションアイコン移動パス

	public const string	mTensionIconPath	= "Panel/TensionGauge/Sprite(cmn_TensionIcon)";		// テンションアイコンパス
	/// <summary>
	/// An afterimage is spawned when the move count is a multiple of this value.
	/// </summary>
	private const int		mAfterimageCreateInterval = 3;										// テンション残像の作成インターバル

	[SerializeField]
	private GameObject	afterimagePrefab		= null;										// テンションアイコンの残像プレファブ

	/// <summary>前回のテンション割合を保存する.</summary>
	private float mOldTensionRate = 0f;

	/// <summary>
	/// Distance of one wave shift; it is reset on every SetTensionInfo call.
	/// </summary>
	private float	mWaveMoveValue = 0;     // テンションFGの波座標の移動値

	// <---------- テンションアイコン関連 ---------->
	private GameObject		objTensionWave			= null;			// テンション波
	private GameObject		objTensionIcon			= null;			// テンションアイコン
	private TweenScale		tensionIconScaler		= null;			// テンションアイコンアニメーション用スクリプト

	// <---------- テンション波関連 ---------->
	private float			prevCreatePosition	= 0.0f;			// 前回のテンションアイコン生成座標
	private int				afterimageCreateCnt = 0;			// テンションアイコンの残像生成数
	private List<GameObject>	afterimageObjList	= null;			// テンションアイコンの残像リスト
	private float			prevTensionRate		= 0.0f;			// テンションアイコンのテンションレート
	private int				tensionIconMoveCnt	= 0;			// テンションアイコンが移動した回数

	public int TensionIconMoveCnt
	{
		get
		{
			return tensionIconMoveCnt;
		}
		set
		{
			tensionIconMoveCnt = value;
		}
	}

	/// <summary>開始処理.</summary>
	void Awake()
	{
		// テンション波オブジェクト取得
		objTensionWave = cGameObjectUtl.FindInChildren(gameObject, mTensionWavePath);

		// テンションアイコン取得
		objTensionIcon = cGameObjectUtl.FindInChildren(gameObject, mTensionIconPath);

		// テンションアイコンアニメーション
		if(objTensionIcon != null)
		{
			tensionIconScaler = objTensionIcon.GetComponent<TweenScale>();
		}

		// 移動カウントを初期化
		tensionIconMoveCnt = 0;
		// 生成カウント初期化
		afterimageCreateCnt = 0;
		// 残像リストを新規作成
		afterimageObjList = new List<GameObject>();
	}

	/// <summary>更新処理.</summary>
	private void Update()
	{
	}

	// --------------------------------
	// テンション情報をもとに各種テンション表示を変更する
	// --------------------------------
	public void SetTensionInfo(cTensionInfo info, bool bInterpolation = false, float moveValue = 85f)
	{
		mWaveMoveValue = moveValue;
		// Example: a TensionRate of 0 becomes -1.5, 0.5 becomes -0.5, and 1.0 becomes 0.5.
		float rate = info.TensionRate * 2.0f - 1.5f;
		if (bInterpolation)
		{
			StartCoroutine(co_SetTensionRate(rate));
		}
		else
		{
			SetTensionRate(rate);
		}
	}

	// ---------------------------------
	// テンション割合から各種テンション表示を変更する
	// ---------------------------------
	private void SetTensionRate(float rate)
	{
		// テンションゲージを変更
		SetTensionGauge(GetGaugeRate(rate));
		// テンションウェーブを変更
		SetTensionWave(GetWaveRate(rate));
		// テンション割合を記憶
		mOldTensionRate = GetWaveRate(rate);
	}

	// -------------------------------
	// 現在のテンション割合から指定したテンション割合へ表示を変更する
	// -------------------------------
	private IEnumerator co_SetTensionRate(float rate)
	{
		float startRate = mOldTensionRate;
		float endrate = rate;
		// テンションゲージの調整
		if(startRate >= endrate)
		{
			// The animation only moves upward through the cycle, so a target at or below the start
			// is pushed one full cycle ahead. Example: start 0.3 and target -0.5 give end 1.5,
			// reached in 24 steps.
			endrate += 2.0f;
		}
		
		// 残像前処理
		InitTensionIconAnimation();
		// 変化し終えるまで表示を変更
		while (startRate < endrate)
		{
			// テンション表示を変更
			SetTensionRate(startRate);

			// テンションアイコンの残像を残す
			UpdateAfterimages();
			
			// テンションインクリメント
			startRate += 0.05f;
			// The last step is clamped to the exact target, and the icon tween starts on arrival.
			if (startRate >= endrate)
			{
				startRate = endrate;
				// 到達時にテンションアイコンの演出を開始する
				PlayTensionIconAnimation();
			}

			// １フレーム待つ
			yield return null;
		}

		// 前回のテンションを記憶
		if (startRate > 1f)
		{
			// Brings a value above 1 back one cycle, so 1.5 is stored as -0.5.
			startRate -= 2.0f;
		}
		mOldTensionRate = GetWaveRate(startRate);
	}

	// ---------------------------
	// テンションゲージの割合を設定する
	// ---------------------------
	private void SetTensionGauge(float rate)
	{
		// 設定されていなければ処理しない
		if (string.IsNullOrEmpty(mTensionGaugePath))
		{
			return;
		}

		// テンションゲージのオブジェクトを検索
		GameObject gaugeObj = cGameObjectUtl.FindInChildren(gameObject, mTensionGaugePath);
		if (gaugeObj == null)
		{
			return;
		}

		// Coroutines cannot start on an inactive object, so the gauge is left unchanged while the
		// view is hidden.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(co_SetTensionGauge(gaugeObj, rate));
		}
	}

	/// <summary>
	/// Waits one frame, then sets the slider to the absolute value, so a gauge rate of -0.5 shows
	/// as 0.5.
	/// </summary>
	private IEnumerator co_SetTensionGauge(GameObject obj, float rate)
	{
		yield return null;

		// テンションゲージ変更
		cNguiUtl.SetSlider(obj, Mathf.Abs(rate));
	}

	// ---------------------------
	// テンションウェーブの割合を設定する
	// ---------------------------
	private void SetTensionWave(float rate)
	{
		// 設定されていなければ処理しない
		if (string.IsNullOrEmpty(mTensionWavePath))
		{
			return;
		}

		// 波オブジェクトを検索
		GameObject waveObj = cGameObjectUtl.FindInChildren(gameObject, mTensionWavePath);
		if (waveObj == null)
		{
			return;
		}

        Transform tan0 = waveObj.transform;
		float moveWaveValue = mWaveMoveValue;
		// Rates below 0 shift the wave base one step left and add 1, and rates above 1 shift it
		// right and subtract 1, so the eased offset always uses 0..1. prevCreatePosition is
		// adjusted on each crossing so the jump does not count as afterimage movement.
		if (rate < 0f)
		{
			// 1×2の瞬間の場合に残像生成
			if (prevTensionRate >= 0f)
			{
				prevCreatePosition -= mWaveMoveValue;
			}
			prevTensionRate = rate;

			moveWaveValue -= mWaveMoveValue;
			rate += 1f;
		}
		else if (rate > 1f)
		{
			// -1×1の瞬間に残像生成
			if (prevTensionRate <= 1f)
			{
				prevCreatePosition += mWaveMoveValue + mWaveMoveValue;
			}
			prevTensionRate = rate;

			moveWaveValue += mWaveMoveValue;
			rate -= 1f;
		}
		else
		{
			// -1×1の瞬間に残像生成
			if(prevTensionRate < 0f && rate >= 0f)
			{
				prevCreatePosition += mWaveMoveValue + mWaveMoveValue;
			}
			// -1×1の瞬間に残像生成
			else if(prevTensionRate > 1f && rate <= 1f)
			{
				prevCreatePosition += mWaveMoveValue;
			}
			prevTensionRate = rate;
		}

        // The position is the base offset minus the eased wave offset, scaled by the sprite's own
        // x scale.
        float fWav = mWaveMoveValue * Interpolate.Method.Bezier3(0.9f, 0.1f, rate);
        float fPos = (moveWaveValue - fWav) * tan0.localScale.x;
        tan0.localPosition = new Vector3(fPos, 0, 0);
	}

	// ------------------------------------
	// テンションゲージの割合を割り出す
	// ------------------------------------
	private float GetGaugeRate(float rate)
	{
		rate = GetWaveRate(rate);
		// Mirrors values above 1 back down, so 1.3 becomes 0.7.
		while (rate > 1f)
		{
			rate = 1f - (rate - 1f);
		}
		return rate;
	}

	// -----------------------------------
	// テンション波の割合を割り出す
	// -----------------------------------
	private float GetWaveRate(float rate)
	{
		// Adds full cycles until the value is at least -1, so -1.5 becomes 0.5 and -3.2 becomes
		// 0.8.
		while (rate < -1f)
		{
			rate += 2f;
		}
		return rate;
	}

	// -----------------------------------
	// テンションアイコンの残像処理
	// -----------------------------------
	private void UpdateAfterimages()
	{
		// テンション情報パネルの取得
		GameObject tensionPanelObj = cGameObjectUtl.FindInChildren(gameObject, mTensionPanelPath);

		// テンションアイコン残像作成最大数以下＆アイコンが設定されていなければ処理しない
		if (afterimageCreateCnt < afterimageMaxCount
			&& afterimagePrefab != null)
		{
			// 前と今回のフレームの移動量

			float		moveValue = objTensionWave.transform.localPosition.x - prevCreatePosition;
			// The movement is the absolute change in the wave's x since the last step, and every
			// existing afterimage is shifted left by it.
			moveValue = Mathf.Abs(moveValue);

			// 残像の座標を移動量加算分調整する
			UpdateAfterimagesPosition(moveValue);
			
			// テンションアイコンの移動回数が指定回数ごとに生成
			if (TensionIconMoveCnt % mAfterimageCreateInterval == 0)
			{
				// GameObjectを作成
				GameObject obj = cGameObjectUtl.CreateGameObject(
					afterimagePrefab, tensionPanelObj.transform);
				// Afterimages are children of the Panel child; each one starts at the icon's local
				// position plus its parent's local position.
				afterimageObjList.Add(obj);

				// 座標設定
				Vector3	generatePosition = objTensionIcon.transform.localPosition + objTensionIcon.transform.parent.localPosition;
				obj.transform.localPosition = generatePosition;

				// 位置調整
				UIPanel thisPanel = gameObject.GetComponent<UIPanel>();
				UIPanel aftimagePanel = obj.GetComponent<UIPanel>();
				if (thisPanel != null && aftimagePanel != null)
				{
					// One depth above this panel, so afterimages draw over it.
					aftimagePanel.depth = thisPanel.depth + 1;
				}
			}

			// 生成開始座標更新
			prevCreatePosition = objTensionWave.transform.localPosition.x;
			// 生成カウントインクリメント
			afterimageCreateCnt++;
			// 移動カウントインクリメント
			TensionIconMoveCnt++;
		}
	}
	
	private void UpdateAfterimagesPosition(float moveValue)
	{
		// すべて移動させる
		foreach(GameObject afterimage in afterimageObjList)
		{
			// 座標調整
			Vector3 afterimageMoveValue = new Vector3(afterimage.transform.localPosition.x - moveValue, afterimage.transform.localPosition.y, afterimage.transform.localPosition.z);
			afterimage.transform.localPosition = afterimageMoveValue;
		}
	}

	/// <summary>
	/// Resets the spawn count and start position but not TensionIconMoveCnt, so the spawn interval
	/// carries on from its current phase.
	/// </summary>
	public void DeleteTensionIconAfterimage()
	{
		// すべて削除
		foreach(GameObject afterimage in afterimageObjList)
		{
			Destroy(afterimage);
		}

		// 残像リストを削除
		afterimageObjList = new List<GameObject>();
		// 生成カウント初期化
		afterimageCreateCnt = 0;

		// 前回の生成を初期化
		prevCreatePosition = 0f;
	}

	// -------------------------------------
	// テンションアイコンのアニメーション
	// -------------------------------------

	public void InitTensionIconAnimation()
	{
		// テンションアイコンの演出
		if (objTensionIcon != null)
		{
			// Hides the icon and rewinds its tween; called before each animated change.
			objTensionIcon.SetActive(false);
			SetEnableTensionIconAnimator(false);
		}
	}
	public void PlayTensionIconAnimation()
	{
		// テンションアイコンの演出
		if (objTensionIcon != null)
		{
			// Rewinds the tween first so it always replays from its start.
			InitTensionIconAnimation();
			if (tensionIconScaler != null)
			{
				// 初期化してアニメーションを再生
				objTensionIcon.SetActive(true);
				SetEnableTensionIconAnimator(true);
				tensionIconScaler.Play(true);
			}
		}
	}

	/// <summary>spriteのanimatorを有効にするAPI.</summary>
	private void SetEnableTensionIconAnimator(bool isEnable)
	{
		if (objTensionIcon != null)
		{
			if (tensionIconScaler != null)
			{
				if (!isEnable)
				{
					tensionIconScaler.ResetToBeginning();	// アニメーションを戻す
				}
				// スクリプトを有効状態に設定
				tensionIconScaler.enabled = isEnable;
			}
		}
	}
}
