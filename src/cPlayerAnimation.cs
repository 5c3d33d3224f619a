/*
 * Drives the cCharacter found under this object, looking it up again on every call. It remembers
 * the motion and variation last requested. Each frame it applies the stored speed to that clip.
 * When a play-once motion finishes, it moves to cChrMot.GetNext and plays the following motion.
 * The play methods do nothing when no character is found.
 */
using UnityEngine;
using System;
using EvviNix.Game.Const;

/// <summary>
/// ドールアニメーション制御
/// </summary>
public class cPlayerAnimation : MonoBehaviour
{
    #region param
    /// <summary>
    /// Motion and variation of the last requested play; Update uses them to find the clip name and
    /// to detect when the motion changes.
    /// </summary>
    private int mPlayingMotId;
    private int mPlayingVarId;
    // generic speed animation
    private float AnimationSpeed = 1f;
    #endregion

    #region simple function
    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
    }
    #endregion

    #region func
    // Update is called once per frame
    void Update()
    {
        cCharacter chr = this.gameObject.GetComponentInChildren<cCharacter>();
        if (chr != null)
        {
            if (chr.animation != null)
            {
                // The speed goes to the clip named from the stored ids, so SetAnimationSpeed takes
                // effect on the next frame.
                string name = cChrMot.MakeName(mPlayingMotId, mPlayingVarId);
                if (chr.animation[name] != null)
                {
                    chr.animation[name].speed = AnimationSpeed;
                }
                
                int currMotId = mPlayingMotId;
                // Only a play-once motion that has stopped advances to its follow-up motion.
                if (chr.isOnce(mPlayingMotId) && !chr.isPlaying())
                {
                    mPlayingMotId = cChrMot.GetNext(mPlayingMotId);
                }
                
                // A new motion is played only when the next id is positive and differs from the
                // previous one.
                if (mPlayingMotId > 0 && currMotId != mPlayingMotId)
                {
                    int variationNum = chr.GetVariationMax(mPlayingMotId);
                    int newVariationId = UnityEngine.Random.Range(0, variationNum);
                    // The previous variation is kept if it still exists: variation 3 on a motion
                    // with 2 variations is replaced by a random 0 or 1.
                    if (this.mPlayingVarId >= variationNum)
                    {
                        this.mPlayingVarId = newVariationId;
                    }
                    chr.Play(mPlayingMotId, mPlayingVarId);
                }
            }
        }
    }

    /// <summary>
    /// アニメーション再生中判定
    /// </summary>
    public bool IsPlayAnimation()
    {
        cCharacter chr = base.gameObject.GetComponentInChildren<cCharacter>();
        if (chr == null) { return false; }
        
        return chr.isPlaying();
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    /// <param name="motId">Mot identifier.</param>
    public void PlayAnimation(int motId) { PlayAnimation(motId, 0); }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    /// <param name="motId">Mot identifier.</param>
    /// <param name="variationId">Variation identifier.</param>
    public void PlayAnimation(int motId, int variationId)
    {
        cCharacter chr = base.gameObject.GetComponentInChildren<cCharacter>();
        if (chr == null) { return; }

        this.mPlayingMotId = motId;
        this.mPlayingVarId = variationId;
        chr.Play(this.mPlayingMotId, variationId);
    }

    /// <summary>
    /// アニメーション再生（途中から再生）
    /// </summary>
    /// <param name="motId"></param>
    /// <param name="time"></param>
    public void PlayAnimationContinue(int motId, float time) { PlayAnimationContinue(motId, 0, time); }

    /// <summary>
    /// アニメーション再生（途中から再生）
    /// </summary>
    /// <param name="motId"></param>
    /// <param name="variationId"></param>
    /// <param name="time"></param>
    public void PlayAnimationContinue(int motId, int variationId, float time)
    {
        cCharacter chr = base.gameObject.GetComponentInChildren<cCharacter>();
        if (chr == null) { return; }

        this.mPlayingMotId = motId;
        this.mPlayingVarId = variationId;
        chr.Play(this.mPlayingMotId, variationId);
        // Play starts from the beginning, so the time is set afterwards on whichever clip is now
        // playing.
        chr.animation[cAnimationUtl.AnimationNameIsPlaying(chr.gameObject)].time = time;
    }

    /// <summary>
    /// 再生中MotId取得
    /// </summary>
    public int GetPlayingMotId()
    {
        return this.mPlayingMotId;
    }

    public float GetPlayingMotTime()
    {
        cCharacter chr = this.gameObject.GetComponentInChildren<cCharacter>();
        // -1 signals that there is no character or no animation component.
        if (chr == null || chr.animation == null) { return -1f; }
        return chr.animation[cAnimationUtl.AnimationNameIsPlaying(chr.gameObject)].time;
    }

    public void SetAnimationSpeed(float speed)
    {
        AnimationSpeed = speed;
    }
    #endregion
}
