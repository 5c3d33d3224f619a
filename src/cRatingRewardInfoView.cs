/*
 * Shows the rewards from a rating result and plays their reveal animation. SetRatingRewardInfo
 * resets the skill and result sequence managers and takes a template animation entry from an
 * ItemBox found under the grandparent. It then flags the result sequence to start, and Update
 * plays it once and keeps the OK button wired to CloseWindow. Item rewards become scroll-view item
 * boxes, each with a copy of the template whose delay grows by 1.0 per box. Skill rewards fill
 * numbered skill panels. CloseWindow starts the rating event scenario for the main doll and passes
 * it the non-item rewards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvviNix.Game.Const;

/// <summary>
/// レーティング報酬情報ビュークラス.
/// </summary>
public class cRatingRewardInfoView : MonoBehaviour
{
	/// <summary>
	/// Paths are relative to this object and built by concatenation, so moving Result in the
	/// hierarchy changes every path derived from it.
	/// </summary>
	private const string mResultObjectName       = "Sprite (cmn_bg13)/Result";
	private const string mBoxObjectName          = mResultObjectName + "/Box";
	private const string mButtonObjectName       = mResultObjectName + "/Button";
	private const string mSkillPath       		 = mResultObjectName + "/Skill";
	private const string mScrollViewObjectName   = mBoxObjectName + "/Scroll View";
	private const string mItemBoxObjectName      = mScrollViewObjectName + "/UIGrid/ItemBox";
	private const string mScrollPanelParentObjectName = mItemBoxObjectName + "/3_panel";
	private const string mSkillPanelPath         = mSkillPath + "/Skill_/Skill_anim/SkillPanel/Sprite(cmn_SkillPanel01)_0";
	/// <summary>
	/// Appended to a numbered skill panel path in SetSkillName, which is why it starts with a
	/// slash.
	/// </summary>
	private const string mSkillNamePath     	 = "/cmn_font(SkillName)";
	
	private const string mSkillDescriptionPath   = "Sprite (cmn_bg13)/Result/Skill/Sprite(cmn_bg20)/cmn_font(Description)";
	
	private const string mButtonOKObjectName     = mButtonObjectName + "/cmn_button07(ok)";
	
	/// <summary>
	/// Looked up under this object's grandparent, not under this object.
	/// </summary>
	private const string mDummyPanel	= "ItemBox";

	private CompSequenceManager m_comp;
	private CompSequenceManager m_skill_comp;

	/// <summary>
	/// Template entry copied onto each item box. It stays null when no ItemBox object is found, and
	/// item boxes then get no added animation.
	/// </summary>
	private CompSequenceManager.SOS m_button_sos;
	/// <summary>
	/// Set during setup and cleared by Update after the first Play, so the result sequence starts
	/// once per SetRatingRewardInfo call.
	/// </summary>
	private bool  m_comp_start;

	#region メンバ変数
	
	/// <summary>
	/// リワード情報.
	/// </summary>
	cRatingRewardInfo RewardInfo;
	
	/// <summary>
	/// ボタンイベント.
	/// </summary>
	cScene.cButtonEvent mButtonEvent = new cScene.cButtonEvent( mButtonOKObjectName, "CloseWindow" );
	
	#endregion
	
	#region パブリック関数
	
	/// <summary>
	/// レーティング報酬情報をセットする.
	/// </summary>
	public void SetRatingRewardInfo( cRatingRewardInfo info )
	{
		this.RewardInfo = info;

		GameObject cmn_skill_im = cGameObjectUtl.FindInChildren( this.gameObject, mSkillPath );
		if( cmn_skill_im != null )
		{
			this.m_skill_comp = cUtl.GetComponent<CompSequenceManager>( cmn_skill_im );
			this.m_skill_comp.Reset();
			this.m_skill_comp.Init();
		}
		
		GameObject result = cGameObjectUtl.FindInChildren( this.gameObject, mResultObjectName );
		if( result != null )
		{
			this.m_comp = cUtl.GetComponent<CompSequenceManager>( result );

			GameObject dummy = null;
			dummy = cGameObjectUtl.FindInChildren( this.gameObject.transform.parent.parent.gameObject, mDummyPanel );
			if(dummy != null){
				// The template is fetched before the managed list is cleaned; SetScrollView then
				// adds the delayed copies of it.
				this.m_button_sos = this.m_comp.GetManagedGameObject(dummy);
			}

			this.m_comp.CleanManagedGameObject();
			this.m_comp.Reset();
			// Box and Button are flagged every time. Skill is flagged later by SetSkill, and only
			// when at least one skill reward exists.
			this.m_comp.SetString( "Box","1");
			this.m_comp.SetString( "Button","1");
			this.m_comp_start = true;
		}

		// Runs after the reset above, because it adds the per-box copies to m_comp.
		SetScrollView( info.RewardList, this.m_button_sos );

		SetSkill(info.RewardList );

	}
	
	/// <summary>
	/// 終了.
	/// </summary>
	public void End()
	{
		if ( string.IsNullOrEmpty( mScrollViewObjectName ) == true )
		{
			return;
		}
		
		Transform objects = base.transform.Find( mScrollViewObjectName );
		if ( objects == null )
		{
			return;
		}
		
		cScrollInfoView infoView = cUtl.GetComponent<cScrollInfoView>( objects.gameObject );
		if ( infoView == null )
		{
			return;
		}
		
		infoView.DeleteScrollObjectAll( false );	
		this.RewardInfo = null;
	}
	#endregion
		
	#region プライベート関数

	/// <summary>
	/// 更新処理.
	/// </summary>
	private void Update()
	{
		// Play runs on the first frame after setup rather than inside SetRatingRewardInfo.
		if( this.m_comp_start && m_comp != null )
		{
			this.m_comp.Play();
			this.m_comp_start = false;
		}

		this.SetButtonEvent();
	}

	/// <summary>
	/// Sets the button event.
	/// </summary>
	private void SetButtonEvent()
	{
		// ボタンイベント
		GameObject obj = cGameObjectUtl.FindInChildren( this.gameObject, this.mButtonEvent.buttonName );
		if ( obj != null )
		{
			UIButton button = obj.GetComponent<UIButton>();
			// Handlers are registered only while the button has none, so calling this every frame
			// adds CloseWindow once.
			if ( button != null && ( button.onClick.Count < 1 ) )//１つもイベッが登録されていなければ
			{
				cButtonUtl.ClearButtonEvent( button );
				cButtonUtl.AddButtonEvent( button, this, this.mButtonEvent.methodName );
			}
		}
	}

	/// <summary>
	/// スクロールビューをセットする.
	/// </summary>
	/// <param name="rewardList">報酬リスト.</param>
	private void SetScrollView( List<cRewardDetail> rewardList, CompSequenceManager.SOS dummy_sos )
	{
		if ( string.IsNullOrEmpty( mScrollViewObjectName ) == true )
		{
			return;
		}
		
		Transform objects = base.transform.Find( mScrollViewObjectName );
		if ( objects == null )
		{
			return;
		}
		
		cScrollInfoView infoView = cUtl.GetComponent<cScrollInfoView>( objects.gameObject );
		if ( infoView == null )
		{
			return;
		}
		
		// アイテムボックスをセットする
		infoView.DeleteScrollObjectAll( false );	
		cInfoViewPanelCreator creator = cInfoViewPanelCreator.GetCreator();

		// Counts item rewards only. The Nth item box gets N-1 added to its delay, so with three
		// items the delays grow by 0, 1 and 2.
		int AddMotionPram = 0;
		foreach(cRewardDetail CurrentData in rewardList){
			// Rewards of other types are skipped here; SetSkill handles skills.
			if ( CurrentData.rpType == eRewardPayloadType.ITEM){

				GameObject go = creator.CreateItemBox( CurrentData.Item, null );
				infoView.AddScrollObject( go, true );

				if(dummy_sos != null){
					CompSequenceManager.SOS copy_sos = dummy_sos.Copy( go );
					if(m_comp != null){
						copy_sos.delayTime += (float)(AddMotionPram * 1.0f);
						this.m_comp.AddManagedGameObject(copy_sos);
					}
				}
				AddMotionPram ++;
			}
		}
	}

	/// <summary>
	/// Sets the skill.
	/// </summary>
	/// <param name="rewardList">Reward list.</param>
	private void SetSkill( List<cRewardDetail> rewardList )
	{
		cSkillData skill = null;
		// The count is also the panel number, so the first skill fills the panel whose path ends
		// in _01.
		int skillCount = 0;
		foreach( cRewardDetail detail in rewardList )
		{
			if( detail.rpType != EvviNix.Game.Const.eRewardPayloadType.SKILL )
				continue;

			skillCount++;
			skill = detail.Skill;
			if( skill == null ){

				this.SetSkillName( string.Empty, skillCount );
				this.SetSkillDescription( string.Empty );

			} else if( skillCount < 4 ){
				this.SetSkillName( skill.Name, skillCount );
				this.SetSkillDescription( skill.Description );

			}
		}

		// Skill animations are flagged only when at least one skill reward was seen.
		if(skillCount > 0 && m_comp != null){
			this.m_skill_comp.SetString( "01_start","1" );
			this.m_comp.SetString( "Skill","1" );
		}

	}

	/// <summary>
	/// スキル名をセットする
	/// </summary>
	/// <param name="skillName">Skill name.</param>
	private void SetSkillName( string skillName, int idx)
	{
		// With idx 2 the panel path ends in Sprite(cmn_SkillPanel01)_02, and the name label is its
		// child cmn_font(SkillName).
		string skillPanelPathPath = mSkillPanelPath + idx.ToString();
		Transform skillName_im = base.transform.Find( skillPanelPathPath + mSkillNamePath );
		if( skillName_im != null ){

			if( string.IsNullOrEmpty(skillName) ){
				// An empty name hides the label's parent panel rather than showing a blank label.
				skillName_im.parent.gameObject.SetActive(false);
			}else{
				skillName_im.parent.gameObject.SetActive(true);
				cNguiUtl.SetLabel( skillName_im, skillName );
			}
		}

		if(this.m_skill_comp != null){
			// Flags the matching per-panel animation, for example 02_Skill02 for idx 2, even when
			// the name was empty.
			this.m_skill_comp.SetString( "02_Skill0" + idx.ToString() ,"1" );
		}
	}
	
	/// <summary>
	/// スキルの説明をセットする
	/// </summary>
	/// <param name="text">Text.</param>
	private void SetSkillDescription( string text )
	{
		GameObject obj = cGameObjectUtl.FindInChildren( this.gameObject, mSkillDescriptionPath );
		cNguiUtl.SetLabel( obj, text );
	}

	/// <summary>
	/// ウインドウを閉じる.
	/// </summary>
	private void CloseWindow()
	{
		// シーンチェンジする前にアクションをクリアしておく
		cSceneLoader.ClearEndAction();

		Action ex_func = null;
		int rating_event = this.RewardInfo.RatingInfo.GetRatingEventId(cDollUtl.GetMainDoll().ParamInfo.DollId);
		// Only non-item rewards go to the scenario, and an empty list is replaced by null.
		var info = RewardInfo.RewardList.FindAll( x => x.rpType != eRewardPayloadType.ITEM );
		if ( info == null || info.Count <= 0 )
		{
			info = null;
		}

		// When the tutorial reports its final rating event as done, it may return a callback that
		// runs after the scenario finishes. Otherwise the scenario returns to the Home group's
		// Menu scene.
		if( SingletonBehaviour<cTutorial>.Instance.IsEndFinalRatingEvent( out ex_func ) )
		{
			SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Random, rating_event );
			SingletonBehaviour<cScenarioManager>.Instance.StartEventScenario( info, null, ()=>{
				if ( ex_func != null )
					ex_func();
			});
		}
		else
		{
			SingletonBehaviour<cScenarioManager>.Instance.LoadEventScenario( cScenarioManager.eScenarioEventType.Random, rating_event );
			SingletonBehaviour<cScenarioManager>.Instance.StartEventScenario( info, cSceneGroup.Group.Home, "Menu", null, null );
		}
		cSceneLoader.LeaveObserve();
	}
	
	#endregion
}
