/*
 * Advances the GameObject's legacy Animation by real time, playing its states one after another
 * and raising finished when they run out. PlayAnimation starts a run. On each Update that the
 * Round object's cRound does not mark as paused, UpdateAnimation adds the real time since the
 * previous Update to the state named after the default clip. Once that time passes the clip's
 * length, it plays the next state in enumeration order.
 */
using UnityEngine;

public class cAlwaysAnimation : MonoBehaviour {

 	float	mStartTime;
	int		mAnimationIndex;
	//--------------------------------------------------

	public delegate	void	FinishedDelegate();
	public event FinishedDelegate finished;

	/// <summary>
	/// アニメーションを行うか取得および設定を行います。
	/// </summary>
	public bool EnabledPlayAnimation {get; set;}
	//--------------------------------------------------

	/// <summary>
	/// Start this instance.
	/// </summary>
	void	Start()
	{
		EnabledPlayAnimation = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void	Update()
	{
		bool isPause = this.IsPause();
		if( this.EnabledPlayAnimation && !isPause)
		{
			bool finish = this.UpdateAnimation();
			if( finish == false)
			{
				this.finished();
				this.EnabledPlayAnimation = false;
			}
		}
		// Refreshed on every frame, paused or not, so the next elapsed time covers only one frame
		// and time spent paused is never added.
		this.mStartTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// アニメーションを進めます。
	/// </summary>
	/// <returns><c>true</c>アニメーションが終わっていない</returns>
	/// <returns><c>false</c>アニメーションが終わった</returns>
	public	bool UpdateAnimation()
	{
		// Without an Animation component or a default clip the run counts as finished, so finished
		// fires on the first unpaused Update.
		if( animation == null)
		{
			return false;
		}
		if (animation.clip == null)
		{
			return false;
		}
		
		{
			string doll = "@RaceDoll1";
			string command = "CAMCMD_EYE_FOLLOW_FOR:" + doll + "/0F/cos()";
			this.gameObject.SendMessage("TriggerCommandEventFromSentence", command, SendMessageOptions.DontRequireReceiver);
		}

		float time = animation[animation.clip.name].time;
		float length = animation[animation.clip.name].length;

		float currentTime = Time.realtimeSinceStartup;
		float elapsedTime = currentTime - this.mStartTime;
		// Time is driven by hand from real time; for example, a state time of 1.2 with 0.016 s
		// elapsed becomes 1.216.
		float newTime = animation[animation.clip.name].time + elapsedTime;
		animation[animation.clip.name].time = newTime;

		// With states A, B and C, reaching the end moves the index from 0 to 1 and plays B; index
		// 3 finds no state, so false is returned and the run ends.
		if ( newTime >= length)
		{
			this.mAnimationIndex ++;
			string name = this.GetAnimationName(this.mAnimationIndex);
			if( name == null)
			{
				return false;
			}

			if (animation[name] != null)
			{
				animation.Play(name);
			}
		}

		return true;
	}

	public bool IsPause()
	{
		// Called on every Update, so a Round object with a cRound component must exist while this
		// component runs.
		GameObject roundObject = GameObject.Find("Round");
		cRound round = roundObject.GetComponent<cRound>();
		return round.bPause;
	}

	/// <summary>
	/// アニメーションを再生します。
	/// </summary>
	public	void	PlayAnimation()
	{
		this.mStartTime	= Time.realtimeSinceStartup;
		this.mAnimationIndex = 0;

		this.EnabledPlayAnimation	= true;
	}

	/// <summary>
	/// 指定したインデックスのアニメーション名を取得します。
	/// </summary>
	/// <returns>アニメーション名</returns>
	/// <param name="animIdx">アニメーションインデックス</param>
	string	GetAnimationName(int animIdx)
	{
		if( animIdx <= -1)
		{
			return null;
		}
		
		int idx = 0;
		foreach( AnimationState state in animation)
		{
			if( animIdx == idx)
			{
				return state.name;
			}
			idx ++;   
		}

		return null;
	}
}
