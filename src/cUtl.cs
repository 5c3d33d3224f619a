/*
 * Static helpers used across scenes: bit-flag tests and edits, a touch check that the shared
 * s_bTouchDisabled flag can silence, and component and tagged-object lookups in a hierarchy. Other
 * methods only forward layer, bone and sleep requests to cGameObjectUtl and CommonUtility, or open
 * a mailto link.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 汎用ユーティリティ
/// </summary>
public class cUtl
{
    /// <summary>
    /// タッチ不可フラグ. While set, CheckTouch reports no touch.
    /// </summary>
    public static bool s_bTouchDisabled = false;

    //
    //  フラグ操作
    //
    /// <summary>
    /// Any bit of flag being set counts, e.g. isFlag(0x5, 0x6) is true.
    /// </summary>
    public static bool isFlag(long val, long flag)
    {
        // A flag of 0 is always false; isFlag(0x4, 0x3) is false because 0x4 & 0x3 is 0.
        return (val & flag) != 0;
    }

    public static void orFlag(ref uint val, uint flag)
    {
        val |= flag;
    }

    public static void clrFlag(ref uint val, uint flag)
    {
        // With val 0x7 and flag 0x2, val becomes 0x5; other bits are kept.
        val &= ~flag;
    }

    //
    //  タッチされたか(このフレームで触れ始めたタッチがあるか)
    //
    public static bool CheckTouch()
    {
        if (s_bTouchDisabled)
        {
            return false;
        }
        int max = Input.touchCount;
        for (int i = 0; i < max; ++i)
        {
            // Only the Began phase counts, so a finger held since an earlier frame gives false.
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                return true;
            }
        }
        return false;
    }

    //
    //  コンポーネント取得(自身に無ければ子供から)
    //
    public static T GetComponent<T>(GameObject obj) where T : Component
    {
        if (obj == null)
        {
            return null;
        }
        T comp = obj.GetComponent<T>();
        if (comp == null)
        {
            // Reached only when obj itself lacks T, so a T on obj wins over any child's.
            comp = obj.GetComponentInChildren<T>();
        }
        return comp;
    }

    //
    //  レイヤーを子供まで設定する
    //
    public static void SetLayerRec(GameObject obj, int layer)
    {
        if (obj == null)
        {
            return;
        }
        cGameObjectUtl.SetLayer(obj.transform, layer);
    }

    //
    //  ボーン(子孫)を名前で検索する
    //
    public static GameObject FindBone(GameObject root, string boneName)
    {
        return cGameObjectUtl.FindInChildren(root, boneName);
    }

    //
    //  指定タグを持つ子孫を集める(自身を含む)
    //
    public static GameObject[] FindWithTagsFromChildren(GameObject root, string tag)
    {
        List<GameObject> list = new List<GameObject>();
        if (root != null)
        {
            // Passing true includes inactive descendants, and root's own Transform is in the
            // result.
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                if (t.gameObject.tag == tag)
                {
                    list.Add(t.gameObject);
                }
            }
        }
        return list.ToArray();
    }

    //
    //  スリープの可否
    //  false keeps the screen on until a later call with true.
    //
    public static void SetSleepable(bool bSleepable)
    {
        CommonUtility.IdleTimerDisabledWithId("cUtl.SetSleepable", !bSleepable);
    }

    //
    //  メーラーを開く
    //
    public static void OpenMail(string address, string subject, string body)
    {
        // Subject and body are percent-escaped, with null as empty: "a b&c" becomes a%20b%26c, so
        // an ampersand cannot end the subject early.
        string url = string.Format("mailto:{0}?subject={1}&body={2}",
            address,
            System.Uri.EscapeDataString(subject ?? string.Empty),
            System.Uri.EscapeDataString(body ?? string.Empty));
        Application.OpenURL(url);
    }
}
