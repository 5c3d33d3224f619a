/*
 * Shows the in-game calendar: month and week labels, week and season icons, and a day-pass effect.
 * SetCalendarInfo passes the turn info to SetGameTime. That method redraws only when the turn
 * differs from the last one drawn, and then records the new turn. Each part looks up its child
 * object by a fixed name under this transform. It does nothing if that name is empty or the child
 * is missing.
 */
using UnityEngine;

public class cCalendarInfoView : MonoBehaviour
{
    /// <summary>
    /// Holds the last turn drawn. It starts at 0, so a first call whose Turn is 0 leaves the
    /// display as it is.
    /// </summary>
    private int mGameTurn;

    private string mGameMonthObjectName = "cmn_font(month)";
    private string mGameWeekObjectName = "cmn_font(week)";
    private string mGameWeekIconObjectName = "Sprite(day)";
    private string mGameSeasonIconObjectName = "Sprite(season)";
    private string mGameEffectParentObjectName = "DayPass";
    private string mGameEffectObjectName = "Sprite(cmn_ui_eff_calender01)";

    /// <summary>
    /// カレンダー情報を設定
    /// </summary>
    /// <param name="info"></param>
    public void SetCalendarInfo(cCalendarInfo info)
    {
        SetGameTime(info.GameTurnInfo);
    }

    /// <summary>
    /// ゲーム内の時間に関するもの
    /// </summary>
    private void SetGameTime(cGameTurnInfo info)
    {
        // Redrawing only on a new turn keeps the day-pass effect from replaying each time the same
        // turn is set again.
        if (mGameTurn != info.Turn)
        {
            SetGameMonth(info.Month);
            SetGameWeek(info.Week);
            SetGameWeekIcon(info.MakeWeekIconName());
            SetGameSeasonIcon(info.MakeSeasonIconName());
            SetDayPass();
            mGameTurn = info.Turn;
        }
    }
    /// <summary>
    /// ゲーム内の月
    /// </summary>
    /// <param name="month"></param>
    private void SetGameMonth(int month)
    {
        if (string.IsNullOrEmpty(mGameMonthObjectName)) { return; }
        Transform target_label = this.transform.Find(mGameMonthObjectName);
        if (target_label == null) { return; }

        // Month 4 is shown as "4M". SetGameWeek works the same way with a "W" suffix, so week 2 is
        // shown as "2W".
        cNguiUtl.SetLabel(target_label.gameObject, string.Format("{0}M", month));
    }
    /// <summary>
    /// ゲーム内の週
    /// </summary>
    /// <param name="week"></param>
    private void SetGameWeek(int week)
    {
        if (string.IsNullOrEmpty(mGameWeekObjectName)) { return; }
        Transform target_label = this.transform.Find(mGameWeekObjectName);
        if (target_label == null) { return; }

        cNguiUtl.SetLabel(target_label.gameObject, string.Format("{0}W", week));
    }
    /// <summary>
    /// ゲーム内の時間に合わせて表示を変更
    /// </summary>
    /// <param name="weekName"></param>
    private void SetGameWeekIcon(string weekName)
    {
        if (string.IsNullOrEmpty(mGameWeekIconObjectName)) { return; }
        Transform target_sprite = this.transform.Find(mGameWeekIconObjectName);
        if (target_sprite == null) { return; }

        cSpriteUtl.SetSprite(target_sprite.gameObject, weekName);
    }
    /// <summary>
    /// ゲーム内の時間に合わせて表示を変更
    /// </summary>
    /// <param name="seasonName"></param>
    private void SetGameSeasonIcon(string seasonName)
    {
        if (string.IsNullOrEmpty(mGameSeasonIconObjectName)) { return; }
        Transform target_sprite = this.transform.Find(mGameSeasonIconObjectName);
        if (target_sprite == null) { return; }

        cSpriteUtl.SetSprite(target_sprite.gameObject, seasonName);
    }

    private void SetDayPass()
    {
        if (string.IsNullOrEmpty(mGameEffectParentObjectName)) { return; }
        if (string.IsNullOrEmpty(mGameEffectObjectName)) { return; }
        Transform target_obj = this.transform.Find(mGameEffectParentObjectName);
        if (target_obj == null) { return; }
        Transform eff = target_obj.Find(mGameEffectObjectName);
        if (eff == null) { return; }
        // The parent is switched on before the tweens start, so they play on an active object.
        // Nothing in this class switches it off again.
        target_obj.gameObject.SetActive(true);
        cTweenUtl.PlayTweensInChildren(eff.gameObject);
    }
}
