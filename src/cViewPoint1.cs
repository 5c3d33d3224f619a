/*
 * Describes a camera view as a target point (m_point0) and an eye point (m_point1), plus
 * horizontal angle, radius and height from one to the other, a distance, FOV and two offsets.
 * SetType1 derives angle, radius and height from both points. SetType2 builds the target from the
 * eye point and those three values. Lerp blends two views into a new one, and ApplyCamera hands
 * both positions to a camera.
 */
using UnityEngine;

// 視点
public class cViewPoint1
{
	public const int cType1 = 1;
	public const int cType2 = 2;
	
	public int m_nType = 0;		// 種別
	public cPoint1 m_point0;	// 目標位置
	public cPoint1 m_point1;	// 視点位置
	public float m_fAngle = 0f;	// 水平角度
	public float m_fRadius = 0f;// 水平距離
	public float m_fHeight = 0f;// 高さ
	public float m_fLength = 0f;// 視点・目標点 距離
	public float m_fFOV = 60f;	// 視野角
	public Vector3	m_vecOfs0 = Vector3.zero; 
	public Vector3	m_vecOfs1 = Vector3.zero;
	
	public cViewPoint1( cPoint1 p0, cPoint1 p1 )
	{
		SetType1( p0, p1 );
	}
	public cViewPoint1( cPoint1 p0, cPoint1 p1, float fFOV )
	{
		SetType1( p0, p1 );
		m_fFOV = fFOV;
	}
	public cViewPoint1( cPoint1 p1, float a, float r, float h )
	{
		SetType2( p1, a, r, h );
	}
	/// <summary>
	/// Points stay null here, so they must be set before ApplyCamera or Lerp.
	/// </summary>
	public cViewPoint1()
	{
		m_vecOfs0 = Vector3.zero;
		m_vecOfs1 = Vector3.zero;
	}

	/// <summary>
	/// This constructor leaves m_nType at 0 and does not derive angle, radius or height.
	/// </summary>
	public cViewPoint1( cPoint1 pt0, cPoint1 pt1, float len0, float fov0, Vector3 o0, Vector3 o1 )
	{
		m_point0	= pt0;
		m_point1	= pt1;
		m_fLength	= len0;
		m_fFOV		= fov0;
		m_vecOfs0	= o0;
		m_vecOfs1	= o1;
	}
	
	// 指定カメラに当てはめ
	public void ApplyCamera( cCamera1 cam )
	{
		Vector3 p0 = m_point0.GetPosition();
		Vector3 p1 = m_point1.GetPosition();
		
		cam.SetCamera( p0, p1 );
	}
	
	// 線形補間
	public static cViewPoint1 Lerp( cViewPoint1 vp0, cViewPoint1 vp1, float fRate )
	{
		// The blend measures the difference between the GetPosition values but starts from vp0's
		// m_vecPos.
		Vector3 c0 = vp0.m_point0.GetPosition();
		Vector3 c1 = vp1.m_point0.GetPosition();
		Vector3 p0 = c1 - c0;							// 差分ベクトル
		Vector3 p = vp0.m_point0.m_vecPos + p0 * fRate;	// 内分点
		
		c0 = vp0.m_point1.GetPosition();
		c1 = vp1.m_point1.GetPosition();
		p0 = c1 - c0;									// 差分ベクトル
		Vector3 p2 = vp0.m_point1.m_vecPos + p0 * fRate;// 内分点
		
		c0 = vp0.m_vecOfs0;
		c1 = vp1.m_vecOfs0;
		p0 = c1 - c0;									// 差分ベクトル
		Vector3 p3 = c0 + p0 * fRate;					// 内分点
		
		c0 = vp0.m_vecOfs1;
		c1 = vp1.m_vecOfs1;
		p0 = c1 - c0;									// 差分ベクトル
		Vector3 p4 = c0 + p0 * fRate;					// 内分点
		
		float len0 = vp0.m_fLength;
		float len1 = vp1.m_fLength;
		float l = len0 + ( len1 - len0 ) * fRate;        // 補間値
		
		len0 = vp0.m_fFOV;
		len1 = vp1.m_fFOV;
		float f = len0 + ( len1 - len0 ) * fRate;        // 補間値
		
		
		// Both new points keep vp0's reference value.
		cPoint1 pt0 = new cPoint1( vp0.m_point0.m_nReference, p );	// 内分点
		cPoint1 pt1 = new cPoint1( vp0.m_point1.m_nReference, p2 );	// 内分点
		
		cViewPoint1 a = new cViewPoint1( pt0, pt1, l, f, p3, p4 );	// 視点
		
		len0 = vp1.m_fAngle - vp0.m_fAngle;
		// Angles blend as plain numbers without wrapping: 350 to 10 at rate 0.5 gives 180.
		a.m_fAngle = vp0.m_fAngle + ( len0 * fRate );
		
		len0 = vp1.m_fRadius - vp0.m_fRadius;
		a.m_fRadius = vp0.m_fRadius + ( len0 * fRate );
		
		len0 = vp1.m_fHeight - vp0.m_fHeight;
		a.m_fHeight = vp0.m_fHeight + ( len0 * fRate );
		
		return a;
	}
	
	// パラメータの設定 - 参照点・視点位置
	public void SetType1( cPoint1 p0, cPoint1 p1 )
	{
		m_nType = cType1;
		
		m_point0 = p0;
		m_point1 = p1;

		Vector3 pos0 = p0.GetPosition();
		Vector3 pos1 = p1.GetPosition();
		
		Vector3 s = pos1 - pos0;
		// The horizontal vector is mapped as (-z, -x), so it matches the sine and cosine layout
		// used by SetType2.
		Vector2 s1 = new Vector2( -s.z, -s.x );

		// Vector2.Angle is unsigned, so for angles from 0 to 180 this inverts SetType2; a SetType2
		// angle of 270 comes back as 90.
		m_fAngle = Vector2.Angle( Vector2.right, s1 );
		m_fRadius = s1.magnitude;
		m_fHeight = (pos0.y - pos1.y);
	}
	
	// パラメータの設定 - 参照点+方角+位置
	public void SetType2( cPoint1 p1, float a, float r, float h )
	{
		m_nType = cType2;
		
		m_point1 = p1;
		m_fAngle = a;
		m_fRadius = r;
		m_fHeight = h;
		
		float rad = m_fAngle * Mathf.Deg2Rad;
		float x = Mathf.Sin( rad ) * m_fRadius;
		float z = Mathf.Cos( rad ) * m_fRadius;
		
		// For a = 90, r = 10 and h = 2, the target is the eye plus (10, 2, 0).
		Vector3 pos0 = p1.m_vecPos + new Vector3( x, m_fHeight, z );
		m_point0 = new cPoint1( p1.m_nReference, pos0 );
	}

}
