/// <summary>
/// 寿命情報
/// </summary>
public class cLifeSpanInfo
{
    private int mLife;                          // ライフ"寿命"

    public cLifeSpanInfo( int life )
    {
        mLife = life;
    }

    /// <summary>
    ///  指定した分のライフを使用する
    /// </summary>
    public bool UseLife( int use )
    {
        // The amount is subtracted as long as any life remains, so the life can go below zero.
        if ( IsUseLifeOK(use) ) {
            mLife-=use;
            return true;
        }
        return false;
    }

    /// <summary>
    /// のこりライフ使用可能かどうか
    /// </summary>
    public bool IsUseLifeOK( int use )
    {
        // The requested amount is not checked. Only mLife > 0 counts.
        return IsHaveLifeOK();
    }

    /// <summary>
    /// ライフを保持しているかどうか
    /// </summary>
    public bool IsHaveLifeOK()
    {
        return mLife > 0;
    }
}
