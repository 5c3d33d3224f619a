/// <summary>
/// json解析用
/// </summary>
public class DecodePeriodDecisionData
{
    #region 1:クラウド規定
    /// <summary>
    /// Field names must match the JSON keys. A key left out stays null and adds no rule.
    /// </summary>
    public int[] y;     //年
    public int[] m;     //月
    public int[] w;     //週
    public int[] dow;   //曜日
    public int[] d;     //日
    public int[] h;     //時
    #endregion

    #region 2:ゲーム規定
    public int[] gy;     //年
    public int[] gm;     //月
    public int[] gw;     //週
    public int[] gdow;   //曜日
    public int[] gd;     //日
    #endregion

    #region 3:ドール規定
    /// <summary>
    /// Doll rules have no weekday key and no hour key.
    /// </summary>
    public int[] dy;     //年
    public int[] dm;     //月
    public int[] dw;     //週
    public int[] dd;     //日
    #endregion
}
