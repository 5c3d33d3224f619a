/*
 * Fills the pre-race entry screen. DrawRoundInfo writes the course name, the course length and the
 * final-round marker into a root object and the shared "RaceBefore_top" UI part. DrawDollInfo
 * fills one lane per doll. The constructor stores the round data, the doll array and the round
 * count that the draw calls read later, so it must run before any of them. Side 0 is the user's
 * doll and side 1 the opponent. The side number indexes both the doll array and the lane sprite
 * names, so the array needs at least two entries.
 */
using UnityEngine;

public class RaceEntryView
{
    private cRoundData RoundData;
    private cRaceDollInfo[] DollList;
    private int MaxRoundNo;
    
    //レーンのスプライト画像名
    private readonly string [] laneSpriteNames = new string[] { "para_08", "para_09" };
    
    public RaceEntryView( cRoundData round, cRaceDollInfo[] dolls, int maxRoundNo )
    {
        RoundData = round;
        DollList = dolls;
        MaxRoundNo = maxRoundNo;
    }
    
    /// <summary>
    /// ラウンド情報を表示する
    /// </summary>
    /// <param name="root">
    /// A <see cref="GameObject"/>
    /// </param>
    public void DrawRoundInfo( GameObject root )
    {
        if ( root == null )
        {
            return;
        }
        // The root itself is switched on first, even if a later lookup fails and the method
        // returns early.
        root.SetActive( true );
        
        //全て非表示にしておく(新規に作る時に、FindChildで取得できないものがあるため)
        TransformUtl.SetActiveChildren( root.transform, false );
        
        var LeftSlide = root.transform.FindChild("left_slide");

        if ( LeftSlide == null )
        {
            return;
        }
        
        // left_slide is shown, but all of its children stay hidden; nothing in this method turns
        // them back on.
        TransformUtl.SetActive( LeftSlide, true );
        TransformUtl.SetActiveChildren( LeftSlide, false );
        
        GameObject RaceBefore_top = cRaceUI.GetManager().GetPartUI("RaceBefore_top");
        // The Unity object-to-bool conversion also treats a destroyed object as missing.
        if( !RaceBefore_top )
        {
            return;
        }
        
        RaceBefore_top.SetActive( true );
        
        var round_bg = RaceBefore_top.transform.FindChild("Sprite(Round_BG)");
        
        if ( round_bg == null )
        {
            return;
        }
        
        // コース情報
        var course = new cCourseInfo( cDataContainerUtl.LoadData<cCourseData>( RoundData.CourseId ) );
        cNguiUtl.SetLabel( round_bg.FindChild( "cmn_font(Dollname_1)" ), course.Name );			// コース名
        // The length is cut to whole metres, e.g. 1234.7 is shown as "1234m".
        cNguiUtl.SetLabel( round_bg.FindChild( "cmn_font(Mileage)" ), string.Format( "{0}m", (int)course.Length ) );	// 距離
        
        // 最終ラウンド
        bool isFinal = RoundData.RoundNo >= MaxRoundNo;
        // isFinal holds once RoundNo reaches MaxRoundNo, e.g. round 3 of 3. The three text labels
        // and the Final sprite are always set to opposite states.
        TransformUtl.SetActiveChild( round_bg, "cmn_fontA", !isFinal );
        TransformUtl.SetActiveChild( round_bg, "cmn_fontB", !isFinal );
        TransformUtl.SetActiveChild( round_bg, "cmn_fontC", !isFinal );
        TransformUtl.SetActiveChild( round_bg, "Sprite(Final)", isFinal );
    }
    
    /// <summary>
    /// ユーザのドール情報を表示する
    /// </summary>
    /// <param name="lane">
    /// A <see cref="GameObject"/>
    /// </param>
    public void DrawUserDollInfo( GameObject lane )
    {
        // Side 0 selects the first doll and the first lane sprite name.
        DrawDollInfo( lane, 0 );
    }
    
    /// <summary>
    /// 敵キャラのドール情報を表示する
    /// </summary>
    /// <param name="lane">
    /// A <see cref="GameObject"/>
    /// </param>
    public void DrawEnemyDollInfo( GameObject lane )
    {
        DrawDollInfo( lane, 1 );
    }

    /// <summary>
    /// ドール情報を表示する
    /// </summary>
    /// <param name="laneObj">
    /// A <see cref="GameObject"/>
    /// </param>
    public void DrawDollInfo( GameObject laneObj , int side )
    {
        if ( laneObj == null )
        {
            return;
        }
        
        // ドール情報
        var doll = DollList[side];
        
        // ラベル名用添え字
        int index = side != 0 ? 2 : 1;

        // Label names count from 1: side 0 uses suffix 1, and any other side uses suffix 2.
        Transform lane = laneObj.transform;
        cSpriteUtl.SetSprite( lane.FindChild("Sprite(para_08)") , laneSpriteNames[side] );
        cNguiUtl.SetLabel( lane.FindChild(string.Format( "cmn_font(Dollname_{0})", index )), doll.Name );
        cNguiUtl.SetLabel( lane.FindChild(string.Format( "cmn_font(Username_{0})", index )), doll.UserName );
        // TotalParam is cast to uint before it is turned into a rank.
        cNguiUtl.SetLabel( lane.FindChild("Rank/cmn_font(menu_Rank_num48)"), cStatusInfo.GetTotalRank((uint)doll.TotalParam).ToString() );
        // The condition icon name is built from the doll's Physical value.
        cSpriteUtl.SetSprite( lane.FindChild("Sprite(cmn_cond)"), new cConditionInfo(doll.Physical).MakeIconName() );
    }
    
}
