/*
 * Shows a course's name, length, curve text, icon texture and weather icons on child objects found
 * by fixed paths relative to this object. SetCourseInfo stores the cCourseInfo and calls one
 * setter per field. The weather setter turns a JSON string into weather data through cWeather and
 * rebuilds an icon grid by cloning that grid's first child.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// コース情報表示_View
/// </summary>
public class cCourseInfoView : MonoBehaviour {
	/*----------------------------------------------------------------------*/
	/* 定数                                                                 */
	/*----------------------------------------------------------------------*/
	private const string cCourseNameObjectName        = "01_Name/cmn_font(CourseName)";
    /// <summary>
    /// Every path is passed to Transform.Find on this object's transform, so each one must match
    /// the child hierarchy exactly.
    /// </summary>
    private const string cCourseLengthObjectName      = "02_Mile/cmn_font(Mile)";
    private const string cCurveDescriptionObjectName  = "03_Curve/cmn_font(Curve)";
    private const string cCourseIconObjectName        = "Icon/Sprite(icon_Course001_01)";
    private const string cCourseWeatherObjectName     = "04_Property/UIGrid";

	/*----------------------------------------------------------------------*/
	/* 変数: プロパティ                                                     */
	/*----------------------------------------------------------------------*/
    private cCourseInfo CourseInfo;

	/*----------------------------------------------------------------------*/
	/* Public メソッド                                                      */
	/*----------------------------------------------------------------------*/
    /// <summary>
    /// コース情報を表示
    /// </summary>
    /// <param name="info">コース情報</param>
    public void SetCourseInfo(cCourseInfo info)
    {
        // 情報を保管
		CourseInfo = info;
        // 各所の設定
        SetCourseName (CourseInfo.Name);
        SetCourseLength (CourseInfo.Length);
        SetCurveDescription (CourseInfo.CurveText);
        SetCourseIcon (CourseInfo.LoadIconImage());
        SetWeatherIcon (CourseInfo.WeatherJson);
    }

	/*----------------------------------------------------------------------*/
	/* Private メソッド                                                     */
	/*----------------------------------------------------------------------*/
    /// <summary>
    /// コース名を設定
    /// </summary>
    /// <param name="name">コース名</param>
    private void SetCourseName(string name)
    {
        Transform t = transform.Find (cCourseNameObjectName);
        cNguiUtl.SetLabel (t, name);
    }

    /// <summary>
    /// コースの長さを設定
    /// </summary>
    /// <param name="length">長さ</param>
    private void SetCourseLength(float length)
    {
        Transform t = transform.Find (cCourseLengthObjectName);
        // The length is cast to int, which truncates it, and is formatted with the culture's group
        // separator, so 1234.9 shows as "1,234m" in an English culture.
        cNguiUtl.SetLabel (t, string.Format("{0:#,0}m", (int)length) );
    }
    
    /// <summary>
    /// カーブの説明を設定する
    /// 数値としてもらわなかったのはオブジェクト側を簡素化したかったので…。変換は下位側で行ってください
    /// </summary>
    /// <param name="description">説明文（"カーブ"を含んでも可）</param>
    private void SetCurveDescription(string description)
    {
        Transform t = transform.Find (cCurveDescriptionObjectName);
        cNguiUtl.SetLabel (t, description);
    }

    /// <summary>
    /// コース画像の設定
    /// </summary>
    /// <param name="tex">texture</param>
    private void SetCourseIcon(Texture2D tex)
    {
        Transform t = transform.Find (cCourseIconObjectName);
        cNguiUtl.SetTexture (t, tex);
    }

    /// <summary>
    /// 天候情報の設定
    /// </summary>
    /// <param name="situationIdJson">天候漢字をbitにしたもの</param>
    private void SetWeatherIcon(string situationIdJson)
    {
        cWeather wt = new cWeather ();
        List<cWeatherData> dataList = new List<cWeatherData>();
        // A null or empty JSON string leaves the list empty, so the grid ends up with every child
        // hidden and no new clones.
        if ( !string.IsNullOrEmpty(situationIdJson) ) {
            dataList = wt.GetAllWeatherList (situationIdJson);
        }

        List<int> iconIdList = dataList.Select (v => v.Icon).Distinct().ToList();

        Transform parent = transform.Find (cCourseWeatherObjectName);
        // If the grid object or its UIGrid component is missing, the method returns before any
        // child is changed.
        if (parent == null) { return; }
        UIGrid grid = parent.GetComponent<UIGrid>();
		if (grid == null) { return; }
		
        // Old children, including the template and earlier clones, are hidden but not destroyed,
        // and new clones are added after them.
        TransformUtl.SetActiveChildren(parent, false);
        
        // The template is child 0, so the grid needs at least one child or GetChild throws.
        var alaocao = parent.transform.GetChild(0).gameObject;
        
        // 新しいアイコンを作りなおす
        foreach ( int iconId in iconIdList) {
			GameObject item = GameObject.Instantiate(alaocao) as GameObject;
			TransformUtl.Reset(item.transform, grid.transform);
			item.SetActive(true);
            // The sprite name uses a two-digit padded id, so icon 3 becomes cmn_ico_property03.
            cSpriteUtl.SetSprite(item.transform, string.Format("cmn_ico_property{0:00}", iconId));
        }
        grid.Reposition();
    }
} // -- cCourseInfoView --
