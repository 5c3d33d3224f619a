using UnityEngine;

/// <summary>
/// 1パーツ分.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEventSkillFor1Parts4View")]
public class cEventSkillFor1Parts4View : cEventSkillFor1PartsView<cEventSkill3InfoView> {
}
