/*
 * Sets up the result screen of a multi-item gacha: when the component starts, it switches child
 * objects under the UI_2D object on or off according to the public item number, type, new flag and
 * rarity fields. Because Start reads these fields, they must be set before it runs. Item numbers 0
 * to 4 show one of five material sprites together with the material background, and 10200 to 10202
 * show the dress background instead. Type 0 shows the EP effect background and any other type
 * shows the Jem one. Rarity 0 to 3 leaves exactly one of four label objects visible.
 */
using System;

using UnityEngine;

public class cControlGachaContinuously : MonoBehaviour
{


	public int mUiItemNo;
	public int mUiType;
	public int mUiRarity;

	public int mUiNew = 1;


	public void SetCallback(System.Action cb0)
	{
	}





	void Start()
	{
		// Every lookup uses a full path from UI_2D, and the results are used without null checks,
		// so each path must exist exactly as written.
		GameObject gOb = GameObject.Find("UI_2D");

		Transform par0_A = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_A");
		Transform par0_B = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_B");
		Transform par0_C = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_C");
		Transform par0_D = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_D");
		Transform par0_E = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_E");

		Transform par1_A = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha09(Finish)/Panel/Sprite (cmn_bg07)01_dress");
		Transform par1_B = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha09(Finish)/Panel/Sprite (cmn_bg07)01_material");

		Transform par2 = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha09(Finish)/Panel/Sprite(New)");

		Transform par3 = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha09(Finish)/String_");
		Transform par3_1 = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha09(Finish)/String/rea");
		Transform par3_2 = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha09(Finish)/String/gekirea");
		Transform par3_3 = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha09(Finish)/String/tyougekirea");


		Transform par4 = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG");
		Transform par5 = gOb.transform.Find("Camera/Anchor/Panel/Gacha/gacha03_continuously/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(Jem)/BG");


		// Item numbers 0 to 4 map to material sprites A to E; for example, 2 activates the _C
		// sprite. Only the chosen sprite is turned on, and the other sprites keep their current
		// state.
		if (mUiItemNo >= 0 && mUiItemNo <= 4)
		{
			switch (mUiItemNo)
			{
				case 0: par0_A.gameObject.SetActive(true); break;
				case 1: par0_B.gameObject.SetActive(true); break;
				case 2: par0_C.gameObject.SetActive(true); break;
				case 3: par0_D.gameObject.SetActive(true); break;
				case 4: par0_E.gameObject.SetActive(true); break;
			}
			par1_B.gameObject.SetActive(true);
			par1_A.gameObject.SetActive(false);
		}

		// Dress item numbers select the dress background; numbers outside both ranges leave both
		// backgrounds unchanged.
		if (mUiItemNo == 10200 || mUiItemNo == 10201 || mUiItemNo == 10202)
		{
			par1_A.gameObject.SetActive(true);
			par1_B.gameObject.SetActive(false);
		}

		// Type 0 selects the EP background, and every other value, including negative ones,
		// selects the Jem background.
		if (mUiType == 0)
		{
			par4.gameObject.SetActive(true);
			par5.gameObject.SetActive(false);
		}
		else
		{
			par4.gameObject.SetActive(false);
			par5.gameObject.SetActive(true);
		}



		// Any nonzero value shows the New marker.
		if (mUiNew == 0)
		{
			par2.gameObject.SetActive(false);
		}
		else
		{
			par2.gameObject.SetActive(true);
		}

		// Rarity 0 shows the String_ object and 1 to 3 show the matching label under String; any
		// other value changes none of them.
		if (mUiRarity == 0)
		{
			par3.gameObject.SetActive(true);
			par3_1.gameObject.SetActive(false);
			par3_2.gameObject.SetActive(false);
			par3_3.gameObject.SetActive(false);
		}
		else if (mUiRarity == 1)
		{
			par3_1.gameObject.SetActive(true);
			par3.gameObject.SetActive(false);
			par3_2.gameObject.SetActive(false);
			par3_3.gameObject.SetActive(false);
		}
		else if (mUiRarity == 2)
		{
			par3_2.gameObject.SetActive(true);
			par3.gameObject.SetActive(false);
			par3_1.gameObject.SetActive(false);
			par3_3.gameObject.SetActive(false);
		}
		else if (mUiRarity == 3)
		{
			par3_3.gameObject.SetActive(true);
			par3.gameObject.SetActive(false);
			par3_1.gameObject.SetActive(false);
			par3_2.gameObject.SetActive(false);
		}

	}

}
