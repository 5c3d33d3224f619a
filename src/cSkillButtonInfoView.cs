/*
 * Adds a two-state toggle to a skill panel. Each click flips between unselected and selected,
 * shows or hides the child named "Select", and sets the click sound situation on an attached
 * cButtonExpand. ButtonEvent dispatches through a table of actions indexed by the current state,
 * so the state before the click picks the handler, while the sound follows the state after it. A
 * second path, set up by InitButton_forSkillBook, hands clicks to the owning skill book window
 * without changing the toggle state.
 */
using UnityEngine;

using System;
using System.Linq;
using Common;

public class cSkillButtonInfoView : cSkillInfoView
{
    // 定数宣言
    public enum ButtonType {
        Normal = 0,     // 非選択状態
        Select = 1,     // 選択状態

        Max = 2
    }

    private GameObject mSelectFrameObj;     // 選択枠オブジェクト

    private ButtonType mButtonType;         

    /// <summary>
    /// Sized by Max so that each ButtonType value indexes its own handler; Awake fills both slots.
    /// </summary>
    private System.Action[] mButtonEvent = new System.Action[((int)ButtonType.Max)];

    private void Awake()
    {
        // 初期化
        mButtonType      = ButtonType.Normal;
        mButtonEvent[((int)ButtonType.Normal)] = NormalButtonAction;
        mButtonEvent[((int)ButtonType.Select)] = SelectButtonAction;

        // 選択枠オブジェクト取得
        mSelectFrameObj = transform.Find("Select").gameObject;
        // 非表示
        mSelectFrameObj.SetActive(false);
    }

    // 非選択状態かどうかの確認
    public bool IsNormal()
    {
        return (mButtonType == ButtonType.Normal);
    }
    // 選択選択状態かどうかの確認
    public bool IsSelect()
    {
        return (mButtonType == ButtonType.Select);
    }

    // ボタン状態初期化
    public void InitButton()
    {
        mButtonType = ButtonType.Normal;
        mSelectFrameObj.SetActive(false);
    }

    // 非選択状態時のボタン押下処理
    public void NormalButtonAction()
    {
        // 選択状態にして選択枠を表示する
        mButtonType = ButtonType.Select;
        mSelectFrameObj.SetActive(true);
    }

    // 選択状態時のボタン押下処理
    public void SelectButtonAction()
    {
        // 非選択状態にして選択枠を非表示にする
        mButtonType = ButtonType.Normal;
        mSelectFrameObj.SetActive(false);
    }

    // クリック時のイベント（何度も呼ばれる可能性がある事に注意！）
    public void ButtonEvent()
    {
        // 種別で分岐
        int buttonIndex = (int)mButtonType;
        // For example, a click in Normal runs NormalButtonAction, which switches to Select, so
        // SetPlaySESituation then picks Cancel; a click in Select switches back to Normal and
        // picks Decide.
        if(mButtonEvent[buttonIndex] != null) {
            mButtonEvent[buttonIndex]();
        }
        SetPlaySESituation();
    }

    // 効果音の演出を決定
    void SetPlaySESituation()
    {
        SoundController.SfxSituation tmp_situation = SoundController.SfxSituation.Decide;

        if ( IsNormal() == true )
        {
            tmp_situation = SoundController.SfxSituation.Decide;
        }
        else
        {
            tmp_situation = SoundController.SfxSituation.Cancel;
        }
        
        cButtonExpand tmp_expand;
        tmp_expand = this.GetComponent<cButtonExpand>();

        if ( tmp_expand == null ) return;
        
        tmp_expand.SetSituation( tmp_situation );
    }

    //########################################################################################################
    // ####################      以下、スキル本に使用

    cSkillBookWindowView m_skillBook;

    cSkillInfo m_skillInfo;
    public cSkillInfo SkillInfo
    {
        get { return m_skillInfo; }
    }

    /// <summary>
    /// The sound is set from the current toggle state, which this path leaves unchanged, before the
    /// click is forwarded to the skill book.
    /// </summary>
    public void ButtonEvent_forSkillBook()
    {
        SetPlaySESituation();
        m_skillBook.onClickSkill(this);
    }

    public void InitButton_forSkillBook(cSkillBookWindowView parent0, cSkillInfo info0)
    {
        m_skillBook = parent0;
        m_skillInfo = info0;

        cGameObjectUtl.Component<cButtonExpand>(gameObject);
        // The handler is looked up by method name and added to the UIButton on this object.
        var event_ = new EventDelegate(this, "ButtonEvent_forSkillBook");
        var uibutton = GetComponent<UIButton>();
        uibutton.onClick.Add(event_);
    }

    // バトル成功時の表示しているスキル増加で使用
    public void EnableButton(bool bEnable)
    {
        // Turning the collider off keeps the button from receiving clicks, and the button colour
        // is switched to the matching Normal or Disabled state.
        Collider collider_ = GetComponent<Collider>();
        if ( collider_ != null )
        {
            collider_.enabled = bEnable;
        }

        UIButton button = GetComponent<UIButton>();
        UIButtonColor.State state_ = ( bEnable )? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        button.SetState(state_, true);
    }
}
