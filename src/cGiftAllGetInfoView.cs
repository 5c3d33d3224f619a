/*
 * Shows the totals of a bulk gift claim. Awake resolves four labels by fixed child paths.
 * SetGiftAllGetInfoView then hides each label's parent when its count is zero, or shows it and
 * writes the count otherwise.
 */
using UnityEngine;

public class cGiftAllGetInfoView : MonoBehaviour
{
	//金額
	public UILabel mCrystalNumLabel;
	
	public UILabel mJemNumLabel;
	
	public UILabel mDressNumLabel;
    
	public UILabel mMaterialNumLabel;
	
	//クリスタルの取得ルアトパス
	private string mCrystalNumLabelName = "pos_crystal01/cmn_font(crystal)";

	//ジェムの取得ルアトパス
	private string mJemNumLabelName = "pos_jem01/cmn_font(jem)";
	
	//衣装の所持数取得ルアトパス
	private string mDressNameLabelName = "pos_dress01/cmn_font(dress)";

	//素材の所持数取得ルアトパス
	private string mMaterialNameLabelName = "pos_material01/cmn_font(material)";

	void Awake()
	{		
		// These assignments replace anything set on the public fields in the Inspector; a path
		// that is not found leaves its field null.
		mCrystalNumLabel = GetUILabel(mCrystalNumLabelName);
		mJemNumLabel = GetUILabel(mJemNumLabelName);
		mDressNumLabel = GetUILabel(mDressNameLabelName);
		mMaterialNumLabel = GetUILabel(mMaterialNameLabelName);
	}//Awake


	// Update is called once per frame
	void Update()
	{		
	}//Update



	//表示する獲得情報を送って描画する
	public void SetGiftAllGetInfoView(cGiftAllGetInfo info)
	{
		//voidチェック
		if(info == null){ return; }

		//クリスタル
		if( info.CrystalNum == 0 )
		{
			// Hiding the parent rather than the label takes the label's whole parent object out of
			// view, and a later non-zero count turns it back on.
			mCrystalNumLabel.transform.parent.gameObject.SetActive(false);
		}else{
			mCrystalNumLabel.transform.parent.gameObject.SetActive(true);
			// Only the crystal count is comma grouped, e.g. 1234567 becomes "1,234,567"; the other
			// three counts are written with plain ToString.
			mCrystalNumLabel.text = CommaString(info.CrystalNum);
		}


		//ジェム
		if( info.JemNum == 0 )
		{
			mJemNumLabel.transform.parent.gameObject.SetActive(false);			
		}else{
			mJemNumLabel.transform.parent.gameObject.SetActive(true);			
			mJemNumLabel.text = info.JemNum.ToString();
		}


		//衣装
		if( info.DressNum == 0 )
		{
			mDressNumLabel.transform.parent.gameObject.SetActive(false);			
		}else{
			mDressNumLabel.transform.parent.gameObject.SetActive(true);			
			mDressNumLabel.text = info.DressNum.ToString();
		}


		//素材
		if( info.MaterialNum == 0 )
		{
			mMaterialNumLabel.transform.parent.gameObject.SetActive(false);			
		}else{
			mMaterialNumLabel.transform.parent.gameObject.SetActive(true);			
			mMaterialNumLabel.text = info.MaterialNum.ToString();
		}
	}// SetGiftAllGetInfoView



	//UILabelを取得
	private UILabel GetUILabel(string path)
	{
		Transform trans = this.transform.FindChild(path);

		//無ければ処理を返す
		if( trans == null )
		{ 
			return null;
		}

		//UILabelを取得
		UILabel target_label = trans.GetComponentInChildren<UILabel>();

		return target_label;

	}//GetUILabel


	//数字を3桁ずつコンマ区切りにした文字列を返す
	private string CommaString(int num)
	{
		// The group separator comes from the current culture, and the trailing 0 placeholder makes
		// 0 print as "0" rather than an empty string.
		string comma_str = string.Format ("{0:#,###0}", num);
		return comma_str;
	}
	

}
