/*
 * Level view for the feeling gauge. Awake passes the child names for the level label, the point
 * label (twice), the gauge and an empty fifth name to cLevelInfoView.SetPath. SetExpBar is
 * overridden to set the gauge's UISlider value through a coroutine.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class cFeelingLevelInfoView : cLevelInfoView 
{
	private void Awake(){
		string lv = "cmn_font(feeling)";
		string bar = "GaugeFG";
		string mp = "cmn_font(MPoint)";
		SetPath (lv, mp, mp, bar, string.Empty);
	}

	protected override void SetExpBar(float rate)
	{
		// With no gauge name or no gauge child, the bar is left unchanged.
		if (string.IsNullOrEmpty (mExpBarObjectName)) {
			return;
		}
		Transform expObj = base.transform.Find(mExpBarObjectName);
		if (expObj == null){
			return;
		}
		UISlider expSprite = expObj.GetComponent<UISlider>();
		StartCoroutine (co_SetExpBar (expSprite, rate));
	}
	IEnumerator co_SetExpBar(UISlider slider, float rate){
		if (slider == null) {
			yield break;
		}
		// The value is applied one frame later, and a missing UISlider ends the coroutine without
		// any change.
		yield return null;
		slider.value = rate;
	}
}
