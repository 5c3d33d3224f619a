using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Sets up the character slot Who with the doll DollIdx; DollIdx below 10000 is a player doll,
    /// 10000 and above a rival, Def.DEFAULT_EQUIP_IDX.NOT_EQUIP keeps the model already shown.
    /// </summary>
    [Serializable]
    public class oScnSeqCharInit : oScnSeqChar1
    {
        [SerializeField] private int m_dollIdx;

        public oScnSeqCharInit()
        {
        }

        public int DollIdx
        {
            get { return this.m_dollIdx; }
            set { this.m_dollIdx = value; }
        }
    }
}
