/*
 * Connects the active skill list to the race presentation. Skills are added and switched on or off
 * through this behaviour. When skills take effect, the list is split into user skills and NPC
 * skills and passed to the two event handlers. On the user side, showing effects also puts the
 * camera into its skill mode.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Skill; 
using EvviNix.Game; 

public class cSkillCheckBehaviour : MonoBehaviour 
{

	[SerializeField] 
	private Skill.cActuateSkillList GameSkillList;

	public System.Action<List<cSkill>,bool> SkillEffectsEventHandler;
	public System.Action<List<cSkill>,bool> SkillEffectsEnemyEventHandler;

	public cCameraManager CameraMan;
	
	// Use this for initialization
	private void Start () 
	{
		// Callbacks from the skill list go through the one-argument overload, which shows skills
		// without effects; only ActFullTimeSkills passes true.
		GameSkillList.CallbackActEffect = ViewSkillList;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		
	}

	public void UpdateSkillEffect(float timer)
	{
		GameSkillList.UpdateSkillEffect(timer);
	}

	//-----
	private void ViewSkillList(List<cSkill> viewSkills)
	{
		ViewSkillList(viewSkills,false);
	}
	//-----
	private void ViewSkillList(List<cSkill> viewSkills,bool viewEffect)
	{
		if(viewSkills.Count <= 0)return;

		// Skills whose actor is neither user nor npc are passed to neither handler.
		ViewUserSkillList(viewSkills.FindAll (v => v.Actor.Equals(eActor.user)),viewEffect);
		ViewEnemykSkillList (viewSkills.FindAll (v => v.Actor.Equals(eActor.npc)), viewEffect);
	}

	private void ViewUserSkillList(List<cSkill> skills,bool viewEffect)
	{
		if(skills.Count<=0)return;

		if(SkillEffectsEventHandler!=null)SkillEffectsEventHandler.Invoke(skills,viewEffect);

		// エフェクト
		if(viewEffect)ViewSkillActEffect (skills.FirstOrDefault ());
		if (viewEffect && CameraMan != null) 
		{
			CameraMan.SetSkillActive ();
		}
	}

	private void ViewEnemykSkillList(List<cSkill> skills,bool viewEffect)
	{
		if(skills.Count<=0)return;

		if(SkillEffectsEnemyEventHandler!=null)SkillEffectsEnemyEventHandler.Invoke(skills,viewEffect);

		// エフェクト
		if(viewEffect)ViewSkillActEffect (skills.FirstOrDefault ());
	}

	
	private void ViewSkillActEffect(cSkill skill)
	{
		if(skill == null){return;}

	}

	
	public void Active(cSkill skill)
	{
		// Looks up the entry whose skill equals this one; nothing happens if no such entry is in
		// the list.
		SkillInfo tmp = GameSkillList.SkillList.Find (val => (val.Skill.Equals (skill)));
		if (tmp != null) 
		{
			tmp.Active ();
		}
	}
	
	public void ActiveAll()
	{
		GameSkillList.OrderBySpeedDesc ();
		GameSkillList.ActiveAll ();
	}

	public void InActive(cSkill skill)
	{
		SkillInfo tmp = GameSkillList.SkillList.Find (val => (val.Skill.Equals (skill)));
		if (tmp != null) 
		{
			tmp.InActive ();
		}
	}
	
	public void AddSkill(cSkill skill)
	{
		if (skill == null){return;}
			
		GameSkillList.Add (skill);

	}

	public void ActFullTimeSkills()
	{
		GameSkillList.ActFullTimeSkills ();
		// Of the skills just acted on, shows with effects only those that succeeded, belong to a
		// racer, are inherited and are full time.
		List<cSkill> datas = GameSkillList.SkillList.Where (v => 
		v.bSuccess && 
		!v.Actor.Equals(eActor.none)  && 
		v.Skill.PossessionType.Equals(PossessionSkillList.eSkillType.Inherit) && 
		v.Skill.IsFullTime ()
		).Select (v => v.Skill).ToList ();
		ViewSkillList (datas,true);
	}

	public void ActWeatherSkills()
	{
		GameSkillList.ActWeatherSkills ();
	}



	/// <summary>
	/// Collects the act effect paths and the plain effect names of every listed skill, in list
	/// order, keeping duplicates.
	/// </summary>
	public List<string> GetSkillEffectNames()
	{
		List<string> effectNames = new List<string>();
		GameSkillList.SkillList.ForEach (v => 
		{
			effectNames.AddRange(v.Skill.GetActEffectNames());
			effectNames.AddRange(v.Skill.GetEffectNames());
		});
		return effectNames;
	}

}
