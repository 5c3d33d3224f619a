/*
 * Sets up and drives a gacha reveal screen by switching parts of the "UI_2D" hierarchy and several
 * scene cameras on or off according to the public mUi* fields. Start runs Init0 once, and Init0
 * uses the fields to pick a background, the EP or Jem variant, the "new" badge, the rarity
 * effects, one of ten EP flash variants and whether the debug buttons respond. PlayAnimation
 * starts a coroutine that plays the character and restarts the camera animation that Init0 left
 * active. Update treats mUiStop, mUiStart, mUiSkip1 and mUiSkip2 as one-shot requests: each is
 * handled only while mUiDebug is 0, and each is set back to 0 once handled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography;

public class cControlGacha :MonoBehaviour
{
	/// <summary>
	/// Selects the presentation. Values 0 to 4 pick an effect background, and 10200, 10201 and
	/// 10202 pick one of three illustrated backgrounds. Any nonzero value creates a character, and
	/// values of 5 or more make it play in co_PlayAnimation. For example, the default 10200 creates
	/// the character, keeps the body cameras and plays motion 10200.
	/// </summary>
	public int mUiItemNo = 10200;		// アイテムナンバー
	/// <summary>
	/// 0 shows the EP objects and hides the Jem ones; any other value does the reverse.
	/// </summary>
	public int mUiType;					// タイプ
	/// <summary>
	/// 0 to 3 each switch on exactly one set of flash, text and trigger objects and switch off
	/// every other set. Any other value leaves those objects as the scene has them.
	/// </summary>
	public int mUiRarity;				// レアリティ
	/// <summary>
	/// 0 hides the "new" sprite on the finish panel; any other value shows it.
	/// </summary>
	public int mUiNew = 1;				// new
	/// <summary>
	/// Update reads this as a request. When it is 1 and mUiDebug is 0, Update switches on the
	/// colour tween of both trigger buttons and then clears it.
	/// </summary>
	public int mUiStop;					// ノード表示停止
	/// <summary>
	/// When Update sees this at 1 with mUiDebug at 0, it replaces gacha05 with gacha05_02 and hides
	/// the skip object.
	/// </summary>
	public int mUiStart;				// ガチャ開始
	/// <summary>
	/// Request to jump straight to the gacha05 stage. Update clears it after one frame.
	/// </summary>
	public int mUiSkip1;				// ガチャスキップ
	/// <summary>
	/// Request to jump to the effect stage. Update clears it only once the Out sprite under
	/// gacha08(Effect) is active.
	/// </summary>
	public int mUiSkip2;				// ガチャスキップ
	/// <summary>
	/// 1 to 10 choose which EP_NN child is switched on in each of the six oven groups. Other values
	/// switch none on.
	/// </summary>
	public int mUiEPNum = 1;			// EPフラッシュ番号
	/// <summary>
	/// Read as 0 or not 0. It decides whether the two trigger buttons are enabled in Init0, and
	/// every request in Update is handled only when it is 0.
	/// </summary>
	public int mUiDebug = 1;			// ガチャデバッグ表示

	/// <summary>
	/// Delay in seconds before co_PlayAnimation acts. Nothing in this class assigns it, so it stays
	/// at the float default of 0 unless it is set from outside.
	/// </summary>
	float mAnimationStartTime;
	/// <summary>
	/// Stays null when mUiItemNo is 0, because Init0 creates it only for nonzero item numbers.
	/// </summary>
	cCharacter mCharacter;

	public void SetCallback( Action cb0 )
	{
	}

	/// <summary>
	/// Runs the whole setup once, before the first Update. Later changes to the configuration
	/// fields have no effect unless Init0 is called again.
	/// </summary>
	void Start() {
		Init0();
	}

	/// <summary>
	/// The order of steps matters little, because each section touches its own objects. The item
	/// branches do share obj00 to obj06. All Transform.Find lookups are made before any branch
	/// runs, and each branch dereferences them without a null check, so every path must exist under
	/// UI_2D.
	/// </summary>
	public void Init0()
	{
		// Fixed appearance values handed to cCharacter.Create; nothing here varies them.
		cAppear appear = new cAppear();
		appear.m_doll = 101;
		appear.m_personality = 1;

		// The character is parented to this object and placed at its position, so it follows this
		// object in the scene.
		if(mUiItemNo != 0){
			mCharacter = cCharacter.Create( appear, 0 );
			mCharacter.transform.parent = transform;
			mCharacter.transform.position = transform.position;
		}

		// GameObject.Find returns only active objects, so UI_2D must be active when Init0 runs, or
		// the Transform lookups below fail. The deeper Transform.Find paths do reach inactive
		// children.
		GameObject obj = GameObject.Find( "UI_2D" );

		// obj00 to obj04 are the five effect backgrounds, one for each of mUiItemNo 0 to 4.
		Transform obj00 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_A" );//EP_BGなし
		Transform obj01 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_B" );//EP_BGあり
		Transform obj02 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_C" );//EP_BGあり
		Transform obj03 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_D" );//EP_BGあり
		Transform obj04 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)/BG/Sprite(gacha_material)_E" );//EP_BGあり
		// obj05 and obj06 are the dress and material backgrounds of the finish panel; the item
		// branches show one and hide the other. obj07 is the "new" badge.
		Transform obj05 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha09(Finish)/Panel/Sprite (cmn_bg07)01_dress" );//Finish
		Transform obj06 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha09(Finish)/Panel/Sprite (cmn_bg07)01_material" );//Finish
		Transform obj07 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha09(Finish)/Panel/Sprite(New)" );//Finish
		// obj08 to obj11 are the flash effects for rarity 0 to 3, in that order.
		Transform obj08 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/GachaEffCamera(Test)/Flash/eff_ga_0001_00" );//eff_ga_0001
		Transform obj09 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/GachaEffCamera(Test)/Flash/eff_ga_0002_00" );//eff_ga_0002
		Transform obj10 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/GachaEffCamera(Test)/Flash/eff_ga_0003_00" );//eff_ga_0003
		Transform obj11 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/GachaEffCamera(Test)/Flash/eff_ga_0004_00" );//eff_ga_0004
		// obj12 to obj15 are the finish texts, one for each rarity 0 to 3. obj16 is the text
		// trigger used by rarity 0, and obj17 is the one shared by rarities 1 to 3.
		Transform obj12 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha09(Finish)/String_" );//文字
		Transform obj13 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha09(Finish)/String/rea" );//rea
		Transform obj14 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha09(Finish)/String/gekirea" );//gekirea
		Transform obj15 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha09(Finish)/String/tyougekirea" );//tyougekirea
		Transform obj16 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/Raritiy123_Toriger" );//文字エフェクト123
		Transform obj17 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/Raritiy456_Toriger" );//文字エフェクト456
		// obj18 and obj19 are the EP and Jem variants of the effect camera, switched by mUiType
		// together with obj80 to obj89.
		Transform obj18 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(EP)" );//EP
		Transform obj19 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)/Anchor/Camera_Housha/Camera_Housha(Jem)" );//Jem
		// obj20 to obj79 form six groups of ten, one group per oven object across the gacha03 to
		// gacha06 stages. In each group the EP_NN child is obj(20 + 10 × group + NN − 1). For
		// example, EP_03 of the gacha05 group (group 3) is obj52.
		Transform obj20 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_01" );//EP01
		Transform obj21 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_02" );//EP02
		Transform obj22 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_03" );//EP03
		Transform obj23 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_04" );//EP04
		Transform obj24 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_05" );//EP05
		Transform obj25 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_06" );//EP06
		Transform obj26 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_07" );//EP07
		Transform obj27 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_08" );//EP08
		Transform obj28 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_09" );//EP09
		Transform obj29 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_10" );//EP10
		Transform obj30 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_01" );//EP01
		Transform obj31 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_02" );//EP02
		Transform obj32 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_03" );//EP03
		Transform obj33 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_04" );//EP04
		Transform obj34 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_05" );//EP05
		Transform obj35 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_06" );//EP06
		Transform obj36 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_07" );//EP07
		Transform obj37 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_08" );//EP08
		Transform obj38 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_09" );//EP09
		Transform obj39 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Oven_prefab_Close/Plate_03Triger(Oven_prefab)/EP_10" );//EP10
		Transform obj40 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_01" );//EP01
		Transform obj41 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_02" );//EP02
		Transform obj42 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_03" );//EP03
		Transform obj43 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_04" );//EP04
		Transform obj44 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_05" );//EP05
		Transform obj45 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_06" );//EP06
		Transform obj46 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_07" );//EP07
		Transform obj47 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_08" );//EP08
		Transform obj48 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_09" );//EP09
		Transform obj49 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP/Plate_03Triger(Oven_prefab)/EP_10" );//EP10
		Transform obj50 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_01" );//EP01
		Transform obj51 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_02" );//EP02
		Transform obj52 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_03" );//EP03
		Transform obj53 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_04" );//EP04
		Transform obj54 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_05" );//EP05
		Transform obj55 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_06" );//EP06
		Transform obj56 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_07" );//EP07
		Transform obj57 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_08" );//EP08
		Transform obj58 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_09" );//EP09
		Transform obj59 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_10" );//EP10
		Transform obj60 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_01" );//EP01
		Transform obj61 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_02" );//EP02
		Transform obj62 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_03" );//EP03
		Transform obj63 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_04" );//EP04
		Transform obj64 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_05" );//EP05
		Transform obj65 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_06" );//EP06
		Transform obj66 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_07" );//EP07
		Transform obj67 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_08" );//EP08
		Transform obj68 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_09" );//EP09
		Transform obj69 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab/Plate_03Triger(Oven_prefab)/EP_10" );//EP10
		Transform obj70 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_01" );//EP01
		Transform obj71 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_02" );//EP02
		Transform obj72 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_03" );//EP03
		Transform obj73 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_04" );//EP04
		Transform obj74 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_05" );//EP05
		Transform obj75 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_06" );//EP06
		Transform obj76 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_07" );//EP07
		Transform obj77 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_08" );//EP08
		Transform obj78 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_09" );//EP09
		Transform obj79 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP/Oven/Oven_prefab(shake)/Plate_03Triger(Oven_prefab)/EP_10" );//EP10
		// obj80 to obj84 are the EP roots and obj85 to obj89 the Jem roots of the five stage
		// panels, including gacha05_02.
		Transform obj80 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/EP" );//EP
		Transform obj81 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/EP" );//EP
		Transform obj82 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP" );//EP
		Transform obj83 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05_02/Anchor(center)/EP" );//EP
		Transform obj84 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/EP" );//EP
		Transform obj85 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03/Anchor(center)/Jem" );//Jem
		Transform obj86 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04/Anchor(center)/Jem" );//Jem
		Transform obj87 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/Jem" );//Jem
		Transform obj88 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05_02/Anchor(center)/Jem" );//Jem
		Transform obj89 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06/Anchor(center)/Jem" );//Jem
		// obj90 and obj91 are the EP and Jem trigger buttons on the gacha05 panel. Init0 enables
		// or disables their UIButton, and Update switches on their TweenColor.
		Transform obj90 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Nav_Out/Nav/Oven_triggerBG(EP)" );//EP_Btn
		Transform obj91 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/Jem/Nav_Out/Nav/Oven_triggerBG(Jem)" );//Jem_Btn

		//EP_BGなし（エフェクト）
		if((mUiItemNo >= 0 && mUiItemNo <= 4)){

			// Effect background path for item 0 to 4. The character camera is switched off here,
			// so co_PlayAnimation never needs it on this path, as it only looks for that camera
			// when the item is 5 or more.
			GameObject mGachaCam = GameObject.Find( "GachaCharCamera(Test)" );
			mGachaCam.SetActive(false);

			// Hides the dress finish background; obj06 is shown instead at the end of this branch.
			obj05.gameObject.SetActive(false);

			GameObject mGachaBGCam01 = GameObject.Find( "GachaBGCamera01(body)" );
			GameObject mGachaBGCam02 = GameObject.Find( "GachaBGCamera02(arm)" );
			GameObject mGachaBGCam03 = GameObject.Find( "GachaBGCamera03(foot)" );

			// Switches off the three background cameras 01 to 03. The material camera 04 is not
			// touched here.
			mGachaBGCam01.SetActive(false);
			mGachaBGCam02.SetActive(false);
			mGachaBGCam03.SetActive(false);

			// Switches on only the matching effect background. The other four keep the state they
			// have in the scene.
			switch( mUiItemNo ){
				case 0://body
					obj00.gameObject.SetActive(true);
					break;
				case 1://arm
					obj01.gameObject.SetActive(true);
					break;
				case 2://foot
					obj02.gameObject.SetActive(true);
					break;
				case 3://material
					obj03.gameObject.SetActive(true);
					break;
				case 4://material
					obj04.gameObject.SetActive(true);
					break;
			}

			// The material finish background replaces the dress one hidden above.
			obj06.gameObject.SetActive(true);

		}

		//EP_BGあり（ilst）
		if(mUiItemNo == 10200){
			// Illustrated background for 10200: arm and foot cameras are switched off, so only
			// body camera 01 stays active. This matters because co_PlayAnimation looks camera 01
			// up by name, and GameObject.Find sees only active objects.
			GameObject mGachaBGArmCam = GameObject.Find( "cam_Gacha02(arm)" );
			GameObject mGachaBGFootCam = GameObject.Find( "cam_Gacha03(foot)" );
			mGachaBGArmCam.SetActive(false);
			mGachaBGFootCam.SetActive(false);
			obj05.gameObject.SetActive(true);

			// The "cam_Gacha" cameras and the "GachaBGCamera" objects are separate sets, so both
			// have to be switched off for the unused views.
			GameObject mGachaBGCam02 = GameObject.Find( "GachaBGCamera02(arm)" );
			GameObject mGachaBGCam03 = GameObject.Find( "GachaBGCamera03(foot)" );
			GameObject mGachaBGCam04 = GameObject.Find( "GachaBGCamera04(material)" );
			
			mGachaBGCam02.SetActive(false);
			mGachaBGCam03.SetActive(false);
			mGachaBGCam04.SetActive(false);
		
			// Hides all five effect backgrounds and the material finish background, leaving only
			// the dress finish background from obj05.
			obj00.gameObject.SetActive(false);
			obj01.gameObject.SetActive(false);
			obj02.gameObject.SetActive(false);
			obj03.gameObject.SetActive(false);
			obj04.gameObject.SetActive(false);
			obj06.gameObject.SetActive(false);
		}
		//EP_BGあり（idlt）
		if(mUiItemNo == 10201){
			// Same pattern as 10200, but body and foot are switched off, leaving camera 02 (arm)
			// for co_PlayAnimation to find.
			GameObject mGachaBGArmCam = GameObject.Find( "cam_Gacha01(body)" );
			GameObject mGachaBGFootCam = GameObject.Find( "cam_Gacha03(foot)" );
			mGachaBGArmCam.SetActive(false);
			mGachaBGFootCam.SetActive(false);
			obj05.gameObject.SetActive(true);

			GameObject mGachaBGCam01 = GameObject.Find( "GachaBGCamera01(body)" );
			GameObject mGachaBGCam03 = GameObject.Find( "GachaBGCamera03(foot)" );
			GameObject mGachaBGCam04 = GameObject.Find( "GachaBGCamera04(material)" );
			
			mGachaBGCam01.SetActive(false);
			mGachaBGCam03.SetActive(false);
			mGachaBGCam04.SetActive(false);
			
			obj00.gameObject.SetActive(false);
			obj01.gameObject.SetActive(false);
			obj02.gameObject.SetActive(false);
			obj03.gameObject.SetActive(false);
			obj04.gameObject.SetActive(false);
			obj06.gameObject.SetActive(false);
		}
		//EP_BGあり（rilt）
		if(mUiItemNo == 10202){
			// Same pattern again, with body and arm switched off so that camera 03 (foot) remains
			// active.
			GameObject mGachaBGArmCam = GameObject.Find( "cam_Gacha01(body)" );
			GameObject mGachaBGFootCam = GameObject.Find( "cam_Gacha02(arm)" );
			mGachaBGArmCam.SetActive(false);
			mGachaBGFootCam.SetActive(false);
			obj05.gameObject.SetActive(true);

			GameObject mGachaBGCam01 = GameObject.Find( "GachaBGCamera01(body)" );
			GameObject mGachaBGCam02 = GameObject.Find( "GachaBGCamera02(arm)" );
			GameObject mGachaBGCam04 = GameObject.Find( "GachaBGCamera04(material)" );

			mGachaBGCam01.SetActive(false);
			mGachaBGCam02.SetActive(false);
			mGachaBGCam04.SetActive(false);

			obj00.gameObject.SetActive(false);
			obj01.gameObject.SetActive(false);
			obj02.gameObject.SetActive(false);
			obj03.gameObject.SetActive(false);
			obj04.gameObject.SetActive(false);
			obj06.gameObject.SetActive(false);
		}

		//----------------------------------------------------------
		//タイプ　EP / Jem
		//----------------------------------------------------------

		if(mUiType == 0){
			// Shows the EP root of every stage panel and the EP effect camera, and hides all Jem
			// counterparts, so exactly one variant is visible on each panel.
			obj80.gameObject.SetActive(true);
			obj81.gameObject.SetActive(true);
			obj82.gameObject.SetActive(true);
			obj83.gameObject.SetActive(true);
			obj84.gameObject.SetActive(true);
			obj18.gameObject.SetActive(true);
			
			obj85.gameObject.SetActive(false);
			obj86.gameObject.SetActive(false);
			obj87.gameObject.SetActive(false);
			obj88.gameObject.SetActive(false);
			obj89.gameObject.SetActive(false);
			obj19.gameObject.SetActive(false);
		}else{
			// Every nonzero type takes this branch, so it is the Jem layout.
			obj80.gameObject.SetActive(false);
			obj81.gameObject.SetActive(false);
			obj82.gameObject.SetActive(false);
			obj83.gameObject.SetActive(false);
			obj84.gameObject.SetActive(false);
			obj18.gameObject.SetActive(false);
			
			obj85.gameObject.SetActive(true);
			obj86.gameObject.SetActive(true);
			obj87.gameObject.SetActive(true);
			obj88.gameObject.SetActive(true);
			obj89.gameObject.SetActive(true);
			obj19.gameObject.SetActive(true);
		}

		//----------------------------------------------------------
		//new　表示 / 非表示
		//----------------------------------------------------------

		if(mUiNew == 0){
			// Any nonzero value counts as "show".
			obj07.gameObject.SetActive(false);
		}else{
			obj07.gameObject.SetActive(true);
		}

		//----------------------------------------------------------
		//レアリティ　演出の切り替え
		//----------------------------------------------------------

		if(mUiRarity == 0){
			// The line comments give the groups of values each rarity index covers. Rarity 0 turns
			// on the first flash, the plain text and the obj16 trigger, and hides every other
			// rarity object, including the shared obj17.
			obj08.gameObject.SetActive(true);//1,2,3
			obj12.gameObject.SetActive(true);
			obj16.gameObject.SetActive(true);

			obj09.gameObject.SetActive(false);//4,5
			obj10.gameObject.SetActive(false);
			obj11.gameObject.SetActive(false);
			
			obj13.gameObject.SetActive(false);
			obj14.gameObject.SetActive(false);
			obj15.gameObject.SetActive(false);
			
			obj17.gameObject.SetActive(false);

		}else if(mUiRarity == 1){
			// Rarities 1 to 3 share obj17 as their trigger and differ only in flash and text, for
			// example obj09 and obj13 here.
			obj09.gameObject.SetActive(true);//4,5
			obj13.gameObject.SetActive(true);
			obj17.gameObject.SetActive(true);

			obj08.gameObject.SetActive(false);//1,2,3
			obj12.gameObject.SetActive(false);
			obj16.gameObject.SetActive(false);

			obj10.gameObject.SetActive(false);
			obj11.gameObject.SetActive(false);
			obj14.gameObject.SetActive(false);
			obj15.gameObject.SetActive(false);

		}else if(mUiRarity == 2){
			// Same pattern as rarity 1, using flash obj10 and text obj14.
			obj10.gameObject.SetActive(true);//6,7,8
			obj14.gameObject.SetActive(true);
			obj17.gameObject.SetActive(true);

			obj08.gameObject.SetActive(false);//1,2,3
			obj12.gameObject.SetActive(false);
			obj16.gameObject.SetActive(false);

			obj09.gameObject.SetActive(false);//4,5
			obj11.gameObject.SetActive(false);
			obj13.gameObject.SetActive(false);
			obj15.gameObject.SetActive(false);

		}else if(mUiRarity == 3){
			// Same pattern, using flash obj11 and text obj15.
			obj11.gameObject.SetActive(true);//9,10
			obj15.gameObject.SetActive(true);
			obj17.gameObject.SetActive(true);

			obj08.gameObject.SetActive(false);//1,2,3
			obj12.gameObject.SetActive(false);
			obj16.gameObject.SetActive(false);
			
			obj09.gameObject.SetActive(false);//4,5
			obj10.gameObject.SetActive(false);
			obj13.gameObject.SetActive(false);
			obj14.gameObject.SetActive(false);

		}

		//----------------------------------------------------------
		//EP花火演出の切り替え
		//----------------------------------------------------------
		if(mUiEPNum == 1){
			// Each branch only switches on the chosen EP_NN in all six oven groups and never
			// switches off the others. For example, mUiEPNum 4 activates obj23, obj33, obj43,
			// obj53, obj63 and obj73, which are EP_04 in each group.
			obj20.gameObject.SetActive(true);

			obj30.gameObject.SetActive(true);
			obj40.gameObject.SetActive(true);
			obj50.gameObject.SetActive(true);
			obj60.gameObject.SetActive(true);
			obj70.gameObject.SetActive(true);
		}else if(mUiEPNum == 2){
			obj21.gameObject.SetActive(true);

			obj31.gameObject.SetActive(true);
			obj41.gameObject.SetActive(true);
			obj51.gameObject.SetActive(true);
			obj61.gameObject.SetActive(true);
			obj71.gameObject.SetActive(true);
		}else if(mUiEPNum == 3){
			obj22.gameObject.SetActive(true);

			obj32.gameObject.SetActive(true);
			obj42.gameObject.SetActive(true);
			obj52.gameObject.SetActive(true);
			obj62.gameObject.SetActive(true);
			obj72.gameObject.SetActive(true);
		}else if(mUiEPNum == 4){
			obj23.gameObject.SetActive(true);

			obj33.gameObject.SetActive(true);
			obj43.gameObject.SetActive(true);
			obj53.gameObject.SetActive(true);
			obj63.gameObject.SetActive(true);
			obj73.gameObject.SetActive(true);
		}else if(mUiEPNum == 5){
			obj24.gameObject.SetActive(true);

			obj34.gameObject.SetActive(true);
			obj44.gameObject.SetActive(true);
			obj54.gameObject.SetActive(true);
			obj64.gameObject.SetActive(true);
			obj74.gameObject.SetActive(true);
		}else if(mUiEPNum == 6){
			obj25.gameObject.SetActive(true);

			obj35.gameObject.SetActive(true);
			obj45.gameObject.SetActive(true);
			obj55.gameObject.SetActive(true);
			obj65.gameObject.SetActive(true);
			obj75.gameObject.SetActive(true);
		}else if(mUiEPNum == 7){
			obj26.gameObject.SetActive(true);

			obj36.gameObject.SetActive(true);
			obj46.gameObject.SetActive(true);
			obj56.gameObject.SetActive(true);
			obj66.gameObject.SetActive(true);
			obj76.gameObject.SetActive(true);
		}else if(mUiEPNum == 8){
			obj27.gameObject.SetActive(true);

			obj37.gameObject.SetActive(true);
			obj47.gameObject.SetActive(true);
			obj57.gameObject.SetActive(true);
			obj67.gameObject.SetActive(true);
			obj77.gameObject.SetActive(true);
		}else if(mUiEPNum == 9){
			obj28.gameObject.SetActive(true);

			obj38.gameObject.SetActive(true);
			obj48.gameObject.SetActive(true);
			obj58.gameObject.SetActive(true);
			obj68.gameObject.SetActive(true);
			obj78.gameObject.SetActive(true);
		}else if(mUiEPNum == 10){
			obj29.gameObject.SetActive(true);

			obj39.gameObject.SetActive(true);
			obj49.gameObject.SetActive(true);
			obj59.gameObject.SetActive(true);
			obj69.gameObject.SetActive(true);
			obj79.gameObject.SetActive(true);
		}

		//----------------------------------------------------------
		//ガチャデバッグ表示
		//----------------------------------------------------------
		if(mUiDebug == 0){
			// With mUiDebug at 0 the two trigger buttons ignore input. With debug on they accept
			// clicks, but Update then ignores every request flag.
			obj90.GetComponent<UIButton>().enabled = false;
			obj91.GetComponent<UIButton>().enabled = false;
		}else{
			obj90.GetComponent<UIButton>().enabled = true;
			obj91.GetComponent<UIButton>().enabled = true;
		}
	}

	/// <summary>
	/// Needs Init0 to have run first, because it uses mCharacter and depends on the cameras Init0
	/// left active. Each camera lookup takes place only after the wait.
	/// </summary>
	IEnumerator co_PlayAnimation()
	{
		// A wait of 0 seconds still suspends the coroutine until a later frame.
		yield return new WaitForSeconds(mAnimationStartTime);

		// The illustrated items 10200 to 10202 also meet this test, so for them the character
		// plays and then the matching background camera restarts as well. Item 0 never reaches
		// here, so mCharacter, which is null for it, is not used.
		if(mUiItemNo >= 5){
			//キャラ
			mCharacter.Play(mUiItemNo);

			//カメラ制御
			GameObject camObj = GameObject.Find( "GachaCharCamera(Test)" );
			// GetComponentInChildren also searches the found object itself. Calling Stop before
			// Play makes the legacy Animation restart from the beginning rather than carry on from
			// its current state.
			Camera cam = camObj.GetComponentInChildren<Camera>();

			if (cam != null)
			{
				cam.gameObject.animation.Stop();//アニメーションのブレンド対策
				cam.gameObject.animation.Play();
			}
		}

		//BGカメラ01
		if(mUiItemNo == 10200){
			//カメラ制御
			GameObject camBG00Obj = GameObject.Find( "GachaBGCamera01(body)" );
			// The camera object is found by name, which works only because the 10200 branch of
			// Init0 left GachaBGCamera01(body) active.
			Camera camBG00 = camBG00Obj.GetComponentInChildren<Camera>();
			
			if (camBG00 != null)
			{
				camBG00.gameObject.animation.Stop();//アニメーションのブレンド対策
				camBG00.gameObject.animation.Play();
			}
		}

		//BGカメラ02
		if(mUiItemNo == 10201){
			//カメラ制御
			GameObject camBG01Obj = GameObject.Find( "GachaBGCamera02(arm)" );
			// For 10201, Init0 left GachaBGCamera02(arm) active, so this lookup can find it.
			Camera camBG01 = camBG01Obj.GetComponentInChildren<Camera>();
			
			if (camBG01 != null)
			{
				camBG01.gameObject.animation.Stop();//アニメーションのブレンド対策
				camBG01.gameObject.animation.Play();
			}
		}

		//BGカメラ03
		if(mUiItemNo == 10202){
			//カメラ制御
			GameObject camBG02Obj = GameObject.Find( "GachaBGCamera03(foot)" );
			// For 10202, Init0 left GachaBGCamera03(foot) active, so this lookup can find it.
			Camera camBG02 = camBG02Obj.GetComponentInChildren<Camera>();
			
			if (camBG02 != null)
			{
				camBG02.gameObject.animation.Stop();//アニメーションのブレンド対策
				camBG02.gameObject.animation.Play();
			}
		}
	}
	
	/// <summary>
	/// Public entry point. Each call starts another independent run of the coroutine.
	/// </summary>
	public void PlayAnimation()
	{
		StartCoroutine(co_PlayAnimation());
	}

	/// <summary>
	/// Polls the four request flags every frame. Because all of them require mUiDebug to be 0,
	/// Update does nothing while the default debug value of 1 is kept. Each handled request looks
	/// up its objects again by path rather than reusing the ones from Init0.
	/// </summary>
	void Update()
	{
		//パーツエフェクト表示

		if(mUiStop == 1 && mUiDebug == 0){
			// Same two trigger buttons as obj90 and obj91 in Init0. Here their TweenColor is
			// enabled, not their UIButton.
			GameObject obj = GameObject.Find( "UI_2D" );

			Transform obj90 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/EP/Nav_Out/Nav/Oven_triggerBG(EP)" );//EP_Btn
			Transform obj91 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05/Anchor(center)/Jem/Nav_Out/Nav/Oven_triggerBG(Jem)" );//Jem_Btn

			obj90.GetComponent<TweenColor>().enabled = true;
			obj91.GetComponent<TweenColor>().enabled = true;

			// Clearing the flag makes this a single action; setting it back to 1 triggers it
			// again.
			mUiStop = 0;
		}

		// Replaces the gacha05 panel, which holds the trigger buttons, with gacha05_02, so those
		// buttons are no longer active after the first handled request.
		if(mUiStart == 1 && mUiDebug == 0){//ガチャボタン連打対策
			GameObject obj = GameObject.Find( "UI_2D" );

			Transform obj98 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05" );
			Transform obj99 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05_02" );

			// Hides gacha05 and shows gacha05_02, the panel that takes its place.
			obj98.gameObject.SetActive(false);
			obj99.gameObject.SetActive(true);

			mUiStart = 0;

			//スキップ空ボタンなし
			Transform obj95 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/SkipObj" );
			// Each of the start and skip requests hides SkipObj.
			obj95.gameObject.SetActive(false);
		}

		// Jump ahead by showing gacha05 and hiding the gacha03 and gacha04 stages.
		if(mUiSkip1 == 1 && mUiDebug == 0){
			GameObject obj = GameObject.Find( "UI_2D" );

			Transform obj00 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03" );
			Transform obj01 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04" );
			Transform obj02 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05" );

			// gacha05 is activated both here and again below, so it ends active.
			obj02.gameObject.SetActive(true);

			obj00.gameObject.SetActive(false);
			obj01.gameObject.SetActive(false);
			obj02.gameObject.SetActive(true);

			//スキップ空ボタンなし
			Transform obj03 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/SkipObj" );
			obj03.gameObject.SetActive(false);

			// Cleared after the one pass, so the jump happens once for each request.
			mUiSkip1 = 0;
		}

		// Shows gacha08(Effect) at once, but hides the earlier stages only after the Out sprite
		// inside it reports active. Until then the request stays at 1 and is retried every frame.
		if(mUiSkip2 == 1 && mUiDebug == 0){
			GameObject obj = GameObject.Find( "UI_2D" );

			Transform obj03 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha03" );
			Transform obj04 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha04" );
			Transform obj05 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05" );
			Transform obj11 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha05_02" );
			Transform obj06 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha06" );
			Transform obj07 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)" );
			Transform obj08 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/gacha08(Effect)/Anchor/Sprite(Out)" );

			obj07.gameObject.SetActive(true);

			bool chk = obj08.gameObject.activeSelf;//Outのに現在の状態を取得

			// activeSelf reads the Out sprite's own flag, not whether it is visible through its
			// parents.
			if(chk == true){
				obj03.gameObject.SetActive(false);
				obj04.gameObject.SetActive(false);
				obj05.gameObject.SetActive(false);
				obj11.gameObject.SetActive(false);
				obj06.gameObject.SetActive(false);

				// The request is cleared only on this path. While Out is inactive, the next frame
				// runs the whole request again.
				mUiSkip2 = 0;
			}

			//スキップ空ボタンなし
			Transform obj09 = obj.transform.Find( "Camera/Anchor/Panel/Gacha/gacha03/SkipObj" );
			// This runs on every pass of the request, including the frames in which it is still
			// waiting for Out.
			obj09.gameObject.SetActive(false);
		}
	}
}
