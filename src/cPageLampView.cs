/*
 * Drives a row of page indicator lamps and the labels for the current and maximum page. SetInfo
 * records the page, hides the first lamp when my_girl is false, takes the lamp count under
 * CurrentPager as the page maximum and then calls SetPage. SetPage lights the lamp whose child
 * index equals the page and shows the page number or a set title. SetInfo must run first, since
 * SetPage reads m_page_top and m_page_max from it.
 */
using UnityEngine;

public class cPageLampView : MonoBehaviour {

    [SerializeField]
    private GameObject CurrentPager;

    [SerializeField]
    private UILabel PageLabel;

    [SerializeField]
    private UILabel PageMaxLabel;

    [SerializeField]
    private string[] PageTitleMessage;

    [SerializeField]
    private string LightingSpriteName = string.Empty;

    [SerializeField]
    private string ExtinctionSpriteName = string.Empty;

    int m_page_top = 0;
    int m_page_max = 0;
    int m_page = 0;
    bool m_my_girl = true;

    public int PageTop{
        get{ return m_page_top;}
    }
    public int PageMax{
        get{ return m_page_max;}
    }

    // Use this for initialization
    void Start () {	
	}
	// Update is called once per frame
    void Update()
    {
	}

    public void SetInfo( int no, bool my_girl )
    {
        m_page = no;
        m_my_girl = my_girl;

        m_page_top = 0;
        if( my_girl == false ) {
            // With my_girl false, child 0 is hidden, so the usable lamps start at index 1.
            m_page_top = 1;
        }

        if ( CurrentPager != null )
        {
            // The maximum counts all children, hidden ones included. For example, 5 children with
            // my_girl false give m_page_max 5, with lamps 1 to 4 visible.
            m_page_max = CurrentPager.transform.childCount;

            for(int i=0;i<m_page_max;i++) {
                Transform child = CurrentPager.transform.GetChild( i );
                if( child != null ) {
                    if(i < m_page_top) {
                        TransformUtl.SetActive( child, false );
                    }else {
                        TransformUtl.SetActive( child, true );
                    }
                }
            }

            UIGrid grid = CurrentPager.GetComponent<UIGrid>();
            if( grid != null ) {
                // Reposition lets the grid close the gap left by the hidden child.
                grid.Reposition();
            }
        }

		SetPage( m_page );
    }

    public void SetPage(int page)
    {
        //・現在のページ郡ゲームオブジェクト（UIグリッド）
        if (CurrentPager != null)
        {
            //（リストに登録されているだけの）データの件数分ループ
            for (int i = m_page_top; i < m_page_max; i++)
            {
                //　カレントページ情報格納
                Transform child = CurrentPager.transform.GetChild(i);

                if (child != null)
                {
                    //　現在のページ番号ならスプライト　変更
                    if (i == page)
                    {
                        // page is compared with the child index, so when m_page_top is 1 a page of
                        // 0 lights no visible lamp.
                        cNguiUtl.SetSprite(child.gameObject, LightingSpriteName);
                    }
                    else
                    {
                        cNguiUtl.SetSprite(child.gameObject, ExtinctionSpriteName);
                    }
                }
            }
        }

        //　ページ数表示ラベルが存在するならセット
        if (PageLabel != null)
        {
            // The label shows page + 1, so page 2 gives "3". A non-empty PageTitleMessage entry at
            // that index replaces it, and the bounds checks make negative or out-of-range pages
            // fall back to the number.
            string title = (page + 1).ToString();
            if (PageTitleMessage != null && page < PageTitleMessage.Length
                && page > -1 && string.IsNullOrEmpty(PageTitleMessage[page]) == false)
            {
                title = PageTitleMessage[page];
            }

            PageLabel.text = title;
        }

        //　最大ページ数表示ラベルが存在するなら最大ページ数をセット
        if (PageMaxLabel != null)
        {
            // Shows the child count, which includes a hidden first lamp.
            PageMaxLabel.text = m_page_max.ToString();
        }

        m_page = page;
    }

}
