/*
 * Keeps one orthographic UI camera per layer in a static dictionary, creating it on first request
 * and creating a new one when the stored camera has been destroyed. Get reapplies the requested
 * depth on every call. Each created GameObject also gets UICamera and DontDestroyOnLoad
 * components, and Start requests cameras for layers 18 and 19.
 */
using System.Collections.Generic;
using UnityEngine;

public class cDialogCamera : MonoBehaviour {
	private static Dictionary<int, Camera> m_dialogCamera = new Dictionary<int, Camera>();

	private static Camera CreateCamera( int layer, int depth ) {
		GameObject go = new GameObject( "DialogCamera_"+ layer );

		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1.0f;
		camera.nearClipPlane = -2.0f;
		camera.farClipPlane = 2.0f;
		camera.clearFlags = CameraClearFlags.Depth;
		// The culling mask has a single bit set, so each camera renders only its own layer; layer
		// 18 gives mask 1 << 18.
		camera.cullingMask = 1 << layer;
		camera.depth = depth;
		camera.transform.position = new Vector3( 0.0f, 0.0f, -10000.0f );
		camera.transform.rotation = Quaternion.identity;
		camera.transform.localScale = Vector3.one / 640f;
		
		UICamera ui = go.AddComponent<UICamera>();
		go.AddComponent<DontDestroyOnLoad>();

		return camera;
	}

	public static Camera Get( int layer, int depth = 100 ) {
		Camera camera = null;
		if( m_dialogCamera != null ) {
			// A destroyed camera compares equal to null through Unity's object equality, so its
			// entry is replaced by a new camera.
			if( m_dialogCamera.ContainsKey( layer ) == true && m_dialogCamera[layer] != null ) {
				camera = m_dialogCamera[layer];
			}
			if( camera == null ) {
				m_dialogCamera[layer] = CreateCamera( layer, depth );
				camera = m_dialogCamera[layer];
			}

			if( camera != null ) {
				camera.depth = depth;
			}
		}
		return camera;
	}
	
	void Start () {
		Get( 18, 100 );
		Get( 19, 100 );
	}

	void Update () {
	
	}
}
