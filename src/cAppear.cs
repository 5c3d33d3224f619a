/*
 * Stores a character's look as part chrIds, plus face, voice, personality, eye and head limits and
 * a trail flag, with 0 meaning an empty part slot. SetParts routes one part id to its slot by the
 * category cChrId.GetRegId reports. GetPartsIdArray collects the filled slots, and CreateVisual
 * fills the empty slots of one look from another.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// キャラクター見た目データ
/// </summary>

[Serializable]
public class cAppear {
	public int m_unique_id;	// ファイル名にも使わずゲーム中にも使わない

	public int m_body;					// body style chrId
	public int m_arms;
	public int m_legs;
	public int m_hair;
	public int m_acce1;
	public int m_acce2;
	public int m_doll = 101;			// マネキンのid

	// 顔
	public int m_face;					// 顔chrId
	public int m_voice;					// CriAtomEx.CueId
	public int m_personality;			// eCharType.Normal    2016/10/28

	[HideInInspector] public float m_eye_u_min = -0.05f;
	[HideInInspector] public float m_eye_u_max = 0.05f;
	[HideInInspector] public float m_eye_v_min = -0.03f;
	[HideInInspector] public float m_eye_v_max = 0.02f;
	[HideInInspector] public float m_eye_u_min_angle = -25f;
	[HideInInspector] public float m_eye_u_max_angle = 25f;
	[HideInInspector] public float m_eye_v_min_angle = -5f;
	[HideInInspector] public float m_eye_v_max_angle = 12f;

	[HideInInspector] public float m_head_h_min = -70f;
	[HideInInspector] public float m_head_h_max = 70f;
	[HideInInspector] public float m_head_v_min = -70f;
	[HideInInspector] public float m_head_v_max = 25f;

	// 残像
	public bool m_trail;

    public cAppear()
    {

    }
    /// <summary>
    /// 各パーツの種別とidだけが入ったivalue64からパーツidをセットする。
    /// </summary>
    public void SetParts( uint nPartsId0 )
    {
        // Categories other than 1 to 6 are ignored, and a second part of the same category
        // overwrites the first.
        int nPartsId = (int)nPartsId0;
	    int nRegId = cChrId.GetRegId( nPartsId );
	    int nCategory = nRegId;

        switch( nCategory ) {
		    case 2:	m_body = nPartsId; break;	// body
		    case 3:	m_arms = nPartsId; break;	// arms
		    case 4:	m_legs = nPartsId; break;	// legs
		    case 1:	m_hair = nPartsId; break;	// hair
		    case 5:	m_acce1 = nPartsId; break;	// acce1
		    case 6:	m_acce2 = nPartsId; break;	// acce2
        }
    }

	/// <summary>
	/// chrIdの配列に変換
	/// </summary>
	public int [] GetPartsIdArray()
	{
		// The order is body, arms, legs, hair, acce1, acce2 with zeros skipped, so the array holds
		// 0 to 6 ids and a given index does not always mean the same part.
		List<int> id_array = new List<int>();

		if( m_body != 0 ) id_array.Add( m_body );
		if( m_arms != 0 ) id_array.Add( m_arms );
		if( m_legs != 0 ) id_array.Add( m_legs );
		if( m_hair != 0 ) id_array.Add( m_hair );
		if( m_acce1 != 0 ) id_array.Add( m_acce1 );
		if( m_acce2 != 0 ) id_array.Add( m_acce2 );

        return id_array.ToArray();
	}

	/// <summary>
	/// 見た目と別の見た目データから新たな見た目データを作る。
	/// 合成はしない。他の見た目のパーツがLODデータになるだけ。
	/// </summary>
	public static cAppear CreateVisual( cAppear _visual, cAppear _param )
	{
		// Each part comes from _visual unless it is 0, and then from _param; for example, a body
		// of 0 in _visual and 2005 in _param gives 2005. The doll id always comes from _param,
		// while face, voice, personality, the limits and trail stay at their defaults.
		var visual = new cAppear();

		visual.m_doll  = _param.m_doll;

		visual.m_body = ( _visual.m_body == 0 ) ? _param.m_body : _visual.m_body;
		visual.m_arms = ( _visual.m_arms == 0 ) ? _param.m_arms : _visual.m_arms;
		visual.m_legs = ( _visual.m_legs == 0 ) ? _param.m_legs : _visual.m_legs;
		visual.m_hair = ( _visual.m_hair == 0 ) ? _param.m_hair : _visual.m_hair;
		visual.m_acce1 = ( _visual.m_acce1 == 0 ) ? _param.m_acce1 : _visual.m_acce1;
		visual.m_acce2 = ( _visual.m_acce2 == 0 ) ? _param.m_acce2 : _visual.m_acce2;

		return visual;
	}
}
