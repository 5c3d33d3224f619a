using System;

namespace zScn
{
    /// <summary>
    /// Registers the two race players as the characters 1 and 2.
    /// </summary>
    [Serializable]
    public class oScnSeqCharRace : oScnSeqChar1
    {
        public oScnSeqCharRace()
        {
        }
    }
}
