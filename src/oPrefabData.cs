/*
 * Keeps a serialized array of name and prefab GameObject pairs in a ScriptableObject and returns
 * the prefab stored under a name. Add appends by copying into an array one slot longer. GetObject
 * returns the prefab of the first exact name match, or null. Sort orders entries by name by
 * repeatedly moving the smallest remaining name into a new array.
 */
using UnityEngine;
using System;

/// <summary>
/// Prefabオブジェクトと名称のペアを保持する
/// </summary>
[Serializable()]
public class oPrefabData1
{
    public GameObject m_prefab;
    public string m_name = string.Empty;

    public oPrefabData1(string strName, GameObject obj0)
    {
        m_name = strName;
        m_prefab = obj0;
    }

    /// <summary>
    /// 名前
    /// </summary>
    public string Name
    {
        get { return this.m_name; }
    }

    /// <summary>
    /// Prefabを取得する
    /// </summary>
    public GameObject Obj
    {
        get { return this.m_prefab; }
    }
}

/// <summary>
/// Prefabデータテーブル
/// </summary>
[Serializable]
public class oPrefabData : ScriptableObject
{
    [SerializeField] private oPrefabData1[] m_datas;

    private int SearchIndex(string strName)
    {
        int ii, cnt0;

        // Stops at the first exact match, so with duplicate names the later entries are never
        // returned; -1 means not found.
        for (cnt0 = this.m_datas.Length, ii = 0; ii < cnt0; ii++)
        {
            if (this.m_datas[ii].Name == strName)
            {
                return ii;
            }
        }
        return -1;
    }

    public GameObject GetObject(string strName)
    {
        int idx0 = this.SearchIndex(strName);
        return (idx0 < 0) ? null : this.m_datas[idx0].Obj;
    }

    public void Add(string strName, GameObject obj0)
    {
        int ii, cnt0;
        oPrefabData1[] ary0;

        // A null array is treated as empty, so Add works on a newly created asset.
        cnt0 = (this.m_datas == null) ? 0 : this.m_datas.Length;
        ary0 = new oPrefabData1[cnt0 + 1];
        for (ii = 0; ii < cnt0; ii++)
        {
            ary0[ii] = this.m_datas[ii];
        }
        oPrefabData1 dat0 = new oPrefabData1(strName, obj0);
        ary0[cnt0] = dat0;
        this.m_datas = ary0;
    }

    private int GetMinIdx(oPrefabData1[] dataAry)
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
            // string.Compare uses the current culture, so the resulting order can differ from an
            // ordinal sort.
            if ((minIdx0 < 0) || (string.Compare(dataAry[ii].Name, minStr0) < 0))
            {
                minStr0 = dataAry[ii].Name;
                minIdx0 = ii;
            }
        }
        return minIdx0;
    }

    /// <summary>
    /// ソートする
    /// </summary>
    public void Sort()
    {
        if (this.m_datas == null)
        {
            return;
        }

        int ii;
        int cnt0 = this.m_datas.Length;
        int idx0;
        oPrefabData1[] ary0 = new oPrefabData1[cnt0];

        for (ii = 0; ii < cnt0; ii++)
        {
            // The chosen slot is nulled so the next pass skips it. After cnt0 passes each original
            // entry has moved once into ary0; for example, B, A, C becomes A, B, C.
            idx0 = this.GetMinIdx(this.m_datas);
            ary0[ii] = this.m_datas[idx0];
            this.m_datas[idx0] = null;
        }
        this.m_datas = ary0;
    }
}
