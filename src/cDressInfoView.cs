/*
 * Displays a dress item on a button view derived from cItemButtonInfoView. SetDressInfo passes the
 * item to the base SetInfo, then fills the icon, name, rarity, material slots and skill labels.
 * Each step returns silently when its target object is unassigned. GetInfo casts mItemInfo back to
 * cPartsInfo and yields null for any other item type. The static helpers SetEventSkills,
 * SetPartsIcon and SetPartsRarity work on any hierarchy handed to them, and the detail subclass
 * calls SetEventSkills directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class cDressInfoView : cItemButtonInfoView {

    public GameObject mIconObject;

    public GameObject mDressNameDispObject;

    public GameObject mDressRarityParentObject;

    public GameObject mMaterialParentObject;

    /// <summary>
    /// Label paths under the "Event" child. Entry i receives the name of skill i, or is cleared
    /// when there are fewer skills.
    /// </summary>
    string[] mSkillNamePaths = new string[]{ 
        "Sprite(Event_btn01)/cmn_font(EvName01)",
        "Sprite(Event_btn02)/cmn_font(EvName02)",
        "Sprite(Event_btn03)/cmn_font(EvName02)",
    };

    /// <summary>
    /// The first sprite marks a slot that has a material, and the second marks an empty slot that
    /// is still below the maximum.
    /// </summary>
    string[] mMaterialSpriteNames = new string[] { "cmn_ico09", "cmn_ico09b" };

    public virtual void SetDressInfo(cPartsInfo info)
    {
        SetInfo(info);
        SetIcon(info.DressType);
        SetName(info.Name);
        SetRarity(info.Rarity);
        SetMaterials(info.MaxMaterials(), info.GetMaterials());
        SetSkillNames(info.SkillList);
    }

    #region protected関数
    protected virtual void SetIcon(cDressType.eDressType type)
    {
        if (mIconObject == null)
        {
            return;
        }

        // Ignores the type argument and takes the icon name from mItemInfo.
        cSpriteUtl.SetSprite(mIconObject, mItemInfo.IconName);
    }

    void SetName(string name)
    {
        if (mDressNameDispObject == null)
        {
            return;
        }

        UILabel nameLabel = mDressNameDispObject.GetComponent<UILabel>();
        nameLabel.text = name;
    }

    void SetRarity(uint rare)
    {
        if(mDressRarityParentObject == null)
        {
            return;
        }

        SetPartsRarity(mDressRarityParentObject.transform, rare);
    }

    void SetMaterials(int matMaxNum, uint[] materials)
    {
        if(mMaterialParentObject == null)
        {
            return;
        }

        int objChildNum = mMaterialParentObject.transform.childCount;
        int matNum = materials.Length;
        const string headString = "mate";

        // Slots are located by the names "mate1", "mate2" and so on, not by child index, so a
        // child with another name is skipped even though the loop runs childCount times.
        for(int i = 0; i < objChildNum; i++)
        {
            Transform matTrans = mMaterialParentObject.transform.FindChild(headString + (i + 1));
            if(matTrans == null)
            {
                continue;
            }

            // Example: maximum 4 with 2 materials gives mate1 and mate2 the filled sprite, mate3
            // and mate4 the empty sprite, and hides mate5 and beyond.
            if(i < matMaxNum)
            {
                matTrans.gameObject.SetActive(true);
                UISprite sprite = matTrans.GetComponent<UISprite>();
                if (sprite != null)
                {
                    string spriteName = (i < matNum) ? mMaterialSpriteNames[0] : mMaterialSpriteNames[1];
                    sprite.spriteName = spriteName;
                }
            } else {
                matTrans.gameObject.SetActive(false);
            }
        }
    }

    void SetSkillNames(List<cSkillData> skillDataList)
    {
        Transform skillRootTrans = transform.Find("Event");
        if (skillRootTrans == null)
        {
            return;
        }

        Transform skillNameTrans = null;
        string skillName = string.Empty;
        for (int i = 0; i < mSkillNamePaths.Length; ++i)
        {
            // Skills beyond the three paths are ignored, and missing skills clear their label with
            // an empty string.
            skillName = (i < skillDataList.Count)? skillDataList[i].Name : string.Empty;
            skillNameTrans = skillRootTrans.Find(mSkillNamePaths[i]);
            cNguiUtl.SetLabel(skillNameTrans, skillName);
        }
    }
    #endregion //protected関数

    public cPartsInfo GetInfo()
    {
        return mItemInfo as cPartsInfo;
    }

    static void SetEventName1(GameObject obj0, cSkillData skl0)
    {
        GameObject obj;

        obj = cScene.FindObj(obj0, "cmn_font(EvName)");
        if (obj == null)
        {
            return;
        }
        UILabel l = obj.GetComponent<UILabel>();
        if (l != null)
        {
            // A null skill clears the label, while a missing UILabel only logs an error.
            l.text = (skl0 == null) ? string.Empty : skl0.Name;
        }
        else
        {
            Debug.LogError("no UILabel.");
        }
    }

    /// <summary>
    /// Fills up to three skill buttons under root0 and returns how many skills were present. Slots
    /// with no skill are hidden, then the grid is laid out again.
    /// </summary>
    public static int SetEventSkills(GameObject root0, cItemInfo item0)
    {
        cPartsInfo pi0 = item0 as cPartsInfo;
        int i, l, cntSkill;
        GameObject obj = null;
        string[] sEvbtnNames = new string[]{
            "SkillName_1/Sprite(Event_btn01)",
            "SkillName_2/Sprite(Event_btn01)",
            "SkillName_3/Sprite(Event_btn01)",
        };
        // Buttons match SkillData, SkillData2 and SkillData3 by position. A button object that
        // isn't found is skipped, and its skill is not counted.
        cSkillData[] skl = new cSkillData[]{ pi0.SkillData, pi0.SkillData2, pi0.SkillData3 };

        l = 3;
        cntSkill = 0;
        for(i = 0; i < l; i++)
        {
            obj = cScene.FindObj(root0, sEvbtnNames[i]);
            if (obj == null)
            {
                continue;
            }
            if (skl[i] == null)
            {
                obj.SetActive(false);
            }
            else
            {
                obj.SetActive(true);
                SetEventName1(obj, skl[i]);
                cntSkill++;
            }
        }
        if (root0 != null)
        {
            UIGrid g = root0.GetComponent<UIGrid>();
            if(g != null)
            {
                g.Reposition();
            }
        }
        return cntSkill;
    }

    public static void SetPartsIcon(GameObject obj0, cPartsInfo parts0)
    {
        GameObject obj, objIcon, objLv, objRarity;

        obj = obj0;

        // アイコン
        objIcon = cGameObjectUtl.FindInChildren(obj, "icon");
        cIconUtl.SetPartsIcon(objIcon, parts0);

        // レベル
        objLv = cGameObjectUtl.FindInChildren(obj, "cmn_font(lv)");
        cNguiUtl.SetLabel(objLv, parts0.Level.ToString());

        // レア度
        objRarity = cGameObjectUtl.FindInChildren(obj, "rarity");
        SetPartsRarity(objRarity.transform, parts0.Rarity);
    }

    static void SetPartsRarity(Transform parent, uint rare)
    {
        if (parent == null)
        {
            return;
        }

        for (int i = 0, l = parent.childCount; i < l; i++)
        {
            Transform t = parent.GetChild(i);
            if (t == null)
            {
                continue;
            }

            // The first rare children are shown: rare 2 keeps children 0 and 1 active and hides
            // the rest.
            bool visible = (i < rare);
            t.gameObject.SetActive(visible);
        }
    }

}
