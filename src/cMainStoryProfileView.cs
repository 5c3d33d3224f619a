/*
 * Fills the main story profile with the main doll's name sprite, affection level, experience text
 * and experience slider.
 */
using UnityEngine;


public class cMainStoryProfileView : MonoBehaviour
{
	public UISprite GirlNameSprite;
	public UILabel FeelingLevelLabel;
	public UILabel FeelingExpLabel;
	public UISlider FeelingExpSlider;

	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	/// <summary>
	/// Start runs this once, and it is public so it can be called again to refresh. A missing
	/// manager, doll, parameter info or level info leaves the fields unchanged, and unassigned UI
	/// fields are skipped.
	/// </summary>
	public void Init()
	{
		cMenuDollManager doll_manager = cMenuDollManager.GetManager();
		
		if (doll_manager != null) {
			cMenuDoll mydoll = doll_manager.GetMainDoll ();

			if (mydoll != null) {
				
				cMenuDollParameterInfo paramInfo = mydoll.ParamInfo;
				
				if (GirlNameSprite != null) {
					// Doll ID 3 gives the sprite "cmn_ico_Name_CHR03".
					GirlNameSprite.spriteName = "cmn_ico_Name_CHR0" + mydoll.GetDollID ();
				}

				if (paramInfo != null) {
					
					cLevelInfo lv = paramInfo.LevelInfo;
					
					if (lv != null) {
						
						if (FeelingLevelLabel != null) {
							FeelingLevelLabel.text = lv.Level.ToString ();
						}
						
						if (FeelingExpLabel != null) {
							// Shows current and needed experience, for example "40/100".
							FeelingExpLabel.text = lv.Exp.ToString () + "/" + lv.NextExp.ToString ();
						}
						
						if (FeelingExpSlider != null) {
							FeelingExpSlider.value = lv.ExpRate;
						}
					}
				}
			}
		}
		
	}
}
