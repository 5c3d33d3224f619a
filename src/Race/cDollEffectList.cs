/*
 * Keeps looping effects attached to a doll, with one entry per effect name and a reference count,
 * so repeated Add calls share one object and only the last matching Remove destroys it. Add reuses
 * an entry by name; otherwise it takes an object from cEffectMan and hands it to the race effect
 * manager, which parents it and makes it trace the doll's "Y" bone with no time limit. Remove by
 * group or by name decrements each matching entry and destroys the objects whose count reached
 * zero, while RemoveAll destroys everything whatever the counts.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Race
{
/// <summary>
/// エフェクト集管理クラス
/// </summary>
public class cDollEffectList 
{
	private cRaceDoll Doll = null;	// ドールオブジェクト
	
	private List<cDollEffect> EffectList = new List<cDollEffect>();	// エフェクト集

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="doll">親ドールオブジェクト</param>
	public cDollEffectList(cRaceDoll doll) 
	{
		this.Doll = doll;
	}
	
	/// <summary>
	/// エフェクト集の追加
	/// </summary>
	/// <param name="groupId">グループID</param>
	/// <param name="effectName">エフェクト名</param>
	public void Add(int groupId, string effectName) 
	{
		// Lookup is by name only, so a second Add with the same name but another groupId just
		// raises the count and the entry keeps its first group.
		cDollEffect effect = EffectList.Find((v) => v.EffectName.Equals(effectName));
		if (effect != null) {
			// 生成済みの場合は、参照数を増やす
			effect.Increment();
			return;
		}

		// 生成して、エフェクト集に追加
		cRaceEffect raceEffect = cRaceEffect.GetEffectManager();
		// When no object is returned, nothing is added and no count changes.
		GameObject obj = cEffectMan.Instance.GetEffect(effectName);
		if (obj == null) {
			return;
		}
		// A limited time of -1 never expires; the returned object is the same one passed in, now a
		// child of the effect manager.
		obj = raceEffect.SetEffect(obj, Doll.SearchBoneTransform("Y").gameObject,
					             Vector3.zero, 
					             Vector3.zero, 
					             -1f,			// 無期限
					             true);
		obj.GetComponent<cEffectSource>().SetLoop(true);
		EffectList.Add(new cDollEffect(groupId, effectName, obj));
	}

	/// <summary>
	/// エフェクトの削除（システム的なエフェクト向け）
	/// </summary>
	/// <param name="groupId">グループID</param>
	public void Remove(int groupId) 
	{
		// このグループのエフェクトをリストアップ
		List<cDollEffect> targets = EffectList.FindAll((v) => v.GroupId == groupId);
		// An unknown group is a no-op.
		if (targets.Count <= 0) {
			return;
		}
	
		// 参照数を１つ減らす
		targets.ForEach((v) => v.Decrement());
		
		// 参照数０のものを削除
		List<cDollEffect> refs = targets.FindAll((v) => !v.ExistsReference());
		if (refs.Count <= 0) {
			return;
		}
		foreach (cDollEffect v in refs) {
			if (v.Effect != null) {
				GameObject.Destroy(v.Effect);	// エフェクトの削除
			}
		}
		// Scanning the whole list is enough here, because entries start at count 1 and are dropped
		// as soon as they reach zero, so only the targets just decremented can match.
		EffectList.RemoveAll((v) => !v.ExistsReference());
	}

	/// <summary>
	/// エフェクトの削除（スキルなどの個別エフェクト用）
	/// </summary>
	/// <param name="effectName">エフェクト名</param>
	public void Remove(string effectName) 
	{
		// エフェクト名指定のものをリストアップ
		List<cDollEffect> targets = EffectList.FindAll((v) => v.EffectName.Equals(effectName));
		if (targets.Count <= 0) {
			return;
		}
	
		// 参照数を１つ減らす
		targets.ForEach((v) => v.Decrement());
		
		// 参照数０のものを削除
		List<cDollEffect> refs = targets.FindAll((v) => !v.ExistsReference());
		if (refs.Count <= 0) {
			return;
		}
		foreach (cDollEffect v in refs) {
			if (v.Effect != null) {
				GameObject.Destroy(v.Effect);	// エフェクトの削除
			}
		}
		EffectList.RemoveAll((v) => !v.ExistsReference());
	}

	/// <summary>
	/// 全エフェクトの削除
	/// ドール削除時に呼ばれる
	/// </summary>
	public void RemoveAll()
	{
		foreach (cDollEffect v in EffectList) {
			if (v.Effect != null) {
				GameObject.Destroy(v.Effect);	// エフェクトの削除
			}
		}
		// Counts are discarded, so later Remove calls find nothing.
		EffectList.Clear();
	}


}
}


//EOF
