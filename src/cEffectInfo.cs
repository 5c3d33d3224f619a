/*
 * Serializable settings for one effect instance: which effect, its lifetime, the object it follows
 * with offset and rotation, and elapsed time.
 */
using UnityEngine;
using System;

[Serializable]
public class cEffectInfo {
	public int mEffectId = 0;			// エフェクトID
	public float mLimitedTime = 0.0f;	// 寿命。0以下でLimitedLess

	public GameObject mTargetObj = null;	// エフェクト付加先
	public Vector3 mOffsetPos = Vector3.zero;	// 座標オフセット
	public bool mbSyncRotation = false;			// 回転を同期

	public float mElapsedTime = 0.0f;		// 経過時間
}
