/// <summary>
/// Pairs a title with index strings; mIndexs stays null until it is assigned.
/// </summary>
public class cHelpIndex
{
    public string mTitle;
    public string[] mIndexs;

    public cHelpIndex()
    {
        mTitle = string.Empty;
        mIndexs = null;
    }
}
