/*
 * Maps string keys to icon sprite names for three sprite kinds (icons, backgrounds and frames),
 * each backed by its own serialized array of oGeneralIconInfo pairs. Init must run first to create
 * the cache. The first lookup for a kind builds a key-to-name dictionary from that kind's array,
 * and later lookups reuse it. Remove drops the whole cache, so Init is needed again before further
 * lookups. GetIconName, GetBgName and GetFrameName all route through GetName, which returns
 * string.Empty for an unknown key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 汎用アイコン情報
/// </summary>
[Serializable]
public class oGeneralIconInfo
{
    /// <summary>
    /// All three fields default to string.Empty, and only KeyName and IconName are exposed, both
    /// read-only.
    /// </summary>
    [SerializeField] private string m_keyName = string.Empty;
    [SerializeField] private string m_iconName = string.Empty;

    [SerializeField] private string m_memo = string.Empty;

    public oGeneralIconInfo()
    {
    }

    public string KeyName
    {
        get { return this.m_keyName; }
    }

    public string IconName
    {
        get
        {
            return this.m_iconName;
        }
    }
}

/// <summary>
/// 汎用アイコンテーブル
/// </summary>
public class oGeneralIconTable : ScriptableObject
{
    /// <summary>
    /// キー名
    /// </summary>
    public enum eSprKey
    {
        /// <summary>
        /// アイテムなし
        /// </summary>
        NoItem = 0,

        /// <summary>
        /// レアリティ
        /// </summary>
        Rarity_0 = 1,
        Rarity_1 = 2,
        Rarity_2 = 3,
        Rarity_3 = 4,
        Rarity_4 = 5,
        Rarity_5 = 6,
        Rarity_6 = 7,

        /// <summary>
        /// 汎用アイコンのキー
        /// </summary>
        GeneralItem = 8,

        /// <summary>
        /// 汎用背景のキー
        /// </summary>
        GeneralBg = 9,

        /// <summary>
        /// 汎用フレームのキー
        /// </summary>
        GeneralFrame = 10,
    }

    /// <summary>
    /// スプライトの種類
    /// </summary>
    public enum eSprType
    {
        /// <summary>
        /// アイコン
        /// </summary>
        Icon,

        /// <summary>
        /// 背景
        /// </summary>
        Bg,

        /// <summary>
        /// 装飾枠
        /// </summary>
        Frame,
    }

    [SerializeField] private oGeneralIconInfo[] m_icons;
    [SerializeField] private oGeneralIconInfo[] m_bg;
    [SerializeField] private oGeneralIconInfo[] m_frame;

    /// <summary>
    /// Per-kind cache from eSprType to a key-to-icon-name dictionary. It is null until Init runs,
    /// and a kind is added the first time it is looked up.
    /// </summary>
    private Dictionary<eSprType, Dictionary<string, string>> m_tables = null;
    [SerializeField] private string m_bundleName = string.Empty;

    [SerializeField] private string m_atlasPath = string.Empty;

    /// <summary>
    /// BundleName and AtlasPath are read-only views of serialized strings that default to
    /// string.Empty.
    /// </summary>
    public string BundleName
    {
        get { return this.m_bundleName; }
    }

    public string AtlasPath
    {
        get { return this.m_atlasPath; }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        m_tables = new Dictionary<eSprType, Dictionary<string, string>>();
    }

    /// <summary>
    /// テーブルを取得する
    /// </summary>
    /// <param name="type0"></param>
    /// <returns></returns>
    private Dictionary<string, string> GetTable(eSprType type0)
    {
        // Builds the table for this kind on first use only. m_tables is dereferenced here, so a
        // call before Init or after Remove throws a NullReferenceException.
        if (!this.m_tables.ContainsKey(type0))
        {
            this.ExpandTable(type0);
        }
        return this.m_tables[type0];
    }

    /// <summary>
    /// テーブルを拡張する
    /// </summary>
    /// <param name="type0"></param>
    private void ExpandTable(eSprType type0)
    {
        int ii, cnt0;
        string strNm0;
        oGeneralIconInfo[] aIcon = null;
        Dictionary<string, string> table0;

        // Picks the serialized array for the requested kind; when that array is null, nothing is
        // cached.
        switch (type0)
        {
            case eSprType.Icon:
                aIcon = this.m_icons;
                break;
            case eSprType.Bg:
                aIcon = this.m_bg;
                break;
            case eSprType.Frame:
                aIcon = this.m_frame;
                break;
        }
        if (aIcon == null)
        {
            return;
        }

        table0 = new Dictionary<string, string>();
        // Null entries are skipped. On a duplicate key the error is logged and the first entry is
        // kept; for example, keys A, B, A give a table of A and B, with A mapped to its first icon
        // name.
        for (cnt0 = aIcon.Length, ii = 0; ii < cnt0; ii++)
        {
            if (aIcon[ii] == null)
            {
                continue;
            }
            strNm0 = aIcon[ii].KeyName;
            if (table0.ContainsKey(strNm0))
            {
                Debug.LogError("duplicated key. key:" + strNm0);
                continue;
            }
            table0[strNm0] = aIcon[ii].IconName;
        }
        // The finished table replaces any earlier one stored for this kind.
        this.m_tables[type0] = table0;
    }

    /// <summary>
    /// 削除
    /// </summary>
    public void Remove()
    {
        // Drops every cached table at once. The serialized arrays are untouched, so Init followed
        // by a lookup rebuilds the tables from them.
        this.m_tables = null;
    }

    /// <summary>
    /// 汎用アイテムのアイコン名称を取得
    /// </summary>
    /// <param name="type0"></param>
    /// <param name="strKey"></param>
    /// <returns></returns>
    public string GetName(eSprType type0, string strKey)
    {
        Dictionary<string, string> table0 = this.GetTable(type0);
        if (table0 == null)
        {
            return string.Empty;
        }
        // An unknown key yields string.Empty rather than null; a null strKey makes ContainsKey
        // throw ArgumentNullException.
        if (!table0.ContainsKey(strKey))
        {
            return string.Empty;
        }
        return table0[strKey];
    }

    /// <summary>
    /// 汎用アイテムのアイコン名称を取得
    /// </summary>
    /// <param name="strKey"></param>
    /// <returns></returns>
    public string GetIconName(string strKey)
    {
        return this.GetName(eSprType.Icon, strKey);
    }

    /// <summary>
    /// 汎用アイテム背景のアイコン名称を取得
    /// </summary>
    /// <param name="strKey"></param>
    /// <returns></returns>
    public string GetBgName(string strKey)
    {
        return this.GetName(eSprType.Bg, strKey);
    }

    /// <summary>
    /// 汎用アイテム枠のアイコン名称を取得
    /// </summary>
    /// <param name="strKey"></param>
    /// <returns></returns>
    public string GetFrameName(string strKey)
    {
        return this.GetName(eSprType.Frame, strKey);
    }
}
