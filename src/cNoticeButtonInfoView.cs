/*
 * A notice list button that shows a notice's date and title and keeps the notice so GetInfo can
 * return it. Awake caches both labels by child name, so SetInfoView must run after Awake.
 */
using UnityEngine;

public class cNoticeButtonInfoView : MonoBehaviour {

    private UILabel mDateTimeLabel;

    private UILabel mTitleLabel;

    private cNoticeInfo mNoriceInfo;

    private string mDateTimeName = "cmn_font(date)";

    private string mTitleName = "cmn_font(textbutton)";

    void Awake()
    {
        Transform child = this.transform.FindChild(mDateTimeName);
        mDateTimeLabel = child.GetComponent<UILabel>();

        child = this.transform.FindChild(mTitleName);
        mTitleLabel = child.GetComponent<UILabel>();
    }

    public void SetInfoView(cNoticeInfo info)
    {
        mDateTimeLabel.text = info.DateTime;
        mTitleLabel.text = info.Title;
        // The stored notice is the same object GetInfo returns.
        mNoriceInfo = info;
    }

    public cNoticeInfo GetInfo()
    {
        return mNoriceInfo;
    }
	
}
