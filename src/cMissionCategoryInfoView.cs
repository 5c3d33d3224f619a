/*
 * A Unity component that fills one mission category row from a cMissionCategoryInfo: the name
 * label, progress percent, progress icon, level pips, rank label and the attribute bonus panel.
 * SetMissionCategoryInfo is the entry point and calls each setter in turn. Each setter first
 * checks its inspector-assigned object and does nothing when that object is missing. The bonus
 * panel shows one sprite per attribute type, a multiplier label, and a remaining-time count with a
 * day, hour or minute unit.
 */
using System;
using EvviNix.Game.Const;
using UnityEngine;

public class cMissionCategoryInfoView : MonoBehaviour
{
    public GameObject mMissionCategoryNameObject;

    public GameObject mBoxCompletePercent;

    public GameObject mMissionProgressObject;

    public GameObject mAttributeBonusObject;

    public GameObject mProgressIconObject;
    public GameObject mLevelObject;

    public GameObject mRankObject;

    /// <summary>
    /// Set before any drawing, so other code can read which info the row shows.
    /// </summary>
    public cMissionCategoryInfo Info {
        get;
        private set;
    }

    public void SetMissionCategoryInfo(cMissionCategoryInfo info)
    {
        this.Info = info;
        this.SetMissionCategoryName(info.MissionCategoryName);
        // SetBoxCompletePercent ignores the rate and hides the parent of the percent object.
        this.SetBoxCompletePercent(info.BoxCompleteRate);
        this.SetMissionProgress(info.MissionProgress);
        this.SetProgressIcon((int)info.ProgressType);
        this.SetLevel(info.Level);
        // The numeric rank is converted by cStatusInfo.GetNumToTotalRank, and the result is shown
        // as text.
        this.SetRank(cStatusInfo.GetNumToTotalRank(info.Rank).ToString());
        // Every entry draws into the same panel, so the last non-null entry is the one shown. A
        // null entry deactivates the panel, and nothing in this method activates it again.
        if (info.mAttributeInfoList != null && info.mAttributeInfoList.Length > 0) {
            cMissionAttributeInfo[] array = info.mAttributeInfoList;
            for (int i = 0; i < array.Length; i++) {
                cMissionAttributeInfo cMissionAttributeInfo = array[i];
                if (cMissionAttributeInfo != null) {
                    this.SetAttributeBonus(cMissionAttributeInfo.mAttribute, cMissionAttributeInfo.mBonus, cMissionAttributeInfo.mPeriodTime);
                }
                else {
                    this.InvisibleAttributeInfo();
                }
            }
            // Returning here skips the hide below, which is only for a null or empty list.
            return;
        }
        this.InvisibleAttributeInfo();
    }
    private void SetMissionCategoryName(string name)
    {
        if (this.mMissionCategoryNameObject == null) {
            return;
        }
        UILabel component = this.mMissionCategoryNameObject.GetComponent<UILabel>();
        if (component == null) {
            return;
        }
        component.text = name;
    }

    private void SetBoxCompletePercent(int percent)
    {
        if (this.mBoxCompletePercent == null) {
            return;
        }
        Transform parent = this.mBoxCompletePercent.transform.parent;
        if (parent == null) {
            return;
        }
        parent.gameObject.SetActive(false);
    }

    private void SetMissionProgress(int progress)
    {
        if (this.mMissionProgressObject == null) {
            return;
        }
        UILabel component = this.mMissionProgressObject.GetComponent<UILabel>();
        if (component == null) {
            return;
        }
        // For example, 40 shows as "40%".
        component.text = progress + "%";
    }
    private void SetAttributeBonus(eMissionAttributeType attribute, float bonus, DateTime periodTime)
    {
        if (this.mAttributeBonusObject == null) {
            return;
        }
        this.SetAttributeBonus(attribute, bonus);
        this.SetAttributePeriodTime(periodTime);
    }

    private void SetAttributeBonus(eMissionAttributeType attribute, float bonus)
    {
        if (this.mAttributeBonusObject == null) {
            return;
        }
        // Child names in the panel; the index chosen below points into this array.
        string[] array = new string[]
        {
            "Sprite (cmn_ico17)box",
            "Sprite (cmn_ico18)cry",
            "Sprite (cmn_ico19)exp",
            "cmn_font(ene)",
            "cmn_font(odds)"
        };
        // All children are hidden first so that an icon from a previous type does not stay
        // visible.
        for (int i = 0; i < array.Length; i++) {
            Transform transform = this.mAttributeBonusObject.transform.Find(array[i]);
            if (transform == null) {
                continue;
            }
            transform.gameObject.SetActive(false);
        }
        int num = -1;
        // B_LOT uses index 0, B_GCN 1, B_EXP 2 and B_ENG 3. OPEN and CLOSE return with everything
        // hidden, including the multiplier. Any other type keeps -1, so no icon is shown but the
        // multiplier still is.
        switch (attribute) {
        case eMissionAttributeType.B_EXP:
            num = 2;
            break;
        case eMissionAttributeType.B_GCN:
            num = 1;
            break;
        case eMissionAttributeType.B_ENG:
            num = 3;
            break;
        case eMissionAttributeType.B_LOT:
            num = 0;
            break;
        case eMissionAttributeType.OPEN:
            return;
        case eMissionAttributeType.CLOSE:
            return;
        }
        if (num >= 0) {
            Transform transform2 = this.mAttributeBonusObject.transform.Find(array[num]);
            if (transform2 != null) {
                transform2.gameObject.SetActive(true);
            }
        }
        Transform transform3 = this.mAttributeBonusObject.transform.Find("cmn_font(odds)");
        if (transform3 != null) {
            transform3.gameObject.SetActive(true);
            UILabel component = transform3.GetComponent<UILabel>();
            if (component != null) {
                // One decimal place, so a bonus of 1.5 shows "×1.5" and 2 shows "×2.0".
                component.text = "×" + bonus.ToString("F1");
            }
        }
    }

    private void SetAttributePeriodTime(DateTime periodTime)
    {
        // Seconds left until periodTime, measured from the adjusted UTC clock.
        double restSeconds = this.GetRestSeconds(nLibAccess.DateTime.AdjustUtcNow, periodTime);
        string[] array = new string[]
        {
            "cmn_font(day)",
            "cmn_font(hour)",
            "cmn_font(minute)"
        };
        var restTime = 0;
        int restTimeType = this.GetRestTimeType(out restTime, restSeconds);
        for (int i = 0; i < array.Length; i++) {
            Transform transform = this.mAttributeBonusObject.transform.Find(array[i]);
            if (transform == null) {
                continue;
            }
            transform.gameObject.SetActive(false);
        }
        // GetRestTimeType returns 0, 1 or 2, which index the day, hour and minute labels in the
        // array above.
        if (restTimeType >= 0) {
            Transform transform2 = this.mAttributeBonusObject.transform.Find(array[restTimeType]);
            if (transform2 != null) {
                transform2.gameObject.SetActive(true);
            }
        }
        Transform transform3 = this.mAttributeBonusObject.transform.Find("cmn_font(count)");
        if (transform3 != null) {
            UILabel component = transform3.GetComponent<UILabel>();
            if (component != null) {
                component.text = restTime.ToString();
            }
        }
    }

    #region 残り時間

    /// <summary>
    /// Tries whole days, then whole hours, then minutes, and returns the index of the first unit
    /// with a count above zero. For example, 90000 seconds gives 1 day (0), 7200 gives 2 hours (1),
    /// and 3599 gives 59 minutes (2). Negative seconds fall through to minutes with a negative
    /// count, so -30 gives -1.
    /// </summary>
    private int GetRestTimeType(out int restTime, double restSeconds)
    {
        restTime = (int)Math.Floor(restSeconds / 86400.0);
        if (restTime > 0) {
            return 0;
        }
        restTime = (int)Math.Floor(restSeconds / 3600.0);
        if (restTime > 0) {
            return 1;
        }
        restTime = (int)Math.Floor(restSeconds / 60.0);
        return 2;
    }

    private double GetRestSeconds(DateTime currentTime, DateTime periodTime)
    {
        // Rounded to whole seconds; the result is negative once periodTime has passed.
        return Math.Round((periodTime - currentTime).TotalSeconds);
    }
    #endregion

    /// <summary>
    /// Child sprites are named with a two-digit, 1-based suffix, and the first level of them are
    /// shown. For example, level 3 with five children shows _01 to _03 and hides _04 and _05. Only
    /// as many names as there are children are looked up.
    /// </summary>
    private void SetLevel(int level) {
        if (mLevelObject != null) {
            var baseName = "Sprite(cmn_ico14)_";

            for (var i = 0; i < mLevelObject.transform.childCount; ++i) {
                var spriteName = string.Format(baseName + "{0:D2}", i + 1);
                var spriteObject = mLevelObject.transform.FindChild(spriteName);
                if (spriteObject != null) {
                    spriteObject.gameObject.SetActive(i < level);
                }
            }
        }
    }

    private void SetRank(string rank)
    {
        if (mRankObject != null) {
            cNguiUtl.SetLabel(mRankObject, rank);
        }
    }

    /// <summary>
    /// Hides every child, then shows the sprite at index type (0 comp, 1 clear, 2 new). A type
    /// outside 0 to 2 leaves every child hidden.
    /// </summary>
    public void SetProgressIcon(int type)
    {
        if (this.mProgressIconObject == null) {
            return;
        }
        string[] array = new string[]
        {
            "Sprite (cmn_ico21)comp",
            "Sprite (cmn_ico22)clear",
            "Sprite (cmn_ico44)new"
        };
        int childCount = this.mProgressIconObject.transform.childCount;
        for (int i = 0; i < childCount; i++) {
            Transform transform = this.mProgressIconObject.transform.GetChild(i);
            if (transform == null) {
                continue;
            }
            transform.gameObject.SetActive(false);
        }
        if (type < 0 || array.Length <= type) {
            return;
        }
        Transform transform2 = this.mProgressIconObject.transform.Find(array[type]);
        if (transform2 == null) {
            return;
        }
        transform2.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the whole bonus panel, both the icon and the time display.
    /// </summary>
    private void InvisibleAttributeInfo()
    {
        if (this.mAttributeBonusObject == null) {
            return;
        }
        this.mAttributeBonusObject.SetActive(false);
    }
}
