/*
 * Describes a point as an offset from a reference, which is either the world origin or one of two
 * shared models plus a body spot such as face, belt or chest. The reference code packs the model
 * choice in its high nibble and the body spot in its low nibble.
 */
using UnityEngine;
using System.Collections.Generic;

public class cPoint1 {
	/// <summary>
	/// Slot 0 holds the user model and slot 1 the computer model. Every point shares them, so
	/// SetModel must run before non-world points are read.
	/// </summary>
	static GameObject[] m_model = new GameObject[2];	//モデル情報(2体)-> 周りに影響がでない様に static に
	public int m_nReference;	//基準点
	private Vector3 m_BasePos;	//開始位置
	public Vector3 m_vecPos;	//位置情報
	private Dictionary<int, Vector3> OffsetPos;

	//オフセット位置
	static Vector3[] c_aOffsetPos = null;
	//オフセット位置
	public Vector3 GetPosition(){ return GetPosition( m_BasePos ); }
	//位置情報
	public Vector3 GetPosition( Vector3 offset )
	{
		Vector3 vecPos = Vector3.zero;

		int nRefOfs = m_nReference & 0xf0;
		
		// Any high nibble other than the computer flag, including zero, selects the user model.
		GameObject model = (nRefOfs == cRefOfsCom) ? m_model[1] : m_model[0];
		if( m_nReference != cRefWorld )
		{
			vecPos = model.transform.localPosition;
			cRaceDoll doll = model.GetComponent<cRaceDoll>();
			if( doll != null )
			{
				// For a racing doll, x comes from the manager's side offset and z from its
				// mileage, so the point follows race progress.
				vecPos.x = cPlayerManager.GetManager().
					GetOffsetPosition( (nRefOfs == cRefOfsCom) ? 1 : 0).x;
				vecPos.y = 0f;
				vecPos.z = doll.GetMileage();
			}
		}
		
		vecPos += offset + m_vecPos;
		return vecPos;
	}

	public Vector3 GetObjectPosition()
	{
		Vector3 vecPos = Vector3.zero;

		// 0:com/user・1:face/belt・2:basePos
		int nRefOfs = m_nReference & 0xf0;
		int nRefIdx = m_nReference & 0x0f;

		GameObject model = (nRefOfs == cRefOfsCom) ? m_model[1] : m_model[0];
		
		if( m_nReference != cRefWorld )
		{
			vecPos = model.transform.localPosition;
			// Local x and y are kept, but z comes from the world position.
			vecPos.z = model.transform.position.z;
		}

		vecPos += c_aOffsetPos[ nRefIdx ] + m_vecPos;
		return vecPos;
	}

	//オフセット位置を取得
	public Vector3 GetOffsetPosition( int nIdx )
	{
		int nRef = nIdx & 0x0F;
		return c_aOffsetPos[nRef];
	}

	//モデルを設定する
	public static void SetModel( int nIdx, GameObject pModel ){
		m_model[ nIdx & 1 ] = pModel;
	}

	public const int cRefWorld	= 0;
	private const int cRefIdx0	= 1;
	private const int cRefIdxFace = 2;
	private const int cRefIdxBelt = 3;
	private const int cRefIdxChest= 4;
	private const int cRefOfsUser = 0x10;
	private const int cRefOfsCom  = 0x20;

	public const int cRefUser0	= ( cRefOfsUser | cRefIdx0 );
	public const int cRefUserFace=( cRefOfsUser | cRefIdxFace );
	public const int cRefUserBelt=( cRefOfsUser | cRefIdxBelt );
	public const int cRefUserChest=( cRefOfsUser | cRefIdxChest );

	public const int cRefCom0	= ( cRefOfsCom | cRefIdx0 );
	public const int cRefComFace=( cRefOfsCom | cRefIdxFace );
	public const int cRefComBelt=( cRefOfsCom | cRefIdxBelt );
	public const int cRefComChest=( cRefOfsCom | cRefIdxChest );

	//基準点
	public cPoint1( int a, Vector3 v1 )
	{
		if( c_aOffsetPos == null ){
			// The array is sized by the user flag, 16, so every low-nibble index fits. Slots left
			// unset, including index 0, stay zero.
			c_aOffsetPos = new Vector3[cRefOfsUser];
			c_aOffsetPos[ cRefIdx0 ]	= new Vector3( 0.0f, 0.0f, 0.0f );
			c_aOffsetPos[ cRefIdxFace ] = new Vector3( 0.0f, 1.6f, 0.05f );
			c_aOffsetPos[ cRefIdxBelt ] = new Vector3( 0.0f, 1.0f, 0.16f );
			c_aOffsetPos[ cRefIdxChest] = new Vector3( 0.0f, 1.35f, 0.044f );
		}

		m_nReference = a;
		m_vecPos = v1;

		//基準点からの開始位置
		int nRef = m_nReference & 0x0F;
		// For example, cRefComFace is 0x22, so it selects the computer model and offset entry 2,
		// which is (0, 1.6, 0.05).
		m_BasePos = c_aOffsetPos[ nRef ];
	}
}
