/*
 * Fills one round's row of a result list: the round number, the recorded time text, a new-record
 * marker and a rank sprite chosen from the record's computed score. Each setter finds its child by
 * a fixed path under this object and returns quietly when the child or its component is missing,
 * so a row without one of these parts still shows the rest.
 */
using EvviNix.Game.Const;
using UnityEngine;

public class cRoundRecordInfoView : MonoBehaviour
{
	public void SetRoundRecord(int roundNo, int maxRound, cRoundRecord record, bool bNewRecord )
	{
		this.SetRoundNo( roundNo, maxRound );
		this.SetRecordTime( record );
		this.SetRecordIcon( bNewRecord );
		// The record computes its score and then maps that score to a sprite name.
		string rankSpriteName = record.GetRankSpriteName( record.CalcScore() );
		this.SetRank(rankSpriteName);
	}

	#region プライベート関数

	/// <summary>
	/// ラウンド番号をセットする.
	/// </summary>
	private void SetRoundNo( int no, int max )
	{
		Transform tran = base.transform.FindChild( "cmn_fontA" );
		if ( tran == null )
		{
			return;
		}
		
		UILabel label = tran.GetComponent<UILabel>();
		if ( label == null )
		{
			return;
		}
		
		label.text = no.ToString();
	}

	/// <summary>
	/// ラウンドのラベルをセットする.
	/// </summary>
	/// <param name="record">記録.</param>
	private void SetRecordTime( cRoundRecord record )
	{
		Transform tran = this.transform.FindChild( "cmn_font(Time1)" );
		if ( tran == null )
		{
			return;
		}
		
		UILabel label = tran.GetComponent<UILabel>();
		if ( label == null )
		{
			return;
		}

		// The record formats its own RecordTime into the label text.
		label.text = record.TextFromTime( record.RecordTime );
	}

	/// <summary>
	/// 記録表示アイコンをセットする.
	/// </summary>
	/// <param name="visible">表示か.</param>
	private void SetRecordIcon( bool visible )
	{
		Transform tran = this.transform.FindChild( "Sprite(record)" );
		if ( tran == null )
		{
			return;
		}

		// The marker is shown only when the caller passes bNewRecord as true.
		TransformUtl.SetActive( tran, visible );
	}

	/// <summary>
	/// ランク+ラベルをセットする.
	/// </summary>
	private void SetRank( string rankSpriteName )
	{
		Transform tran = this.transform.FindChild( "Sprite(Rankbg)/Sprite(Rank)" );
		if ( tran == null )
		{
			return;
		}
		
		UISprite sprite = tran.GetComponent<UISprite>();
		if ( sprite == null )
		{
			return;
		}
		
		sprite.spriteName = rankSpriteName;
	}

	#endregion
}
