/*
 * Plays a sound effect when an NGUI button is clicked, choosing which effect from a per-button
 * entry that is looked up by the object's name in the menu text manager. Start resolves that entry
 * once and stores both the situation and a flag saying playback is set up. SetSituation sets the
 * same two fields directly and can override what Start found. A click goes through OnClick to
 * PlaySE, which needs both the flag and EnableSE, while ForcePlaySE checks only the flag. Every
 * playback goes through the shared SoundController instance.
 */
using UnityEngine;

/// <summary>
/// 拡張ボタンクラス
/// <para>UIButtonに加えて以下の機能を追加しています</para>
/// <para>SE再生機能</para>
/// </summary>
public class cButtonExpand : MonoBehaviour
{
    /// <summary>
    /// Stays false until Start finds an entry or SetSituation is called, so a button with no entry
    /// never plays anything.
    /// </summary>
    private bool mbPlaySE;                                  //SE再生フラグ
    private SoundController.SfxSituation mSituation;        //SE種類

    /// <summary>
    /// Defaults to true; turning it off mutes click playback only and does not affect ForcePlaySE.
    /// </summary>
    private bool enableSE = true;

    /// <summary>
    /// 再生するSEの状況
    /// </summary>
    public SoundController.SfxSituation Situation
    {
        get { return this.mSituation; }
    }
    /// <summary>
    /// SE再生が有効か
    /// </summary>
    public bool EnableSE
    {
        get { return enableSE; }
        set { enableSE = value; }
    }

    void Start() {
        // The do/while(false) body runs once, and break leaves it early on a missing manager or an
        // empty entry, which leaves mbPlaySE false.
        do
        {
            cMenuTextManager textMan = cMenuTextManager.GetManager();
            if (textMan == null)
            {
                break;
            }

            //ボタンSE情報を取得
            string[] strs = textMan.GetButtonSEs( this.name );
            //探索
            string result = strs == null ? "Decide" : strs[ 1 ];
            // When the manager has no row for this name, "Decide" is used; otherwise the row's
            // second element names the effect, and an empty value stops setup here.
            if (string.IsNullOrEmpty( result ))
            {
                //探索失敗
                break;
            }

            //SEをセット
            mbPlaySE = true;
            mSituation = GetSituation( result );
        } while (false);
    }

    /// <summary>
    /// Reached through the OnClick message, so a click plays the effect only when playback is set
    /// up and EnableSE is true.
    /// </summary>
    void OnClick()
    {
        PlaySE();
    }

    /// <summary>
    /// SEの状況のセット
    /// </summary>
    /// <param name="situation"></param>
    public void SetSituation( SoundController.SfxSituation situation )
    {
        // Setting a situation also turns playback on, so it works even when Start found no entry.
        mbPlaySE = true;
        this.mSituation = situation;
    }
    /// <summary>
    /// 強制的にSE再生を行う
    /// </summary>
    public void ForcePlaySE()
    {
        // Unlike PlaySE, this ignores EnableSE, so it still plays when click sounds are switched
        // off.
        if (!mbPlaySE)
        {
            return;
        }

        //SE再生開始
        SoundController.Instance.PlaySfx( this.mSituation );
    }

    /// <summary>
    /// SE再生
    /// </summary>
    private void PlaySE()
    {
        if (!mbPlaySE)
        {
            return;
        }

        if( !EnableSE )
        {
            return;
        }

        //SE再生開始
        SoundController.Instance.PlaySfx( this.mSituation );
    }

    /// <summary>
    /// 情報探索
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private SoundController.SfxSituation GetSituation( string str )
    {
        // Any string other than the five cases, for example "Open", falls through to default and
        // keeps Decide.
        SoundController.SfxSituation result = SoundController.SfxSituation.Decide;

        switch (str)
        {
            case "Decide":
                {
                    result = SoundController.SfxSituation.Decide;
                    break;
                }
            case "Cancel":
                {
                    result = SoundController.SfxSituation.Cancel;
                    break;
                }
            case "Back":
                {
                    result = SoundController.SfxSituation.Back;
                    break;
                }
            case "OpenDialog":
                {
                    result = SoundController.SfxSituation.OpenDialog;
                    break;
                }
            case "CloseDialog":
                {
                    result = SoundController.SfxSituation.CloseDialog;
                    break;
                }
            default:
                {
                    break;
                }
        }

        return result;
    }
}
