/*
 * Stores one doll's settings as a Unity ScriptableObject asset. These are a doll id, six integer
 * attributes that start at 1, gaze limits for the eyes and head, a preview snapshot pose with
 * camera placement, and two Vector2 values for snapshot clipping and output size. The gaze limits
 * live in a private nested cSightInfo and the snapshot values in a public nested cSnapshotInfo,
 * each held in one serialized field. The outer class flattens both: each of its gaze and snapshot
 * properties reads or writes the matching property of that nested instance, so the flat view and
 * the nested object share one state.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class cDollInfo : ScriptableObject {
  #region Inner class declaration.

  /// <summary>
  /// Groups twelve gaze limits as min/max pairs: eye bone offsets on u and v, eye rotation angles
  /// on u and v, and head limits on h and v. Being private, it is reached only through the outer
  /// class's forwarding properties. Setters accept any float, so nothing keeps a min at or below
  /// its max.
  /// </summary>
  [System.Serializable]
  private class cSightInfo {

    /// <summary>視線制御用ボーンを動かせる u 軸下限のオフセット値</summary>
    [SerializeField]
    private float m_eye_u_min = -0.05f;

    /// <summary>視線制御用ボーンを動かせる u 軸上限のオフセット値</summary>
    [SerializeField]
    private float m_eye_u_max = 0.05f;

    /// <summary>視線制御用ボーンを動かせる v 軸下限のオフセット値</summary>
    [SerializeField]
    private float m_eye_v_min = -0.03f;

    /// <summary>視線制御用ボーンを動かせる v 軸上限のオフセット値</summary>
    [SerializeField]
    private float m_eye_v_max = 0.02f;

    /// <summary>眼球の最小回転角度 u 軸</summary>
    [SerializeField]
    private float m_eye_u_min_angle = -25.0f;

    /// <summary>眼球の最大回転角度 u 軸</summary>
    [SerializeField]
    private float m_eye_u_max_angle = 25.0f;

    /// <summary>眼球の最小回転角度 v 軸</summary>
    [SerializeField]
    private float m_eye_v_min_angle = -5.0f;

    /// <summary>眼球の最大回転角度 v 軸</summary>
    [SerializeField]
    private float m_eye_v_max_angle = 12.0f;

    /// <summary>視線制御用ボーンを動かせる h 軸下限のオフセット値</summary>
    [SerializeField]
    private float m_head_h_min = -70.0f;

    /// <summary>視線制御用ボーンを動かせる h 軸上限のオフセット値</summary>
    [SerializeField]
    private float m_head_h_max = 70.0f;

    /// <summary>視線制御用ボーンを動かせる v 軸下限のオフセット値</summary>
    [SerializeField]
    private float m_head_v_min = -70.0f;

    /// <summary>視線制御用ボーンを動かせる v 軸上限のオフセット値</summary>
    [SerializeField]
    private float m_head_v_max = 25.0f;

    /// <summary>視線制御用ボーンを動かせる u 軸下限のオフセット値</summary>
    public float eye_u_min
    {
      // The default u offset range is symmetric, from -0.05 to 0.05.
      get { return this.m_eye_u_min; }
      set { this.m_eye_u_min = value; }
    }
    /// <summary>視線制御用ボーンを動かせる u 軸上限のオフセット値</summary>
    public float eye_u_max
    {
      get { return this.m_eye_u_max; }
      set { this.m_eye_u_max = value; }
    }
    /// <summary>視線制御用ボーンを動かせる v 軸下限のオフセット値</summary>
    public float eye_v_min
    {
      // Unlike u, the default v offset range is not centred on zero: it runs from -0.03 to 0.02.
      get { return this.m_eye_v_min; }
      set { this.m_eye_v_min = value; }
    }
    /// <summary>視線制御用ボーンを動かせる v 軸上限のオフセット値</summary>
    public float eye_v_max
    {
      get { return this.m_eye_v_max; }
      set { this.m_eye_v_max = value; }
    }
    /// <summary>眼球の最小回転角度 u 軸</summary>
    public float eye_u_min_angle
    {
      // The default u angle range is -25 to 25, while the v angles default to -5 to 12.
      get { return this.m_eye_u_min_angle; }
      set { this.m_eye_u_min_angle = value; }
    }
    /// <summary>眼球の最大回転角度 u 軸</summary>
    public float eye_u_max_angle
    {
      get { return this.m_eye_u_max_angle; }
      set { this.m_eye_u_max_angle = value; }
    }
    /// <summary>眼球の最小回転角度 v 軸</summary>
    public float eye_v_min_angle
    {
      get { return this.m_eye_v_min_angle; }
      set { this.m_eye_v_min_angle = value; }
    }
    /// <summary>眼球の最大回転角度 v 軸</summary>
    public float eye_v_max_angle
    {
      get { return this.m_eye_v_max_angle; }
      set { this.m_eye_v_max_angle = value; }
    }
    /// <summary>視線制御用ボーンを動かせる h 軸下限のオフセット値</summary>
    public float head_h_min
    {
      // Head h defaults to -70 to 70 and head v to -70 to 25, so only the v range is uneven.
      get { return this.m_head_h_min; }
      set { this.m_head_h_min = value; }
    }
    /// <summary>視線制御用ボーンを動かせる h 軸上限のオフセット値</summary>
    public float head_h_max
    {
      get { return this.m_head_h_max; }
      set { this.m_head_h_max = value; }
    }
    /// <summary>視線制御用ボーンを動かせる v 軸下限のオフセット値</summary>
    public float head_v_min
    {
      get { return this.m_head_v_min; }
      set { this.m_head_v_min = value; }
    }
    /// <summary>視線制御用ボーンを動かせる v 軸上限のオフセット値</summary>
    public float head_v_max
    {
      get { return this.m_head_v_max; }
      set { this.m_head_v_max = value; }
    }
  }

  /// <summary>
  /// Holds the pose, facial settings, gaze target and camera used for a preview snapshot. Defaults
  /// are motion id 70, every facial id 2, all flags false, the target and camera at the same
  /// starting position, and a FOV of 60. Each field has exactly one accessor here, and CopyFrom
  /// copies all of them.
  /// </summary>
  [System.Serializable]
  public class cSnapshotInfo {
    /// <summary>モーションID</summary>
    [SerializeField]
    private int m_motion_id = 70;

    /// <summary>モーションバリエーション</summary>
    [SerializeField]
    private int m_motion_variation;

    /// <summary>モーションのタイミング</summary>
    [SerializeField]
    private float m_motion_timing;

    /// <summary>フェイシャルID (プレビュー用)</summary>
    [SerializeField]
    private int m_facial = 2;

    /// <summary>左目のフェイシャルID (プレビュー用)</summary>
    [SerializeField]
    private int m_left_eye_facial = 2;

    /// <summary>左目を閉じる</summary>
    [SerializeField]
    private bool m_close_left_eye;

    /// <summary>右目のフェイシャルID (プレビュー用)</summary>
    [SerializeField]
    private int m_right_eye_facial = 2;

    /// <summary>右目を閉じる</summary>
    [SerializeField]
    private bool m_close_right_eye;

    /// <summary>口のフェイシャルID (プレビュー用)</summary>
    [SerializeField]
    private int m_mouth_facial = 2;

    /// <summary>口を開ける</summary>
    [SerializeField]
    private bool m_open_mouth;

    /// <summary>ターゲットを見る</summary>
    [SerializeField]
    private bool m_look_target;

    /// <summary>ターゲットのポジション</summary>
    [SerializeField]
    private Vector3 m_target_pos = new Vector3(-2.08f, 1.25f, 1.09f);

    /// <summary>カメラのポジション</summary>
    [SerializeField]
    private Vector3 m_cam_pos = new Vector3(-2.08f, 1.25f, 1.09f);

    /// <summary>カメラのローテーション</summary>
    [SerializeField]
    private Vector3 m_cam_rot = new Vector3(7.9f, 122, 0.0000002154885f);

    /// <summary>カメラのFov</summary>
    [SerializeField]
    private float m_cam_fov = 60;

    #region Constructor and Initializer.

    /// <summary>イニシャライザ</summary>
    public cSnapshotInfo(cSnapshotInfo src0) {
      // The only constructor copies every field from src0 through CopyFrom, so the field
      // initializers above are always overwritten for an instance made with new. src0 must not be
      // null, or CopyFrom throws a NullReferenceException on its first read.
      this.CopyFrom(src0);
    }

    #endregion

    #region Accessor.
    /// <summary>モーションID</summary>
    public int MotId
    {
      // Motion id, variation and timing are stored as given, with no range check.
      get { return this.m_motion_id; }
      set { this.m_motion_id = value; }
    }
    /// <summary>モーションバリエーション</summary>
    public int MotVar
    {
      get { return this.m_motion_variation; }
      set { this.m_motion_variation = value; }
    }
    /// <summary>モーションのタイミング</summary>
    public float MotTime
    {
      get { return this.m_motion_timing; }
      set { this.m_motion_timing = value; }
    }
    /// <summary>フェイシャルID (プレビュー用)</summary>
    public int Facial
    {
      // Facial is separate from the per-eye and mouth ids; all four default to 2 and are
      // independent fields.
      get { return this.m_facial; }
      set { this.m_facial = value; }
    }
    /// <summary>左目のフェイシャルID (プレビュー用)</summary>
    public int LeftEyeExp
    {
      get { return this.m_left_eye_facial; }
      set { this.m_left_eye_facial = value; }
    }
    /// <summary>左目を閉じる</summary>
    public bool CloseLeftEye
    {
      // The close, open and look flags default to false and are stored independently of the facial
      // ids.
      get { return this.m_close_left_eye; }
      set { this.m_close_left_eye = value; }
    }
    /// <summary>右目のフェイシャルID (プレビュー用)</summary>
    public int RightEyeExp
    {
      get { return this.m_right_eye_facial; }
      set { this.m_right_eye_facial = value; }
    }
    /// <summary>右目を閉じる</summary>
    public bool CloseRightEye
    {
      get { return this.m_close_right_eye; }
      set { this.m_close_right_eye = value; }
    }
    /// <summary>口のフェイシャルID (プレビュー用)</summary>
    public int MouthExp
    {
      get { return this.m_mouth_facial; }
      set { this.m_mouth_facial = value; }
    }
    /// <summary>口を開ける</summary>
    public bool OpenMouth
    {
      get { return this.m_open_mouth; }
      set { this.m_open_mouth = value; }
    }
    /// <summary>ターゲットを見る</summary>
    public bool LookTarget
    {
      get { return this.m_look_target; }
      set { this.m_look_target = value; }
    }
    /// <summary>ターゲットのポジション</summary>
    public Vector3 TrgPos
    {
      // Vector3 is a struct, so this getter hands back a copy. Changing a component of the
      // returned value leaves the stored target untouched, and writing TrgPos.x on the property
      // does not compile. Use TrgPosX/Y/Z, or assign a whole new vector.
      get { return this.m_target_pos; }
      set { this.m_target_pos = value; }
    }
    /// <summary>ターゲットのポジション</summary>
    public float TrgPosX
    {
      // Assigning m_target_pos.x works in place because it targets the field, not a property copy;
      // for example, TrgPosX = 0 turns the default (-2.08, 1.25, 1.09) into (0, 1.25, 1.09).
      get { return this.m_target_pos.x; }
      set { this.m_target_pos.x = value; }
    }
    /// <summary>ターゲットのポジション</summary>
    public float TrgPosY
    {
      get { return this.m_target_pos.y; }
      set { this.m_target_pos.y = value; }
    }
    /// <summary>ターゲットのポジション</summary>
    public float TrgPosZ
    {
      get { return this.m_target_pos.z; }
      set { this.m_target_pos.z = value; }
    }
    /// <summary>カメラのポジション</summary>
    public Vector3 CamPos
    {
      // Same copy behaviour as TrgPos, so edit single axes through CamPosX/Y/Z; the default equals
      // the default target position.
      get { return this.m_cam_pos; }
      set { this.m_cam_pos = value; }
    }
    /// <summary>カメラのポジション</summary>
    public float CamPosX
    {
      get { return this.m_cam_pos.x; }
      set { this.m_cam_pos.x = value; }
    }
    /// <summary>カメラのポジション</summary>
    public float CamPosY
    {
      get { return this.m_cam_pos.y; }
      set { this.m_cam_pos.y = value; }
    }
    /// <summary>カメラのポジション</summary>
    public float CamPosZ
    {
      get { return this.m_cam_pos.z; }
      set { this.m_cam_pos.z = value; }
    }
    /// <summary>カメラのローテーション</summary>
    public Vector3 CamRot
    {
      // Same copy behaviour: set the whole vector here, or single axes through CamRotX/Y/Z.
      get { return this.m_cam_rot; }
      set { this.m_cam_rot = value; }
    }
    /// <summary>カメラのローテーション</summary>
    public float CamRotX
    {
      get { return this.m_cam_rot.x; }
      set { this.m_cam_rot.x = value; }
    }
    /// <summary>カメラのローテーション</summary>
    public float CamRotY
    {
      get { return this.m_cam_rot.y; }
      set { this.m_cam_rot.y = value; }
    }
    /// <summary>カメラのローテーション</summary>
    public float CamRotZ
    {
      get { return this.m_cam_rot.z; }
      set { this.m_cam_rot.z = value; }
    }
    /// <summary>カメラのFov</summary>
    public float CamFov
    {
      // The field of view is stored as given, defaulting to 60, with no clamp.
      get { return this.m_cam_fov; }
      set { this.m_cam_fov = value; }
    }

    #endregion

    #region Methods.

    /// <summary>複製</summary>
    public void CopyFrom(cSnapshotInfo src0)
    {
      // Copies all fifteen fields one by one, so a field added to the class needs a line here or
      // it will not be copied. Reading src0's private fields is allowed because it is the same
      // class. Every field is a value type, so afterwards the copy shares no state with src0.
      this.m_motion_id = src0.m_motion_id;
      this.m_motion_variation = src0.m_motion_variation;
      this.m_motion_timing = src0.m_motion_timing;
      this.m_facial = src0.m_facial;
      this.m_left_eye_facial = src0.m_left_eye_facial;
      this.m_close_left_eye = src0.m_close_left_eye;
      this.m_right_eye_facial = src0.m_right_eye_facial;
      this.m_close_right_eye = src0.m_close_right_eye;
      this.m_mouth_facial = src0.m_mouth_facial;
      this.m_open_mouth = src0.m_open_mouth;
      this.m_look_target = src0.m_look_target;
      // The three Vector3 assignments copy struct values, so later edits to src0's positions do
      // not reach this object.
      this.m_target_pos = src0.m_target_pos;
      this.m_cam_pos = src0.m_cam_pos;
      this.m_cam_rot = src0.m_cam_rot;
      this.m_cam_fov = src0.m_cam_fov;
    }

    #endregion

  }
  #endregion

  /// <summary>ドールID</summary>
  [SerializeField]
  private int m_doll_id;

  /// <summary>視線制御</summary>
  [SerializeField]
  private cSightInfo m_sight_info;

  /// <summary>スナップショット情報</summary>
  [SerializeField]
  private cSnapshotInfo m_snapshot_info;

  /// <summary>スナップショットの(トリミング値X,トリミング値Y)</summary>
  [SerializeField]
  private Vector2 m_snapshot_clip;

  /// <summary>スナップショットの(出力画像サイズX,出力画像サイズY)</summary>
  [SerializeField]
  private Vector2 m_snapshot_resize;

  //⍉主人公の場合は1にしておいてください
  [SerializeField]
  private int m_face = 1;

  //⍉主人公の場合は1にしておいてください
  [SerializeField]
  private int m_personality = 1;

  //⍉主人公の場合は1にしておいてください
  [SerializeField]
  private int m_voice = 1;

  //⍉主人公の場合は1にしておいてください
  [SerializeField]
  private int m_height = 1;

  //⍉主人公の場合は1にしておいてください
  [SerializeField]
  private int m_bust = 1;

  //⍉主人公の場合は1にしておいてください
  [SerializeField]
  private int m_maker = 1;

  #region Accessor

  /// <summary>ドールID</summary>
  public int doll_id
  {
    // The doll id is a plain int; nothing here checks it for uniqueness.
    get { return this.m_doll_id; }
    set{ this.m_doll_id = value; }
  }

  public int face
  {
    // The setter stores any int. The initializer's 1 holds only until a serialized or assigned
    // value replaces it, and personality, voice, height, bust and maker behave alike.
    get{return this.m_face;}
    set{this.m_face = value;}
  }

  public int personality
  {
    get{return this.m_personality;}
    set{this.m_personality = value;}
  }

  public int voice
  {
    get{return this.m_voice;}
    set{this.m_voice = value;}
  }

  public int height
  {
    get{return this.m_height;}
    set{this.m_height = value;}
  }

  public int bust
  {
    get{return this.m_bust;}
    set{this.m_bust = value;}
  }

  public int maker
  {
    get{return this.m_maker;}
    set{this.m_maker = value;}
  }

  /// <summary>視線制御用ボーンを動かせる u 軸下限のオフセット値</summary>
  public float eye_u_min
  {
    // Each gaze property forwards to the same-named property of m_sight_info, so it needs that
    // object to exist. If the field were null, any get or set here would throw a
    // NullReferenceException.
    get { return this.m_sight_info.eye_u_min; }
    set { this.m_sight_info.eye_u_min = value; }
  }

  /// <summary>視線制御用ボーンを動かせる u 軸上限のオフセット値</summary>
  public float eye_u_max
  {
    get { return this.m_sight_info.eye_u_max; }
    set { this.m_sight_info.eye_u_max = value; }
  }

  /// <summary>視線制御用ボーンを動かせる v 軸下限のオフセット値</summary>
  public float eye_v_min
  {
    get { return this.m_sight_info.eye_v_min; }
    set { this.m_sight_info.eye_v_min = value; }
  }

  /// <summary>視線制御用ボーンを動かせる v 軸上限のオフセット値</summary>
  public float eye_v_max
  {
    get { return this.m_sight_info.eye_v_max; }
    set { this.m_sight_info.eye_v_max = value; }
  }

  /// <summary>眼球の最小回転角度 u 軸</summary>
  public float eye_u_min_angle
  {
    // Angle limits forward the same way, so changes land in the nested object and are serialized
    // with it.
    get { return this.m_sight_info.eye_u_min_angle; }
    set { this.m_sight_info.eye_u_min_angle = value; }
  }

  /// <summary>眼球の最大回転角度 u 軸</summary>
  public float eye_u_max_angle
  {
    get { return this.m_sight_info.eye_u_max_angle; }
    set { this.m_sight_info.eye_u_max_angle = value; }
  }

  /// <summary>眼球の最小回転角度 v 軸</summary>
  public float eye_v_min_angle
  {
    get { return this.m_sight_info.eye_v_min_angle; }
    set { this.m_sight_info.eye_v_min_angle = value; }
  }

  /// <summary>眼球の最大回転角度 v 軸</summary>
  public float eye_v_max_angle
  {
    get { return this.m_sight_info.eye_v_max_angle; }
    set { this.m_sight_info.eye_v_max_angle = value; }
  }

  /// <summary>視線制御用ボーンを動かせる h 軸下限のオフセット値</summary>
  public float head_h_min
  {
    // Head limits also forward into m_sight_info; nothing checks that head_h_min stays below
    // head_h_max.
    get { return this.m_sight_info.head_h_min; }
    set { this.m_sight_info.head_h_min = value; }
  }

  /// <summary>視線制御用ボーンを動かせる h 軸上限のオフセット値</summary>
  public float head_h_max
  {
    get { return this.m_sight_info.head_h_max; }
    set { this.m_sight_info.head_h_max = value; }
  }

  /// <summary>視線制御用ボーンを動かせる v 軸下限のオフセット値</summary>
  public float head_v_min
  {
    get { return this.m_sight_info.head_v_min; }
    set { this.m_sight_info.head_v_min = value; }
  }

  /// <summary>視線制御用ボーンを動かせる v 軸上限のオフセット値</summary>
  public float head_v_max
  {
    get { return this.m_sight_info.head_v_max; }
    set { this.m_sight_info.head_v_max = value; }
  }

  /// <summary>スナップショット情報</summary>
  public cSnapshotInfo SnapshotInfo
  {
    // Read-only: it hands out the nested object itself, a reference type, so changes made through
    // it are the same changes made through MotId, CamPos and the rest below. The field cannot be
    // replaced from outside, though CopyFrom can overwrite its contents.
    get { return this.m_snapshot_info; }
  }

  /// <summary>モーションID</summary>
  public int MotId
  {
    // Snapshot properties forward to m_snapshot_info and, like the gaze ones, throw a
    // NullReferenceException if that field is null.
    get { return this.m_snapshot_info.MotId; }
    set { this.m_snapshot_info.MotId = value; }
  }

  /// <summary>モーションバリエーション</summary>
  public int MotVar
  {
    get { return this.m_snapshot_info.MotVar; }
    set { this.m_snapshot_info.MotVar = value; }
  }

  /// <summary>モーションのタイミング</summary>
  public float MotTime
  {
    get { return this.m_snapshot_info.MotTime; }
    set { this.m_snapshot_info.MotTime = value; }
  }

  /// <summary>フェイシャルID (プレビュー用)</summary>
  public int Facial
  {
    get { return this.m_snapshot_info.Facial; }
    set { this.m_snapshot_info.Facial = value; }
  }

  /// <summary>左目のフェイシャルID (プレビュー用)</summary>
  public int LeftEyeExp
  {
    get { return this.m_snapshot_info.LeftEyeExp; }
    set { this.m_snapshot_info.LeftEyeExp = value; }
  }

  /// <summary>左目を閉じる</summary>
  public bool CloseLeftEye
  {
    get { return this.m_snapshot_info.CloseLeftEye; }
    set { this.m_snapshot_info.CloseLeftEye = value; }
  }

  /// <summary>右目のフェイシャルID (プレビュー用)</summary>
  public int RightEyeExp
  {
    get { return this.m_snapshot_info.RightEyeExp; }
    set { this.m_snapshot_info.RightEyeExp = value; }
  }

  /// <summary>右目を閉じる</summary>
  public bool CloseRightEye
  {
    get { return this.m_snapshot_info.CloseRightEye; }
    set { this.m_snapshot_info.CloseRightEye = value; }
  }

  /// <summary>口のフェイシャルID (プレビュー用)</summary>
  public int MouthExp
  {
    get { return this.m_snapshot_info.MouthExp; }
    set { this.m_snapshot_info.MouthExp = value; }
  }

  /// <summary>口を開ける</summary>
  public bool OpenMouth
  {
    get { return this.m_snapshot_info.OpenMouth; }
    set { this.m_snapshot_info.OpenMouth = value; }
  }

  /// <summary>ターゲットを見る</summary>
  public bool LookTarget
  {
    get { return this.m_snapshot_info.LookTarget; }
    set { this.m_snapshot_info.LookTarget = value; }
  }

  /// <summary>ターゲットのポジション</summary>
  public Vector3 TrgPos
  {
    // Returns the Vector3 copy from the nested getter; setting a whole vector writes through to
    // the nested field.
    get { return this.m_snapshot_info.TrgPos; }
    set { this.m_snapshot_info.TrgPos = value; }
  }

  /// <summary>ターゲットのポジション</summary>
  public float TrgPosX
  {
    // Per-axis forwarding keeps in-place component edits possible, which TrgPos alone cannot give
    // because of the struct copy.
    get { return this.m_snapshot_info.TrgPosX; }
    set { this.m_snapshot_info.TrgPosX = value; }
  }

  /// <summary>ターゲットのポジション</summary>
  public float TrgPosY
  {
    get { return this.m_snapshot_info.TrgPosY; }
    set { this.m_snapshot_info.TrgPosY = value; }
  }

  /// <summary>ターゲットのポジション</summary>
  public float TrgPosZ
  {
    get { return this.m_snapshot_info.TrgPosZ; }
    set { this.m_snapshot_info.TrgPosZ = value; }
  }

  /// <summary>カメラのポジション</summary>
  public Vector3 CamPos
  {
    get { return this.m_snapshot_info.CamPos; }
    set { this.m_snapshot_info.CamPos = value; }
  }

  /// <summary>カメラのポジション</summary>
  public float CamPosX
  {
    get { return this.m_snapshot_info.CamPosX; }
    set { this.m_snapshot_info.CamPosX = value; }
  }

  /// <summary>カメラのポジション</summary>
  public float CamPosY
  {
    get { return this.m_snapshot_info.CamPosY; }
    set { this.m_snapshot_info.CamPosY = value; }
  }

  /// <summary>カメラのポジション</summary>
  public float CamPosZ
  {
    get { return this.m_snapshot_info.CamPosZ; }
    set { this.m_snapshot_info.CamPosZ = value; }
  }

  /// <summary>カメラのローテーション</summary>
  public Vector3 CamRot
  {
    // Same pattern for the camera rotation: set the whole vector via CamRot, or single axes via
    // CamRotX/Y/Z.
    get { return this.m_snapshot_info.CamRot; }
    set { this.m_snapshot_info.CamRot = value; }
  }

  /// <summary>カメラのローテーション</summary>
  public float CamRotX
  {
    get { return this.m_snapshot_info.CamRotX; }
    set { this.m_snapshot_info.CamRotX = value; }
  }

  /// <summary>カメラのローテーション</summary>
  public float CamRotY
  {
    get { return this.m_snapshot_info.CamRotY; }
    set { this.m_snapshot_info.CamRotY = value; }
  }

  /// <summary>カメラのローテーション</summary>
  public float CamRotZ
  {
    get { return this.m_snapshot_info.CamRotZ; }
    set { this.m_snapshot_info.CamRotZ = value; }
  }

  /// <summary>カメラのFov</summary>
  public float CamFov
  {
    get { return this.m_snapshot_info.CamFov; }
    set { this.m_snapshot_info.CamFov = value; }
  }

  /// <summary>スナップショットの(トリミング値X,トリミング値Y)</summary>
  public Vector2 SnapshotClip
  {
    // Unlike the snapshot values, clip and resize live directly on this class rather than in
    // cSnapshotInfo, so SnapshotInfo and CopyFrom do not carry them.
    get { return this.m_snapshot_clip; }
    set { this.m_snapshot_clip = value; }
  }

  /// <summary>スナップショットの(トリミング値X)</summary>
  public float SnapshotClipX
  {
    // Writes the x component of the field in place; SnapshotClip's getter returns a copy, so
    // single axes must be edited here.
    get { return this.m_snapshot_clip.x; }
    set { this.m_snapshot_clip.x = value; }
  }

  /// <summary>スナップショットの(トリミング値Y)</summary>
  public float SnapshotClipY
  {
    get { return this.m_snapshot_clip.y; }
    set { this.m_snapshot_clip.y = value; }
  }

  /// <summary>スナップショットの(出力画像サイズX,出力画像サイズY)</summary>
  public Vector2 SnapshotResize
  {
    // Resize is a Vector2 with no initializer, so it starts at (0, 0) unless set or deserialized.
    get { return this.m_snapshot_resize; }
    set { this.m_snapshot_resize = value; }
  }

  /// <summary>スナップショットの(出力画像サイズX)</summary>
  public float SnapshotResizeX
  {
    // Per-axis setters for resize, in place for the same reason as SnapshotClipX.
    get { return this.m_snapshot_resize.x; }
    set { this.m_snapshot_resize.x = value; }
  }

  /// <summary>スナップショットの(出力画像サイズY)</summary>
  public float SnapshotResizeY
  {
    get { return this.m_snapshot_resize.y; }
    set { this.m_snapshot_resize.y = value; }
  }
  #endregion
}
