/*
 * A help button that shows the title of either a cHelpInfo or a cHelpIndex and keeps that record
 * for later. Awake must run before either SetInfoView, since both write to the label it caches.
 */
using UnityEngine;

public class cHelpButtonInfoView : MonoBehaviour
{
	private UILabel mTitleLabel;
	private cHelpInfo mHelpInfo;
	private cHelpIndex mHelpSub;
	private string mTitleName = "cmn_font(textbutton)"; 

	// Use this for initialization
	//ヘルプボタンに表示する文章を記録

	void Awake()
	{		
		Transform trans = transform.FindChild(mTitleName);
		mTitleLabel = trans.GetComponent<UILabel>();
	}//Awake


	
	//情報を渡す
	public void SetInfoView(cHelpInfo info)
	{
		mTitleLabel.text = info.Title;		
		mHelpInfo = info;
	}//SetInfoView

	//情報を渡す
	public  void SetInfoView( cHelpIndex sub)
	{
		mTitleLabel.text = sub.mTitle;		
		mHelpSub = sub;
	}
	
	//ヘルプ情報を返す
	public cHelpInfo GetInfo()
	{
		// Each getter returns null until its matching overload has run; setting one kind leaves
		// the other untouched.
		return mHelpInfo;
	}//GetInfo

	//ヘルプ情報を返す
	public cHelpIndex GetSubInfo()
	{
		return mHelpSub;
	}//GetSubInfo

}
