/*
 * Shows a material's icon, name and rarity on three objects set in the inspector, on top of the
 * base item button view. SetMaterialInfo first passes the info to the base SetInfo and then
 * updates each object. GetInfo casts the base field mItemInfo back to cMaterialInfo and gives null
 * when it holds another type.
 */
using UnityEngine;

public class cMaterialInfoView : cItemButtonInfoView
{

    public GameObject mMaterialIconObject;

    public GameObject mMaterialNameObject;

    public GameObject mMaterialRarityParentObject;

    public virtual void SetMaterialInfo(cMaterialInfo info)
    {
        SetInfo(info);

        SetIcon(info);

        SetName(info.Name);

        SetRarity(info.Rarity);
    }

    private void SetIconColor(Color color)
    {
        UIWidget widget = mMaterialIconObject.GetComponent<UIWidget>();
        if (widget == null)
        {
            return;
        }

        widget.color = color;
    }

    private void SetName(string name)
    {
        UILabel label = mMaterialNameObject.GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }

        label.text = name;
    }

    private void SetRarity(uint rare)
    {
        Transform rarityTransform = mMaterialRarityParentObject.transform;
        if (rarityTransform == null)
        {
            return;
        }

        int childNum = rarityTransform.childCount;
        for (int child_i = 0; child_i < childNum; ++child_i)
        {
            Transform child = rarityTransform.GetChild(child_i);
            if (child == null)
            {
                continue;
            }
            // The first rare children are switched on and the rest off. For example, rare 3 with 5
            // children turns on children 0 to 2 and hides 3 and 4, and rare 0 hides them all.
            bool action = (child_i < rare) ? true : false;
            child.gameObject.SetActive(action);
        }
    }

    private void SetIcon(cMaterialInfo info)
    {
        cSpriteUtl.SetSprite(mMaterialIconObject, info.IconName);
    }

    public cMaterialInfo GetInfo()
    {
        return this.mItemInfo as cMaterialInfo;
    }

}
