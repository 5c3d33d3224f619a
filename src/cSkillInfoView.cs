

/*
 * Fills a skill panel from a cSkillData: the name goes to a label, and the skill level picks the
 * panel sprite. The sprite is set on TargetButton when it is assigned, otherwise on this object.
 */
using UnityEngine;
using Common;

public class cSkillInfoView : MonoBehaviour
{
    [SerializeField]
    protected GameObject TargetButton = null;        // ターゲットフレーム

    [SerializeField]
    protected GameObject SkillName    = null;        // スキル名表示用ラベル

    private cSkillData  mSkillData    = null;

    private string mSkillLabelPath = "cmn_font(SkillName)";
    
	// Use this for initialization
	void Start ()
    {
	
	}

    public void SetSkillInfo(cSkillData skillData)
    {
        // Null data leaves the stored data and the display unchanged.
        if(skillData == null) {
            return;
        }

        // 指定されたアイテム情報で上書き 
        mSkillData = skillData;    

        // スキル名セット
        SetSkillName(skillData.Name);

        // スプライトセット
        SetSprite(GetSpriteName(skillData.SkillLevel));
    }

    /// <summary>
    /// The label is looked up in this order: the SkillName field, then the path in mSkillLabelPath
    /// under TargetButton, then the same path under this object.
    /// </summary>
    private void SetSkillName(string skillName)
    {
        GameObject obj = SkillName;
        if(obj == null) { 
            obj = cGameObjectUtl.FindInChildren(TargetButton, mSkillLabelPath);
            if(obj == null) {
                obj = cGameObjectUtl.FindInChildren(this.gameObject, mSkillLabelPath);
            }
        }

        cNguiUtl.SetLabel(obj, skillName);
    }

    private void SetSprite(string spriteName)
    {
        if(TargetButton != null) {
            cSpriteUtl.SetSprite(TargetButton.gameObject, spriteName);
        }
        else {
            cSpriteUtl.SetSprite(this.gameObject, spriteName);
        }
    }

    public cSkillData GetData()
    {
        return mSkillData;
    }

    /// <summary>
    /// Levels 1 to 4 each have their own sprite and level 100 has the fifth; any other level, such
    /// as 7, reuses the level 4 sprite.
    /// </summary>
    private string GetSpriteName(int level)
    {
        string stName_= string.Empty;

        switch((int)level)
        {
            case 1:   stName_ = "cmn_SkillPanel01"; break;
            case 2:   stName_ = "cmn_SkillPanel02"; break;
            case 3:   stName_ = "cmn_SkillPanel03"; break;
            case 4:   stName_ = "cmn_SkillPanel04"; break;
            case 100: stName_ = "cmn_SkillPanel05"; break;
            default:  stName_ = "cmn_SkillPanel04"; break;
        }
        
        return stName_;
    }
}
