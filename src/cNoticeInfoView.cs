/*
 * Fills the notice detail page: a header with title and date, a banner sprite, and five body
 * labels. Each is found by a fixed path under this transform. Each setter writes only to parts
 * that exist, so a missing path leaves that part unchanged without error. The setters do not
 * depend on each other and can be called in any order.
 */
using UnityEngine;

public class cNoticeInfoView : MonoBehaviour {

    /// <summary>
    /// These paths must match the prefab hierarchy; renaming an object there silently stops that
    /// text from updating.
    /// </summary>
    private string mTitlePath = "01_Header/BG/cmn_font(title)";

    private string mDatePath = "01_Header/BG/cmn_font(date)";

    private string mBannerPath = "02_Banner/banner01";

    private string mBody01Path = "03_Body/BG/cmn_fontA(40px)";

    private string mBody02Path = "04_Body/BG/cmn_fontB(24px)";

    private string mBody03Path = "05_Body/BG/cmn_fontC(20px)";

    private string mBody04Path = "06_Body/BG/cmn_fontD(30px)";

    private string mBody05Path = "07_Body/BG/cmn_fontE(24px)";

    public void SetHeader(string title, string date)
    {
        UILabel titleLabel = GetUILabel(mTitlePath);
        if(titleLabel != null)
        {
            titleLabel.text = title;
        }
        // The same local is reused for the date label.
        titleLabel = GetUILabel(mDatePath);
        if (titleLabel != null)
        {
            titleLabel.text = date;
        }
    }

    public void SetBanner(string spriteName)
    {
        Transform child = this.transform.FindChild(mBannerPath);
        if (child == null)
        {
            return;
        }

        UISprite sprite = child.GetComponent<UISprite>();
        if (sprite == null)
        {
            return;
        }

        // The name is looked up in the sprite's current atlas.
        sprite.spriteName = spriteName;
    }

	/// <summary>
	/// body01 to body05 go to the five body paths in the same order.
	/// </summary>
	public void SetBody(string body01, string body02, string body03, 
        string body04, string body05)
    {
        UILabel titleLabel = GetUILabel(mBody01Path);
        if (titleLabel != null)
        {
            titleLabel.text = body01;
        }
        titleLabel = GetUILabel(mBody02Path);
        if (titleLabel != null)
        {
            titleLabel.text = body02;
        }
        titleLabel = GetUILabel(mBody03Path);
        if (titleLabel != null)
        {
            titleLabel.text = body03;
        }
        titleLabel = GetUILabel(mBody04Path);
        if (titleLabel != null)
        {
            titleLabel.text = body04;
        }
        titleLabel = GetUILabel(mBody05Path);
        if (titleLabel != null)
        {
            titleLabel.text = body05;
        }
    }

	private UILabel GetUILabel(string path)
    {
        // A null result covers both a missing path and an object with no UILabel.
        Transform child = this.transform.FindChild(path);
        if (child == null)
        {
            return null;
        }
        UILabel label = child.GetComponent<UILabel>();
        return label;
    }
}
