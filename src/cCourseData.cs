/*
 * Serialized course settings stored as a ScriptableObject asset. The setters are private, so the
 * values come only from the serialized asset. cCourseInfo copies these values and turns the
 * weather JSON into a situation id. The plain classes below hold situation id lists and course
 * attribute ranges.
 */
using UnityEngine;

/// <summary>
/// コース情報を扱うクラス
/// </summary>
[System.Serializable]
public class cCourseData : ScriptableObject {
	#region field

	[SerializeField]
    private int mCourseId;
	[SerializeField]
    private string mName;
	[SerializeField]
    private string mCurveTextId;
	[SerializeField]
    private int mBgId;
    [SerializeField]
    private string mWeatherJson;
    [SerializeField]
    private float mLength;
	[SerializeField]
    private string mAttribute;

	#endregion

	#region propaty

    /// <summary>
    /// コースID
    /// </summary>
    public int CourseId {
        get { return mCourseId; }
        private set { mCourseId = value; }
    }
    /// <summary>
    /// コース表示名
    /// </summary>
    public string Name {
        get { return mName; }
        private set { mName = value; }
    }

    /// <summary>
    /// カーブ表示名
    /// </summary>
    public string CurveTextId {
        get { return mCurveTextId; }
        private set { mCurveTextId = value; }
    }

    /// <summary>
    /// 背景ID
    /// </summary>
    public int BgId {
        get { return mBgId; }
        private set { mBgId = value; }
    }
    /// <summary>
    /// 天気Json
    /// </summary>
    public string WeatherJson {
        get { return mWeatherJson; }
        private set { mWeatherJson = value; }
    }

    /// <summary>
    /// 距離
    /// </summary>
    public float Length {
        get { return mLength; }
        private set { mLength = value; }
    }

    /// <summary>
    /// アトリビュートJson
    /// </summary>
    public string Attribute {
        get { return mAttribute; }
        private set { mAttribute = value; }
    }

	#endregion
}




public class cSituationData {
  /// <summary>
  /// A list of ids paired with one rate value.
  /// </summary>
  public int[] id;
  public int rate;
} 

/// <summary>
/// コース情報：アトリビュート
/// </summary>
[System.Serializable]
public class cCourseAttributeData {

    /// <summary>
    /// アトリビュート定義
    /// </summary>
    public enum eCourseAttribute {
        /// <summary>
        /// Numbering starts at 1, so the other members are 2 to 5 and the default value 0 matches
        /// no member.
        /// </summary>
        Curve = 1,
        CurveCamera,
        GoalCamera,
        StartDash,
        LastSpurt
    }

    /// <summary>
    /// アトリビュート種類
    /// </summary>
    public eCourseAttribute type;
    /// <summary>
    /// 開始ポイント
    /// </summary>
    public float start;
    /// <summary>
    /// 終了ポイント
    /// </summary>
    public float end;
}
