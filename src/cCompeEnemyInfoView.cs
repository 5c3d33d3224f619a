/*
 * Fills a competition opponent button from a cCompeEnemyInfo: player name, rank mark, bonus
 * balloon, ranking text, doll icon and background colour. Each child is located by a fixed path,
 * and the button click is wired to invoke ClickAction. On destroy it frees the icon texture
 * through the same path SetIcon used.
 */
using System;
using UnityEngine;

public class cCompeEnemyInfoView : MonoBehaviour
{
    /// <summary>
    /// ボタン処理.
    /// </summary>
    public Action ClickAction;

    /// <summary>
    /// 表示情報.
    /// </summary>
    public cCompeEnemyInfo EnemyInfo;
    /// <summary>
    /// 種別.
    /// </summary>
    public enum eButtonType
    {
        Small,  // 小ボタン.
        Large,  // 大ボタン.
    }
    private eButtonType mType;

    /// <summary>
    /// Set information to button.
    /// </summary>
    /// <param name="info">information</param>
    /// <param name="type">type of button</param>
    public void SetCompeEnemyInfo(cCompeEnemyInfo info, eButtonType type)
    {
        // info must not be null, because its members are read right after.
        EnemyInfo = info;
        mType = type;

        SetPlayerName(info.PlayerName);
        SetRank(info.RunLevelInfo);
        SetBonusNum(info.BonusText);
        SetRanking(info.RankingText);
        SetIcon(info.IconId);
        SetBgColor(info.DollId);

        // The click handler reads ClickAction only when pressed, so the action can be assigned
        // before or after this call.
        cButtonUtl.AddButtonEvent(
            gameObject,
            Click
            );
    }

    private void SetPlayerName(string playerName)
    {
        Transform nameT = transform.Find("UIPanel/Player/Sprite(cmn_bg20)/cmn_font(PlayerName)");
        cNguiUtl.SetLabel(nameT, playerName);
    }

    private void SetRank(cRunLevelInfo info)
    {
        // Without rank info, both rank sprites keep whatever they showed before.
        if (info == null)
        {
            // ランクの情報が無い時は描画しない.
            return;
        }

        // アイコン.
        Transform root = transform.Find("UIPanel/RankMark/Sprite(Rank)");
        cSpriteUtl.SetSprite(root, info.IconName);

        // 背景アイコン.
        root = transform.Find("UIPanel/RankMark/Sprite(RankBG)");
        cSpriteUtl.SetSprite(root, info.BgIconName);
    }

    private void SetBonusNum(string itemText)
    {
        Transform t = transform.Find("UIPanel/Balloon");
        if (t == null)
        {
            return;
        }

        // An empty text deactivates the balloon; a non-empty one writes the label under Tween/Num.
        if (string.IsNullOrEmpty(itemText))
        {
            // 表示しない.
            t.gameObject.SetActive(false);
        }
        else
        {
            // 数表示.
            Transform nameT = t.Find("Tween/Num/cmn_font(Num)");
            cNguiUtl.SetLabel(nameT, itemText);
        }
    }

    private void SetRanking(string rankingText)
    {
        Transform nameT = transform.Find("UIPanel/Rank/Sprite(cmn_bg20)/cmn_font(RankNum)");
        cNguiUtl.SetLabel(nameT, rankingText);
    }

    private void SetIcon(string dollId)
    {
        Transform iconT = transform.Find("UIPanel/Icon/Texture(chr_00001_21)");
        // The icon is loaded at IconAlpha512 and stays owned by this view until DestroyIconTexture
        // releases it.
        cNguiUtl.SetTexture(iconT, cDollImageUtl.LoadTexture(dollId, eIconSize.IconAlpha512));
    }

    private void SetBgColor(string dollId)
    {
        Transform t = transform.Find("UIPanel/Sprite(cmn_comperace_button1_bg)");
        // The background tint is derived from the doll id, not from the player.
        cSpriteUtl.SetColor(t, cDollUtl.GetDollColor(dollId));
    }

    private void Click()
    {
        // 画面遷移用関数を呼ぶ.
        if (ClickAction != null)
        {
            // A null action makes the click do nothing.
            ClickAction();
        }
    }

    private void OnDestroy()
    {
        DestroyIconTexture();
    }

    /// <summary>
    /// アイコン画像破棄.
    /// </summary>
    private void DestroyIconTexture()
    {
        // This path must match the one in SetIcon, or the loaded texture is not released.
        Transform iconT = transform.Find("UIPanel/Icon/Texture(chr_00001_21)");
        cNguiUtl.DestroyTexture(iconT);
    }
}
