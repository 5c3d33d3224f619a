/*
 * Serializable step data holding one emotion id for the character slot inherited from
 * oScnSeqChar1; the property passes it through without any range check.
 */
using System;
using UnityEngine;

namespace zScn
{
    /// <summary>
    /// Emotion EmoId of the character.
    /// </summary>
    [Serializable]
    public class oScnSeqCharEmotion : oScnSeqChar1
    {
        [SerializeField] private int m_emotionId;

        public oScnSeqCharEmotion()
        {
        }

        public int EmoId
        {
            get { return this.m_emotionId; }
            set { this.m_emotionId = value; }
        }
    }
}
