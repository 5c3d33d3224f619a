/// <summary>
/// Represents one element of a help page: its kind (title, message, image or group), a value
/// string, a character string, an alignment and a reverse flag, all public and writable. A new
/// element starts as None, left-aligned and not reversed, with empty strings rather than null.
/// </summary>
public class cHelpElement
{
    public enum eElementType
    {
        None,       // 未設定
        Title,      // タイトル
        Message,    // 文章
        Image,      // 画像
        Group,      // グループ
    }

    public enum eAlignType
    {
        Left,       // 左
        Center,     // 中央
        Right,      // 右
    }

    public eElementType mType;
    public string mValue;
    public string mChara;
    public eAlignType mAlign;
    public bool mReverse;

    public cHelpElement()
    {
        mType   = eElementType.None;
        mValue  =  string.Empty;
        mAlign  = eAlignType.Left;
        mChara = string.Empty;
        mReverse = false;
    }
}
