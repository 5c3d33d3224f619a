/*
 * Extends the dress view with a detail panel: status block, skill line, level over max level,
 * experience still needed with a fill bar, a new mark and skill event buttons. SetDressInfo
 * derives everything from the parts data and then clears mLevelInfo. SetLevelInfo or Levelup
 * switch to a live cLevelInfo, which Update re-reads every frame to refresh the level, needed
 * experience and bar; its level also selects the status through GetLevelStatus. The status view is
 * resolved lazily: first the assigned field, then any cStatusInfoView in the children, then one
 * added to the child named by mStatusObjectName.
 */
using UnityEngine;
using System.Collections.Generic;

public class cDressInfoViewDetail : cDressInfoView {

    public cStatusInfoView mDressStatusInfoView;

    public GameObject mDressLevelObject;

    public GameObject mDressMaxLevelObject;

    public GameObject mDressSkillObject;

    public GameObject mDressNextExpObject;

    public GameObject mDressExpBarObject;

    public GameObject m_newMarkObject;

    private cLevelInfo mLevelInfo;


    /// <summary>
    /// This child path is used only when no cStatusInfoView is assigned or found.
    /// cDressInfoViewDetail2 replaces it in Awake.
    /// </summary>
    protected string mStatusObjectName = "status";

    /// <summary>
    /// 装備詳細情報更新処理
    /// </summary>
    void Update()
    {
        UpdateLevelInfo();
    }

    void UpdateLevelInfo()
    {
        if (mLevelInfo == null)
        {
            return;
        }

        SetDressLevel((uint)mLevelInfo.Level);
        SetNextNeedExp((uint)mLevelInfo.NextNeedExp);
        SetExpBar(mLevelInfo.ExpRate);
    }
    /// <summary>
    /// 装備詳細情報設定処理
    /// </summary>
    /// <param name="info">sysDressInfo_cs</param>
    public override void SetDressInfo(cPartsInfo info)
    {
        base.SetDressInfo(info);
        SetDressInfoDetail(info);
        // Cleared after the detail is drawn, so Update stops overwriting these labels until a
        // level info is supplied again.
        mLevelInfo = null;
    }

    public void SetLevelInfo(cLevelInfo info)
    {
        mLevelInfo = info;

        // Refreshes the labels now instead of waiting for the next Update. A null info leaves the
        // values drawn by SetDressInfo in place.
        UpdateLevelInfo();

        if(mLevelInfo == null)
        {
            return;
        }

        // GetInfo casts mItemInfo to cPartsInfo, so this relies on SetDressInfo having run with a
        // dress first.
        cRaceDollStatusInfo rdsi = GetInfo().GetLevelStatus((uint)mLevelInfo.Level);
        if (rdsi == null)
        {
            return;
        }
        SetDressStatusInfo(new cStatusInfo(rdsi));
    }

	/// <summary>
	/// 装備詳細情報設定処理（自身のステータスprotected以下）
	/// </summary>
	/// <param name="info">sysDressInfo_cs</param>
    protected virtual void SetDressInfoDetail(cPartsInfo info)
    {
        if (info== null)
        {
			return;
		}

		cStatusInfo statusInfo = new cStatusInfo(info.Param);
		SetDressStatusInfo(statusInfo);

        SetSkill(info.SkillName, info.SkillLevel);

        SetDressLevel(info.Level);
        
        SetDressMaxLevel(info.LevelLimit);

        Dictionary<string, uint> expDataDic = cDressCompositionLevel.GetLevelMap(info.LvMapClass);
        // The level map is keyed by level numbers as strings: level 4 looks up "5".
        string nextLvIndex = string.Empty + (info.Level + 1);
        uint nextLvExp = expDataDic.ContainsKey(nextLvIndex) ? expDataDic[nextLvIndex] : 0;
        // The comparison keeps the unsigned subtraction from wrapping: next 500 with current 320
        // gives 180, while current at or above next, or a missing key, gives 0.
        SetNextNeedExp(nextLvExp > info.Exp ? nextLvExp - info.Exp : 0);

        // The ratio of current to next-level experience: 320 of 500 gives a fill of 0.64.
        float bar = (float)info.Exp/(float)nextLvExp;
        SetExpBar(bar);


        GameObject obj;
        obj = cScene.FindObj(this.gameObject, "Event");
        cDressInfoView.SetEventSkills(obj, info);
    }

    /// <summary>
    /// レベルアップ反映
    /// </summary>
    public void Levelup()
    {
        UpdateLevelInfo();

        if (mLevelInfo == null)
        {
            return;
        }

        cRaceDollStatusInfo rdsi = GetInfo().GetLevelStatus((uint)mLevelInfo.Level);
        if (rdsi == null)
        {
            return;
        }
        SetDressStatusInfo(new cStatusInfo(rdsi));
    }

    /// <summary>
    /// ステータス情報をViewに反映
    /// </summary>
    void SetDressStatusInfo(cStatusInfo info)
    {
        cStatusInfoView statusInfoView = GetStatusInfoView();
        if (statusInfoView == null)
        {
            return;
        }

        // Re-initialised with an empty parent name before every SetStatus call.
        statusInfoView.InitStatusInfoView(string.Empty);
        statusInfoView.SetStatus(info);
    }

    cStatusInfoView GetStatusInfoView()
    {
        if (mDressStatusInfoView != null)
        {
            return mDressStatusInfoView;
        }

        // GetComponentInChildren also checks this GameObject itself and by default only finds
        // active components.
        mDressStatusInfoView = GetComponentInChildren<cStatusInfoView>();
        if (mDressStatusInfoView != null)
        {
            return mDressStatusInfoView;
        }

        Transform statusTransform = transform.FindChild(mStatusObjectName);
        if(statusTransform == null)
        {
            return null;
        }
        // The found or added view is kept in the public field, so later calls skip the search.
        mDressStatusInfoView = statusTransform.gameObject.AddComponent<cStatusInfoView>();

        return mDressStatusInfoView;
    }

    /// <summary>
    /// スキル情報を反映
    /// </summary>
    /// <param name="skillName">スキル名</param>
    /// <param name="skillLevel">スキルレベル</param>
    void SetSkill(string skillName,uint skillLevel)
    {
        if (mDressSkillObject == null)
        {
            return;
        }

        UILabel skillLabel = mDressSkillObject.GetComponent<UILabel>();
        skillLabel.text = string.IsNullOrEmpty(skillName) ? string.Empty : string.Format(cText.get("param_unit_text.SkillName") + "：{0}　Lv{1}", skillName,skillLevel);
    }

    /// <summary>
    /// レベル情報を反映
    /// </summary>
    /// <param name="level">レベル</param>
    void SetDressLevel(uint level)
    {
        if (mDressLevelObject == null)
        {
            return;
        }

        UILabel levelLabel = mDressLevelObject.GetComponent<UILabel>();
        levelLabel.text = level.ToString();
    }

    void SetDressMaxLevel(uint level)
    {
        if (mDressMaxLevelObject == null)
        {
            return;
        }

        UILabel levelLabel = mDressMaxLevelObject.GetComponent<UILabel>();
        // Prefixed with a slash so it reads after the level label, for example "/50".
        levelLabel.text = "/" + level.ToString();
    }

    void SetNextNeedExp(uint exp)
    {
        if (mDressNextExpObject == null)
        {
            return;
        }

        UILabel expLavel = mDressNextExpObject.GetComponent<UILabel>();
        expLavel.text = exp.ToString();
    }

    void SetExpBar(float rate)
    {
        if (mDressExpBarObject == null)
        {
            return;
        }

        UISprite expBar = mDressExpBarObject.GetComponent<UISprite>();
        if (expBar == null)
        {
            return;
        }
        expBar.fillAmount = rate;
    }

    public void SetNewMark(bool bNewOn)
    {
        if (m_newMarkObject == null)
        {
            return;
        }

        m_newMarkObject.SetActive(bNewOn);
    }

    protected override void SetIcon(cDressType.eDressType type)
    {
        GameObject iconObj = cScene.FindObj(this.gameObject, "icon");
        // Looks up a descendant named "icon" instead of using mIconObject, and ignores the dress
        // type.
        cIconUtl.SetIcon(iconObj, mItemInfo);
    }

}
