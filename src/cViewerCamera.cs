/*
 * Holds six float camera limits, in high/low and near/far pairs, as a serializable
 * ScriptableObject; Create does nothing.
 */
using UnityEngine;

/// <summary> cViewerCameraマネージャ(シーン閲覧シークエンス用)
/// </summary>
[System.Serializable]
public class cViewerCamera : ScriptableObject
{
	//ドール確認シーン用の設定(追加　パーツ確認シーン)
	public float rotateHigh = 0;
	public float rotateLow = 0;
	public float targetHigh = 0;
	public float targetLow = 0;
	public float lengthNear = 0;
	public float lengthFar = 0;
	
	public static void Create()
	{
	}
}
