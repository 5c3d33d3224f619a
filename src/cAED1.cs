/*
 * Holds one facial, mouth, expression, texture, gaze or voice event for a motion and variation,
 * and turns it into a Unity AnimationEvent. The constructors only fill fields.
 * CreateAnimationEvent then picks a private builder by m_nEventType. Each builder sets the time
 * from m_fTiming plus a function name and one parameter slot. The face and mouth builders encode
 * expression and state into the function name, while the others pass their values through the int,
 * string or object parameters.
 */
using UnityEngine;

/// <summary>
/// Animation EventDataの詳細をつめこんだ自家製データ
/// </summary>

public class cAED1 {
    public int m_nMotionId = 0;	//モーションId
    public int m_nVariationNum = 0;	//バリエーション
    public float m_fTiming = 0.0f;	//時間（秒）

    public int m_nEventType = 0;	//イベントタイプ
    public int m_nFaceRegId = 0;	//顔表情制御レギュレーション

    public int m_nFacialExpr = 0;	//表情（eFacialExpr）
    public int m_nFacialStat = 0;	//状態（eFacialStat）

    public int m_nWeight = 100;	//表情重み

    /// <summary>
    /// Duration passed on as floatParameter by the face and mouth builders and copied into the
    /// expression data; the three-argument constructor leaves it at 0.
    /// </summary>
    public float m_fLength;

    /// <summary>
    /// Leaves m_nFaceRegId at 0; the next constructor is the one that sets a region for expression
    /// events.
    /// </summary>
    public cAED1( int nMot, int nVar, float fTim, int nType, int nExpr, int nStat, float fLength, int nWght = 100 )	// 顔
    {
        m_nMotionId = nMot;
        m_nVariationNum = nVar;
        m_fTiming = fTim;
        m_nEventType = nType;
        m_nFacialExpr = nExpr;
        m_nFacialStat = nStat;
        m_nWeight = nWght;

        m_fLength = fLength;
    }

    public cAED1(int nMot, int nVar, float fTim, int nType, int nReg, int nExpr, int nStat, float fLength, int nWght = 100)	// 顔(レギュレーション有り)
    {
        m_nMotionId = nMot;
        m_nVariationNum = nVar;
        m_fTiming = fTim;
        m_nEventType = nType;
        m_nFaceRegId = nReg;
        m_nFacialExpr = nExpr;
        m_nFacialStat = nStat;
        m_nWeight = nWght;

        m_fLength = fLength;
    }

    /// <summary>
    /// Leaves region at 0, state at 0, weight at 100 and length at 0, so a face or mouth event
    /// built from it gets no Open/Close suffix.
    /// </summary>
    public cAED1( int nMot, int nVar, float fTim, int nType, int nExpr )
    {
        m_nMotionId = nMot;
        m_nVariationNum = nVar;
        m_fTiming = fTim;
        m_nEventType = nType;
        m_nFacialExpr = nExpr;
    }

    public int MotId
    {
        get{ return m_nMotionId; }
    }

    public int VarNum
    {
        get{ return m_nVariationNum; }
    }

    /// <summary>
    /// strLR is empty, "R" or "L" and goes between the prefix and the expression name; for example
    /// side "R", expression 3 and state 1 give "evFaceRAngryOpen".
    /// </summary>
    private AnimationEvent CreateAnimationEvent_Face(string strLR)
    {
        AnimationEvent ev_ret = new AnimationEvent();
        string strExprName, strStatName;
                        
        strExprName = "evFace" + strLR;
        // Expressions outside 0 to 25 append nothing, so the name falls back to "evFace" plus the
        // side and the state.
        switch( m_nFacialExpr ) {
			case 0:		strExprName += "None";		break;
            case 1:     strExprName += "Normal";    break;
            case 2:     strExprName += "Delight";   break;
            case 3:     strExprName += "Angry";     break;
            case 4:     strExprName += "Sadness";   break;
            case 5:     strExprName += "Running";   break;
            case 6:     strExprName += "Overheat";  break;
            case 7:     strExprName += "Surprise";  break;
            case 8:     strExprName += "Jito";      break;
            case 9:     strExprName += "Delight2";  break;    //コピー品
            case 10:    strExprName += "Frustration"; break;
            case 11:    strExprName += "Surprise2"; break;  // コピー品
            case 12:    strExprName += "Angry2";    break;  // コピー品
            case 13:    strExprName += "Bitter";    break;
            case 14:    strExprName += "Tear";      break;
            case 15:    strExprName += "Shock";     break;
            case 16:    strExprName += "Pinch";     break;
            case 17:    strExprName += "Proudly";   break;
            case 18:    strExprName += "Gleeful";   break;
            case 19:    strExprName += "Drain";     break;
            case 20:    strExprName += "Dazed";     break;

			// for ex 1~5
            case 21: 	strExprName += "Ext01";   	break;
            case 22:	strExprName += "Ext02"; 	break;
            case 23:	strExprName += "Ext03";   	break;
            case 24: 	strExprName += "Ext04"; 	break;
            case 25:	strExprName += "Ext05";   	break;
        }
        // Only states 1 and 2 add a suffix; any other state leaves the bare expression name.
        strStatName = string.Empty;
        switch( m_nFacialStat ) {
            case 1: strStatName = "Open"; break;
            case 2: strStatName = "Close"; break;
        }
        ev_ret.functionName = strExprName + strStatName;
        ev_ret.floatParameter = m_fLength;
        ev_ret.time = m_fTiming;

        return ev_ret;
    }

    /// <summary>
    /// Uses the same expression and state tables as the face builder but with no side, so
    /// expression 2 and state 2 give "evMouthDelightClose"; the two tables must be changed together
    /// to keep face and mouth names in step.
    /// </summary>
    private AnimationEvent CreateAnimationEvent_Mouth()
    {
        AnimationEvent ev_ret = new AnimationEvent();
        string strExprName, strStatName;
                        
        strExprName = "evMouth";
        switch( m_nFacialExpr ) {
			case 0:		strExprName += "None";		break;
            case 1:     strExprName += "Normal";    break;
            case 2:     strExprName += "Delight";   break;
            case 3:     strExprName += "Angry";     break;
            case 4:     strExprName += "Sadness";   break;
            case 5:     strExprName += "Running";   break;
            case 6:     strExprName += "Overheat";  break;
            case 7:     strExprName += "Surprise";  break;
            case 8:     strExprName += "Jito";      break;
            case 9:     strExprName += "Delight2";  break;
            case 10:	strExprName += "Frustration"; break;
            case 11:	strExprName += "Surprise2"; break;
            case 12:	strExprName += "Angry2";    break;
            case 13:    strExprName += "Bitter";    break;
            case 14:    strExprName += "Tear";      break;
            case 15:    strExprName += "Shock";     break;
            case 16:    strExprName += "Pinch";     break;
            case 17:    strExprName += "Proudly";   break;
            case 18:    strExprName += "Gleeful";   break;
            case 19:    strExprName += "Drain";     break;
            case 20:    strExprName += "Dazed";     break;

			// for ex 1~5
           case 21: 	strExprName += "Ext01";   	break;
           case 22:	strExprName += "Ext02"; 	break;
           case 23:	strExprName += "Ext03";   	break;
           case 24: 	strExprName += "Ext04"; 	break;
           case 25:	strExprName += "Ext05";   	break;
        }
        strStatName = string.Empty;
        switch( m_nFacialStat ) {
            case 1: strStatName = "Open"; break;
            case 2: strStatName = "Close"; break;
        }
        ev_ret.functionName = strExprName + strStatName;

        ev_ret.floatParameter = m_fLength;
        ev_ret.time = m_fTiming;

        return ev_ret;
    }

    /// <summary>
    /// Instead of a name, bundles region, expression, state, weight and length into a cFacialData1
    /// ScriptableObject passed as objectReferenceParameter; each call creates a fresh instance.
    /// </summary>
    private AnimationEvent CreateAnimationEvent_Expr()
    {
        AnimationEvent ev_ret = new AnimationEvent();
        cCharacter.cFacialData1 fd = ScriptableObject.CreateInstance<cCharacter.cFacialData1>();

        fd.m_nRegId = this.m_nFaceRegId;
        fd.m_nFaceExpr = this.m_nFacialExpr;
        fd.m_nFaceStat = this.m_nFacialStat;
        fd.m_nWeight = this.m_nWeight;
        fd.m_fLength = this.m_fLength;

        ev_ret.functionName = ("evFaceExpression");
        ev_ret.objectReferenceParameter = fd;

        ev_ret.time = m_fTiming;
        return ev_ret;
    }

	/// <summary>
	/// EvFace の代わりに 表情テクスチャを切り替える。ゼロライジング用。
    /// なので、左右の目、口は対象外。
	/// </summary>
	private AnimationEvent CreateAnimationEvent_Tex()
	{
	    // Only the raw expression number travels, in intParameter; state, weight and length are
	    // not sent.
	    AnimationEvent ev_ret = new AnimationEvent();

        ev_ret.functionName = ("evFaceTex");
        ev_ret.intParameter = m_nFacialExpr;

        ev_ret.time = m_fTiming;
        return ev_ret;
	}

	/// <summary>
	/// evMoveSwitch2イベントの作成
	/// </summary>
	private AnimationEvent CreateAnimationEvent_Sight(int nRegId)
	{
	    // nRegId is the event type itself (7 or 8 from the dispatcher) and becomes the first
	    // slash-separated field. For example, type 8, expression 4, motion 120 and variation 1
	    // give "8/4/120/1", so the receiver must read the fields in that order.
	    AnimationEvent ev_ret = new AnimationEvent();
        string strParam = string.Empty;

        ev_ret.functionName = ("evMoveSwitch2");
        strParam = string.Empty + nRegId
                + "/" + m_nFacialExpr
                + "/" + m_nMotionId
                + "/" + m_nVariationNum
                ;
        ev_ret.stringParameter = strParam;

        ev_ret.time = m_fTiming;
        return ev_ret;
	}

	/// <summary>
	/// evVoiceイベントの作成
	/// </summary>
	private AnimationEvent CreateAnimationEvent_Voice()
	{
	    // The value stored in m_nFacialExpr is reused as the integer parameter of the voice event.
	    AnimationEvent ev_ret = new AnimationEvent();

        ev_ret.functionName = ("evVoice");
        ev_ret.intParameter = m_nFacialExpr;

        ev_ret.time = m_fTiming;
        return ev_ret;
	}

	/// <summary>
	/// AnimationEventに変換する。
	/// </summary>
    public AnimationEvent CreateAnimationEvent()
    {
        // Types 7 and 8 share one builder, which tells them apart only by the type number it
        // writes into its string. Any type other than 1 to 9 leaves the result null, so callers
        // must check it before adding it to a clip.
        AnimationEvent ev_ret = null;

        switch( m_nEventType ) {
            case 1: ev_ret = CreateAnimationEvent_Face(string.Empty); break;
            case 2: ev_ret = CreateAnimationEvent_Face("R"); break;
            case 3: ev_ret = CreateAnimationEvent_Face("L"); break;
            case 4: ev_ret = CreateAnimationEvent_Mouth(); break;
            case 5: ev_ret = CreateAnimationEvent_Expr (); break;
			case 6:	ev_ret = CreateAnimationEvent_Tex (); break;
			case 7: // Body	x
			case 8:	// Eyes y
					ev_ret = CreateAnimationEvent_Sight(m_nEventType); break;
			case 9: ev_ret = CreateAnimationEvent_Voice(); break;
        }

        return ev_ret;
    }
};
