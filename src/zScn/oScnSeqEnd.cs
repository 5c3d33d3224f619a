using System;

namespace zScn
{
    /// <summary>
    /// Holds the scenario open for the step's duration.
    /// </summary>
    [Serializable]
    public class oScnSeqEnd : oScnSeq1
    {
        public oScnSeqEnd()
        {
        }
    }
}
