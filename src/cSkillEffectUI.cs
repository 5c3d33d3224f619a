/*
 * Drives one skill popup panel. It lives two seconds, or less if stopped, and then destroys
 * itself. On finishing it sets its flags and calls EndAnimationCallback, which the list uses to
 * hide the background.
 */
using System.Collections;
using UnityEngine;

public class cSkillEffectUI : MonoBehaviour
{
	public bool RequestedEndAnimation;
	public bool FinishedAnimation;
	public System.Action EndAnimationCallback;
	public float Speed;
	private cSkillEffectViewInfo Info;

	private void Awake()
	{
		this.RequestedEndAnimation = false;
		this.FinishedAnimation = false;
		TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
		tween.enabled = false;
		// The TweenPosition duration is the base speed that AddAnimationSpeedRate scales.
		this.Speed = tween.duration;
	}

	public void SetSkillInfo(cSkillEffectViewInfo info)
	{
		info.SetInfo(this.gameObject);
		// The coroutine is started by name, so Stop can cancel it with StopCoroutine("Wait").
		this.StartCoroutine("Wait", 2f);
		this.Info = info;
	}

	public void AddAnimationSpeedRate(float rate)
	{
		UITweener[] tweens = this.gameObject.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens) {
			tween.ResetToBeginning();
			// Each child tween restarts with duration Speed times rate; e.g. a 0.5 s base at rate
			// 2 becomes 1.0 s.
			tween.duration = this.Speed * rate;
		}
	}

	private void Update()
	{
		if (this.RequestedEndAnimation && this.FinishedAnimation) {
			Object.Destroy(this.gameObject);
		}
	}

	private IEnumerator Wait(float timer)
	{
		yield return new WaitForSeconds(timer);
		Object.Destroy(this.gameObject);
		this.Finished();
	}

	private void Finished()
	{
		this.FinishedAnimation = true;
		this.RequestedEndAnimation = true;
		if (this.EndAnimationCallback != null) {
			this.EndAnimationCallback();
		}
	}

	/// <summary>
	/// Matches this panel to a skill by id and level; the list uses this to avoid showing duplicate
	/// skills.
	/// </summary>
	public bool Equals(string skillId, int skillLevel)
	{
		if (this.Info == null) {
			return false;
		}
		if (this.Info.Data == null) {
			return false;
		}
		if (skillId == null) {
			return false;
		}
		if (!skillId.Equals(this.Info.Data.SkillId)) {
			return false;
		}
		if (skillLevel != this.Info.Data.SkillLevel) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Cancels the timer, then destroys the panel and finishes right away, so the callback still
	/// runs.
	/// </summary>
	public void Stop()
	{
		this.StopCoroutine("Wait");
		Object.Destroy(this.gameObject);
		this.Finished();
	}
}
