/*
 * Fills the detail screen for the player's main doll. It sets the doll's name and period, an
 * event-skill window built from its visual equipment, its passive skills, the user's name and last
 * login, equipment names per slot, parameter ranks, and a total rank from combat power. Every path
 * is resolved through GetPath under the first GUI root's right slide anchor. The back button is
 * then set to return to the scene this one was opened from.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// 詳細メニューでのキャラ情報（ステータス・固有スキル）
/// DollDetail.unity用
/// </summary>
public class cScrDollDetail : cScene
{
	/// <summary>
	/// Paths are relative to "Anchor(right)/right_slide/"; GetPath adds the root and anchor.
	/// </summary>
	private string mDollNameLabelName = "FriendInfo/cmn_font(name)";
	private string mDollPeriodLabelName = "FriendInfo/cmn_font(Period)";
	private string mUserNameLabelName = "FriendInfo/cmn_font(UserName)";
	private string mUserLoginLabelName = "FriendInfo/cmn_font(UserLogin)";
    private string mEquipTextObjectName = "Sprite (cmn_bg07)/UITable/01_Equip";
    private string mVisualTextObjectName = "Sprite (cmn_bg07)/UITable/02_Equip";
    private string mEventSkillWindowObjectName = "Sprite (cmn_bg07A)/EV";
    private string mSkillWindowObjectName = "Sprite (cmn_bg07C)/Skill/Scroll View";
    private string c_strParamObjPath = "Sprite (cmn_bg07B)/status";
    private string mTotalRankObjectPath = "Sprite (cmn_bg07B)/Rank/Sprite(cmn_bg22)/cmn_font";

    public override void SceneStartNortifyMessage(IWaitListener listener) 
    {
        base.SceneStartNortifyMessage(listener);
		Init();
    }

    public override void SceneEndNortifyMessage(IWaitListener listener)
	{
        End();
        base.SceneEndNortifyMessage(listener);
    }

    /// <summary>
    /// 画面の初期化
    /// </summary>
	private void Init()
	{
		// 詳細画面はキャラメニュー画面でしか開かない
		// なのでどの画面から開かれているか気にしなくていい
		cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
        cMenuDollParameterInfo param = doll.ParamInfo;

		SetDollName(param.Name);
		SetDollPeriod(param.TurnInfo.MakePeriodText());
        SetEventSkill(this.GetPath(this.mEventSkillWindowObjectName), doll.GetEventSkillDataList());
        SetSkill(this.GetPath(this.mSkillWindowObjectName), doll.GetPassiveSkillDataList());
		SetUserName(cUserDataManager.GetManager().GetUserName());
		SetUserLoginTime(cUserDataManager.GetManager().GetLatestLoginText());
        
		SetEquipName(this.GetPath(this.mEquipTextObjectName), param.EquipInfo);
        SetEquipName(this.GetPath(this.mVisualTextObjectName), param.VisualEquips);
        // Parameters are recalculated before the ranks and combat power read them.
        param.CalcParameters(null);
        string aRet = this.GetPath(c_strParamObjPath);
        SetDollParameterRanks(aRet, param, true);
		// Combat power comes from doll id, level and the parameter equipment list; it is cast to
		// uint and turned into a total rank text.
		uint powerVal = (uint)cDollUtl.GetCombatPower(param.DollId, (uint)param.LevelInfo.Level, param.ParamEquips.InfoList.ToArray());
        SetDollTotalRank(this.GetPath(this.mTotalRankObjectPath), cStatusInfo.GetTotalRank(powerVal).ToString());
		// 戻るボタンからここ（前の画面）に戻ってくることを指定する
		cSceneLoader.SceneChangeContext context = cSceneLoader.GetContext();
		cScrCommon.SetBackScene(context.sceneFromGroup, context.sceneFrom);
	}

	private void End()
	{
	}

	/// <summary>
	/// ドール名をセット
	/// </summary>
	/// <param name="name">Name.</param>
	private void SetDollName(string name)
	{
		this.SetText(this.GetPath(this.mDollNameLabelName), name);
	}

	/// <summary>
	/// ドールマスタ期間をセット
	/// </summary>
	/// <param name="period">Period.</param>
	private void SetDollPeriod(string period)
	{
		this.SetText(this.GetPath(this.mDollPeriodLabelName), period);
	}

	/// <summary>
	/// ユーザー名をセット
	/// </summary>
	/// <param name="name">Name.</param>
	private void SetUserName(string name)
	{
		this.SetText(this.GetPath(this.mUserNameLabelName), name);
	}

	/// <summary>
	/// ユーザーの最終ログイン時刻のセット
	/// </summary>
	/// <param name="time">Time.</param>
	private void SetUserLoginTime(string time)
	{
		this.SetText(this.GetPath(this.mUserLoginLabelName), time);
	}

    /// <summary>
    /// The window content is tallied from the main doll's visual equipment; skillList is not read.
    /// </summary>
    private void SetEventSkill(string strPath, List<cSkillData> skillList)
    {
        cMenuDoll doll = cMenuDollManager.GetManager().GetMainDoll();
        var visualEquips = doll.ParamInfo.VisualEquips;
        var eventSkillInfo = visualEquips.Tally(null);
        GameObject eventSkillWindowObj = FindUIObject(strPath);
        if (eventSkillWindowObj == null)
        {
            Debug.LogError("no-panel. " + strPath);
            return;
        }
        cEventSkillWindowInfoView evInfoView = eventSkillWindowObj.GetComponent<cEventSkillWindowInfoView>();
        if (evInfoView != null)
        {
            evInfoView.SetInfo(eventSkillInfo, 9999);
        }
        else
        {
            Debug.LogError("no cEventSkillWindowInfoView-component.");
        }
    }

    /// <summary>
    /// 定義されているスキル情報をセット
    /// </summary>
    /// <param name="skillList">Skill list.</param>
    private void SetSkill(string path, List<cSkillData> skillList)
    {
        GameObject targetGameObject = FindUIObject(path);
        if (targetGameObject == null)
        {
            return;
        }

        cSkillScrollInfoView scrScrollView = cUtl.GetComponent<cSkillScrollInfoView>(targetGameObject);
        // Existing scroll entries are deleted first so a repeated Init does not stack duplicate
        // passive panels.
        scrScrollView.DeleteScrollObjectAll(false);
		scrScrollView.SetInfoView(cSkillScrollInfoView.eType.PassivePanel, skillList, null, null);
    }

    /// <summary>
    /// ドール総合ランク
    /// </summary>
    private void SetDollTotalRank(string path, string rank)
	{
        GameObject targetGameObject = FindUIObject(path);
        cNguiUtl.SetLabel(targetGameObject, rank);
	}

    /// <summary>
    /// The six labels e01 to e06 map in order to Hair, Ribbon, Glasses, Body, Arm and Leg, and
    /// info.Info is indexed by the enum value. Example: label e03 shows the Glasses slot, and an
    /// empty slot blanks its label. A null info leaves all labels untouched.
    /// </summary>
    private void SetEquipName(string path, cMenuDollEquipInfo info)
	{
		if (info == null) return;

        string[] param_strings = new string[] { "/cmn_font(e01)", "/cmn_font(e02)", "/cmn_font(e03)", "/cmn_font(e04)", "/cmn_font(e05)", "/cmn_font(e06)" };
        cDressType.eDressType[] param_types = new cDressType.eDressType[] { cDressType.eDressType.Hair, cDressType.eDressType.Ribbon, cDressType.eDressType.Glasses, cDressType.eDressType.Body, cDressType.eDressType.Arm, cDressType.eDressType.Leg };

		cPartsInfo[] infoList = info.Info;
        cPartsInfo info0 = null;
        for (int i = 0, len = param_strings.Length; i < len; i++)
		{
			info0 = infoList[(int)param_types[i]];
			if (info0 == null)
			{
                SetText(path + param_strings[i], string.Empty);
				continue;
			}
            SetText(path + param_strings[i], info0.Name);
		}
	}

    private void SetText(string path, string text)
    {
        GameObject targetGobj = FindUIObject(path);
        cNguiUtl.SetLabel(targetGobj, text);
    }


    /// <summary>
    /// Example: with a root named "DollDetail", mDollNameLabelName resolves to
    /// "DollDetail/Anchor(right)/right_slide/FriendInfo/cmn_font(name)".
    /// </summary>
    private string GetPath(string path)
    {
        return this.mGUIObjectNames[0] + "/" + "Anchor(right)/right_slide/" + path;
    }
}
