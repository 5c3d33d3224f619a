/*
 * Base for dialog scenes that spawn effect prefabs. CreateEffectObject instantiates a prefab under
 * the root a subclass returns from GetEffectRootObject and records it in a list;
 * DestroyEffectObject destroys the ones still alive. The open and firework helpers spawn their
 * prefab and call Show on its cSetActive if present. With the default null root, no effect is
 * created.
 */
using System.Collections.Generic;

using UnityEngine;

public class cScrDialogBase : cScene
{
	[SerializeField] protected GameObject m_DialogOpenEffect = null;
	[SerializeField] protected GameObject m_DialogFirework   = null;

	protected List<GameObject> m_EffectObjectList = new List<GameObject>();

	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage(listener);
	}


	protected override void DestroyEffectObject()
	{
		// Entries Unity has already destroyed compare equal to null and are passed over.
		foreach(var obj in m_EffectObjectList) {
			if(obj == null) {
				// destroyされているならなにもしない
			} else {
				GameObject.Destroy(obj);
			}
		}
	}

	protected virtual GameObject GetEffectRootObject()
	{
		return null;
	}

	public void PlayDialogOpenEffect()
	{
		GameObject effectObject = this.CreateEffectObject(m_DialogOpenEffect);
		if(effectObject != null) {
			cSetActive setActive = effectObject.GetComponent<cSetActive>();
			if(setActive != null) {
				setActive.Show();
			}
		}
	}
	
	public void PlayFireworkEffect()
	{
		GameObject effectObject = this.CreateEffectObject(m_DialogFirework);
		if(effectObject != null) {
			cSetActive setActive = effectObject.GetComponent<cSetActive>();
			if(setActive != null) {
				setActive.Show();
			}
		}
	}

	protected GameObject CreateEffectObject(GameObject effectPrefab)
	{
		if(effectPrefab == null) { return null; }
		GameObject effectRoot = this.GetEffectRootObject();
		GameObject effectObject = null;
		// Returns null without instantiating when the prefab or the root is missing, so callers
		// check the result.
		if(effectRoot != null) {
			effectObject = (GameObject)GameObject.Instantiate(effectPrefab);
			TransformUtl.Reset(effectObject.transform, effectRoot.transform);

			if (m_EffectObjectList == null) { m_EffectObjectList = new List<GameObject>(); }
			m_EffectObjectList.Add(effectObject);
		}
		return effectObject;
	}
}
