//---------------------------------------------------------------
//! @file   cRoundCountUI.cs
//! @brief  ラウンド進捗
//---------------------------------------------------------------

using UnityEngine;

//====================================================
//  ラウンド数表示クラス
//====================================================
public class cRoundCountUI : MonoBehaviour
{
	//====================================================
	// メンバ
	//====================================================
	public string labelCurrentRound = "RoundLabelA";	// 現在ラウンド数を表示したいレーベル名
	/// <summary>
	/// These label names are looked up globally in ViewRoundCount, not under this transform.
	/// </summary>
	public string labelMaxRound = "RoundLabelB";	// 最大ラウンド数を表示したいレーベル名


	//====================================================
	// メソッド
	//====================================================
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{		
	}
	
	/// <summary>
	/// フレーム更新
	/// </summary>
	private void Update()
	{
	}
	
	void WriteLabel( GameObject target, int intValue )
	{
		if(target == null )
		{
			return;
		}
		
		UILabel label = target.GetComponent< UILabel >();
		if( label == null )
		{
			return;
		}
		
		// At least two digits, e.g. 3 becomes "03".
		label.text = intValue.ToString("00");
	}
	
	/// <summary>
	/// 最終ラウンドの演出用にRound表示を変更する
	/// </summary>
	/// <param name="isFinal">
	/// A <see cref="System.Boolean"/>
	/// </param>
	void ChangeRoundUIActive( bool isFinal )
	{
		// ラウンド表示で表示分けが必要なもの
		string[][] objectNameTables = new string[][]{
			new string[]{ "RoundLabelA", "RoundLabelB", "RoundLabelC" },
			new string[]{ "Sprite (race_text08)" },
		};
		
		// Row 0 holds the normal round labels and row 1 the final-round sprite. E.g. isFinal true
		// hides RoundLabelA to RoundLabelC and shows "Sprite (race_text08)"; these names are
		// searched under this transform only.
		int sideType = isFinal ? 1 : 0;
		
		// 表示切り替え
		for(int i = 0; i < objectNameTables.Length; i++)
		{
			for(int j = 0; j < objectNameTables[i].Length; j++)
			{
				Transform tr = transform.Find( objectNameTables[i][j] );
				if(tr == null)
				{
					continue;
				}
				
				bool active = ( i == sideType) ? true : false;
				tr.gameObject.SetActive( active );
			}
		}
	}
	
	/// <summary>
	/// Start and Update do nothing, so the display changes only when this method is called.
	/// </summary>
	public void ViewRoundCount()
	{
		// 数値取得
		int currentRoundNo = 0;
		int maxRoundNo = 0;
		bool isFinal = false;
		
		GameObject riObj = GameObject.Find( "RoundInfo" );
		// Without RoundInfo, zeros and the normal (not final) layout are shown.
		if( riObj != null )
		{
			cRoundInfo ri = riObj.GetComponent< cRoundInfo >();
			
			currentRoundNo = ri.GetCurrentRoundNo();
			maxRoundNo = ri.GetRoundNum();
			isFinal = ri.IsFinal();
		}
		
		// 最終ラウンド表示設定
		ChangeRoundUIActive( isFinal );
		
		// 数値表示
		
		GameObject roundlabelTmpA = GameObject.Find( this.labelCurrentRound );
		WriteLabel( roundlabelTmpA, currentRoundNo );
		
		GameObject roundlabelTmpB = GameObject.Find( this.labelMaxRound );
		WriteLabel( roundlabelTmpB, maxRoundNo );
		
		Debug.Log( currentRoundNo + "_" + maxRoundNo );
	}
}
