/// <summary>
/// Ctrl:ボタンビュー制御
/// </summary>

using System;
using UnityEngine;

/// <summary>
/// Sets up a dialog button from a cButtonSettingInfo. SetInfo writes the caption only when the info
/// asks for it, shows or hides this GameObject, then rebinds the click handler. SetCallback clears
/// the button events on this GameObject and adds the given target and method, but does nothing when
/// m_buttonRoot is unassigned.
/// </summary>
[System.Serializable]
[AddComponentMenu("obrerix/Dialog/cButtonView")]
public class cButtonView : MonoBehaviour
{
    //--------------------------------------------------------------------------
    // Properties
    //--------------------------------------------------------------------------

    [SerializeField]
    private GameObject m_buttonRoot;
    [SerializeField]
    private UILabel m_buttonText;

    //--------------------------------------------------------------------------
    // Public
    //--------------------------------------------------------------------------

    // セットアップ
    public void SetInfo(cButtonSettingInfo info0)
    {
        // When Setting is false, the label keeps whatever text it already had.
        if( info0.Setting )
        {
            m_buttonText.text = info0.Caption;
        }

        Display( info0.Display );

        // The callback is rebound even when Display was false and the object is now inactive.
        SetCallback( info0.Target, info0.Method );
    }

    //--------------------------------------------------------------------------
    // Private
    //--------------------------------------------------------------------------

    // 表示切替
    private void Display(bool bDisp)
    {
        // This hides the whole GameObject the component sits on, not only m_buttonRoot.
        gameObject.SetActive( bDisp );
    }

    //--------------------------------------------------------------------------
    // Interface
    //--------------------------------------------------------------------------

    // セットコールバック
    public void SetCallback(MonoBehaviour target0,string method0)
    {
        // m_buttonRoot is only checked here. The events themselves are attached to gameObject.
        if(m_buttonRoot == null) return;
        // The old events are cleared before the new ones are added, so this order must stay.
        cButtonUtl.ClearButtonEvent(gameObject);
        cButtonUtl.AddButtonEvent(gameObject,target0,method0);
    }

    // Goボタン enable 切り替え
    public void SetEnable( bool bEnable )
    {
        cButtonUtl.ChangeButtonActive( gameObject,bEnable,false );
    }
}
