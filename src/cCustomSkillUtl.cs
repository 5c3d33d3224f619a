/*
 * Small entry points for the custom skill screens. One stores a scene value and switches scenes,
 * and the others construct a PossessionSkillList from either a doll's parameters or two skill
 * dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カスタムスキルユーティリティ
/// </summary>
public class cCustomSkillUtl
{
    /// <summary>
    /// カスタムスキル確認画面へ遷移する
    /// </summary>
    /// <param name="sceneName"></param>
    public static void ViewCustomSkill(cScene.cChangeScene sceneName)
    {
        //一時格納
        SingletonFactory<cTemporaryStorage>
                .getInstance(false)
                .Save(Common.Game.Const.eTemporaryStorage.CUSTOM_SKILL_PAGE_TYPE, sceneName);

        // The scene value is saved under CUSTOM_SKILL_PAGE_TYPE before the change, so it is
        // already in temporary storage when the CustomSkillList scene in the Mission group starts.
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Mission,
                       "CustomSkillList", false, true);
    }


    /// <summary>
    /// カスタム／覚醒／継承スキルリストの作成
    /// </summary>
    /// <param name="param"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static PossessionSkillList GetPossessionSkillList(cMenuDollParameterInfo param, PossessionSkillList.eSkillType type = PossessionSkillList.eSkillType.All)
    {
        // Each call builds a new list; nothing is cached between calls.
        return new PossessionSkillList(param, type);
    }

    /// <summary>
    /// カスタム／覚醒／継承スキルリストの作成
    /// </summary>
    /// <param name="awakeSkillList"></param>
    /// <param name="inheritSkillList"></param>
    /// <returns></returns>
    public static PossessionSkillList GetPossessionSkillList(Dictionary<string, Skill.cSkillKey> awakeSkillList, Dictionary<string, Skill.cSkillKey> inheritSkillList)
    {
        return new PossessionSkillList(awakeSkillList, inheritSkillList);
    }
}
