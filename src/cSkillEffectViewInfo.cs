/*
 * Holds a skill's display texts, copied from its skill data, and writes them into a panel's
 * labels. Only children named "FontPosition" are filled, each with a name, a level and a
 * description label.
 */
using UnityEngine;

public class cSkillEffectViewInfo
{
	public cSkillEffectViewInfo(cSkillData data)
	{
		// Data must not be null, because its fields are read at once.
		this.Data = data;
		this.Name = data.Name;
		this.Level = data.SkillLevel;
		this.Description = data.EffectDescription;
	}

	public string Name { get; private set; }

	public int Level { get; private set; }

	public string Description { get; private set; }

	public cSkillData Data { get; private set; }

	public void SetInfo(GameObject panelObj)
	{
		int childCount = panelObj.transform.childCount;
		for (int i = 0; i < childCount; i++) {
			Transform child = panelObj.transform.GetChild(i);
			if (!child.name.Equals("FontPosition")) {
				continue;
			}
			// Each label is looked up by its path under the FontPosition child.
			Transform label = child.FindChild("PSkillName/cmn_font(PSkillName)");
			cNguiUtl.SetLabel(label, this.Name);
			label = child.FindChild("PSkillName/cmn_font(PSkillLvCount)");
			cNguiUtl.SetLabel(label, this.Level.ToString());
			label = child.FindChild("Anchor(Center)/Icon_PSkill_Status/cmn_font(PSkill_SText)");
			cNguiUtl.SetLabel(label, this.Description);
		}
	}
}
