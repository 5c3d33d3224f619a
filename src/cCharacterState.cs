/*
 * Plain data holders for character animation and for a two-doll race scene. oChrFacialState
 * extends the body motion state (motion id, variant, time) with expression arrays, eye and head
 * flags, an eye target and a face texture index. oDollState groups a character, its parent, its
 * transform values and both motion states. oRaceState holds a BGM number, a set of manager
 * GameObjects and two doll slots.
 */
using UnityEngine;

public class oChrMotionState {
    public int MotId { get; set; }
    public int VarNum { get; set; }
    public float Time { get; set; }
};

public class oChrFacialState : oChrMotionState {
    public int[] Expr { get; set; }
    public int[] Stat { get; set; }
    public int[] Wght { get; set; }
    public bool EnableEye { get; set; }
    public bool MoveEye { get; set; }
    public bool MoveHead { get; set; }
    public GameObject EyeTarget { get; set; }
    public int FaceTex { get; set; }
};

public class oDollState {
    public cCharacter Chr { get; set; }
    public GameObject Parent { get; set; }
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }
    public Vector3 Scale { get; set; }
    public oChrMotionState MotBody { get; set; }
    public oChrFacialState MotFacial { get; set; }
    public GameObject EyeTarget { get; set; }
};

public class oRaceState {
    public int Bgm { get; set; }
    private oDollState[] m_dolls = null;
    public GameObject RoundMan { get; set; }   // 周回数管理
    public GameObject CameraMan { get; set; }  // カメラ管理
    public GameObject CourseMan { get; set; }  // コース管理
    public GameObject GuiMan { get; set; }     // GUI管理
    public GameObject DollMan { get; set; }    // ドール管理
    public GameObject EffectMan { get; set; }  // エフェクト管理

    /// <summary>
    /// Doll0 and Doll1 read and write slots 0 and 1 of the two-element array created in the
    /// constructor. Both slots are null until they are assigned.
    /// </summary>
    public oDollState Doll0 {
        get { return m_dolls[0]; }
        set { m_dolls[0] = value; }
    }

    public oDollState Doll1 {
        get { return m_dolls[1]; }
        set { m_dolls[1] = value; }
    }

    public oRaceState() {
        m_dolls = new oDollState[2];
    }
};
