using UnityEngine;
using System;

/// <summary>
/// 選択できるドール1体
/// </summary>
[Serializable]
public class oSelectDollInfo1
{
    [SerializeField] private int m_dollNo;
    [SerializeField] private string m_dollId = string.Empty;

    /// <summary>
    /// ドール番号(パネルの番号)
    /// </summary>
    public int DollNo
    {
        get { return m_dollNo; }
    }

    /// <summary>
    /// ドールID
    /// </summary>
    public string DollId
    {
        get { return m_dollId; }
    }
}
