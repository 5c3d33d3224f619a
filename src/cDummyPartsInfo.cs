/// <summary>
/// パーツダミー.
/// </summary>
public class cDummyPartsInfo : cPartsInfo
{
    /// <summary>
    /// Region this placeholder reports as its dress type; DressType is overridden to return it
    /// rather than anything from the base part.
    /// </summary>
    public cDressType.eDressType m_region;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="nRegion">部位</param>
    public cDummyPartsInfo(cDressType.eDressType nRegion) : base("000000")
    {
        m_region = nRegion;
    }

    /// <summary>ドレスタイプ</summary>
    public override cDressType.eDressType DressType	{ get { return m_region; } }
}
