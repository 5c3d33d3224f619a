/*
 * Runs the skill-book screen in one of two modes, picked from the GameObject's name. Reference
 * mode shows owned skills and keeps the last open tab in cTemporaryStorage. Selectable mode reads
 * a Skill.SelectInfo at boot and marks its skill as selected and not used. When a choice is
 * decided, it reports the old key and the new key through DecideCallback, then returns to the
 * PassiveSkillSelect scene. At end notification, the old skill's used flag is put back unless a
 * decision was made, the tab is saved in reference mode only, and the footer is raised.
 */
using System.Collections.Generic;
using Common.Game.Const;
using GameSys.Data.IDB.Impl;
using UnityEngine;

/*=============================================================================

    スキルブック用 シーンスクリプト.

===============================================================================*/
[AddComponentMenu("obrerix/Scenes/cScrSkillBook")]
public class cScrSkillBook : cScene
{
    //======================================================================
    //  public types.

    // タブ.
    public enum eTabType : int
    {
        /// <summary>
        /// These int values are the tab indices that SaveTab stores and GetTab reads back; 0 is
        /// both the fallback when nothing is stored and the tab forced in selectable mode.
        /// </summary>
        Copper = 0,    // 銅.
        Silver,        // 銀.
        Gold,          // 金.
        Rainbow,       // 虹(プラチナ/虹スキル).
        Arousal,       // 覚醒.
    }

    // モード.
    private enum eMode : int
    {
        /// <summary>
        /// Reference is the default held in m_mode; only the object name "SkillBook2" switches a
        /// boot to Selectable.
        /// </summary>
        Reference = 1,    // 参照のとき.
        Selectable,       // 選択可能のとき.
    }


    //======================================================================
    //  private members.

    // 「スキルブック」管理.
    private cSkillBookWindowView m_view;

    // 決定したか.
    private bool m_decided;

    // モード.
    private eMode m_mode = eMode.Reference;

    // 選択の情報.
    private Skill.SelectInfo m_selects;

    // 選択しているもの.
    private Skill.cSkillKey m_selected;

    // 選択しているもの.
    private cSkillInfo m_selectedOld;


    //======================================================================
    //  public methods.

    //======================================================================
    //   Aetherエンジンからのメッセージリスナ実装.

    // 起動フェーズ待ちのメッセージ.
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);

        // 決定したフラグをクリア.
        m_decided = false;

        // スキル情報.
        cSkillInfoList skills = SingletonBehaviour<cSkillInfoList>.Instance;
        // Refreshes ownership on the shared cSkillInfoList before anything reads it; the same
        // instance is later handed to the view as info.Skills.
        skills.CheckHaveSkill();

        // モードを選ぶ.
        string name = this.gameObject.name;
        // The match is exact: any other object name, including similar ones, keeps the current
        // mode.
        if (name == "SkillBook2")
        {
            // モード：選択.
            m_mode = eMode.Selectable;
        }

        // 選択した情報.
        if (m_mode == eMode.Selectable)
        {
            // ブートで取ってしまう.
            m_selects = SingletonFactory<cTemporaryStorage>.getInstance().Load(eTemporaryStorage.CUSTOM_SKILL_SELECT_INFO) as Skill.SelectInfo;
            // Selectable mode expects a Skill.SelectInfo stored under CUSTOM_SKILL_SELECT_INFO;
            // the as cast gives null for anything else.
            m_selected = m_selects.SelectSkillKey;
            // A null key, meaning nothing was chosen yet, is looked up as the empty string;
            // m_selectedOld holds whatever that lookup returns, and later code checks it for null.
            string key = m_selected == null ? string.Empty : m_selected.UniqueKey;
            m_selectedOld = skills.GetSkillInfo(key);
        }
        else
        {
            // Reference mode keeps no selection state, so the end handler skips restoring a used
            // flag.
            m_selects = null;
            m_selected = null;
            m_selectedOld = null;
        }
        

        // create "View" which has *Information*.
        {
            // find object of SkillBookWindow(GameObject) in scene.
            GameObject obj = FindUIObject(this.mGUIObjectNames[0]);
            
            // getting a component of "SkillBookWindowView".
            m_view = obj.GetComponent<cSkillBookWindowView>();
            // When the window lacks the view component, boot stops here, so footer setup is
            // skipped as well.
            if (m_view == null)
            {
                Debug.LogError("no SkillBook-window.");
                return;
            }

            // information of skillbook.
            cSkillBookInfo info = new cSkillBookInfo();

            // open tab index.
            info.SelectedTab = GetTab();

            // 選択可能のときは銅タブで固定.
            if(m_mode == eMode.Selectable)
            {
                // Replaces the remembered tab; SetSelectedSkill below can still switch to the
                // selected skill's own tab.
                info.SelectedTab = 0;
            }

            // 持っているスキル.
            info.Skills = skills;

            // 選択可能フラグを立てる.
            if(m_mode == eMode.Selectable)
            {
                // Set only in selectable mode; reference mode leaves the flag as cSkillBookInfo
                // created it.
                info.Selectable = true;
            }

            // 選択したものを設定していく.
            SetSelectedSkill(info, m_selected);

            // create view of SkillBookWindowView component.
            m_view.SetInfo(info);
        }

        // フッダを使わないモードのとき.
        SetupFooter();
    }

    // 起動時に呼ばれる.
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);

        // 選択可能モードで初期化.
        InitSelectableMode();
    }

    // finished of initialize scene status in scene.
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
    }

    // 終了時フェーズ終了時に呼ばれる.
    public override void ListenSceneEndingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneEndingWaitMessage(listener);
    }

    // シャットダウン時の受け取り.
    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
    }

    // シーン有効時に nortifyに渡された listenerから呼ばれる.
    //  溜りフェーズへ遷移する前に呼ばれます.
    //  listener.WaitEndProcess()を呼び出す前にシーンが返した listenerに .
    //    Entryを登録しましょう.
    public override void SceneEndNortifyMessage(IWaitListener listener)
    {
        base.SceneEndNortifyMessage(listener);

        // スキルの使用済みをもとに戻す.
        if (this.m_decided)
        {
        }
        else if (this.m_selectedOld != null)
        {
            // Leaving without deciding restores the used flag that SetSelectedSkill cleared on the
            // previously chosen skill; after a decision, onDecideButton has already marked the new
            // choice as used.
            m_selectedOld.setUsed();
        }


        // 現在タブ記録.
        eTabType tabType = m_view.GetCurrentTab();

        // 参照モードのとき.
        if (m_mode != eMode.Selectable)
        {
            // Saved only in reference mode, so selectable visits, which open on tab 0 or on the
            // selected skill's tab, leave the player's last reference tab untouched.
            SaveTab((int)tabType);
        }

        // フッダ復帰.
        RevertFooter();
    }


    //======================================================================
    //   内部の処理.

    // 選択可能モードで初期化.
    private void InitSelectableMode()
    {
        if (m_mode != eMode.Selectable)
            return;

        // ビューを選択可能モードで初期化する.
        if (m_view != null)
        {
            // Runs in the starting phase, after boot has already given the view its data through
            // SetInfo; a null m_view from an aborted boot is skipped.
            this.m_view.InitSelectableMode(this);
        }
    }

    private void SetupFooter()
    {
        if (m_mode == eMode.Selectable)
        {
            // Lowered only for selectable mode; RevertFooter raises it at end in both modes.
            cScrNavigation.DownFooter();
        }
    }

    private void RevertFooter()
    {
        // Called without a mode check from the end handler.
        cScrNavigation.UpFooter();
    }

    /// <summary>
    /// Turns a key into its cSkillInfo through the shared list; a null key is looked up as the
    /// empty string, and a missing list logs an error and returns null.
    /// </summary>
    private cSkillInfo GetSkillInfoFromSelected(Skill.cSkillKey selected)
    {
        // スキル情報.
        cSkillInfoList skills = SingletonBehaviour<cSkillInfoList>.Instance;
        if (skills == null)
        {
            Debug.LogError("no cSkillInfoList.");
            return null;
        }

        // キーから取る.
        string key = selected == null ? string.Empty : selected.UniqueKey;
        cSkillInfo skill = skills.GetSkillInfo(key);

        return skill;
    }

    // 選択したものを設定していく.
    private void SetSelectedSkill(cSkillBookInfo info0, Skill.cSkillKey selected)
    {
        // スキル情報.
        cSkillInfoList skills = SingletonBehaviour<cSkillInfoList>.Instance;
        if (skills == null)
        {
            Debug.LogError("no cSkillInfoList.");
            return;
        }

        // 選択しているものをクリア.
        skills.ClearSelect();

        // 選択情報から探し出せるようにしておく.
        cSkillInfo skill = GetSkillInfoFromSelected(selected);
        // No matching skill means nothing is marked, and the tab the caller already put in info0
        // stays.
        if(skill == null)
            return;

        // ClearSelect above drops every earlier mark, so at most this one skill is selected;
        // clearing its used flag lets it appear pickable again. Example: a stored skill whose
        // TabType is Gold opens tab 2, even in selectable mode.
        skill.setSelected();

        // 使用済みを解除する.
        skill.clrUsed();

        // そのタブを開く.
        info0.SelectedTab = (int)skill.TabType;
    }

    // 決定が押された.
    public void onDecideButton(cSkillInfo skl0)
    {
        // 決定したフラグを立てる.
        this.m_decided = true;

        // 使用済みにする.
        if (skl0 != null)
        {
            // Marked used in both modes; m_decided set above also stops the end handler from
            // restoring the old skill.
            skl0.setUsed();
        }

        // 選択可能モードかどうか.
        if (m_mode == eMode.Selectable)
        {
            // マスターを出す.
            MstSkill master = skl0 == null ? null : skl0.Master;

            // キーを作る.
            if (master == null)
            {
                // A null skill or a skill without a master reports a null key, which tells the
                // callback that nothing is selected.
                m_selected = null;
            }
            else
            {
                // 作り直す.
                m_selected = new Skill.cSkillKey();

                // スキル情報を入れていく.
                m_selected.id = master.id;
                // Builds a new key object from the master's id and level, so the callback receives
                // the previous key and the new one as separate objects.
                m_selected.lv = master.level;
            }

            // 決定の情報をセットする.
            if (m_selects.DecideCallback != null)
            {
                // Arguments are the key the scene booted with, then the newly decided key or null.
                m_selects.DecideCallback(m_selects.SelectSkillKey, m_selected);
            }

            // カスタムスキル選択シーンに飛ぶ.
            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "PassiveSkillSelect", false, true);
        }
    }

    // キャンセルが押された.
    public void onCancelButton()
    {
        // 選択可能モードかどうか.
        if (m_mode == eMode.Selectable)
        {
            // カスタムスキル選択シーンに飛ぶ.
            cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "PassiveSkillSelect", false, true);
        }
    }

    //-----------------------------------------------------------
    //  程良く記録.

    private void SaveTab(int nTabType)
    {
        cTemporaryStorage tmp = SingletonFactory<cTemporaryStorage>.getInstance();
        // Stored as a boxed int, which GetTab unboxes with a direct cast.
        tmp.Save(eTemporaryStorage.SKILLBOOK_TAB, nTabType);
    }

    private void ClearTab()
    {
        cTemporaryStorage tmp = SingletonFactory<cTemporaryStorage>.getInstance();
        // After removal, GetTab falls back to tab 0.
        tmp.Remove(eTemporaryStorage.SKILLBOOK_TAB);
    }

    private int GetTab()
    {
        cTemporaryStorage tmp = SingletonFactory<cTemporaryStorage>.getInstance();
        object obj = tmp.Load(eTemporaryStorage.SKILLBOOK_TAB);
        // An empty slot gives tab 0; a stored value is unboxed directly, so it must be an int.
        return (obj == null) ? 0 : (int)obj;
    }
}
