/*
 * Wraps a help page's elements and derives the page title from them.
 */
using UnityEngine;

/// <summary>
/// ヘルプ情報
/// </summary>
public class cHelpInfo
{
    //==============================
    /// メンバ変数
    //==============================
    private cHelpElement[] mElements;

    //==============================
    /// プロパティ
    //==============================
    public string Title
    {
        get {
            // The first Title element wins and later ones are ignored. A page with none yields an
            // empty string, not null, and the search runs again on each read.
            string title = string.Empty;

            foreach ( var element in mElements )
            {// Element要素検索
                // 最初に見つかったタイトル要素を使用する
                if ( element.mType == cHelpElement.eElementType.Title )
                {
                    title = element.mValue;
                    break;
                }
            }

            return title;
        }
    }

    public cHelpElement[] Elements
    {
        // Returns the same array that was passed to the constructor.
        get { return mElements; }
    }

    public cHelpInfo( cHelpElement[] elements )
    {
        mElements = elements;
    }
}
