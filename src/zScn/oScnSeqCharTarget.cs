using System;

namespace zScn
{
    /// <summary>
    /// Registers an empty character under Who, so other steps can address it without a model.
    /// </summary>
    [Serializable]
    public class oScnSeqCharTarget : oScnSeqChar1
    {
        public oScnSeqCharTarget()
        {
        }
    }
}
