/*
 * Scene that lists dress parts in a scroll view and moves to the "MaterialAbsorption" scene when
 * one is chosen. On scene start it finds or creates a cScrollInfoView, clears it, and adds one
 * button for each of six fixed part ids. Each button's normal event is wired to Decide.
 * GetScrollInfoView caches the view after the first successful lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScrMaterialAbsorptionSelect : cScene
{
	/// <summary>
	/// Cache filled by GetScrollInfoView; null until a view has been found or created.
	/// </summary>
	private cScrollInfoView		mScrollInfoView;

	// --------------------------------------------------
	//
	// MonoBehaviour
	//
	// --------------------------------------------------

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

	    Init();
	}

	// --------------------------------------------------
	//
	// initialize event
	//
	// --------------------------------------------------

	private void Init()
	{
		InitScrollView();
	}

	private void InitScrollView()
	{
		cScrollInfoView scroll = GetScrollInfoView();
		// Null when the UI object or its draggable panel is missing; setup then stops without
		// adding buttons.
		if (scroll == null)
		{
			return;
		}

		// Cleared first so the view holds only the buttons added below.
		scroll.DeleteScrollObjectAll();

		DebugAddButton();
	}

	private void DebugAddButton()
	{
		List<cPartsInfo> infoList = new List<cPartsInfo>();
		// Each id becomes one button through AddDressButtonObject.
		infoList.Add(new cPartsInfo("H00101"));
		infoList.Add(new cPartsInfo("B00101"));
		infoList.Add(new cPartsInfo("A00101"));
		infoList.Add(new cPartsInfo("L00101"));
		infoList.Add(new cPartsInfo("T00101"));
		infoList.Add(new cPartsInfo("T00102"));

		foreach (cPartsInfo info in infoList)
		{
			AddDressButtonObject(info);
		}
	}

	private void AddDressButtonObject(cPartsInfo info)
	{
		if (info == null)
		{
			return;
		}

		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		cScrollInfoView scroll = GetScrollInfoView();
		// Created under the scroll view's transform; if creation fails nothing is added.
		GameObject button = creator.CreateButtonSimple(info, scroll.transform);
		if (button == null)
		{
			return;
		}

		// Added before the dress view lookup, so a button lacking cDressInfoViewSimple stays in
		// the list but has no Decide event.
		scroll.AddScrollObject(button, true);

		cDressInfoViewSimple dressView = button.GetComponentInChildren<cDressInfoViewSimple>();
		if (dressView == null)
		{
			return;
		}
		dressView.SetButtonNormalEvent(Decide);
		dressView.SetButtonNormal();
	}

	// --------------------------------------------------
	//
	// menu operation event
	//
	// --------------------------------------------------
		
	private void Decide()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Doll, "MaterialAbsorption", false, true);
	}

	private void Cancel()
	{
	}

	private void OpenDressDetail()
	{
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Doll, "DressDetail", false);
	}

	// --------------------------------------------------
	//
	// support
	//
	// --------------------------------------------------

	private cScrollInfoView GetScrollInfoView()
	{
		if (mScrollInfoView != null)
		{
			return mScrollInfoView;
		}

		// Looks up the first name in mGUIObjectNames; a failed lookup is not cached, so each call
		// tries again.
		GameObject gui = FindUIObject(mGUIObjectNames[0]);
		if (gui == null)
		{
			return null;
		}

		mScrollInfoView = gui.GetComponentInChildren<cScrollInfoView>();
		if (mScrollInfoView != null)
		{
			return mScrollInfoView;
		}

		// Fallback: when no cScrollInfoView exists, one is added to the GameObject of the
		// UIDraggablePanel found, and later calls reuse it.
		UIDraggablePanel uiDraggablePanel = gui.GetComponentInChildren<UIDraggablePanel>();
		if (uiDraggablePanel == null)
		{
			return null;
		}

		mScrollInfoView = uiDraggablePanel.gameObject.AddComponent<cScrollInfoView>();
		return mScrollInfoView;
	}
}
