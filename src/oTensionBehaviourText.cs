using UnityEngine;
using System;

/// <summary>
/// パラメータ変化の演出表("Data"バンドルの PhysicalBehaviourTextTable など)
/// Each row gives the text, effects and sounds for one amount of change.
/// </summary>
[Serializable]
public class oTensionBehaviourText : ScriptableObject
{
    /// <summary>
    /// 変化量1つ分の演出
    /// </summary>
    [Serializable]
    public class Behaviour
    {
        [SerializeField] public int m_value;
        [SerializeField] public string m_textId = string.Empty;
        [SerializeField] public cDollStaging.cEffectInfo[] m_effects;
        [SerializeField] public SoundInfo[] m_sounds;
    }

    [SerializeField] private Behaviour[] m_behaviours = new Behaviour[0];

    /// <summary>
    /// Returns the row for exactly this amount, or null when there is none.
    /// </summary>
    private Behaviour Find(int nValue)
    {
        if (this.m_behaviours == null)
        {
            return null;
        }
        return Array.Find(this.m_behaviours, x => x != null && x.m_value == nValue);
    }

    /// <summary>
    /// 文言ID. A missing row gives null.
    /// </summary>
    public string GetTextId(int nValue)
    {
        Behaviour b = Find(nValue);
        return (b == null) ? null : b.m_textId;
    }

    public cDollStaging.cEffectInfo[] GetEffects(int nValue)
    {
        Behaviour b = Find(nValue);
        return (b == null) ? null : b.m_effects;
    }

    public SoundInfo[] GetSounds(int nValue)
    {
        Behaviour b = Find(nValue);
        return (b == null) ? null : b.m_sounds;
    }
}
