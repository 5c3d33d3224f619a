/// <summary>
/// ドールトップの戦績画面
/// 継承してメニューの各種シーンで使う
/// </summary>

using UnityEngine;

/// <summary>
/// Base for menu scenes built on the doll top screen; adds no behaviour of its own.
/// </summary>
public class cScrDoll : cParentScene
{
	//-----------------------------------
	// 初期化(Initialize)
	//-----------------------------------
	// Use this for initialization
	void Start () {
	}

	//-----------------------------------
	// アップデート(Update)
	//-----------------------------------
	// Update is called once per frame
	void Update () {
	}

}
