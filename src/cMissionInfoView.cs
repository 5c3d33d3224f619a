/*
 * Drives one mission panel in the mission list. SetMissionInfo copies a cMissionInfo into labels,
 * sprites and textures found by child name, and each setter returns quietly if its object or
 * component is missing. Taps on the panel are counted: the first tap highlights the panel, plays
 * the decide tween and fires OnOneClickCallback. The second and any later tap fires
 * OnClickCallback. Only ResetTapCount starts the count again.
 */
using UnityEngine;
using System.Collections.Generic;

public class cMissionInfoView : MonoBehaviour
{
	public class cRating
	{
		public int Rank;
		public string IconName;
		public int BgId;
		/// <summary>
		/// The id is padded to two digits; for example, BgId 3 gives "cmn_ico_TimeRank03".
		/// </summary>
		public string BgName { get { return string.Format("cmn_ico_TimeRank{0:00}", BgId); } }
	}

	#region PRIVATE_VARIABLE
	private const string cDiffcultyObjectName = "Difficulty";
    private const string cIconCourseObjectName = "Icon_Course";
    private const string cCurveDescriptionObjectName = "Curve";
    private const string cCourseLengthObjectName = "Mile";
    private const string cEnemyRankObjectName = "EnemyInfo";
    private const string cRankObjectName = "cmn_font(Rank)";
	private const string cSelectedObjectName = "Select";

	/// <summary>
	/// Rank G has no Rank set, so it matches rank 0.
	/// </summary>
	private List<cRating> RatingList = new List<cRating>()
	{
		new cRating(){ IconName = "Rank_G"	, BgId = 1 },
		new cRating(){ IconName = "Rank_F"	, BgId = 1 , Rank = 1 },
		new cRating(){ IconName = "Rank_E"	, BgId = 1 , Rank = 2 },
		new cRating(){ IconName = "Rank_D"	, BgId = 2 , Rank = 3 },
		new cRating(){ IconName = "Rank_C"	, BgId = 2 , Rank = 4 },
		new cRating(){ IconName = "Rank_B"	, BgId = 2 , Rank = 5 },
		new cRating(){ IconName = "Rank_A"	, BgId = 3 , Rank = 6 },
		new cRating(){ IconName = "Rank_S"	, BgId = 3 , Rank = 7 },
		new cRating(){ IconName = "Rank_SS"	, BgId = 4 , Rank = 8 },
	};
	#endregion PRIVATE_VARIABLE

	#region SERIALIZE_FIELD
	/// <summary>
	/// ミッションセクションのタイプ
	/// </summary>
	public cMissionCategoryInfo.eSectionType m_SectionType;

	public GameObject mMissionProgressIconObject;
    
	public GameObject mMissionNameObject;
    
	public GameObject mBoxCompletePercentObject;
    
	public GameObject mCostObject;
    
	public GameObject mRoundCountObject;

	public GameObject mIconClearObject;

	public GameObject mIconDropObject;

	public UILabel m_ProperRank;

	public TweenPosition mDecideTween;
	#endregion

	#region PUBLIC_PROPERTY
	public System.Action OnClickCallback;

	public System.Action OnOneClickCallback;

    /// <summary>
    /// pickup画面へ遷移するコールバック
    /// </summary>
    public System.Action OnLongPressCallback;
    
	public cMissionInfo Info { get; private set; }
	#endregion PUBLIC_PROPERTY

	#region PRIVATE_PROPERTY
	private int TapCount;
	#endregion

    #region MONOBEHAVIOUR
    void Awake()
    {
		// The handler is registered by method name, so renaming ButtonOnClick breaks the tap
		// handling.
		cButtonUtl.AddButtonEvent(this.gameObject, this, "ButtonOnClick");
		ResetTapCount();
    }
    # endregion

	/// <summary>
	/// パネルのタップ処理
	/// </summary>
	private void ButtonOnClick()
	{
		AddTapCount(1);
		// Because TapCount is reset only by ResetTapCount, every tap after the first counts as a
		// confirming tap.
		if(TapCount >= 2)
		{
			if (OnClickCallback != null)
			{
				OnClickCallback();
			}
		}
		else
		{
			if(OnOneClickCallback!=null)
			{
				OnOneClickCallback();
			}

		}
	}

	public void ResetTapCount()
	{
		TapCount = 0;
		SelectedPanel(TapCount);
	}

	private void AddTapCount(int count)
	{
		TapCount += count;
		SelectedPanel(TapCount);
	}

	private void SelectedPanel(int count)
	{
		Transform SelectObj = this.transform.FindChild(cSelectedObjectName);
		if (SelectObj == null) {return;}
		TransformUtl.SetActive(SelectObj, count > 0);

		// This checks the field TapCount rather than the argument, so the tween replays only when
		// the count is exactly 1.
		if (SelectObj.gameObject.activeSelf && TapCount == 1)
		{
			mDecideTween.ResetToBeginning();
			mDecideTween.Play(true);
		}
	}

    /// <summary>
    /// コースモーダル表示
    /// </summary>
    private void ButtonOpenMissionDetail()
    {
        if (this.OnLongPressCallback != null)
        {
            this.OnLongPressCallback();
        }
    }
 
    /// <summary>
    /// ミッション情報を設定
    /// </summary>
    public virtual void SetMissionInfo(cMissionInfo info, bool pickup = false)
	{
		Info = info;

        // ミッション名
		SetMissionName(info.MissionName);

        // ミステリーボックスの取得率
        SetBoxCompletePercent(info.BoxCompleteRate);

        // 予算
        SetRoundCost(info.RoundCost);

        // ラウンド数
        SetRoundCount(info.RoundCount);

        // ラウンド情報を設定
		if (pickup == false)
		{
			// ProgressType is used as an index into the progress icon names.
			SetProgressIcon((int)info.ProgressType);
		}
		else
		{
			// Exp専用画面の場合
			SetProgressIcon(-1);
		}

		// 難度
		SetDifficulty(info.RoundInfo.Difficulty);
		
		// コースアイコン
		cCourseInfo courseInfoData = new cCourseInfo(info.RoundInfo.CourseData);
		SetCourseIcon(courseInfoData.LoadIconImage(),pickup);

		// コース長さ
		SetCourseLength(courseInfoData.Length);

		// 説明
		SetDescription(courseInfoData.CurveText);

		// 対戦相手の強さ
		SetEnemyRank(cStatusInfo.GetTotalRank(info.RoundInfo.NPCCombatPower));

		//獲得ランク
		if (m_SectionType != cMissionCategoryInfo.eSectionType.Extra)
		{
			SetRank(info.Rank);
		}
		//ミッションクリア報酬アイコン
		SetMissionClearItemIcon(info.MissionClearIncentive);
		//ドロップ100%報酬アイコン
		SetDropCompleteItemIcon(info.DropCompleteIncentive);
	}
    /// <summary>
    /// ミッション名を設定
    /// </summary>
    private void SetMissionName(string name)
    {
		if (mMissionNameObject == null) { return; }
		UILabel Label = mMissionNameObject.GetComponent<UILabel>();
		if(Label == null) { return; }
		Label.text = name;
    }

    /// <summary>
    /// ミステリーボックス取得％を設定
    /// </summary>
    private void SetBoxCompletePercent(int percent)
    {
		if(mBoxCompletePercentObject == null) { return; }
		// The percent value is not written anywhere; the parent of the percent object is hidden.
		Transform parentTransform = mBoxCompletePercentObject.transform.parent;
		if (parentTransform == null) { return; }
		parentTransform.gameObject.SetActive(false);
    }

    /// <summary>
    /// 予算を設定
    /// </summary>
    private void SetRoundCost(int cost)
    {
		if (mCostObject == null) { return; }
		UILabel Label = mCostObject.GetComponent<UILabel>();
		if (Label == null) { return; }
		Label.text = cost.ToString();
    }

    /// <summary>
    /// ラウンド数を設定
    /// </summary>
    private void SetRoundCount(int count)
    {
		if (mRoundCountObject == null) { return; }
		UILabel Label = mRoundCountObject.GetComponent<UILabel>();
		if (Label == null) { return; }
		Label.text = count.ToString();
    }

    /// <summary>
    /// ミッション進捗アイコンを設定
    /// </summary>
    private void SetProgressIcon(int progressType)
    {
        if (this.mMissionProgressIconObject == null)
        {
            return;
        }

        // Index 0, 1 and 2 select the comp, clear and new icons.
        string[] iconName = new string[] { "Sprite (cmn_ico21)comp", "Sprite (cmn_ico22)clear", "Sprite (cmn_ico44)new" };

        // 一旦すべて非表示化する
		int childCount = mMissionProgressIconObject.transform.childCount; 
		Transform childTransform;
        for (int i=0; i<childCount; i++)
        {
            childTransform = mMissionProgressIconObject.transform.GetChild(i);
            if (childTransform == null)
            {
                continue;
            }

            // 非表示化
            childTransform.gameObject.SetActive(false);
        }

		// An out-of-range type leaves every icon hidden.
		if(progressType < 0 || iconName.Length <= progressType) { return; }
        Transform enableTransform = this.mMissionProgressIconObject.transform.Find(iconName[progressType]);
        if (enableTransform == null)
        {
            return;
        }

        // 有効化
        enableTransform.gameObject.SetActive(true);
    }

    /// <summary>
    /// ミッションクリア報酬アイコンの設定
    /// </summary>
    private void SetMissionClearItemIcon(cIncentive incentive)
    {
        SetItemIcon(this.mIconClearObject, incentive);
    }

    /// <summary>
    /// うちうち100%報酬アイコン
    /// </summary>
    private void SetDropCompleteItemIcon(cIncentive incentive)
    {
       SetItemIcon(this.mIconDropObject, incentive);
    }

    /// <summary>
    /// 獲得ランクを設定
    /// </summary>
    /// <param name="rank">ランク</param>
    private void SetRank(int rank)
    {
		cRating rating = RatingList.Find
		(
			(val) =>
			{
				return val.Rank == rank;
			}
		);
		// A rank with no entry in RatingList gets empty sprite names for both the icon and the
		// background.
		string rankString = rating == null ? string.Empty : rating.IconName;
		string bgString = rating == null ? string.Empty : rating.BgName;
		
		Transform rankTra = this.transform.FindChild(cRankObjectName);
        if (rankTra == null)
        {
            return;
        }

		TransformUtl.SetActive(rankTra, true);

		cSpriteUtl.SetSprite(rankTra, rankString);
		Transform bgTra	= rankTra.FindChild("Sprite(RankBG)");
		cSpriteUtl.SetSprite(bgTra, bgString);
    }

    /// <summary>
    /// アイテムのアイコンの設定
    /// </summary>
    /// <param name="targetRootObject">対象のアイテムを表示するルートオブジェクト</param>
    /// <param name="incentive">プレゼント情報</param>
    private void SetItemIcon(GameObject targetRootObject, cIncentive incentive)
    {
		if (targetRootObject == null) {return;}
        // The icon starts hidden and is shown only when both the incentive and its item are
        // present.
        targetRootObject.SetActive(false);

		if (incentive == null) { return; }
		if (incentive.Item == null) { return; }
		targetRootObject.SetActive(true);
		Transform iconTra	= targetRootObject.transform.FindChild("Sprite(cmn_ico06)");
		if (iconTra != null) { cSpriteUtl.SetSprite(iconTra.gameObject, incentive.Item.IconName); }
		Transform getTra	= targetRootObject.transform.FindChild("Sprite(get)");
		if (getTra != null) 
		{
			// The stamp is visible only when the incentive's Achievement is true.
			TransformUtl.SetActive(getTra, incentive.Achievement);
			cSpriteUtl.SetSprite(getTra.gameObject,"stamp");
		}
    }

    /// <summary>
    /// 難度を設定
    /// </summary>
    private void SetDifficulty(int difficulty)
    {
        Transform difficultyTran = this.transform.FindChild(cDiffcultyObjectName);
        if (difficultyTran == null)
        {
            return;
        }

        // Earlier clones are hidden here but stay as children, and child 0 is used as the
        // template.
        TransformUtl.SetActiveChildren(difficultyTran, false);

        GameObject defaultIcon = difficultyTran.GetChild(0).gameObject;

        for (int i = 0; i < difficulty; ++i)
        {
            GameObject instance = GameObject.Instantiate(defaultIcon) as GameObject;

            TransformUtl.Reset(instance.transform, difficultyTran);

            // Clones are placed 20 units apart; for example, a difficulty of 3 puts them at x = 0,
            // 20 and 40.
            instance.transform.localPosition = new Vector3(20 * i, 0, 0);

            instance.SetActive(true);
        }
    }

    /// <summary>
    /// コースアイコンを設定
    /// </summary>
    private void SetCourseIcon(Texture2D tex,bool pickup)
    {
		Transform iconTra = null;

		// Pickup mode writes the texture to a different sprite under the course icon object.
		if (pickup == false)
		{
			iconTra = this.transform.FindChild(cIconCourseObjectName + "/Sprite(course_icon)");
		}
		else
		{
			iconTra = this.transform.FindChild(cIconCourseObjectName + "/Sprite(cmn_ico_course01)");
		}

        if (iconTra == null)
        {
            return;
        }

        UITexture uiTexture = iconTra.gameObject.GetComponent<UITexture>();
        if (uiTexture == null)
        {
            return;
        }

        uiTexture.mainTexture = tex;
    }

    /// <summary>
    /// 敵の強さを設定
    /// </summary>
    private void SetEnemyRank(cStatusInfo.eRank rank)
    {
        Transform labelTransform = this.transform.FindChild(cEnemyRankObjectName + "/Sprite(cmn_bg20)/Sprite(cmn_ico65)/cmn_font(Rank)");
        if (labelTransform == null)
        {
            return;
        }

        // The label shows the enum member's name.
        cNguiUtl.SetLabel(labelTransform.gameObject, rank.ToString());
    }

    /// <summary>
    /// コース説明文を設定
    /// </summary>
    private void SetDescription(string description)
    {
        Transform curveDescriptionTransform = this.transform.FindChild(cCurveDescriptionObjectName);
        if (curveDescriptionTransform == null)
        {
            return;
        }

        Transform labelTransform = curveDescriptionTransform.FindChild("cmn_font(Curve)");
        if (labelTransform == null)
        {
            return;
        }

        cNguiUtl.SetLabel(labelTransform.gameObject, description);
    }

    /// <summary>
    /// コース長さを設定
    /// </summary>
    private void SetCourseLength(float length)
    {
        Transform courseDescriptionTransform = this.transform.FindChild(cCourseLengthObjectName);
        if (courseDescriptionTransform == null)
        {
            return;
        }

        Transform labelTransform = courseDescriptionTransform.FindChild("cmn_font(mile)");
        if (labelTransform == null)
        {
            return;
        }

        // The length is truncated; for example, 1234.7 shows as "1234m".
        cNguiUtl.SetLabel(labelTransform.gameObject, string.Format("{0}m", (int)length));
    }
}
