using UnityEngine;

/// <summary>
/// ステータス表示: the five status rows (mDispObject1 to 5, under mStatusParent) each show their
/// value in the label mStatusLabelName; subclasses add further columns of the same rows.
/// </summary>
public class cStatusInfoView : MonoBehaviour
{
	protected Transform mStatusParent;
	protected string mStatusLabelName = "cmn_font(before)";

	protected string mDispObject1 = "GameObject01";
	protected string mDispObject2 = "GameObject02";
	protected string mDispObject3 = "GameObject03";
	protected string mDispObject4 = "GameObject04";
	protected string mDispObject5 = "GameObject05";

	/// <summary>
	/// 初期化: the rows are looked up under the child statusParentName, or under this object
	/// when it is empty.
	/// </summary>
	public virtual void InitStatusInfoView(string statusParentName)
	{
		if (string.IsNullOrEmpty(statusParentName)) {
			mStatusParent = transform;
		}
		else {
			mStatusParent = transform.Find(statusParentName);
		}
	}

	/// <summary>
	/// ステータスのセット
	/// </summary>
	public void SetStatus(cStatusInfo info)
	{
		SetText(GetUILabel(mDispObject1, mStatusLabelName), info.DispParam1.ToString());
		SetText(GetUILabel(mDispObject2, mStatusLabelName), info.DispParam2.ToString());
		SetText(GetUILabel(mDispObject3, mStatusLabelName), info.DispParam3.ToString());
		SetText(GetUILabel(mDispObject4, mStatusLabelName), info.DispParam4.ToString());
		SetText(GetUILabel(mDispObject5, mStatusLabelName), info.DispParam5.ToString());
	}

	/// <summary>
	/// The label labelName of the row objName, or null when either is missing.
	/// </summary>
	protected UILabel GetUILabel(string objName, string labelName)
	{
		if (mStatusParent == null) {
			return null;
		}
		Transform trans = mStatusParent.Find(objName + "/" + labelName);
		if (trans == null) {
			return null;
		}
		return trans.GetComponent<UILabel>();
	}

	protected void SetText(UILabel label, string text)
	{
		if (label == null) {
			return;
		}
		label.text = text;
	}
}
