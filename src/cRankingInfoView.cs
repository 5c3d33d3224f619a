/*
 * Fills one ranking row from a cRankingInfo. SetRankingPanelInfo keeps the info, then finds named
 * child objects under this object and writes into them the placing, trophy, rank icons, name, best
 * time and doll icon. When the entry has no doll id, the icon comes from cMenuDollManager's main
 * doll instead. The kept info is read later by the profile button, which is wired at the end of
 * setup and opens the profile for that entry's user id and ranking id.
 */
using UnityEngine;
using EvviNix.Game.Const;

/// <summary>
/// ランキング情報を表示する情報ビュークラス.
/// </summary>
public class cRankingInfoView : MonoBehaviour
{
	#region メンバ変数

	/// <summary>
	/// ランキング情報.
	/// </summary>
	cRankingInfo RankingInfo;

	#endregion

	#region パブリック関数

	/// <summary>
	/// パネルにランキング情報をセットする.
	/// </summary>
	/// <param name="info">The info.</param>
	public void SetRankingPanelInfo( cRankingInfo info  )
	{
		// Kept in the field because OnClickUserButton reads it when the button is pressed; calling
		// this method again replaces it.
		this.RankingInfo = info;

		RankingData rankingData = info.RankingData;
		this.SetRanking ( rankingData.rank );
		this.SetTrophy  ( rankingData.rank );
		this.SetRank    ( info.Lv );
		this.SetName    ( rankingData.name );
		this.SetBestTime( rankingData.score );
		
        string DollId = string.Empty;
		// A null or empty doll id falls back to the current main doll, so an entry without a doll
		// id shows the main doll's icon.
		if ( string.IsNullOrEmpty( rankingData.doll_id ) == true  )
		{
            cMenuDoll maindoll = cMenuDollManager.GetManager().GetMainDoll();
            DollId = maindoll.ParamInfo.DollId;
		}
		else
		{
			DollId = rankingData.doll_id;
		}
		this.SetIcon( DollId );

		
		GameObject profile00 = cGameObjectUtl.FindInChildren( gameObject, "Sprite (cmn_textbutton05)" );
		// The handler is passed by name as a string, so it has to match the OnClickUserButton
		// method name exactly.
		cButtonUtl.AddButtonEvent( profile00, this, "OnClickUserButton" );
	}
	
	private void OnClickUserButton()
	{
		cUserProfileUtl.ShowRankingProfile( RankingInfo.RankingData.user_id, RankingInfo.RankingId );
	}
	
	#endregion
		
	#region プライベート関数

	/// <summary>
	/// ランキングをセットする.
	/// </summary>
	private void SetRanking( int rank )
	{
		GameObject obj = cGameObjectUtl.FindInChildren( this.gameObject, "cmn_font(PRanking)" );
		// A rank of -1 means there is no placing and shows "---"; any other value is formatted by
		// cStringUtl.CommaString.
		string str = rank == -1 ? "---" : cStringUtl.CommaString( rank );
		cNguiUtl.SetLabel( obj, str );
	}

	/// <summary>
	/// トロフィーをセットする.
	/// </summary>
	private void SetTrophy( int rank )
	{
		// Only ranks 1 to 3 show a trophy. The trophy object is hidden for every other value,
		// including -1.
		bool visible = (1 <= rank && rank <= 3);

		string trophyObjName = "Sprite(cmn_ico_Trophy)";
		GameObject trophyObj = cGameObjectUtl.FindInChildren( this.gameObject, trophyObjName );
		trophyObj.SetActive ( visible );
		if ( visible == true )
		{
			// D2 pads the rank to two digits, so rank 2 selects the sprite cmn_ico_Trophy02.
			string spriteName = string.Format("cmn_ico_Trophy{0:D2}", rank );
			cSpriteUtl.SetSprite ( trophyObj, spriteName );
		}
	}
	
	/// <summary>
	/// 名前をセットする.
	/// </summary>
	private void SetName( string userName )
	{
		GameObject obj = cGameObjectUtl.FindInChildren( this.gameObject, "cmn_font(name)" );
		cNguiUtl.SetLabel( obj, userName );
	}

	/// <summary>
	/// ベストタイムをセットする.
	/// </summary>
	/// <param name="time">セットする時間(1/1000　秒指定).</param>
	private void SetBestTime( int time )
	{
		GameObject obj = cGameObjectUtl.FindInChildren( this.gameObject, "cmn_font(Point)" );
		// The score is in thousandths of a second and is shown with two decimals, so 61500 becomes
		// 61.50. A score of -1 shows "---".
		string timeStr = ( time == -1 ) ? "---" : string.Format("{0:F2}", time * 0.001f );
		cNguiUtl.SetLabel( obj, timeStr );
	}

	/// <summary>
	/// アイコンをセットする.
	/// </summary>
	private void SetIcon( string dollId )
	{
		GameObject obj = cGameObjectUtl.FindInChildren( this.gameObject, "Texture" );
		cNguiUtl.SetTexture( obj, cDollImageUtl.LoadTexture( dollId, eIconSize.Icon128 ) );
	}

	/// <summary>
	/// ランクをセットする.
	/// </summary>
	private void SetRank( uint lv )
	{
		// ランク
		GameObject obj = cGameObjectUtl.FindInChildren( this.gameObject, "Sprite(Rank)" );
		cSpriteUtl.SetSprite( obj, cRunLevelInfo.GetRankIconName( lv ) );

		// ランク背景
		obj = cGameObjectUtl.FindInChildren( this.gameObject, "Sprite(RankBG)" );
		cSpriteUtl.SetSprite( obj, cRunLevelInfo.GetRankBgIconName( lv ) );
	}

	#endregion
}
