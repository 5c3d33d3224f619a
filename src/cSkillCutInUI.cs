/*
 * Plays a skill cut-in. CutIn shows the CutInA child and builds a skill panel into the UIGrid. It
 * then restarts the animation and starts two sound effects. A coroutine waits for the clip length,
 * then hides CutInA, removes the panel and invokes the finished callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class cSkillCutInUI : MonoBehaviour
{
	const int CutInPanelSeId = 132;
	const float SeDelayTime = 0.9f; 

	public Action FinishedAnimationCallback;

	void Awake () {}
	void Start () {}
	void Update () {}

	public void CutIn(string id, int level, Action finishedCallback)
	{
		Transform trans = this.transform.FindChild("CutInA");
		TransformUtl.SetActive(trans, true);
		SetInfo(id, level);

		trans.animation.Stop();
		trans.animation.Play();
		SoundController.Instance.PlaySe(45, false);
		// The first sound plays at once, while the panel sound waits SeDelayTime seconds in
		// co_PlaySe.
		StartCoroutine(co_PlaySe(CutInPanelSeId));
		
		// The callback is held in a field, so a second CutIn before the first finishes replaces it
		// for both running coroutines.
		FinishedAnimationCallback = finishedCallback;
		StartCoroutine(co_PlayCutIn());
	}

	IEnumerator co_PlayCutIn()
	{
		Transform trans = this.transform.FindChild("CutInA");

		// アニメーションの長さぶん時間が経過するまで待つ
		float time = 0;
		// Elapsed time is summed from frame deltas and compared with the length of the default
		// clip.
		while(time < trans.animation[trans.animation.clip.name].length)
		{
			time += Time.deltaTime;
			yield return null;
		}
		Stop();
		if(FinishedAnimationCallback != null)
		{
			FinishedAnimationCallback.Invoke();
		}
	}

	private void SetInfo(string id, int level)
	{
		GameObject anchor = cGameObjectUtl.FindInChildren(this.gameObject, "UIGrid");
		if(anchor == null){
			return;
		}
		
		UnityEngine.Object p = Resources.Load("Prefabs/Gui/Race/UIEffects/PassiveSkillPanel4");
		GameObject panel = Instantiate(p, Vector3.zero, Quaternion.identity) as GameObject;
		TransformUtl.Reset(panel.transform, anchor.transform);
		cSkillData skillData = cDataContainerUtl.LoadData<cSkillData>(id, level);
		// If the skill data is missing, the panel stays instantiated but unfilled.
		if(skillData == null)
		{
			return;
		}
		cSkillEffectViewInfo skillViewInfo = new cSkillEffectViewInfo(skillData);
		skillViewInfo.SetInfo(panel);
	}

	private IEnumerator co_PlaySe(int seId)
	{
		yield return new WaitForSeconds(SeDelayTime);
		SoundController.Instance.PlaySe(seId,false);
	}
	
	private void Stop()
	{
		Transform ctr = this.transform.FindChild("CutInA");
		TransformUtl.SetActive(ctr, false);
		// アニメーションを止めて、CutInパネルを削除する
		ctr.animation.Stop();
		GameObject anchor = cGameObjectUtl.FindInChildren(this.gameObject, "UIGrid");
		// Removing the grid's children deletes the panels created by SetInfo.
		cGameObjectUtl.RemoveChildren(anchor);
	}
}
