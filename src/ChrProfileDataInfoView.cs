/*
 * Fills NGUI labels on the character screen with profile texts. Each serialized oChrProfile1 entry
 * pairs an index into the character's ProfileTexts id list with a GameObject. SetInfo reads the
 * text id at that index, resolves it to a string through cText.get, and writes the string into the
 * UILabel on that object. It skips an entry without error when the entry is null, its index is out
 * of range, or it has no object or no UILabel.
 */
using System;
using UnityEngine;

/// <summary>
/// プロフィール(夢、いちばん等の項目).
/// </summary>
[System.Serializable]
public class oChrProfile1
{
    /// <summary>
    /// Idx.
    /// </summary>
    public int Idx
    {
        get
        {
            return m_index;
        }
    }

    /// <summary>
    /// Object.
    /// </summary>
    public GameObject Obj
    {
        get
        {
            return m_object;
        }
    }

    /// <summary>
    /// Idx.
    /// </summary>
    [SerializeField]
    private int m_index;

    /// <summary>
    /// Object.
    /// </summary>
    [SerializeField]
    private GameObject m_object;
}

/// <summary>
/// キャラクター画面のプロフィールデータ(夢、いちばん等の項目).
/// </summary>
[System.Serializable]
public class cChrProfileDataInfoView : MonoBehaviour
{
    /// <summary>
    /// プロフィールデータ.
    /// </summary>
    public oChrProfile1[] ProfileData
    {
        get
        {
            return m_data;
        }
    }

    /// <summary>
    /// 情報を設定.
    /// </summary>
    public void SetInfo(cCharacterData chrData)
    {
        // The id list comes from the character data on each call, so one view can be refilled for
        // a different character.
        int[] idlist = chrData.ProfileTexts;
        int idmax = idlist.Length;

        // プロフィールのタイトル.
        int profileId = 0;
        string profileStr = string.Empty;

        // プロフィールデータ.
        foreach (oChrProfile1 info0 in ProfileData)
        {
            if (info0 == null)
            {
                continue;
            }

            // Idx must lie in 0..Length-1 of ProfileTexts; with three ids, an Idx of 3 or -1 is
            // skipped rather than throwing.
            if (info0.Idx < 0 || idmax <= info0.Idx)
            {
                continue;
            }

            profileId = idlist[info0.Idx];
            profileStr = cText.get(profileId);

            if (info0.Obj == null)
            {
                continue;
            }

            UILabel tex = info0.Obj.GetComponent<UILabel>();
            if (tex != null)
            {
                tex.text = profileStr;
            }
        }
    }

    /// <summary>
    /// プロフィールデータ.
    /// </summary>
    [SerializeField]
    private oChrProfile1[] m_data;
}
