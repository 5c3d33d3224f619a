/*
 * Keeps a serialized array of name and path string pairs in a ScriptableObject, with lookup by
 * name or index, appending, copying and sorting by name. Count treats a missing array as empty,
 * and SearchIndex, Add and CopyFrom all go through it, so they work on a fresh asset.
 * GetPath(string) chains SearchIndex into GetPath(int), which turns an unknown name into null.
 * Sort repeatedly takes the smallest remaining name and nulls its slot until every entry has moved
 * into a new array.
 */
using UnityEngine;
using System;

/// <summary>
/// 名称とパスのペアを保持する
/// </summary>
[Serializable()]
public class oMotionPath1
{
    public string m_name = string.Empty;
    public string m_path = string.Empty;

    public oMotionPath1(string strName, string strPath)
    {
        this.m_name = strName;
        this.m_path = strPath;
    }

    /// <summary>  
    /// 名前  
    /// </summary>  
    public string Name
    {
        get { return this.m_name; }
    }

    /// <summary>  
    /// パスを取得する  
    /// </summary>  
    public string Path
    {
        get { return this.m_path; }
    }
}

/// <summary>  
/// モーションパステーブル
/// </summary>  
[Serializable]
public class oMotionPath : ScriptableObject
{
    [SerializeField] private oMotionPath1[] m_paths;

    public int Count
    {
        get
        {
            return (this.m_paths == null) ? 0 : this.m_paths.Length;
        }
    }

    public int SearchIndex(string strName)
    {
        int ii, cnt0;

        // The loop is bounded by Count, so a null array returns -1 instead of throwing; the first
        // exact match wins.
        for (cnt0 = this.Count, ii = 0; ii < cnt0; ii++)
        {
            if (this.m_paths[ii].Name == strName)
            {
                return ii;
            }
        }
        return -1;
    }

    public bool hasData(string strName)
    {
        return (this.SearchIndex(strName) >= 0);
    }

    public string GetName(int nIdx)
    {
        // Only negative indices become null; an index from SearchIndex is either -1 or a valid
        // position.
        return (nIdx < 0) ? null : this.m_paths[nIdx].Name;
    }

    public string GetPath(int nIdx)
    {
        return (nIdx < 0) ? null : this.m_paths[nIdx].Path;
    }

    public string GetPath(string strName)
    {
        // For an unknown name, SearchIndex gives -1 and GetPath(int) then returns null.
        int idx0 = this.SearchIndex(strName);
        return (this.GetPath(idx0));
    }

    /// <summary>  
    /// 他の配列からデータをコピーする
    /// </summary>  
    /// <param name="orgAry"></param>  
    public void CopyFrom(oMotionPath orgAry)
    {
        int ii, cnt0;

        // cnt0 is read before the array is cleared. The rebuild adds fresh oMotionPath1 objects
        // through Add, so the two assets do not share entry objects.
        cnt0 = orgAry.Count;
        this.m_paths = null;
        for (ii = 0; ii < cnt0; ii++)
        {
            string strNm = orgAry.GetName(ii);
            string strPath = orgAry.GetPath(ii);
            this.Add(strNm, strPath);
        }
    }

    public void Add(string strName, string strPath)
    {
        int ii, cnt0;
        oMotionPath1[] ary0;

        cnt0 = this.Count;
        // Each Add copies the whole array into one a slot longer, so adding n entries one by one
        // copies about n²/2 references in total.
        ary0 = new oMotionPath1[cnt0 + 1];
        for (ii = 0; ii < cnt0; ii++)
        {
            ary0[ii] = this.m_paths[ii];
        }
        oMotionPath1 dat0 = new oMotionPath1(strName, strPath);
        ary0[cnt0] = dat0;
        this.m_paths = ary0;
    }

    private int GetMinIdx(oMotionPath1[] dataAry)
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
        if (this.m_paths == null)
        {
            return;
        }

        int ii;
        int cnt0 = this.m_paths.Length;
        int idx0;
        oMotionPath1[] ary0 = new oMotionPath1[cnt0];

        for (ii = 0; ii < cnt0; ii++)
        {
            // For names run, idle, jump, the passes take idle, then jump, then run. Equal names
            // keep their earlier order because GetMinIdx replaces its pick only on a strictly
            // smaller compare.
            idx0 = this.GetMinIdx(this.m_paths);
            ary0[ii] = this.m_paths[idx0];
            this.m_paths[idx0] = null;
        }
        this.m_paths = ary0;
    }
}
