/*
 * Fills in the terms dialog's title and body labels and binds its agree and disagree buttons to
 * named methods on a given MonoBehaviour. Any reference left unassigned in the inspector is
 * skipped without error. The question label and the two button-text labels are serialized here but
 * not changed by these methods.
 */
using UnityEngine;

/// <summary>
/// プライバシーポリシー / Term of Service のUI制御.
/// </summary>
[AddComponentMenu("obrerix/Common/cTermsOfServiceView")]
public class cTermsOfServiceView : MonoBehaviour
{
    [SerializeField] private UILabel m_titleText;       // タイトルテキスト
    [SerializeField] private UILabel m_bodyText;        // ボディーテキスト
    [SerializeField] private UILabel m_questionText;    // お問い合わせテキスト
    [SerializeField] private UILabel m_agreeButtonText; // 同意する文字列のテキスト
    [SerializeField] private UILabel m_disagreeButtonText;// 同意しないの文字列のテキスト
    [SerializeField] private GameObject m_agreeButton;  // 同意するボタンオブジェクト
    [SerializeField] private GameObject m_disagreeButton;// 同意しないボタンオブジェクト

    /// <summary>
    /// 文字列を設定する
    /// </summary>
    public void SetText(string strTitle, string strBody)
    {
        // タイトルを設定
        if (m_titleText != null)
        {
            // A missing label is skipped, so the text for that part is simply not shown.
            m_titleText.text = strTitle;
        }

        // ボディーを設定
        if (m_bodyText != null)
        {
            m_bodyText.text = strBody;
        }
    }
    /// <summary>
    /// 同意、不同意イベント設定
    /// </summary>
    public void SetEvent(MonoBehaviour obj0, string strAgree, string strDisagree)
    {
        if (m_agreeButton != null)
        {
            // The agree and disagree handlers are passed as method names for cButtonUtl to bind on
            // obj0.
            cButtonUtl.AddButtonEvent(m_agreeButton, obj0, strAgree);
        }
        if (m_disagreeButton != null)
        {
            cButtonUtl.AddButtonEvent(m_disagreeButton, obj0, strDisagree);
        }
    }
}
