/*
 * Attaches trail effects to tagged child objects of a bone hierarchy and configures each trail
 * from its object's name. CreateTrail loads the trail prefab once into a static cache and collects
 * the children tagged eff_trail. It parses each name's underscore-separated tokens into settings,
 * sorts the results by priority and attaches a prefab instance to at most m_nMaxTrails of them.
 * RemoveTrail walks the hierarchy recursively and destroys the prefab clones found under tagged
 * objects.
 */
using UnityEngine;
using System;

public class cEffectTrail {
    private const string c_strPrefabName = "eff_c03_001_01";
    private const string c_strPrefabPath = "Prefabs/Effects/Cmn/eff_c03_001_01";
    private const string c_strTagName = "eff_trail";

    /// <summary>
    /// The prefab cache is static and shared by every call. InitResource loads it only while it is
    /// still null.
    /// </summary>
    private static UnityEngine.Object m_resEffTrail = null;
    /// <summary>
    /// At most this many trails are attached per CreateTrail call, taken in ascending priority
    /// order.
    /// </summary>
    private static int m_nMaxTrails = 2;
    private class cTrail1 {
        /// <summary>
        /// The defaults below apply when a name carries no token for that setting: priority 50,
        /// white, alpha 1, widths 0.1 and time 0.3.
        /// </summary>
        public GameObject m_bone;
        public int m_priority = 50;
        public Color m_color = Color.white;
        public float m_alpha = 1.0f;
        public float m_swid = 0.1f;
        public float m_ewid = 0.1f;
        public float m_time = 0.3f;
        public cTrail1() {}
        public void AttachTrail() {
            GameObject go = UnityEngine.Object.Instantiate(m_resEffTrail, Vector3.zero, Quaternion.identity) as GameObject;
            if (go == null) { Debug.Log("instantiate:ng"); }
            TrailRenderer tr = go.GetComponent<TrailRenderer>();
            if (tr == null) { Debug.Log("no-trail"); }
            
            // Alpha always overrides the alpha of the chosen colour, whatever the order of the c
            // and a tokens in the name.
            m_color.a = m_alpha;
            tr.material.color = m_color;
            tr.startWidth = m_swid;
            tr.endWidth = m_ewid;
            tr.time = m_time;
            // The instance is parented to the tagged object with zero local position, so the trail
            // starts at that object's origin.
            go.transform.parent = m_bone.transform;
            go.transform.localPosition = Vector3.zero;
            Debug.Log("AttachTrail:ok");
        }
    };
    //-----------------------------------------------
    private static void InitResource() {
        if (m_resEffTrail == null) {
            m_resEffTrail = Resources.Load(c_strPrefabPath);
            if (m_resEffTrail == null) {
                Debug.Log("error:cannot load resource.");
            }
        }
    }
    /// <summary>
    /// Characters that are not hex digits map to 0.
    /// </summary>
    private static int HexToInt(char c0) {
        if ('0' <= c0 && c0 <= '9') { return (c0 - '0'); }
        if ('A' <= c0 && c0 <= 'F') { return (c0 - 'A' + 10); }
        if ('a' <= c0 && c0 <= 'f') { return (c0 - 'a' + 10); }
        return 0;
    }
    /// <summary>
    /// Reads the first two characters as one byte. For example, "c0" gives 12*16+0 = 192.
    /// </summary>
    private static int ConvertHex2ToInt(string s0) {
        int n1 = HexToInt(s0[0]);
        int n2 = HexToInt(s0[1]);
        return (n1 * 16) + n2;
    }
    /// <summary>
    /// The first six characters are read as RRGGBB, and alpha is always 255. For example, "808080"
    /// becomes Color32(128,128,128,255).
    /// </summary>
    private static Color ConvertHexToColor(string str0) {
        string strc1 = str0.Substring(0, 2);
        string strc2 = str0.Substring(2, 2);
        string strc3 = str0.Substring(4, 2);

        int nc1 = ConvertHex2ToInt(strc1);
        int nc2 = ConvertHex2ToInt(strc2);
        int nc3 = ConvertHex2ToInt(strc3);
        int nc4 = 255;

        return (new Color32((byte)nc1, (byte)nc2, (byte)nc3, (byte)nc4));
    }
    private static Color ConvertKeyToColor(string strCol) {
        Color color = Color.white;
        string strHex = string.Empty;

        // Names are matched case-insensitively, and an unknown name returns white. For example,
        // "Navy" becomes "000080", which gives (0,0,128).
        strCol = strCol.ToLower();
        switch(strCol) {
            case "aqua"     : strHex = "00ffff"; break;
            case "black"    : strHex = "000000"; break;
            case "blue"     : strHex = "0000ff"; break;
            case "fuchsia"  : strHex = "ff00ff"; break;
            case "gray"     : strHex = "808080"; break;
            case "green"    : strHex = "008000"; break;
            case "lime"     : strHex = "00ff00"; break;
            case "maroon"   : strHex = "800000"; break;
            case "navy"     : strHex = "000080"; break;
            case "olive"    : strHex = "808000"; break;
            case "purple"   : strHex = "800080"; break;
            case "red"      : strHex = "ff0000"; break;
            case "silver"   : strHex = "c0c0c0"; break;
            case "teal"     : strHex = "008080"; break;
            case "white"    : strHex = "ffffff"; break;
            case "yellow"   : strHex = "ffff00"; break;
        }
        if (strHex != string.Empty) {
            color = ConvertHexToColor(strHex);
        }
        return color;
    }
    //-----------------------------------------------
    private static cTrail1 MakeTrail1(GameObject _bone0) {
        string strName = _bone0.name;
        // For example, "eff_cred_a0.5_p10" yields the tokens eff, cred, a0.5 and p10, which give
        // red, alpha 0.5 and priority 10. A name whose first token is not "eff" yields null.
        string[] saArg = strName.Split(new char[]{'_'});
        cTrail1 trail = new cTrail1();

        if (saArg[0] != "eff") {
            return null;
        }
        for (int i=1, imax=saArg.Length; i<imax; ++i) {
            // Each token is parsed on its own. A parse failure, or an empty token (where
            // Substring(1) throws), is logged and keeps the default. Unrecognised leading letters
            // are ignored.
            try {
                string strValue = saArg[i].Substring(1);
                switch(saArg[i][0]) {
                    case 'c': trail.m_color = ConvertKeyToColor(strValue); break;
                    case 'a': trail.m_alpha = float.Parse(strValue); break;
                    case 's': trail.m_swid = float.Parse(strValue); break;
                    case 'e': trail.m_ewid = float.Parse(strValue); break;
                    // A time or priority of 0 falls back to the default of 0.3 or 50.
                    case 't': trail.m_time = float.Parse(strValue); if (trail.m_time == 0.0f) { trail.m_time = 0.3f; } break;
                    case 'p': trail.m_priority = int.Parse(strValue); if (trail.m_priority == 0) { trail.m_priority = 50; } break;
                    case 'q': break;
                    case 'r': break;
                }
            } catch(System.Exception e0) {
                Debug.Log("error: " + e0.ToString());
            }
        }
        trail.m_bone = _bone0;
        return trail;
    }
    private static cTrail1[] CreateTrail1Array(GameObject[] _objs0) {
        int imax = _objs0.Length;
        // Results keep the input order, including nulls for names that were rejected.
        cTrail1[] aToolTrail = new cTrail1[imax];
        for(int i=0;i<imax;++i) {
            aToolTrail[i] = MakeTrail1(_objs0[i]);
        }
        return aToolTrail;
    }
    private static cTrail1[] SortTrail1Array(cTrail1[] aSrc0) {
        int imax = aSrc0.Length;
        cTrail1[] aToolTrail = new cTrail1[imax];
        cTrail1[] aTemp = new cTrail1[imax];
        System.Array.Copy(aSrc0, aTemp, imax);
        int sel2;
        int nP;
        int j2=0;
        // This is a selection sort. Each pass takes the lowest remaining priority, and the strict
        // < keeps equal priorities in their original order. Once only nulls remain, each further
        // pass logs an error and leaves its slot null. For example, [50, null, 10] becomes [10,
        // 50, null] with one log.
        for(int i2=0;i2<imax;++i2) {
            sel2 = -1;
            nP = 99999999;
            for(int j=0;j<imax;++j) {
                if (aTemp[j] == null) { continue; }
                if (aTemp[j].m_priority < nP) {
                    nP = aTemp[j].m_priority;
                    sel2 = j;
                }
            }
            if (sel2 >= 0) {
                aToolTrail[j2] = aTemp[sel2];
                aTemp[sel2] = null;
                j2 += 1;
            } else {
                Debug.Log("error: sort-failed.");
            }
        }
        return aToolTrail;
    }
    //------------------------
    public static void CreateTrail(GameObject _bone0) {
        InitResource();
        GameObject[] objs = cUtl.FindWithTagsFromChildren(_bone0, c_strTagName);
        cTrail1[] aTrail = CreateTrail1Array(objs);
        cTrail1[] aSortedTrail = SortTrail1Array(aTrail);

        // Nulls are sorted to the end, so the trails that get attached are the ones with the
        // lowest priority values.
        int imax = Mathf.Min(m_nMaxTrails, aSortedTrail.Length);
        for(int i=0; i<imax; ++i) {
            if (aSortedTrail[i] == null) { continue; }
            aSortedTrail[i].AttachTrail();
        }
    }
    public static void RemoveTrail(GameObject _bone0) {
        // Unity names an instantiated object by appending "(Clone)" to the prefab's name.
        string strEffTrailName = c_strPrefabName + "(Clone)";
        if (_bone0.tag == c_strTagName) {
            foreach (Transform child in _bone0.transform) {
                if (child.name == strEffTrailName) {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }
        // The recursion visits every child, including untagged ones, so tagged objects at any
        // depth are cleaned.
        foreach (Transform child in _bone0.transform) {
            RemoveTrail(child.gameObject);
        }
    }
}
