/*
 * Lists boosts as buttons cloned from a hidden template and shows a description label. The first
 * boost's text is shown at the start. A click on any button updates the text to that boost and
 * then forwards it to the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
//
// ブーストの一覧を表示する
//
public class cRoundBeforeBoostListView : MonoBehaviour
{
    private const string cBoostDescriptionObjectName = "ItemInfo/Sprite(cmn_bg20)/cmn_font";
    private const string cBoostButtonRootObjectName = "Items";

    public System.Action<cItemBoostInfo> BoostClickCallback;

    /// <summary>
    /// boosts must not be null, because FirstOrDefault throws on null. An empty list blanks the
    /// description and creates no buttons.
    /// </summary>
    public void SetBoosts(List<cItemBoostInfo> boosts, System.Action<cItemBoostInfo> onClick)
    {
        BoostClickCallback = onClick;
        SetDescription(boosts.FirstOrDefault());

        // GameObject.Find searches the whole scene by name, not just below this object.
        GameObject buttonRoot = GameObject.Find(string.Format("{0}", cBoostButtonRootObjectName));
        UIGrid grid = buttonRoot.GetComponent<UIGrid>();
        if (grid == null)
        {
            return;
        }

        TransformUtl.SetActiveChildren(buttonRoot.transform, false);
        // Child 0 serves as the template; it stays inactive and each clone is activated
        // separately.
        GameObject template = buttonRoot.transform.GetChild(0).gameObject;

        foreach (cItemBoostInfo boost in boosts)
        {
            GameObject item = Instantiate(template) as GameObject;
            TransformUtl.Reset(item.transform, grid.transform);
            item.SetActive(true);

            cRoundBeforeBoostInfoView view = cGameObjectUtl.AddComponentOnce<cRoundBeforeBoostInfoView>(item);
            view.SetBoost(item, boost, OnClick);
        }

        grid.Reposition();
    }

    private void OnClick(cItemBoostInfo info)
    {
        Debug.Log("cRoundBeforeBoostListView.OnClick");
        SetDescription(info);
        if (BoostClickCallback != null)
        {
            BoostClickCallback(info);
        }
    }

    private void SetDescription(cItemBoostInfo info)
    {
        Transform descriptionLabel = transform.FindChild(cBoostDescriptionObjectName);
        if (descriptionLabel == null)
        {
            return;
        }

        string description = info == null ? string.Empty : info.Description;
        cNguiUtl.SetLabel(descriptionLabel, description);
    }
}
