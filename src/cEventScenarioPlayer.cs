/*
 * Extends the base scenario player with an optional conversation text view and an optional choice
 * view, both attached as components to the player object. The event SetInfo overload configures
 * the base player and adds the text view, while the options overload adds only the choice view.
 * Play, Skip and IsPlaying go to the base player first and then to whichever views are attached,
 * and PlayEnd drops both references.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class
cEventScenarioPlayer :
cScenarioPlayer
{
	private	cScnSeqTextView		mScnSeqTextView;
	private	cScnSeqSelectView	mScnSeqSelectView;

	// ==========================================================================
	// for event.
	// ==========================================================================
	public void SetInfo( zScn.oScnSequences scenario,
						List<Dictionary<int,GameObject>> objDictList,
						cStagingBaseCamera stagingCamera,
						int chrId, int balId, int txtId, bool bNoKey,
						List<cSpeakPanelInfo> speakList,
						Dictionary<int,GameObject> dicEff )
	{
		// The first four arguments go to the four-argument SetInfo before the text view is
		// attached.
		this.SetInfo( scenario, objDictList,
						stagingCamera,
						dicEff );

		this.mScnSeqTextView = this.AttachTextView( chrId, balId, txtId, bNoKey, speakList );
	}
	// ==========================================================================
	public void SetInfo( zScn.oScnOption[] options, Action<int> callback )
	{
		this.mScnSeqSelectView = this.AttachSelectView( options, callback );
	}
	// ==========================================================================
	// 会話ビューの付加.
	private cScnSeqTextView AttachTextView( int chrId, int balId, int txtId, bool bNoKey, List<cSpeakPanelInfo> speakList )
	{
		return( cScnSeqTextView.AddComponent( this.GetPlayerObj(), chrId, balId, txtId, bNoKey, speakList ) );
	}
	// ==========================================================================
	// 選択ビューの付加.
	private cScnSeqSelectView AttachSelectView( zScn.oScnOption[] options, Action<int> callback )
	{
		return( cScnSeqSelectView.AddComponent( this.GetPlayerObj(), options, callback ) );
	}

	// ==========================================================================
	public override void Play()
	{
		// 委譲.
		base.Play();

		if( this.mScnSeqTextView != null )
		{
			// 委譲.
			this.mScnSeqTextView.Play();
		}

		if( this.mScnSeqSelectView != null )
		{
			// 委譲.
			this.mScnSeqSelectView.Play();
		}


		// When the scene's event window exists, Skip is registered with its button events, so the
		// base player and both views can be skipped from there.
		GameObject windowObj = cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Event, "EventWindow");
		if(windowObj != null)
		{
			cScrEventWindow windowScr = windowObj.GetComponent<cScrEventWindow>();
			windowScr.AddAllButtonEvent(this.Skip);
		}
	}
	// ==========================================================================
	public override void Skip()
	{
		// 委譲.
		base.Skip();

		if( this.mScnSeqTextView != null )
		{
			// 委譲.
			this.mScnSeqTextView.Skip();
		}

		if( this.mScnSeqSelectView != null )
		{
			// 委譲.
			this.mScnSeqSelectView.Skip();
		}
	}
	// ==========================================================================
	public override bool IsPlaying()
	{
		// Reports playing while the base player or any attached view still plays, and false only
		// once all are done.
		if( base.IsPlaying() == true )
		{
			return( true );
		}
		if( this.mScnSeqTextView != null )
		{
			if( this.mScnSeqTextView.IsPlaying() == true )
			{
				return( true );
			}
		}
		if( this.mScnSeqSelectView != null )
		{
			if( this.mScnSeqSelectView.IsPlaying() == true )
			{
				return( true );
			}
		}
		return( false );
	}
	// ==========================================================================
	public override void PlayEnd()
	{
		// 委譲.
		base.PlayEnd();

		// 解放.
		this.mScnSeqTextView = null;
		// With both references cleared, later Play, Skip and IsPlaying calls ignore the views
		// until SetInfo attaches new ones.
		this.mScnSeqSelectView = null;
	}
}
