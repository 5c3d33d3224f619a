/*
 * Makes a doll's eye follow the object this script is attached to by shifting the eye material's
 * texture offset. When the eye would turn too far, it can also rotate the head bone. Start finds
 * the doll, head bone, eye mesh and eye material, builds a helper head2 beside the head, hangs
 * EyePoint and Target under it, and creates a guide line and GUI texts. Each Update measures the
 * angle from the eye's forward axis to this object, turns it into a UV offset plus an overflow
 * angle, and redraws the line; LateUpdate prints the values. Update relies on every lookup in
 * Start having succeeded.
 */
using UnityEngine;

public class cEyeTest : MonoBehaviour
{
    public string m_dollName = "doll_00101";
    public string m_eyeObjectName = "do_001_e";

    /// <summary>
    /// Limits of the texture offset, in UV units, reached at the matching angles below.
    /// </summary>
    public float m_eye_u_min = -0.05f;
    public float m_eye_u_max = 0.05f;
    public float m_eye_v_min = -0.03f;
    public float m_eye_v_max = 0.02f;

    /// <summary>
    /// Gaze angles in degrees that map to the UV limits; any angle beyond them becomes overflow in
    /// m_eyeOver.
    /// </summary>
    public float m_eye_u_min_angle = -25;
    public float m_eye_u_max_angle = 25;
    public float m_eye_v_min_angle = -5;
    public float m_eye_v_max_angle = 12;

    /// <summary>
    /// Clamp range in degrees for the overflow that UpdateHead applies to the head.
    /// </summary>
    public float m_head_h_min = -70;
    public float m_head_h_max = 70;
    public float m_head_v_min = -70;
    public float m_head_v_max = 25;

    /// <summary>
    /// m_trace enables the UV update; m_moveHead enables the head turn, which runs only when
    /// m_trace is also on.
    /// </summary>
    public bool m_trace = false;
    public bool m_moveHead = false;

    //---------

    GameObject m_doll;
    GameObject m_head;
    GameObject m_head2;
    GameObject m_head3;

    GameObject m_eye0;
    LineRenderer m_line;
    GameObject m_target;

    GameObject m_eyeObj;

    Material m_eyeMat;

    //---
    GUIText m_gui_control_pos;
    GUIText m_gui_target_pos;

    GUIText m_gui_eye_pos;
    GUIText m_gui_eye_rot;
    GUIText m_gui_eye_dir;

    GUIText m_gui_tex_uv;
    GUIText m_gui_head;
    //------------

    Vector3 m_headRot = Vector3.zero;
    /// <summary>
    /// Euler angles of the turn from the eye's forward axis to this object, each in the 0 to 360
    /// range Unity returns.
    /// </summary>
    Vector3 m_ofsRot = Vector3.zero;
    Vector2 m_eyeUv = Vector2.zero;
    /// <summary>
    /// Degrees past the UV limits, x horizontal and y vertical; zero while the gaze stays inside
    /// them.
    /// </summary>
    Vector2 m_eyeOver = Vector2.zero;

    //---------
    void UpdateGui()
    {
        Vector3 v;

        v = m_target.transform.position;
        string strPos = "( " + v.x + ", " + v.y + ", " + v.z + " )";
        m_gui_target_pos.text = "TargetPos : "+strPos;

        v = transform.position;
        strPos = "( " + v.x + ", " + v.y + ", " + v.z + " )";
        m_gui_control_pos.text = "ControlPos : "+strPos;

        v = m_eye0.transform.position;
        strPos = "( " + v.x + ", " + v.y + ", " + v.z + " )";
        m_gui_eye_pos.text = "EyePos : "+strPos;

        Vector3 v2;
        v2 = m_eye0.transform.eulerAngles;
        m_gui_eye_rot.text = "EyeRot : " + v2.ToString();

        m_gui_eye_dir.text = "EyeDir : " + m_ofsRot.ToString();

        strPos = "( " + m_eyeUv.x + ", " + m_eyeUv.y + " )";
        m_gui_tex_uv.text = "TexUv : " + strPos;

        strPos = "( " + m_eyeOver.x + ", " + m_eyeOver.y + " )";
        m_gui_head.text = "Head : " + strPos;
    }
    //-----------
    void UpdateGuideLine()
    {
        // Line from the eye point to this object, in world space.
        Vector3 vStart = m_eye0.transform.position;
        Vector3 vEnd = transform.position;

        m_line.SetPosition(0, vStart);
        m_line.SetPosition(1, vEnd);
    }
    //-------------
    void UpdateUv()
    {
        float u = 0;
        float v = 0;

        float ou = 0;
        float ov = 0;

        // Euler angles above 180 stand for negative turns, so 350 is read as -10. With the
        // defaults, -10 gives u = -0.05 / -25 * -10 = -0.02. An angle of 330, read as -30, passes
        // -25 and gives u = -0.05 with an overflow of -5. Exactly 180 takes the positive branch.
        if (m_ofsRot.y == 0)
        {
            u = 0;
        }
        else if (m_ofsRot.y > 180)
        {
            float ang = m_ofsRot.y - 360;
            if (ang < m_eye_u_min_angle)
            {
                ou = ang - m_eye_u_min_angle;
                u = m_eye_u_min;
            }
            else
            {
                u = m_eye_u_min / m_eye_u_min_angle * ang;
            }
        }
        else
        {	// 正常値
            float ang = m_ofsRot.y;
            if (ang > m_eye_u_max_angle)
            {
                ou = ang - m_eye_u_max_angle;
                u = m_eye_u_max;
            }
            else
            {
                u = m_eye_u_max / m_eye_u_max_angle * ang;
            }
        }

        //--- y
        if (m_ofsRot.x == 0)
        {
            v = 0;
        }
        else if (m_ofsRot.x > 180)
        {
            float ang = m_ofsRot.x - 360;
            if (ang < m_eye_v_min_angle)
            {
                ov = ang - m_eye_v_min_angle;
                v = m_eye_v_min;
            }
            else
            {
                v = m_eye_v_min / m_eye_v_min_angle * ang;
            }
        }
        else
        {
            float ang = m_ofsRot.x;
            if (ang > m_eye_v_max_angle)
            {
                ov = ang - m_eye_v_max_angle;
                v = m_eye_v_max;
            }
            else
            {
                v = m_eye_v_max / m_eye_v_max_angle * ang;
            }

        }

        m_eyeUv = new Vector2(u, v);
        m_eyeOver = new Vector2(ou, ov);

        // The eye moves only through this offset; the eye mesh itself is not rotated.
        m_eyeMat.mainTextureOffset = m_eyeUv;
    }
    //----------
    void UpdateHead()
    {
        // Clamping changes m_eyeOver in place, so the GUI shows the clamped value.
        if (m_eyeOver.x != 0)
        {
            if (m_eyeOver.x < m_head_h_min)
                m_eyeOver.x = m_head_h_min;
            if (m_eyeOver.x > m_head_h_max)
                m_eyeOver.x = m_head_h_max;
        }
        if (m_eyeOver.y != 0)
        {
            if (m_eyeOver.y < m_head_v_min)
                m_eyeOver.y = m_head_v_min;
            if (m_eyeOver.y > m_head_v_max)
                m_eyeOver.y = m_head_v_max;
        }

        // Starts from the rest pose saved in Start every frame, so turns do not accumulate.
        // Horizontal overflow turns about the local y axis and vertical overflow about the local z
        // axis, both negated.
        Quaternion baseRot = Quaternion.Euler(m_headRot);
        Quaternion overRot = Quaternion.Euler(0, -m_eyeOver.x, -m_eyeOver.y);

        baseRot *= overRot;
        m_head.transform.localRotation = baseRot;
    }
    //-----------
    void UpdateEye()
    {
        Quaternion qua = m_eye0.transform.rotation;

        // With no translation and unit scale, this gives the eye's forward axis in world space.
        Matrix4x4 mat = Matrix4x4.TRS(Vector3.zero, qua, Vector3.one);
        Vector3 v1 = mat.MultiplyPoint(Vector3.forward);

        Vector3 v0 = m_eye0.transform.position;
        Vector3 v2 = (transform.position - v0);

        Quaternion qRot = Quaternion.FromToRotation(v1, v2);
        m_ofsRot = qRot.eulerAngles;

        if (m_trace)
        {
            UpdateUv();
            if (m_moveHead)
                UpdateHead();
        }
    }
    //----
    // Use this for initialization
    void Start()
    {
        m_doll = GameObject.Find(m_dollName);
        if (null == m_doll)
        {
            Debug.LogError("no-doll.");
            return;
        }

        m_head = cUtl.FindBone(m_doll, "head");
        if (null == m_head)
        {
            Debug.Log("no-head2.");
            return;
        }

        // Rest rotation of the head; UpdateHead adds the overflow turn to it.
        m_headRot = m_head.transform.localRotation.eulerAngles;

        // head2作成
        m_head2 = new GameObject("head2");
        m_head2.transform.parent = m_head.transform.parent;
        m_head2.transform.localPosition = m_head.transform.localPosition;
        m_head2.transform.rotation = Quaternion.identity;
        m_head2.transform.localScale = Vector3.one;

        // head3作成
        m_head3 = new GameObject("head3");
        m_head3.transform.parent = m_head.transform;
        m_head3.transform.localPosition = Vector3.zero;
        m_head3.transform.rotation = Quaternion.identity;
        m_head3.transform.localScale = Vector3.one;

        //-----

        m_eye0 = GameObject.Find("EyePoint");
        m_eye0.transform.parent = m_head2.transform;
        m_eye0.transform.localRotation = Quaternion.identity;
        // With identity rotation under head2, the eye's forward axis starts out as world forward,
        // 0.05 above the head's position.
        m_eye0.transform.localPosition = new Vector3(0f, 0.05f, 0f);

        m_eyeObj = cUtl.FindBone(m_doll, m_eyeObjectName);
        if (null == m_eyeObj)
        {
            Debug.Log("no EyeObject.");
            return;
        }

        Material[] aa = m_eyeObj.renderer.materials;
        foreach (Material mm in aa)
        {
            // Takes the first material whose name starts with eyes_; UpdateUv drives its texture
            // offset.
            if (mm.name.StartsWith("eyes_"))
            {
                m_eyeMat = mm;
                break;
            }

        }
        if (null == m_eyeMat)
        {
            Debug.Log("no EyeMaterial.");
            return;
        }

        m_target = GameObject.Find("Target");
        if (null == m_target)
        {
            Debug.Log("no Target.");
            return;
        }
        // Target sits 0.15 along the eye's forward axis, so it shows where the eye points at rest;
        // it does not follow this object.
        m_target.transform.parent = m_eye0.transform;
        m_target.transform.localPosition = new Vector3(0f, 0f, 0.15f);
        m_target.transform.localRotation = Quaternion.identity;

        //--------

        GameObject objLine = new GameObject("GuideLine");
        m_line = objLine.AddComponent<LineRenderer>();
        if (null == m_line)
        {
            Debug.Log("no GuideLine.");
        }
        else
        {
            m_line.useWorldSpace = true;
            // Two vertices, which UpdateGuideLine sets to the eye end and the control end.
            m_line.SetVertexCount(2);
            m_line.SetWidth(0.002f, 0.002f);
        }

        //-----------
        m_gui_control_pos = GameObject.Find("gui01_control_pos").guiText;
        m_gui_target_pos = GameObject.Find("gui02_target_pos").guiText;
        m_gui_eye_pos = GameObject.Find("gui03_eye_pos").guiText;
        m_gui_eye_rot = GameObject.Find("gui04_eye_rot").guiText;
        m_gui_eye_dir = GameObject.Find("gui05_eye_dir").guiText;
        m_gui_tex_uv = GameObject.Find("gui06_tex_uv").guiText;
        m_gui_head = GameObject.Find("gui07_head").guiText;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateEye();
        UpdateGuideLine();
    }
    void LateUpdate()
    {
        // Runs after every Update of the frame, so the texts show that frame's final positions.
        UpdateGui();
    }

}
