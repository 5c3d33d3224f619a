/*
 * Stores motion ID arrays keyed by eMotionGroup in a ScriptableObject and keeps a static cache of
 * loaded instances per integer ID. GetInstance returns the cached object for an ID, or loads one
 * through cMotionGroup.LoadMotionGroup and caches it. Clear empties the cache and asks Unity to
 * unload unused assets. GetMotions returns the motions of the first group whose ID matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モーショングループ
/// </summary>
[Serializable]
public class oMotionGroup1
{
    public eMotionGroup m_groupId;
    public int[] m_motions;

    public oMotionGroup1(eMotionGroup nGrpId, int[] aMotIds)
    {
        m_groupId = nGrpId;
        m_motions = aMotIds;
    }

    /// <summary>
    /// グループID
    /// </summary>
    public eMotionGroup Id
    {
        get { return this.m_groupId; }
    }

    /// <summary>
    /// モーションID(配列)
    /// </summary>
    public int[] Motions
    {
        get { return this.m_motions; }
    }
}

/// <summary>
/// モーショングループ
/// </summary>
[Serializable]
public class oMotionGroup : ScriptableObject
{
    [SerializeField] private oMotionGroup1[] m_groups;

    /// <summary>
    /// Shared by every caller and keyed by the nPsnId passed to GetInstance; it stays null until
    /// the first GetInstance call.
    /// </summary>
    private static Dictionary<int, oMotionGroup> s_instances;

    public int[] GetMotions(eMotionGroup grp0)
    {
        int ii, cnt0;

        for (cnt0 = this.m_groups.Length, ii = 0; ii < cnt0; ii++)
        {
            // Returns the array held by the group itself, or null when no group matches, so
            // callers must check for null.
            if (this.m_groups[ii].Id != grp0)
            {
                continue;
            }
            return this.m_groups[ii].Motions;
        }
        return null;
    }

    public void Add(oMotionGroup1 grp0)
    {
        int ii, cnt0;
        oMotionGroup1[] ary0;

        // A null group list starts as a one-element array; otherwise the array is copied into one
        // a slot longer and grp0 goes last.
        if (this.m_groups == null)
        {
            this.m_groups = new oMotionGroup1[] { grp0 };
            return;
        }
        cnt0 = this.m_groups.Length;

        ary0 = new oMotionGroup1[cnt0 + 1];
        for (ii = 0; ii < cnt0; ii++)
        {
            ary0[ii] = this.m_groups[ii];
        }
        ary0[cnt0] = grp0;
        this.m_groups = ary0;
    }

    // シングルトン用
    private static void Init0()
    {
        s_instances = new Dictionary<int, oMotionGroup>();
    }

    /// <summary>
    /// インスタンスを取得する 
    /// </summary>
    /// <param name="nPsnId"></param>
    /// <returns></returns>
    public static oMotionGroup GetInstance(int nPsnId)
    {
        if (s_instances == null)
        {
            Init0();
        }

        if (s_instances.ContainsKey(nPsnId))
        {
            return s_instances[nPsnId];
        }

        oMotionGroup ret = cMotionGroup.LoadMotionGroup(nPsnId);
        // A failed load is logged and not cached, so the next call with the same ID tries to load
        // again.
        if (ret == null)
        {
            Debug.LogError("cannot load. ");
            return null;
        }

        s_instances.Add(nPsnId, ret);
        return ret;
    }

    /// <summary>
    /// キャッシュ解放
    /// </summary>
    public static void Clear()
    {
        if (s_instances != null)
        {
            s_instances.Clear();
            // Nulling the cache as well as clearing it means the next GetInstance recreates it
            // through Init0.
            s_instances = null;
        }
        // UnloadUnusedAssets runs even when there was no cache, and it frees only assets that
        // nothing still references.
        Resources.UnloadUnusedAssets();
    }
}
