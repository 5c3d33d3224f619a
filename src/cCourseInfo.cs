/*
 * Runtime course view built from a cCourseData asset. The constructor copies its fields and
 * derives SituationId from the weather JSON through cWeather. The display names are numeric text
 * ids that are resolved through cText each time they are read. The background and situation ids
 * together choose the icon name and the asset bundle its texture is loaded from.
 */
using UnityEngine;


/// <summary>
/// コース情報クラス
/// </summary>
public class cCourseInfo {

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="data"></param>
    public cCourseInfo(cCourseData data) {
        this.BgId = data.BgId;
        var weather = new cWeather();
        // The weather JSON goes through DrawLots, then GetWeatherList, then GetSituationId. The
        // result is stored once, so later changes to WeatherJson do not update it.
        this.SituationId = weather.GetSituationId(weather.GetWeatherList(weather.DrawLots(data.WeatherJson)));
        this.NameId = data.Name;
        this.Length = data.Length;
        this.CurveTextId = data.CurveTextId;
        this.WeatherJson = data.WeatherJson;
    }


    /// <summary>
    /// 背景ID
    /// </summary>
    public int BgId { get; set; }
    /// <summary>
    /// 状況ID
    /// </summary>
    public int SituationId { get; set; }
    /// <summary>
    /// 表示名ID
    /// </summary>
    public string NameId { get; set; }
    /// <summary>
    /// 距離
    /// </summary>
    public float Length { get; set; }
    /// <summary>
    /// カーブ表示名ID
    /// </summary>
    public string CurveTextId { get; set; }
    /// <summary>
    /// 天気Json
    /// </summary>
    public string WeatherJson { get; set; }

    /// <summary>
    /// 表示名
    /// </summary>
    public string Name{
        get{
            int textId;
            // A name id that is not an integer gives an empty string instead of a cText lookup.
            if(!int.TryParse(this.NameId, out textId)) {
                return string.Empty;
            }
            return cText.get(textId);
        }
    }

    /// <summary>
    /// カーブ表示名
    /// </summary>
    public string CurveText {
        get {
            int textId;
            if (!int.TryParse(this.CurveTextId, out textId)) {
                return string.Empty;
            }
            return cText.get(textId);
        }
    }
    
    /// <summary>
    /// アイコン名
    /// </summary>
    public string CourseIconName {
        get {
            // With BgId 3 and SituationId 2 this gives "3_2".
            return string.Format("{0}_{1}",this.BgId, this.SituationId);
        }
    }

    /// <summary>
    /// コースアイコンのロード
    /// </summary>
    /// <returns>テクスチャ</returns>
    public Texture2D LoadIconImage() {
        FactoryAssetFromAssetBundle<Texture2D> fabrica = new FactoryAssetFromAssetBundle<Texture2D>();
        // The bundle name and the 128-size icon name both come from the same pair of ids.
        return fabrica.load(cMapUtl.GetMapAssetBundleName(this.BgId, this.SituationId), cMapUtl.GetMapIconName(this.BgId, this.SituationId, eIconSize.Icon128));
    }

    public void DrawIcon(GameObject texObj) {

        if (texObj == null) {
            return;
        }

        // コースのアイコン生成
        Texture2D tex = LoadIconImage();
        UITexture uiTex = texObj.GetComponent<UITexture>();
        if (uiTex != null) {
            // The texture is shown and any sprite on the same object is hidden, so only the course
            // icon displays.
            uiTex.enabled = true;
            uiTex.mainTexture = tex;
        }
        UISprite sp = texObj.GetComponent<UISprite>();
        if (sp != null) {
            sp.enabled = false;
        }
    }
}
