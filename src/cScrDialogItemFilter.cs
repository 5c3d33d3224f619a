/*
 * Runs the item filter dialog, with three button groups for filter category, sort key and sort
 * order, each showing one highlighted choice. The starting choice in each group comes from the
 * current global cItemFilter and cItemSort settings. Taps only change pending values in the mTemp
 * fields and move the highlight. Decide writes the pending values into the FilterData cursor set
 * picked by Mode, applies them globally, fires the registered callback and closes; cancel or back
 * closes without applying. The static InitCursor loads a mode's saved strings into the global
 * settings, and FilterData is saved to storage when the scene shuts down.
 */
using System;
using UnityEngine;

/// <summary>
/// 設定シーン.
/// </summary>
public class cScrDialogItemFilter : cScene
{
    /// <summary>
    /// Names the three button groups so TouchProcess knows which highlighted button to swap.
    /// </summary>
    private enum enmDialogType
    {
        Filter,
        Sort,
        Order,
        Max,
    }

    /// <summary>
    /// Picks which saved cursor set in FilterData InitCursor reads and Decide writes: Sale uses
    /// all_cursor, Comp uses comp_cursor and Dress uses dress_cursor.
    /// </summary>
    public enum enmMode
    {
        Sale,
        Comp,
        Dress,
    }

    /// <summary>
    /// The button currently drawn as on in each group; TouchProcess turns it off when another
    /// button in that group is tapped and stores the tapped one in its place.
    /// </summary>
    private UIButton mOnFilterButton;
    private UIButton mOnSortButton;
    private UIButton mOnOrderButton;
    /// <summary>
    /// Pending choices, copied from the global settings in Init and changed by each tap; they reach
    /// FilterData and the global settings only in Decide.
    /// </summary>
    private cItemFilter.eFilterType mTempFilterType;
    private cItemSort.eSortType mTempSortType;
    private cItemSort.eOrderType mTempOrderType;
    /// <summary>
    /// Set through SetTouchButtonCallback and invoked by Decide after the new settings are applied.
    /// </summary>
    private Action mTouchButtonDelegate;

    /// <summary>
    /// Sprite names applied by SetButtonType: the on sprite for the selected button, the off sprite
    /// for the rest, and the press sprite for every button's pressed state.
    /// </summary>
    private string mOnSpriteName = "cmn_button37";
    private string mOffSpriteName = "cmn_button07N_off";
    private string mPressSpriteName = "cmn_button07N_on";

    /// <summary>
    /// Maps each scene object name to the private method called when it is tapped. The two-digit
    /// suffix is the button's position in the matching list in Init, so panelbutton05 is the fifth
    /// filter entry, Glasses, and panelbutton_sort03 is the third sort entry, Rarity.
    /// </summary>
    private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]
    {
        new cScene.cButtonEvent("panelbutton01",         "FilterAll"),
        new cScene.cButtonEvent("panelbutton02",         "FilterRibbon"),
        new cScene.cButtonEvent("panelbutton05",         "FilterGlasses"),
        new cScene.cButtonEvent("panelbutton06",         "FilterBody"),
        new cScene.cButtonEvent("panelbutton07",         "FilterArm"),
        new cScene.cButtonEvent("panelbutton08",         "FilterLeg"),

        new cScene.cButtonEvent("panelbutton_sort01",    "SortGet"),
        new cScene.cButtonEvent("panelbutton_sort02",    "SortLevel"),
        new cScene.cButtonEvent("panelbutton_sort03",    "SortRarity"),
        new cScene.cButtonEvent("panelbutton_sort04",    "SortPower"),
        new cScene.cButtonEvent("panelbutton_sort05",    "SortSpeed"),
        new cScene.cButtonEvent("panelbutton_sort06",    "SortTechnique"),
        new cScene.cButtonEvent("panelbutton_sort07",    "SortStamina"),
        new cScene.cButtonEvent("panelbutton_sort08",    "SortMental"),
        new cScene.cButtonEvent("panelbutton_sort09",    "SortParameter"),

        new cScene.cButtonEvent("panelbutton_order01",   "SelectDescending"),
        new cScene.cButtonEvent("panelbutton_order02",   "SelectAscending"),

        new cScene.cButtonEvent("cmn_button07(ok)",      "Decide"),
        new cScene.cButtonEvent("cmn_button07(cancel)",  "CloseWindow"),
    };

    /// <summary>
    /// Mode must be set before Decide runs. FixFlag must be set before Init runs, since Init passes
    /// it to the filter buttons and each filter tap passes it to TouchProcess.
    /// </summary>
    public enmMode Mode { get; set; }
    public bool FixFlag { get; set; }


    /// <summary>
    /// S00:シーン開始のブート処理.
    /// </summary>
    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        // 基底のシーン開始ブート処理完了待ち追加.
        base.ListenSceneBootPhaseWaitMessage(listener);

        // The first GUI object name is the dialog root; without it no root is set and OnBackButton
        // returns early.
        if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
        {
            // ルートを設定.
            InitRoot(mGUIObjectNames[0]);
        }
    }

    /// <summary>
    /// S02:シーンが開始された時に来るメッセージを Listen する場合は.
    /// このメソッドをオーバーライドしてください.
    /// </summary>
    public override void ListenSceneStartingWaitMessage(IWaitListener listener)
    {
        base.ListenSceneStartingWaitMessage(listener);
        // Plays the dialog-open sound as the scene starts.
        SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
    }

    /// <summary>
    /// S03:シーンが開始された時. シーンのメッセージを受け取れる最初のメソッドです.オーバーライドする場合呼び出してください.
    /// </summary>
    public override void SceneStartNortifyMessage(IWaitListener listener)
    {
        base.SceneStartNortifyMessage(listener);
        // Wires each named object to its handler method by name, then builds the highlight state
        // in Init.
        foreach (cScene.cButtonEvent button in mButtonList)
        {
            cButtonUtl.AddButtonEvent(button.buttonName, this, button.methodName);
        }
        Init();
    }

    public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
    {
        base.ListenSceneShutdownWaitMessage(listener);
        // Writes FilterData to storage on shutdown. Decide only changes it in memory, and this
        // save also runs when the dialog was cancelled.
        SysDataManager.SaveAt<SystemData.FilterData>();
    }


    public void Init()
    {
        // Prefixes for the numbered button objects; InitButton appends 01, 02 and so on.
        string filterButtonName = "panelbutton";
        string sortButtonName = "panelbutton_sort";
        string orderButtonName = "panelbutton_order";

        // Order matters: entry i belongs to the object whose suffix is i+1. Entries with no
        // matching object in the scene are skipped by InitButton.
        cItemFilter.eFilterType[] filterList = new cItemFilter.eFilterType[]
        {
            cItemFilter.eFilterType.All,
            cItemFilter.eFilterType.Ribbon,
            cItemFilter.eFilterType.PartsAll,
            cItemFilter.eFilterType.MaterialAll,
            cItemFilter.eFilterType.Glasses,
            cItemFilter.eFilterType.Body,
            cItemFilter.eFilterType.Arm,
            cItemFilter.eFilterType.Leg,
            cItemFilter.eFilterType.Hair,
            cItemFilter.eFilterType.MaterialDress,
            cItemFilter.eFilterType.MaterialDoll,
            cItemFilter.eFilterType.MaterialEdit,
        };
        cItemSort.eSortType[] sortList = new cItemSort.eSortType[]
        {
            cItemSort.eSortType.Get,
            cItemSort.eSortType.Level,
            cItemSort.eSortType.Rarity,
            cItemSort.eSortType.Power,
            cItemSort.eSortType.Speed,
            cItemSort.eSortType.Technique,
            cItemSort.eSortType.Stamina,
            cItemSort.eSortType.Mental,
            cItemSort.eSortType.Parameter,
        };
        cItemSort.eOrderType[] orderList = new cItemSort.eOrderType[]
        {
            cItemSort.eOrderType.Descending,
            cItemSort.eOrderType.Ascending,
        };

        // The current global settings pick which button starts highlighted and also seed the
        // pending values, so pressing Decide with no tap writes back the same values.
        cItemFilter.eFilterType filterType = cItemFilter.GetFilterType();
        cItemSort.eSortType sortType = cItemSort.GetSortType();
        cItemSort.eOrderType orderType = cItemSort.GetOrderType();

        mTempFilterType = cItemFilter.GetFilterType();
        mTempSortType = cItemSort.GetSortType();
        mTempOrderType = cItemSort.GetOrderType();

        // Only the filter group receives FixFlag; when it is set, every filter button except the
        // current one is disabled.
        mOnFilterButton = InitButton(filterList, filterType, filterButtonName, FixFlag);
        mOnSortButton = InitButton(sortList, sortType, sortButtonName);
        mOnOrderButton = InitButton(orderList, orderType, orderButtonName);
    }
    /// <summary>
    /// Static: loads the saved filter, sort and order strings for eMode into the global settings.
    /// Each string is parsed as an integer and cast to its enum without checking it against the
    /// named members. A value that does not parse falls back to All, Rarity and Ascending
    /// respectively. For example, a saved sort string "2" sets the sort type whose value is 2,
    /// while "abc" sets Rarity.
    /// </summary>
    public static void InitCursor(enmMode eMode)
    {
        var data = SysDataManager.Get<SystemData.FilterData>();
        string strFilterTypeValue   = String.Empty;
        string strSortTypeValue     = String.Empty;
        string strOrderTypeValue    = String.Empty;
        int nFilterTypeValue = 0;
        int nSortTypeValue   = 0;
        int nOrderTypeValue  = 0;

        // flag
        switch (eMode)
        {
            case enmMode.Sale:
                strFilterTypeValue  = data.all_cursor.filterCursor.Val;
                strSortTypeValue    = data.all_cursor.sortCursor.Val;
                strOrderTypeValue   = data.all_cursor.orderCursor.Val;
                break;

            case enmMode.Comp:
                strFilterTypeValue  = data.comp_cursor.filterCursor.Val;
                strSortTypeValue    = data.comp_cursor.sortCursor.Val;
                strOrderTypeValue   = data.comp_cursor.orderCursor.Val;
                break;

            case enmMode.Dress:
                strFilterTypeValue  = data.dress_cursor.filterCursor.Val;
                strSortTypeValue    = data.dress_cursor.sortCursor.Val;
                strOrderTypeValue   = data.dress_cursor.orderCursor.Val;
                break;

            default:
                break;
        }

        // filter
        if (int.TryParse(strFilterTypeValue, out nFilterTypeValue))
        {
            cItemFilter.SetFilterType((cItemFilter.eFilterType)nFilterTypeValue);
        }
        else
        {
            cItemFilter.SetFilterType(cItemFilter.eFilterType.All);
        }

        // sort
        if (int.TryParse(strSortTypeValue, out nSortTypeValue))
        {
            cItemSort.SetSortType((cItemSort.eSortType)nSortTypeValue);
        }
        else
        {
            cItemSort.SetSortType(cItemSort.eSortType.Rarity);
        }
        
        // order.
        if (int.TryParse(strOrderTypeValue, out nOrderTypeValue))
        {
            cItemSort.SetOrderType((cItemSort.eOrderType)nOrderTypeValue);
        }
        else
        {
            cItemSort.SetOrderType(cItemSort.eOrderType.Ascending);
        }
    }

    /// <summary>
    /// Walks one group's buttons by name, prefix plus a two-digit index, and gives each the on or
    /// off sprites. It returns the button whose list entry equals checkType, or null when that
    /// entry's object is not found. With fixFlag it removes each button's cButtonExpand and
    /// disables every button that does not match; otherwise it adds a cButtonExpand where one is
    /// missing.
    /// </summary>
    private UIButton InitButton<T>(T[] checkTypes, T checkType, string buttonName, bool fixFlag = false) where T : IComparable
    {
        UIButton retButton = null;
        for (int i = 0; i < checkTypes.Length; i++)
        {
            // PadLeft keeps two digits: i = 0 looks up prefix01, i = 8 gives 09 and i = 11 gives
            // 12.
            GameObject obj = GameObject.Find(buttonName + (i + 1).ToString().PadLeft(2, '0'));
            if (obj == null)
            {
                continue;
            }
            cButtonExpand makeButtonExpand = obj.GetComponent<cButtonExpand>();
            if (fixFlag)
            {
                if (makeButtonExpand != null)
                {
                    Destroy(makeButtonExpand);
                    makeButtonExpand = null;
                }
            }
            else
            {
                if (makeButtonExpand == null)
                {
                    obj.AddComponent<cButtonExpand>();
                }
            }


            UIButton makeButton = obj.GetComponent<UIButton>();
            bool buttonOn = false;
            // Equals compares the boxed enum values, so only the entry matching the current
            // setting turns on.
            if (checkType.Equals(checkTypes[i]) == true)
            {
                buttonOn = true;
                retButton = makeButton;
            }
            else
            {
                if (fixFlag)
                {
                    Color c = makeButton.defaultColor;
                    makeButton.isEnabled = false;
                }
            }
            // Every found button gets its sprites set, on or off.
            SetButtonType(makeButton, buttonOn);
        }

        return retButton;
    }

    /// <summary>
    /// 選択されたボタンが押された時のコールバック.
    /// </summary>
    /// <param name="callback">コールバック.</param>
    public void SetTouchButtonCallback(Action callback)
    {
        mTouchButtonDelegate = callback;
    }


    /// <summary>
    /// Moves the highlight: turns setButton off, then turns on the button being clicked, taken from
    /// UIButton.current, and returns it as the new highlighted button. Off runs first, so tapping
    /// the already highlighted button leaves it on.
    /// </summary>
    private UIButton SetButtonType(UIButton setButton)
    {
        SetButtonType(setButton, false);
        SetButtonType(UIButton.current, true);

        return UIButton.current;
    }
    /// <summary>
    /// Picks the sprite name before the null checks. A missing button, UISprite or UIImageButton
    /// ends the update at that point, so a button without a UIImageButton still gets its base
    /// sprite. Normal, hover and disabled states all use the on or off sprite, so a disabled
    /// selected button still looks selected.
    /// </summary>
    private void SetButtonType(UIButton button, bool bOn)
    {
        string buttonName = (!bOn) ? mOffSpriteName : mOnSpriteName;

        if (button == null)
        {
            return;
        }
        UISprite sprite = button.GetComponent<UISprite>();
        if (sprite == null)
        {
            return;
        }
        sprite.spriteName = buttonName;
        UIImageButton imageButton = button.GetComponent<UIImageButton>();
        if (imageButton == null)
        {
            return;
        }
        imageButton.normalSprite        = buttonName;
        imageButton.hoverSprite         = buttonName;
        imageButton.pressedSprite       = mPressSpriteName;
        imageButton.disabledSprite      = buttonName;
    }


    /// <summary>
    /// Called by every tap handler after the pending value is set. With fixFlag true the highlight
    /// is left unchanged. The order group and any unknown group both use the order button.
    /// </summary>
    private void TouchProcess(enmDialogType dialogType, bool fixFlag = false)
    {
        if (fixFlag == true)
        {
            return;
        }
        

        switch (dialogType)
        {
            case enmDialogType.Filter:
                mOnFilterButton = SetButtonType(mOnFilterButton);
                break;
            case enmDialogType.Sort:
                mOnSortButton = SetButtonType(mOnSortButton);
                break;
            case enmDialogType.Order:
            default:
                mOnOrderButton = SetButtonType(mOnOrderButton);
                break;
        }
    }

    /// <summary>
    /// Each handler records its value as pending and moves the highlight. Filter handlers pass
    /// FixFlag, so a fixed filter keeps its highlight.
    /// </summary>
    private void FilterAll()
    {
        mTempFilterType = cItemFilter.eFilterType.All;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterParts()
    {
        mTempFilterType = cItemFilter.eFilterType.PartsAll;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterMaterial()
    {
        mTempFilterType = cItemFilter.eFilterType.MaterialAll;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterHair()
    {
        mTempFilterType = cItemFilter.eFilterType.Hair;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterRibbon()
    {
        mTempFilterType = cItemFilter.eFilterType.Ribbon;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterGlasses()
    {
        mTempFilterType = cItemFilter.eFilterType.Glasses;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterBody()
    {
        mTempFilterType = cItemFilter.eFilterType.Body;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterArm()
    {
        mTempFilterType = cItemFilter.eFilterType.Arm;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterLeg()
    {
        mTempFilterType = cItemFilter.eFilterType.Leg;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterMaterialDress()
    {
        mTempFilterType = cItemFilter.eFilterType.MaterialDress;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterMaterialDoll()
    {
        mTempFilterType = cItemFilter.eFilterType.MaterialDoll;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }
    private void FilterMaterialEdit()
    {
        mTempFilterType = cItemFilter.eFilterType.MaterialEdit;
        TouchProcess(enmDialogType.Filter, FixFlag);
    }


    /// <summary>
    /// Sort and order handlers always pass false, so they respond even when FixFlag is set.
    /// </summary>
    private void SortRarity()
    {
        mTempSortType = cItemSort.eSortType.Rarity;
        TouchProcess(enmDialogType.Sort, false);
    }
    private void SortLevel()
    {
        mTempSortType = cItemSort.eSortType.Level;
        TouchProcess(enmDialogType.Sort, false);
    }
    private void SortGet()
    {
        mTempSortType = cItemSort.eSortType.Get;
        TouchProcess(enmDialogType.Sort, false);
    }
    private void SortPower()
    {
        mTempSortType = cItemSort.eSortType.Power;
        TouchProcess(enmDialogType.Sort, false);
    }
    private void SortSpeed()
    {
        mTempSortType = cItemSort.eSortType.Speed;
        TouchProcess(enmDialogType.Sort, false);
    }
    private void SortTechnique()
    {
        mTempSortType = cItemSort.eSortType.Technique;
        TouchProcess(enmDialogType.Sort, false);
    }
    private void SortStamina()
    {
        mTempSortType = cItemSort.eSortType.Stamina;
        TouchProcess(enmDialogType.Sort, false);
    }
    private void SortMental()
    {
        mTempSortType = cItemSort.eSortType.Mental;
        TouchProcess(enmDialogType.Sort, false);
    }
    private void SortParameter()
    {
        mTempSortType = cItemSort.eSortType.Parameter;
        TouchProcess(enmDialogType.Sort, false);
    }


    /// <summary>
    /// Commits the pending choices by storing each as its integer text in the cursor set for Mode;
    /// an order whose enum value is 1 is stored as "1", which InitCursor later parses back. A Mode
    /// outside the three cases writes nothing but still applies the choices globally. The callback
    /// runs after the global settings change, so it sees the new values, and the dialog closes
    /// last.
    /// </summary>
    private void Decide()
    {
        var data = SysDataManager.Get<SystemData.FilterData>();
        switch (Mode)
        {
            case enmMode.Sale:
                data.all_cursor.filterCursor.Val = ((int)mTempFilterType).ToString();
                data.all_cursor.sortCursor.Val = ((int)mTempSortType).ToString();
                data.all_cursor.orderCursor.Val = ((int)mTempOrderType).ToString();
                break;

            case enmMode.Comp:
                data.comp_cursor.filterCursor.Val = ((int)mTempFilterType).ToString();
                data.comp_cursor.sortCursor.Val = ((int)mTempSortType).ToString();
                data.comp_cursor.orderCursor.Val = ((int)mTempOrderType).ToString();
                break;

            case enmMode.Dress:
                data.dress_cursor.filterCursor.Val = ((int)mTempFilterType).ToString();
                data.dress_cursor.sortCursor.Val = ((int)mTempSortType).ToString();
                data.dress_cursor.orderCursor.Val = ((int)mTempOrderType).ToString();
                break;

        }

        // データの更新.
        cItemFilter.SetFilterType(mTempFilterType);
        cItemSort.SetSortType(mTempSortType);
        cItemSort.SetOrderType(mTempOrderType);

        if (mTouchButtonDelegate != null)
        {
            mTouchButtonDelegate();
        }
        EndScene();
    }

    private void SelectAscending()
    {
        mTempOrderType = cItemSort.eOrderType.Ascending;
        TouchProcess(enmDialogType.Order, false);
    }
    private void SelectDescending()
    {
        mTempOrderType = cItemSort.eOrderType.Descending;
        TouchProcess(enmDialogType.Order, false);
    }


    /// <summary>
    /// Cancel: closes without touching FilterData or the global settings, so the pending choices
    /// are dropped.
    /// </summary>
    private void CloseWindow()
    {
        EndScene();
    }

    /// <summary>
    /// Ends this dialog scene in the Common group and sends a back-key message to the Doll group;
    /// nothing happens when no scene loader exists.
    /// </summary>
    private void EndScene()
    {

        cSceneLoader sceneLoader = cSceneLoader.GetMan();

        if (sceneLoader != null)
        {
            sceneLoader.EndScene(cSceneGroup.Group.Common, "DialogItemFilter", "OnEndScene", string.Empty, false);
            cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);
        }
    }

    /// <summary>
    /// Back key handler: ignored unless the scene is in its main state with a root, and while any
    /// TweenScale under the root is still running.
    /// </summary>
    protected override void OnBackButton()
    {
        // 動作中の場合は弾く
        if (this.m_state != cScene.eState.Main) { return; }
        if (m_root == null) { return; }

        TweenScale[] tws = m_root.GetComponentsInChildren<TweenScale>();
        if (tws != null)
        {
            foreach (var tw in tws)
            {
                if (tw.enabled == true) { return; }
            }
        }

        // 各ボタンに対応するSEを鳴らす(先に鳴らさないとSE停止処理によって鳴らなくなる場合がある)
        var buttons = m_root.GetComponentsInChildren<cButtonExpand>() ;
        // Plays the sound of the first cButtonExpand not set to the Decide sound and stops
        // looking, then calls CloseWindow by message.
        if (buttons != null)
        {
            foreach (var button in buttons)
            {
                if (button.Situation != SoundController.SfxSituation.Decide)
                {
                    button.SendMessage("PlaySE");
                    break;
                }
            }
        }

        // ボタン処理
        SendMessage("CloseWindow");
    }
}
