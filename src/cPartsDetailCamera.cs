using UnityEngine;

/// <summary>
/// パーツごとのカメラ情報
/// </summary>
[System.Serializable]
public class cPartsDetailCamera : ScriptableObject {

	// カメラID
	[HideInInspector]
	int m_camera_id = 0;
	// モーションID
	[SerializeField] int m_motion_id = 70;
	// モーションバリエーション
	[SerializeField] int m_motion_variation = 0;
	// モーション再生時間
	[SerializeField] float m_motion_timing = 0;
	// カメラ位置
	[SerializeField] Vector3 m_cam_pos = new Vector3(-2.08f, 1.25f, 1.09f);
	// カメラ向き
	[SerializeField] Vector3 m_cam_rot = new Vector3(7.9f, 122f, 2.154885e-07f);
	// カメラの視野角
	[SerializeField] float m_cam_fov = 60;
	// ライト向き
	[SerializeField] Vector3 m_lit_rot = new Vector3(7.9f, 122f, 2.154885e-07f);
	// ライト強さ
	[SerializeField] float m_lit_intensity = 60;
	// ガチャで使用する(ブラシ組み合わせ)モーションID
	[SerializeField] int m_gachaCamMotId = 10200;
	// ガチャで使用するモーションバリエーション
	[SerializeField] int m_gachaCamMotVar = 0;

	/// <summary>
	/// カメラID
	/// </summary>
	public int CamId {get{return m_camera_id;} set{m_camera_id=value;}}
	/// <summary>
	/// モーションID
	/// </summary>
	public int MotId {get{return m_motion_id;}set{m_motion_id=value;}}
	/// <summary>
	/// モーションバリエーション
	/// </summary>
	public int MotVar {get{return m_motion_variation;}set{m_motion_variation=value;}}
	/// <summary>
	/// モーション再生時間
	/// </summary>
	public float MotTime {get{return m_motion_timing;}set{m_motion_timing=value;}}


	/// <summary>
	/// カメラ位置
	/// </summary>
	public Vector3 CamPos {get{return m_cam_pos;}set{m_cam_pos=value;} }
	/// <summary>
	/// カメラ位置X
	/// </summary>
	public float CamPosX{get{return m_cam_pos.x;}set{m_cam_pos.x = value;} }
	/// <summary>
	/// カメラ位置Y
	/// </summary>
	public float CamPosY{get{return m_cam_pos.y;}set{m_cam_pos.y = value;} }
	/// <summary>
	/// カメラ位置Z
	/// </summary>
	public float CamPosZ{get{return m_cam_pos.z;}set{m_cam_pos.z = value;} }
	
	/// <summary>
	/// カメラ向き
	/// </summary>
	public Vector3 CamRot {get{return m_cam_rot;}set{m_cam_rot=value;} }
	/// <summary>
	/// カメラ向きX
	/// </summary>
	public float CamRotX {get{return m_cam_rot.x;}set{m_cam_rot.x=value;} }
	/// <summary>
	/// カメラ向きY
	/// </summary>
	public float CamRotY {get{return m_cam_rot.y;}set{m_cam_rot.y=value;} }
	/// <summary>
	/// カメラ向きZ
	/// </summary>
	public float CamRotZ {get{return m_cam_rot.z;}set{m_cam_rot.z=value;} }

	/// <summary>
	/// カメラの視野角
	/// </summary>
	public float CamFov {get{return m_cam_fov;}set{m_cam_fov = value;} }


	/// <summary>
	/// ライト向き
	/// </summary>
	public Vector3 LitRot {get{return m_lit_rot;}set{m_lit_rot=value;} }
	
	/// <summary>
	/// ライト向きX
	/// </summary>
	public float LitRotX {get{return m_lit_rot.x;}set{m_lit_rot.x=value;} }
	/// <summary>
	/// ライト向きY
	/// </summary>
	public float LitRotY {get{return m_lit_rot.y;}set{m_lit_rot.y=value;} }
	/// <summary>
	/// ライト向きZ
	/// </summary>
	public float LitRotZ {get{return m_lit_rot.z;}set{m_lit_rot.z=value;} }

	/// <summary>
	/// ライト強さ
	/// </summary>
	public float LitInt {get{return m_lit_intensity;}set{m_lit_intensity = value;} }

	/// <summary>
	/// ガチャで使用する(ブラシ組み合わせ)モーションID
	/// </summary>
	public int CamMot {get{return m_gachaCamMotId;}set{m_gachaCamMotId = value;} }
	/// <summary>
	/// ガチャで使用するモーションバリエーション
	/// </summary>
	public int CamVar {get{return m_gachaCamMotVar;}set{m_gachaCamMotVar = value;} }
}
