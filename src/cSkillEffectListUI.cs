/*
 * Shows the popup panels and 3D effects for skills activated in a race. When no panel is on
 * screen, a batch of skills is played at once, staggered in time. Otherwise the skills are queued,
 * and Update drains the queue once the grid empties. Each panel is a prefab chosen by skill level,
 * placed in a scroll view. A second coroutine later spawns the particle effects, the sound and the
 * voice for the batch's first skill. Side 0 is always the user's doll and side 1 the opponent's.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class cSkillEffectListUI : MonoBehaviour
{
	/// <summary>
	/// Panel prefabs keyed by skill level; Play chooses from these by level for the user and uses
	/// the first entry for the opponent.
	/// </summary>
	private Dictionary<int, Object> ResourceList = new Dictionary<int, Object>();
	private Queue<Skill.cSkill> EffectQueue = new Queue<Skill.cSkill>();
	/// <summary>
	/// Seconds between successive panels in one batch; the fourth skill (index 3) appears after
	/// 0.45 s.
	/// </summary>
	private float ViewPanelDelayTime = 0.15f;
	/// <summary>
	/// Seconds between a panel appearing and its doll-side effects being played.
	/// </summary>
	private float ViewEffectDelayTime = 0.9f;

	public void LoadResource(int skillLevel, string prefabName)
	{
		Object resource = Resources.Load("Prefabs/Gui/Race/UIEffects/" + prefabName);
		this.ResourceList[skillLevel] = resource;
	}

	private Object GetResource(int skillLevel)
	{
		if (!this.ResourceList.ContainsKey(skillLevel)) {
			return null;
		}
		return this.ResourceList[skillLevel];
	}

	private void Awake()
	{
		UIGrid grid = this.transform.GetComponentInChildren<UIGrid>();
		if (grid != null) {
			// Destroy is deferred until the end of the frame, so walking the children by index
			// with the saved count still visits each of them.
			int childCount = grid.transform.childCount;
			for (int i = 0; i < childCount; i++) {
				Transform child = grid.transform.GetChild(i);
				Object.Destroy(child.gameObject);
			}
			grid.repositionNow = true;

			UITweener tween = grid.GetComponent<TweenAlpha>();
			if (tween != null) {
				// Callbacks set on the grid's alpha tween are cleared.
				tween.onFinished = new List<EventDelegate>();
			}
		}
		this.ViewSkillActiveUI(false);
		cGameObjectUtl.AddComponentOnce<cScrollInfoView>(this.gameObject);
	}

	private void OnDestroy()
	{
		this.ResourceList.Clear();
		this.ResourceList = null;
		this.EffectQueue.Clear();
		this.EffectQueue = null;
	}

	private void Update()
	{
		if (this.EnabledPlayAnimation()) {
			this.ViewNextSkillEffect();
		}
	}

	/// <summary>
	/// Skills are played now only if no panel is showing; otherwise they wait in the queue, and
	/// Update plays them later. Queued skills must have an actor and must not match a queued entry
	/// or a panel that is already displayed.
	/// </summary>
	public void AddSkillEffectList(List<Skill.cSkill> skills, bool viewEffect)
	{
		if (skills.Count <= 0) {
			return;
		}

		if (this.EnabledPlayAnimation()) {
			Skill.cSkill firstSkill = null;
			// Delays use the index in the input list, so skipped skills still leave gaps: a valid
			// skill at index 2 waits 0.3 s.
			for (int i = 0; i < skills.Count; i++) {
				if (!this.EnablePlayEffect(skills[i])) {
					continue;
				}
				this.StartCoroutine(this.co_DelaySkillEffect(skills[i], i));
				if (firstSkill == null) {
					firstSkill = skills[i];
				}
			}
			if (firstSkill != null) {
				SoundController.Instance.PlaySe(45, false);
				if (viewEffect) {
					this.StartCoroutine(this.SetSkillEffect(firstSkill));
				}
			}
		}
		else {
			skills.ForEach(v => {
				if (v.Actor != Skill.eActor.none && !this.EffectQueue.Contains(v) && !this.ExistsSkillEffect(v.Id, v.Level)) {
					this.EffectQueue.Enqueue(v);
				}
			});
		}
	}

	/// <summary>
	/// Time spent paused is not counted, because the inner loop yields without adding deltaTime.
	/// </summary>
	private IEnumerator co_DelaySkillEffect(Skill.cSkill skill, int idx)
	{
		float time = 0f;
		while (time < idx * this.ViewPanelDelayTime) {
			while (cRound.GetManager().IsPaused()) {
				yield return null;
			}
			time += Time.deltaTime;
			yield return null;
		}
		this.Play(skill);
	}

	private void Play(Skill.cSkill skill)
	{
		if (skill == null) {
			return;
		}
		if (!this.EnablePlayEffect(skill)) {
			return;
		}

		cSkillData data = cPlayerManager.GetSkillFromCache(skill.Id, skill.Level);
		if (data == null) {
			return;
		}

		// User skills use the prefab for their level; opponent skills use the first loaded prefab.
		int resourceKey = skill.Actor == Skill.eActor.user ? skill.Level : this.ResourceList.First().Key;
		Object resource = this.GetResource(resourceKey);
		if (resource == null) {
			return;
		}

		GameObject panel = Object.Instantiate(resource) as GameObject;
		if (panel == null) {
			return;
		}

		cScrollInfoView scrollView = this.gameObject.GetComponent<cScrollInfoView>();
		scrollView.AddScrollObject(panel, true);
		this.ViewSkillActiveUI(true);

		cSkillEffectUI effectUI = cGameObjectUtl.AddComponentOnce<cSkillEffectUI>(panel);
		effectUI.SetSkillInfo(new cSkillEffectViewInfo(data));
		effectUI.AddAnimationSpeedRate(1f);
		// When the panel finishes, the background sprites are hidden again.
		effectUI.EndAnimationCallback = this.HideSkillActiveUI;
	}

	private void ViewNextSkillEffect()
	{
		if (this.EffectQueue.Count <= 0) {
			return;
		}
		this.StartCoroutine(this.co_ViewNextSkillEffect());
	}

	private IEnumerator co_ViewNextSkillEffect()
	{
		// Waits until the race timer is running, so queued effects do not play while the race is
		// stopped.
		while (cRound.GetManager().mGameTimer.DeltaTime == 0f || cRound.GetManager().mGameTimer.isStopped) {
			yield return null;
		}
		if (this.EffectQueue.Count <= 0) {
			yield break;
		}

		int index = 0;
		while (this.EffectQueue.Count > 0) {
			Skill.cSkill skill = this.EffectQueue.Dequeue();
			if (!this.EnablePlayEffect(skill)) {
				continue;
			}
			this.ViewSkillActiveUI(skill != null);
			this.Play(skill);
			// Only the first dequeued skill gets doll-side effects and a voice; the rest only get
			// panels.
			if (index++ == 0) {
				this.StartCoroutine(this.SetSkillEffect(skill));
			}
		}

		if (index > 0) {
			this.ViewSkillActiveUI(true);
			SoundController.Instance.PlaySe(45, false);
		}
	}

	private void ViewSkillActiveUI(bool active)
	{
		// Both background sprites are toggled together; only the second one has its tween
		// restarted when shown.
		TransformUtl.SetActiveChild(this.transform, "Sprite(race_bg09b)", active);
		TransformUtl.SetActiveChild(this.transform, "Sprite(race_bg09b2)", active);

		Transform background = this.transform.FindChild("Sprite(race_bg09b2)");
		if (background == null) {
			return;
		}
		if (active) {
			cTweenUtl.ResetTween(background.gameObject);
			cTweenUtl.PlayTween(background.gameObject);
		}
	}

	private void HideSkillActiveUI()
	{
		this.ViewSkillActiveUI(false);
	}

	private bool EnabledPlayAnimation()
	{
		UIGrid grid = this.transform.GetComponentInChildren<UIGrid>();
		if (grid == null) {
			return false;
		}
		// A grid with no children means no panel is showing, which counts as idle.
		return grid.transform.childCount <= 0;
	}

	/// <summary>
	/// After a pause-aware 0.9 s wait, the skill is checked again, so a doll that reached the goal
	/// meanwhile gets no effect.
	/// </summary>
	private IEnumerator SetSkillEffect(Skill.cSkill skill)
	{
		if (skill == null) {
			yield break;
		}

		float time = 0f;
		while (time < this.ViewEffectDelayTime) {
			while (cRound.GetManager().IsPaused()) {
				yield return null;
			}
			time += Time.deltaTime;
			yield return null;
		}

		if (!this.EnablePlayEffect(skill)) {
			yield break;
		}

		cSkillData data = cPlayerManager.GetSkillFromCache(skill.Id, skill.Level);
		if (data == null) {
			yield break;
		}

		int side = skill.Actor == Skill.eActor.user ? 0 : 1;
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(side);

		if (!string.IsNullOrEmpty(data.EffectName)) {
			Debug.LogWarning("EffectNames:{0}", data.EffectName);
			// EffectName can hold several comma-separated names; empty entries are skipped, and
			// each found effect is attached to the doll's "Y" bone.
			string[] effectNames = data.EffectName.Split(',');
			Debug.LogWarning(effectNames.Length);
			foreach (string name in effectNames) {
				if (string.IsNullOrEmpty(name)) {
					continue;
				}
				GameObject obj = cEffectMan.Instance.GetEffect(name);
				if (obj != null) {
					Debug.LogWarning("Name:{0}", name);
					Transform bone = doll.SearchBoneTransform("Y");
					cRaceEffect.GetEffectManager().SetEffect(obj, bone.gameObject, Vector3.zero, Vector3.zero, 0f, true);
				}
			}
		}

		if (data.EffectSeId > 0) {
			SoundController.Instance.PlaySe(data.EffectSeId, false);
		}

		skill.AddActEffect();
		this.PlayVoice(doll, this.GetVoice(data.VoiceIds));
	}

	private int GetVoice(string voiceIdJson)
	{
		if (string.IsNullOrEmpty(voiceIdJson)) {
			return 0;
		}
		// The argument is a JSON int array; e.g. "[3,7]" yields 3 or 7, because Random.Range with
		// int arguments excludes its upper bound. Empty input or an empty array gives 0, which
		// PlayVoice ignores.
		int[] voiceIds = LitJson.JsonMapper.ToObject<int[]>(voiceIdJson);
		if (voiceIds == null || voiceIds.Length <= 0) {
			return 0;
		}
		int index = UnityEngine.Random.Range(0, voiceIds.Length);
		return voiceIds[index];
	}

	private void PlayVoice(cRaceDoll doll, int voiceId)
	{
		if (doll == null) {
			return;
		}
		if (voiceId <= 0) {
			return;
		}
		if (doll.EnabledPlayVoice(true)) {
			Debug.Log("PlayVoice id:{0}", voiceId);
			doll.PlayVoice(voiceId);
		}
	}

	private bool ExistsSkillEffect(string id, int level)
	{
		cSkillEffectUI[] effects = this.gameObject.GetComponentsInChildren<cSkillEffectUI>();
		foreach (cSkillEffectUI effect in effects) {
			if (effect.Equals(id, level)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A skill is shown only if its doll exists and has not reached the goal.
	/// </summary>
	private bool EnablePlayEffect(Skill.cSkill skill)
	{
		if (skill == null) {
			return false;
		}
		int side = skill.Actor == Skill.eActor.user ? 0 : 1;
		cRaceDoll doll = cPlayerManager.GetManager().GetPlayer(side);
		if (doll == null) {
			return false;
		}
		if (doll.IsGoal()) {
			return false;
		}
		return true;
	}

	public void StopSkillEffect()
	{
		cSkillEffectUI[] effects = this.gameObject.GetComponentsInChildren<cSkillEffectUI>();
		if (effects == null) {
			return;
		}
		foreach (cSkillEffectUI effect in effects) {
			effect.Stop();
		}
	}
}
