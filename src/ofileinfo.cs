/*
 * Lists files as ID and file name pairs in a ScriptableObject, with lookup in both directions. Set
 * rebuilds the list from path strings by parsing a numeric ID out of each file name, and Add
 * appends a single entry. The static Load fetches an instance through FactoryAssetFromAssetBundle,
 * using a name built from a base name, an optional three-digit number and an _info suffix.
 */
using UnityEngine;
using System;

/// <summary>
/// ファイル一覧
/// </summary>
[Serializable]
public class oFileInfo1
{
    [SerializeField] public int m_fileId;
    [SerializeField] public string m_fileName = string.Empty;

    public oFileInfo1(int nFileId, string strName)
    {
        m_fileId = nFileId;
        m_fileName = strName;
    }

    /// <summary>
    /// ID
    /// </summary>
    public int Id
    {
        get { return m_fileId; }
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name
    {
        get { return m_fileName; }
    }
}

/// <summary>
/// ファイル一覧
/// </summary>
[Serializable]
public class oFileInfo : ScriptableObject
{
    [SerializeField] private oFileInfo1[] m_files;

    public int Count
    {
        get { return this.m_files == null ? 0 : this.m_files.Length; }
    }

    public oFileInfo1 Get(int nIdx)
    {
        // Returns null only when there is no array; otherwise nIdx is used directly, so it must
        // lie between 0 and Count - 1.
        return this.m_files == null ? null : this.m_files[nIdx];
    }

    public void Set(string[] aFiles, int nIdx)
    {
        int ii;
        int cnt0 = aFiles.Length;

        // Replaces any earlier entries rather than appending to them.
        this.m_files = new oFileInfo1[cnt0];
        for (ii = 0; ii < cnt0; ii++)
        {
            int fid0;
            string fileName0 = aFiles[ii];
            string name0;
            // Takes the last / segment, splits it on _ and ., then parses piece nIdx. For
            // "se/se_012.ogg" with nIdx 1, the pieces are se, 012 and ogg, giving ID 12. A
            // non-numeric piece makes int.Parse throw FormatException.
            string[] sa0 = fileName0.Split(new char[] { '/' });
            name0 = sa0[sa0.Length - 1];
            string[] sa1 = name0.Split(new char[] { '_', '.' });
            fid0 = int.Parse(sa1[nIdx]);
            // The full path, not just the last segment, is stored as the name, so SearchByName has
            // to be given the full path.
            this.m_files[ii] = new oFileInfo1(fid0, fileName0);
        }
    }

    /// <summary>
    /// IDからファイル名を取得
    /// </summary>
    /// <param name="nFileId"></param>
    /// <returns></returns>
    public string SearchById(int nFileId)
    {
        int ii, cnt0;
        oFileInfo1 inf0 = null;

        // The first match wins; returns null when no entry has the ID, and SearchByName below
        // likewise returns -1 for an unknown name.
        for (cnt0 = this.m_files.Length, ii = 0; ii < cnt0; ii++)
        {
            inf0 = this.m_files[ii];
            if (inf0.Id == nFileId)
            {
                return inf0.Name;
            }
        }
        return null;
    }

    /// <summary>
    /// 名称からIDを取得
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    public int SearchByName(string strName)
    {
        int ii, cnt0;
        oFileInfo1 inf0 = null;

        for (cnt0 = this.m_files.Length, ii = 0; ii < cnt0; ii++)
        {
            inf0 = this.m_files[ii];
            if (inf0.Name == strName)
            {
                return inf0.Id;
            }
        }
        return -1;
    }

    /// <summary>
    /// オブジェクト追加
    /// </summary>
    /// <param name="inf0"></param>
    public void Add(oFileInfo1 inf0)
    {
        int ii, cnt0;
        oFileInfo1[] ary0 = null;

        cnt0 = this.Count;
        ary0 = new oFileInfo1[cnt0 + 1];
        for (ii = 0; ii < cnt0; ii++)
        {
            ary0[ii] = this.m_files[ii];
        }
        ary0[cnt0] = inf0;
        this.m_files = ary0;
    }

    /// <summary>
    /// ロードする
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    static public oFileInfo Load(string strName, int nVoiceId = 0)
    {
        oFileInfo objAsset = null;
        string loadName;
        const string INFO_NAME = "info";

        if (0 < nVoiceId)
        {
            // For name voice and nVoiceId 7 this gives voice_007. Zero or negative IDs leave the
            // name unchanged, and IDs above 999 are not truncated.
            strName = strName + "_" + string.Concat(string.Empty, nVoiceId).PadLeft(3, '0');
        }

        FactoryAssetFromAssetBundle<oFileInfo> ctrlAsset = new FactoryAssetFromAssetBundle<oFileInfo>();
        // The asset name is the possibly suffixed name plus _info, for example voice_007_info, and
        // both strings are passed to load.
        loadName = strName + "_" + INFO_NAME;

        objAsset = ctrlAsset.load(strName, loadName);
        
        return objAsset;
    }
}
