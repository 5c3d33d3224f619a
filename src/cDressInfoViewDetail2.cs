/*
 * Adds grow-type, parameter-max-type and limit-break labels to the detail view, and moves the
 * status and icon lookups under the "Sprite (cmn_textbutton06)" child. Awake sets the status path
 * before the first status lookup. The extra labels are filled after the base detail through the
 * SetDressInfoDetail override.
 */
using UnityEngine;


public class cDressInfoViewDetail2 : cDressInfoViewDetail {
    public GameObject m_limitOver = null;
    public GameObject m_growType = null;
    public GameObject m_paramMaxType = null;
	public GameObject m_chipsRoot = null;
    public GameObject m_paramRoot = null;

    void Awake()
    {
        mStatusObjectName = "Sprite (cmn_textbutton06)/status";
    }

    void SetGrowType(cPartsInfo pi0)
    {
        int nCode;
        string sT;

        if (m_growType != null)
        {
            // A code of zero hides the label's parent. Any other code shows the localized text
            // looked up by that code.
            nCode = pi0.GrowType;
            if (nCode == 0)
            {
                m_growType.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                sT = (nCode == 0) ? string.Empty : cText.get(nCode);
                m_growType.transform.parent.gameObject.SetActive(true);
                cNguiUtl.SetLabel(m_growType, sT);
            }
        }
        if (m_paramMaxType != null)
        {
            nCode = pi0.ParamMaxType;
            if (nCode == 0)
            {
                m_paramMaxType.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                sT = (nCode == 0) ? string.Empty : cText.get(nCode);
                m_paramMaxType.transform.parent.gameObject.SetActive(true);
                cNguiUtl.SetLabel(m_paramMaxType, sT);
            }
        }
    }
    void SetOverLimit(cPartsInfo pi0)
    {
        uint n0, n1;
        string s;

        n0 = pi0.LevelExpanded;
        n1 = pi0.LevelExpandMax;
        if (m_limitOver != null)
        {
            // Shown as expanded over maximum: 2 and 5 give "2/5".
            s = string.Empty + n0 + "/" + n1;
            cNguiUtl.SetLabel(m_limitOver, s);
        }
    }
    protected override void SetDressInfoDetail(cPartsInfo info)
    {
        base.SetDressInfoDetail(info);
        SetGrowType(info);
        SetOverLimit(info);
    }

    protected override void SetIcon(cDressType.eDressType type)
    {
        GameObject iconObj = cScene.FindObj(this.gameObject, "Sprite (cmn_textbutton06)/icon");
        cIconUtl.SetIcon(iconObj, mItemInfo);
    }
}
