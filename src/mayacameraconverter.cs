/*
 * Sets child camera clip planes on Awake, then each LateUpdate copies the transform's local z
 * scale into the field of view.
 */
using UnityEngine;

public class MayaCameraConverter : MonoBehaviour
{
	private Camera _camera;
	
	private void Awake()
	{
		this._camera = GetComponentInChildren<Camera>();
		this._camera.nearClipPlane = 0.1f;
		this._camera.farClipPlane = 2000;
	}
	
	private void OnDestroy()
	{
		this._camera = null;
	}
	
	private void LateUpdate()
	{
		this._camera.fieldOfView = transform.localScale.z;
	}
}
