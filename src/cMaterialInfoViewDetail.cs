/*
 * Extends the material view with a stats panel, a description label and a "new" mark for a detail
 * display. After the base setup, SetMaterialInfo packs the seven stat values into a cStatusInfo.
 * It then shows or hides the parameter root and fills the first cStatusInfoView found under it.
 * Last, it reads the description from cText by id; an id of 0 or a missing label leaves the old
 * text in place.
 */
using UnityEngine;

public class cMaterialInfoViewDetail : cMaterialInfoView
{
    public GameObject m_paramRoot;
    public GameObject m_descText;
    
    private cStatusInfoView mMaterialStatusInfo;

    public GameObject m_newMarkObject;

    private string mStatusObjectName = "status";

    public override void SetMaterialInfo(cMaterialInfo info)
    {
        base.SetMaterialInfo(info);
        // The values are cast to int in the order POW, SPD, STA, CUT, ACL, HEA, TEC, which must
        // match the cStatusInfo constructor's parameter order.
        cStatusInfo statusInfo = new cStatusInfo((int)info.POW, (int)info.SPD, (int)info.STA,
            (int)info.CUT, (int)info.ACL, (int)info.HEA, (int)info.TEC);

        SetMaterialStatusInfo(statusInfo, info.hasParams());
        if (m_descText == null)
        {
            return;
        }
        if (info.DescTextId == 0)
        {
            return;
        }
        UILabel label = m_descText.GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        label.text = cText.get(info.DescTextId);
    }

    private void SetMaterialStatusInfo(cStatusInfo info, bool bStatOn)
    {
        if (m_paramRoot != null)
        {
            // The root is hidden before the early return, so a material without params does not
            // keep the previous material's stats on screen.
            m_paramRoot.SetActive(bStatOn);
        }
        if (bStatOn == false)
        {
            return;
        }

        cStatusInfoView statusInfoView = GetStatusInfoView();
        if (statusInfoView == null)
        {
            return;
        }
        // The view is initialised with an empty string every time before the new status is set.
        statusInfoView.InitStatusInfoView(string.Empty);
        statusInfoView.SetStatus(info);

        if (m_paramRoot != null)
        {
            m_paramRoot.SetActive(bStatOn);
        }
    }

    private cStatusInfoView GetStatusInfoView()
    {
        if (m_paramRoot != null)
        {
            // includeInactive is true, so the view is found even while the root is hidden; only
            // the first match is used.
            cStatusInfoView[] paramCompo = m_paramRoot.GetComponentsInChildren<cStatusInfoView>(true);
            if (paramCompo.Length > 0)
            {
                return paramCompo[0];
            }
        }

        return null;
    }

    public void SetNewMark(bool bNewOn)
    {
        if (m_newMarkObject == null)
        {
            return;
        }
        m_newMarkObject.SetActive(bNewOn);

    }
}
