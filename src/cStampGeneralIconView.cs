/*
 * Shows a mission's stamp icon. A non-stamp mission hides the display, and a completed one shows
 * only the completed marker. A multi-reward stamp shows a treasure-box sprite. A single reward
 * shows either a general sprite or a dress texture with a rarity background and frame. Each branch
 * enables one of the dress texture and the general sprite and disables the other.
 */
using UnityEngine;

/// <summary>
/// 汎用スタンプアイコン
/// </summary>
[AddComponentMenu( "obrerix/Icons/cStampGeneralIconView" )]
public class cStampGeneralIconView : MonoBehaviour
{
    /// <summary>
    /// 見えるやつ
    /// </summary>
    [SerializeField]
    GameObject  m_dispRoot = null;
    /// <summary>
    /// 完成おｒ
    /// </summary>
    [SerializeField]
    GameObject  m_completed = null;
    /// <summary>
    /// 中の人
    /// </summary>
    [SerializeField]
    UITexture   m_dressIcon = null;
    [SerializeField]
    UISprite   m_itemIcon = null;
    /// <summary>
    /// 一般の枠(背景)
    /// </summary>
    [SerializeField]
    UISprite    m_itemBg = null;
    /// <summary>
    /// 枠
    /// </summary>
    [SerializeField]
    UISprite    m_itemFrame = null;


    /// <summary>
    /// Completion is tested before the multi flag, so a completed multi stamp shows only the
    /// completed marker. A non-stamp mission only hides m_dispRoot and leaves the other widgets as
    /// they were. A null preview item turns the marker off but keeps the previous icon visibility.
    /// </summary>
    public void SetIcon( cMissionInfo info0 ){
        if( ! info0.isStamp() ){
            if( m_dispRoot != null ){
                m_dispRoot.SetActive( false );
            }
            return;
        }
        //  クリア?
        if( info0.isCompleted() ){
            SetCompleted();
            return;
        }
        DispCompleted( false );

        if( info0.isMulti() ){
            {
                string strGeneral   = cIconUtl.GetGeneralIconName("GenTreasureBox");
                SetGeneralIcon( strGeneral );
                DispGeneralIcon( true );
                DispDressIcon( false );
            }
            return;
        }
        cItemInfo itemInfo  = info0.StampPrev.GetItemInfo( );

        if( itemInfo == null ){
            return;
        }

        if( ( itemInfo as cGeneralPanelInfo ) != null ){
            cGeneralPanelInfo general   = itemInfo as cGeneralPanelInfo;
            string            strGeneral= ( general == null )
                ? cIconUtl.GetGeneralIconName( "GenTreasureBox" )
                : general.IconName;
            SetGeneralIcon( strGeneral );
            DispGeneralIcon( true );
            DispDressIcon( false );
        }else{
            // Any item that is not a general panel switches to the dress texture. Only cPartsInfo
            // items update that texture, background and frame, so other types keep the previous
            // ones.
            if( ( itemInfo as cPartsInfo ) != null ){
                SetDressIcon( itemInfo as cPartsInfo );
            }
            DispDressIcon( true );
            DispGeneralIcon( false );
        }
    }

    private bool isCompleted( cMissionInfo info0 ){
        return (info0!=null && info0.isCompleted());
    }

    private void SetCompleted(){
        DispCompleted( true );
        //  あってるかな
        DispDressIcon( false );
        DispGeneralIcon( false );
    }
    /// <summary>
    /// 完成ウィンドウ
    /// </summary>
    private void DispCompleted( bool bDisp ){
        m_completed.SetActive( bDisp );
    }

    private void SetFrame( string strSpr ){
        if( m_itemFrame!=null ){
            m_itemFrame.spriteName = strSpr;
        }
    }
    private void SetBg( string strSpr ){
        if( m_itemBg!=null ){
            m_itemBg.spriteName = strSpr;
        }
    }
    private void SetDressIcon( cPartsInfo info0 ){
        string strSpr;
        Texture2D iconTex   = cIconUtl.LoadDressIcon( (int)info0.ItemNo, eIconSize.Icon128 );
        if( m_dressIcon!=null ){
            m_dressIcon.mainTexture = iconTex;
        }
		// Rarity is shifted to zero-based before the background and frame names are looked up, so
		// rarity 3 uses index 2.
		int rarity = (int)info0.Rarity - 1;
		strSpr = cIconUtl.GetIconBgName( rarity );
		SetBg( strSpr );
		strSpr = cIconUtl.GetIconFrameName( rarity );
		SetFrame( strSpr );
    }
    private void DispDressIcon( bool bDisp ){
        // m_dressIcon must be assigned, because this toggle reads it without a null check.
        m_dressIcon.enabled = bDisp;
    }

    private void SetGeneralIcon( string strSpr ){
        if( m_itemIcon == null ){
            return;
        }
        m_itemIcon.spriteName = strSpr;
    }
    private void SetGeneralIcon(){
    }
    private void DispGeneralIcon( bool bDisp ){
        // m_itemIcon must be assigned, because this toggle reads it without a null check.
        m_itemIcon.enabled = bDisp;
    }
}
