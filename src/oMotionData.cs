/*
 * Keeps a serialized array of name and AnimationClip pairs in a ScriptableObject and looks clips
 * up by exact name. Add grows the array by copying it into one a slot longer on each call. Sort
 * orders entries by name with a selection sort that repeatedly takes the smallest remaining name.
 * Lookups scan linearly and return the first match, so duplicate names can be stored but only the
 * earliest is found.
 */
using UnityEngine;
using System;

/// <summary>
/// アニメーションと名称のペアを保持する
/// </summary>
[Serializable()]
public class oMotionData1
{
    public AnimationClip m_anim;
    public string m_name = string.Empty;

    public oMotionData1(string strName, AnimationClip clip0)
    {
        this.m_name = strName;
        this.m_anim = clip0;
    }

    /// <summary>
    /// 名前
    /// </summary>
    public string Name
    {
        get { return this.m_name; }
    }

    /// <summary>
    /// AnimationClipを取得する
    /// </summary>
    public AnimationClip Clip
    {
        get { return this.m_anim; }
    }
}

/// <summary>
/// モーションデータテーブル
/// </summary>
[Serializable]
public class oMotionData : ScriptableObject
{
    [SerializeField] private oMotionData1[] m_datas;

    /// <summary>
    /// Linear scan for an exact, case-sensitive string match; returns -1 when the name is absent.
    /// </summary>
    private int SearchIndex(string strName)
    {
        int ii, cnt0;

        for (cnt0 = this.m_datas.Length, ii = 0; ii < cnt0; ii++)
        {
            if (this.m_datas[ii].Name == strName)
            {
                return ii;
            }
        }
        return -1;
    }

    public AnimationClip GetAnimationClip(string strName)
    {
        int idx0 = this.SearchIndex(strName);
        return (idx0 < 0) ? null : this.m_datas[idx0].Clip;
    }

    public void Add(string strName, AnimationClip clip0)
    {
        int ii, cnt0;
        oMotionData1[] ary0;

        // A null array counts as empty, so the first Add creates a one-element array.
        cnt0 = (this.m_datas == null) ? 0 : this.m_datas.Length;
        ary0 = new oMotionData1[cnt0 + 1];
        for (ii = 0; ii < cnt0; ii++)
        {
            ary0[ii] = this.m_datas[ii];
        }
        oMotionData1 dat0 = new oMotionData1(strName, clip0);
        ary0[cnt0] = dat0;
        this.m_datas = ary0;
    }

    private int GetMinIdx(oMotionData1[] dataAry)
    {
        int ii, cnt0;
        int minIdx0 = -1;
        string minStr0 = string.Empty;
        for (cnt0 = dataAry.Length, ii = 0; ii < cnt0; ii++)
        {
            if (dataAry[ii] == null)
            {
                continue;
            }
            // minIdx0 < 0 accepts the first non-null entry whatever its name. After that only a
            // strictly smaller name replaces it, so equal names keep their earlier position.
            // string.Compare uses the current culture.
            if ((minIdx0 < 0) || (string.Compare(dataAry[ii].Name, minStr0) < 0))
            {
                minStr0 = dataAry[ii].Name;
                minIdx0 = ii;
            }
        }
        return minIdx0;
    }

    public void Sort()
    {
        if (this.m_datas == null)
        {
            return;
        }

        int ii;
        int cnt0 = this.m_datas.Length;
        int idx0;
        oMotionData1[] ary0 = new oMotionData1[cnt0];

        for (ii = 0; ii < cnt0; ii++)
        {
            // Each pass takes the smallest remaining name and nulls its slot so GetMinIdx skips it
            // next time; for names walk, idle, run, the passes pick idle, then run, then walk.
            idx0 = this.GetMinIdx(this.m_datas);
            ary0[ii] = this.m_datas[idx0];
            this.m_datas[idx0] = null;
        }
        this.m_datas = ary0;
    }
}
