/*
 * Adds a sky camera under a scene's main camera. Create sets the found camera to skip clearing and
 * draw the default, course and doll layers. It then attaches a child object with a camera and a
 * directional light that affect only the sky layer. Each frame the sky camera copies the parent's
 * field of view and enabled state, and it reparents the character light.
 */
using UnityEngine;
using EvviNix.Game.Const;

public class cSkyCam : MonoBehaviour
{
	private Camera m_camera;
	private Light m_light;

	private Camera m_parent_camera;
	
	public static cSkyCam Create(GameObject obj0)
	{
		Camera cam = obj0.GetComponentInChildren<Camera>();
		if (cam==null){
			return null;
		}
		cam.clearFlags = CameraClearFlags.Nothing;
		cam.cullingMask = ((1 << cLayer.DEFAULT)|(1 << cLayer.COURSE)|(1 << cLayer.DOLL));
		GUILayer lay = obj0.GetComponentInChildren<GUILayer>();
		Destroy(lay);
		GameObject new_obj = new GameObject("skycam");
		cSkyCam new_com = new_obj.AddComponent<cSkyCam>();
		Camera new_cam = new_obj.AddComponent<Camera>();
		Light new_light = new_obj.AddComponent<Light>();
		
		new_cam.cullingMask = (1 << cLayer.SKY);
		// The lower depth makes the sky camera render before the parent. The parent does not
		// clear, so it draws over the sky.
		new_cam.depth = -5.0f;

		new_light.cullingMask = (1 << cLayer.SKY);
		new_light.type = LightType.Directional;
		new_light.intensity = 0.1f;
		
		new_com.m_parent_camera = cam;
		new_com.m_camera = new_cam;
		new_com.m_light = new_light;
		
		new_obj.transform.parent = cam.transform;
		new_cam.transform.position = Vector3.zero;

		// Starts disabled; Update enables it whenever the parent camera is enabled.
		new_cam.enabled = false;

		return new_com;
	}

	// Use this for initialization
	private void Start ()
	{
	}

	// Update is called once per frame
	private void Update ()
	{
		m_camera.fieldOfView = m_parent_camera.fieldOfView;
		m_camera.enabled = m_parent_camera.enabled;
		m_light.enabled = m_parent_camera.enabled;

		GameObject chrLight = cRound.GetChrLight();
		// While the parent camera is enabled, the character light is reparented under the sky
		// object every frame, keeping its local rotation.
		if (m_parent_camera.enabled && chrLight != null)
		{
			Quaternion temp = chrLight.transform.localRotation;
			chrLight.transform.parent = transform;
			chrLight.transform.localRotation =temp;
		}
	}
}
