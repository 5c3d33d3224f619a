/*
 * Fills a gacha window from a cGachaInfo. SetInfo stores the info, loads a window atlas and a
 * banner atlas from the asset bundle, and assigns them to the listed sprite objects. It then sets
 * up the balloon, the three pull buttons, the points label and the detail button. If either atlas
 * fails to load, SetInfo returns false before any of the later setup runs. Both loaded atlases are
 * kept in fields so that OnDestroy can hand them to cAtlasManager for texture deletion.
 */
using System;

using UnityEngine;

[AddComponentMenu( "obrerix/Gacha/cGachaWindowInfoView" )]
public class cGachaWindowInfoView : cGachaInfoView{
    [SerializeField] private cGachaButtonInfoView  	m_buttonA;
    [SerializeField] private cGachaButtonInfoView  	m_buttonB1;
    [SerializeField] private cGachaButtonInfoView  	m_buttonB2;
    [SerializeField] private GameObject       		m_ticketRoot;
    [SerializeField] private UILabel          		m_ticketText;
    [SerializeField] private UISprite             	m_banner;
    [SerializeField] private GameObject             m_detail;
    [SerializeField] private cGachaBalloonView      m_balloon;

    public bool SetInfo( cGachaInfo info0 ){
        // The info is stored before the atlas check, so it is kept even when SetInfo returns
        // false.
        mGachaInfo = info0;
        if( !InitAtlas( info0 ) ){
            return false;
        }
        SetBanner( info0 );
        SetBalloon( info0 );
        SetButton( info0 );
        SetMyPoints( info0.GetMyPoints() );
        SetDetailButton( info0 );
        return true;
    }

    //-- Atlas ---
    [SerializeField] private GameObject[]   m_needsWindowAtlas;
    [SerializeField] private GameObject[]   m_needsBannerAtlas;
    private UIAtlas                         m_bannerAtlas;
    private UIAtlas                         m_windowAtlas;

    /// <summary>
    /// Loads the named UIAtlas from the "GachaList" bundle. When the atlas material has no main
    /// texture yet, a Texture with the same name is loaded and attached. A missing atlas is logged
    /// and gives null.
    /// </summary>
    static public UIAtlas LoadAtlas( string strFile, string strDir0 ){
        FactoryAssetFromAssetBundle<GameObject> factory = new FactoryAssetFromAssetBundle<GameObject>();
        UIAtlas atlas0 = factory.load<UIAtlas>("GachaList",strFile);
        if( atlas0 == null ){
            Debug.LogError( "no-atlas. name:"+strFile );
            return null;
        }
        if( atlas0.spriteMaterial.mainTexture == null ){
            Texture texture0 = factory.load<Texture>("GachaList",strFile);
            atlas0.spriteMaterial.mainTexture = texture0;
        }
        return atlas0;
    }

    /// <summary>
    /// Assigns the same atlas to every object in objs through cSpriteUtl. The array itself must be
    /// non-null, because its Length is read directly.
    /// </summary>
    private void SetAtlases( GameObject[] objs,UIAtlas atlas0 ){
        int lp=0;
        for( lp=0 ; lp<objs.Length;lp++ ){
            cSpriteUtl.SetAtlas( objs[lp],atlas0 );
        }
    }

    /// <summary>
    /// The file name is built by prefixing the id, so an id "05" loads "GachaAtlas_05".
    /// </summary>
    static public UIAtlas LoadBannerAtlas( string strId ){
        string strDir0 = "banner/"+strId;
        string strFile = "GachaAtlas_"+strId;
        return LoadAtlas( strFile,strDir0 );
    }

    /// <summary>
    /// The file name is built by prefixing the suffix, so a suffix "a" loads "GachaWinAtlas_a".
    /// </summary>
    static public UIAtlas LoadWindowAtlas( string strSuffix ){
        string strDir0 = "WindowAtlas/win_"+strSuffix;
        string strFile = "GachaWinAtlas_"+strSuffix;
        return LoadAtlas( strFile,strDir0 );
    }

    /// <summary>
    /// Both atlases are loaded before either is assigned, so a failure in one leaves every sprite
    /// untouched. The fields still keep whatever did load, including a null.
    /// </summary>
    private bool InitAtlas( cGachaInfo info0 ){
        m_windowAtlas = LoadWindowAtlas( info0.GetSuffix() );
        m_bannerAtlas = LoadBannerAtlas( info0.GetGachaTexId() );
        if( m_windowAtlas==null||m_bannerAtlas==null ){
            return false;
        }
        SetAtlases( m_needsWindowAtlas,m_windowAtlas );
        SetAtlases( m_needsBannerAtlas,m_bannerAtlas );
        return true;
    }

    private void SetBanner( cGachaInfo info0 ){
        if( m_banner == null ){
            return;
        }
    }

    /// <summary>
    /// The balloon is shown only when the box flags it and its end date is still ahead of the
    /// adjusted UTC now. For example, an end date 90 seconds ahead gives TotalSeconds 90 and shows
    /// it. An end date already passed hides the balloon and skips the text.
    /// </summary>
    private void SetBalloon( cGachaInfo info0 ){
        if( m_balloon == null ){
            return;
        }
        bool b;
        System.DateTime time = info0.Box.endDate.Parse();
        System.DateTime now = nLibAccess.DateTime.AdjustUtcNow;
        TimeSpan dimf = time.Subtract( now );
        b = (info0.Box.isBalloon&&dimf.TotalSeconds>0);
        m_balloon.gameObject.SetActive( b );
        if(!b){
            return;
        }
        // The text is the balloon's own prefix followed by the remaining-time string for the same
        // end date.
        string strRest = cCompeMissionCategoryInfoView.GetRestTimeString( info0.Box.endDate.Parse() );
        m_balloon.SetInfo( m_balloon.Prefix+strRest,b );
    }

	private void SetButton( cGachaInfo info0 ){
		cGachaButtonInfo oneBuutonInfo = info0.GetButtonInfo(0);
        cGachaButtonInfo multiBuutonInfo = info0.GetButtonInfo(1);
        // b1pull is true when the info has at most one pull entry. Button A gets b1pull and
        // buttons B1 and B2 get its negation, so only one of the two layouts is flagged.
        bool          b1pull  = info0.GetGachaInfoCount() <= 1;
        bool          enable  = info0.IsEnableButton(0);
		m_buttonA.SetButton1( oneBuutonInfo ,b1pull,enable, this.ExeGachaOne );
        enable = info0.IsEnableButton(0);
		// B1 is also disabled while the tutorial reports its gacha step through IsGacha(false).
		// Button A does not get this check. B2 uses the second button info (index 1) and the
		// ten-pull handler.
		m_buttonB1.SetButton1( oneBuutonInfo ,!b1pull,enable&&!SingletonBehaviour<cTutorial>.Instance.IsGacha(false), this.ExeGachaOne );
        enable  = info0.IsEnableButton(1);
        m_buttonB2.SetButton1( multiBuutonInfo,!b1pull,enable, this.ExeGachaTen );
	}

    /// <summary>
    /// Writes the count as plain decimal text, so 120 becomes "120". Nothing happens when no label
    /// is assigned.
    /// </summary>
    private void SetMyPoints( int nPnts ){
        if( m_ticketText != null ){
            m_ticketText.text=""+nPnts;
        }
    }

    /// <summary>
    /// Wires OpenGachaDetail to m_detail. Its UIButton is then enabled only when the info allows
    /// showing the detail.
    /// </summary>
    private void SetDetailButton( cGachaInfo info0 ) {
        if( ( info0==null )
            ||( m_detail==null ) ) {
            return;
        }
        cButtonUtl.AddButtonEvent(
            m_detail ,this.OpenGachaDetail );

        UIButton button0 = m_detail.GetComponent<UIButton>();
        if( button0 != null ) {
            button0.enabled = info0.IsDispGachaDetail();
        }
    }

    /// <summary>
    /// Textures are released only when both atlases were loaded. Each atlas goes through the shared
    /// cAtlasManager.
    /// </summary>
    private void OnDestroy() {
        if( m_bannerAtlas == null ||  m_windowAtlas == null ){
            return;
        }
        cAtlasManager manager = cAtlasManager.GetManager();
        manager.DeleteTexture( m_bannerAtlas );
        manager.DeleteTexture( m_windowAtlas );
    }
}
