/*
 * Holds the selectable dolls as a Unity asset and exposes them, in display order, through a
 * read-only property.
 */
using UnityEngine;
using System;

/// <summary>
/// 選択できるドールの一覧("Data"バンドルの SelectDollInfo)
/// </summary>
[Serializable]
public class oSelectDollInfo : ScriptableObject
{
    [SerializeField] private oSelectDollInfo1[] m_girls = new oSelectDollInfo1[0];

    /// <summary>
    /// 表示順のドール
    /// </summary>
    public oSelectDollInfo1[] Girls
    {
        // Returns the stored array itself rather than a copy, so changes to its elements change
        // this asset's list.
        get { return m_girls; }
    }
}
