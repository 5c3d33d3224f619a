using UnityEngine;
using System;

/// <summary>
/// 選択できるドール1体
/// </summary>
[Serializable]
public class oSelectDollInfo1
{
    [SerializeField] private string m_dollId = string.Empty;

    /// <summary>
    /// ドールID
    /// </summary>
    public string DollId
    {
        get { return m_dollId; }
    }
}
