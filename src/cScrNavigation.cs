/*
 * Static helpers that reach the footer and header scenes from anywhere. Most find the 'Scene'
 * object and forward the call to every cScrFooter below it; footer moves, colliders and button
 * help go only to the first one. The info, date, race and season helpers instead read the
 * components on the 'Navigation/Footer' or 'Navigation/Header' child directly. Each helper returns
 * quietly when those objects are missing, and EndNavigation ends the header and footer through the
 * scene loader.
 */
using UnityEngine;

public class cScrNavigation : cParentScene
{
	/// <summary>
	/// Footer mask that cTutorial.IsFooterEnable returns and cScrFooter.FooterButtonUpdate reads:
	/// the low bits enable Home (0x010), Training (0x008), Mission (0x004), Doll (0x002) and Gacha
	/// (0x001), the high byte picks the selected frame, and 0xFFFF leaves the footer to its normal
	/// rules.
	/// </summary>
	public enum FooterState : ushort
	{
		/// <summary>
		/// Clears all five low bits.
		/// </summary>
		NONE			= 0x0000,
		ITEMSALE		= 0x0001,
		COMPOSITION		= 0x0002,
		SELECT			= 0x0004,
		NORACE			= 0x0008,
		RETURN			= 0x0010,
		/// <summary>
		/// All five low bits set: 0x01 | 0x02 | 0x04 | 0x08 | 0x10.
		/// </summary>
		OK				= 0x001F,
		/// <summary>
		/// Joins 0x0100 in the high byte with the 0x0001 bit.
		/// </summary>
		GACHA			= 0x0101,
		BETTINGCHANGE	= 0xFFFF,
	}

	public static void SetHelp(string help)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		// GetComponentsInChildren searches the whole subtree, including the root, but skips
		// inactive objects, so a hidden footer does not get the text.
		cScrFooter[] componentsInChildren = gameObject.GetComponentsInChildren<cScrFooter>();
		foreach (cScrFooter cScrFooter in componentsInChildren)
		{
			cScrFooter.SetHelpText(help);
		}
	}
	
	public static void EnableHelpText(bool bEnabled)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter[] componentsInChildren = gameObject.GetComponentsInChildren<cScrFooter>();
		foreach (cScrFooter cScrFooter in componentsInChildren)
		{
			cScrFooter.EnableHelpText(bEnabled);
		}
	}
	
	public static void SetFooterSelectButton(cSceneGroup.Group sceneGroup)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter[] componentsInChildren = gameObject.GetComponentsInChildren<cScrFooter>();
		foreach (cScrFooter cScrFooter in componentsInChildren)
		{
			cScrFooter.ChangeFooterSelectButton(sceneGroup);
		}
	}
	
	public static void ChangeFooterButtonDisableFlag(bool bActive)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter[] componentsInChildren = gameObject.GetComponentsInChildren<cScrFooter>();
		foreach (cScrFooter cScrFooter in componentsInChildren)
		{
			// FooterButtonUpdate follows the flag change so the buttons reflect it at once.
			cScrFooter.ChangeFooterButtonDisableFlag(bActive);
			cScrFooter.FooterButtonUpdate();
		}
	}
	
	public static void SelectFooterButton(cSceneGroup.Group sceneGroup)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter[] componentsInChildren = gameObject.GetComponentsInChildren<cScrFooter>();
		foreach (cScrFooter cScrFooter in componentsInChildren)
		{
			cScrFooter.SelectFooterButton(sceneGroup);
		}
	}
	
	/// <summary>
	/// Footer first, then header. The header's OnUpdate only raises mbUpdate, so its data is
	/// rebuilt on its next SceneUpdate.
	/// </summary>
	public static void UpdateInfo()
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject != null)
		{
			cScrNavigation.UpdateFooterInfo(gameObject);
			cScrNavigation.UpdateHeaderInfo(gameObject);
		}
	}
	
	private static void UpdateFooterInfo(GameObject obj)
	{
		// GetComponents looks only at the Footer object itself, not at its children.
		Transform transform = obj.transform.Find("Navigation/Footer");
		if (transform == null)
		{
			return;
		}
		cScrFooter[] components = transform.GetComponents<cScrFooter>();
		foreach (cScrFooter cScrFooter in components)
		{
			cScrFooter.OnUpdate();
		}
	}
	
	private static void UpdateHeaderInfo(GameObject obj)
	{
		Transform transform = obj.transform.Find("Navigation/Header");
		if (transform == null)
		{
			return;
		}
		cScrHeader[] components = transform.GetComponents<cScrHeader>();
		foreach (cScrHeader cScrHeader in components)
		{
			cScrHeader.OnUpdate();
		}
	}
	
	public static void UpdateDateInfo(bool no_anim)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject != null)
		{
			Transform transform = gameObject.transform.Find("Navigation/Header");
			if (transform == null)
			{
				return;
			}
			cScrHeader[] components = transform.GetComponents<cScrHeader>();
			foreach (cScrHeader cScrHeader in components)
			{
				cScrHeader.SetDateInfo(no_anim);
			}
		}
	}
	
	public static void UpdateRaceInfo()
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject != null)
		{
			Transform transform = gameObject.transform.Find("Navigation/Footer");
			if (transform == null)
			{
				return;
			}
			cScrFooter[] components = transform.GetComponents<cScrFooter>();
			foreach (cScrFooter cScrFooter in components)
			{
				cScrFooter.ChangeRaceInfo();
			}
		}
	}
	
	public static void ActivateFooterButton(cSceneGroup.Group sceneGroup, bool bActive)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter[] componentsInChildren = gameObject.GetComponentsInChildren<cScrFooter>();
		foreach (cScrFooter cScrFooter in componentsInChildren)
		{
			cScrFooter.ActivateButton(sceneGroup, bActive);
		}
	}
	
	/// <summary>
	/// True as soon as any footer reports a running animation.
	/// </summary>
	public static bool CheckFotterAnimation()
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject != null)
		{
			cScrFooter[] componentsInChildren = gameObject.GetComponentsInChildren<cScrFooter>();
			foreach (cScrFooter cScrFooter in componentsInChildren)
			{
				if (cScrFooter.CheckAnimation())
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the help object from the first footer, or null when there is no scene or footer.
	/// </summary>
	public static GameObject CreateFotterButtonHelp(cSceneGroup.Group group, bool hand, bool tap)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject != null)
		{
			cScrFooter componentInChildren = gameObject.GetComponentInChildren<cScrFooter>();
			if (componentInChildren != null)
			{
				return componentInChildren.CreateButtonHelp(group, hand, tap);
			}
		}
		return null;
	}
	
	public static void DeleteFotterButtonHelp(cSceneGroup.Group group)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject != null)
		{
			cScrFooter componentInChildren = gameObject.GetComponentInChildren<cScrFooter>();
			if (componentInChildren != null)
			{
				componentInChildren.DeleteButtonHelp(group);
			}
		}
	}
	
	/// <summary>
	/// Each scene is ended only if it is active, so a second call ends nothing.
	/// </summary>
	public static void EndNavigation()
	{
		cSceneLoader man = cSceneLoader.GetMan();
		if (man == null)
		{
			return;
		}
		if (man.IsActiveScene(cSceneGroup.Group.Navigation, "Header"))
		{
			man.EndScene(cSceneGroup.Group.Navigation, "Header", false);
		}
		if (man.IsActiveScene(cSceneGroup.Group.Navigation, "Footer"))
		{
			man.EndScene(cSceneGroup.Group.Navigation, "Footer", false);
		}
	}
	
	public static void DownFooter()
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter componentInChildren = gameObject.GetComponentInChildren<cScrFooter>();
		if (componentInChildren != null)
		{
			componentInChildren.MoveToDownward();
		}
	}
	
	public static void DownFooter2()
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter componentInChildren = gameObject.GetComponentInChildren<cScrFooter>();
		if (componentInChildren != null)
		{
			componentInChildren.MoveToDownward2();
		}
	}
	
	public static void UpFooter()
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter componentInChildren = gameObject.GetComponentInChildren<cScrFooter>();
		if (componentInChildren != null)
		{
			componentInChildren.MoveToUpward();
		}
	}
	
	public static void EnabledFooterBoxCollider(bool active)
	{
		GameObject gameObject = GameObject.Find("Scene");
		if (gameObject == null)
		{
			return;
		}
		cScrFooter componentInChildren = gameObject.GetComponentInChildren<cScrFooter>();
		if (componentInChildren != null)
		{
			componentInChildren.EnabledBoxCollider(active);
		}
	}
	
	/// <summary>
	/// With several Header components, the banner from the last one is kept; null when the scene or
	/// the header object is missing.
	/// </summary>
	public static GameObject NotfyNewSeason()
	{
		GameObject gameObject = GameObject.Find("Scene");
		GameObject result = null;
		if (gameObject != null)
		{
			Transform transform = gameObject.transform.Find("Navigation/Header");
			if (transform == null)
			{
				return null;
			}
			cScrHeader[] components = transform.GetComponents<cScrHeader>();
			foreach (cScrHeader cScrHeader in components)
			{
				result = cScrHeader.ShowNewSeasonBanner();
			}
		}
		return result;
	}
}
