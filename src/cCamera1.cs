/*
 * Wraps a Unity Camera given through SetMainCamera, placing it at pos0 and rotating it to face
 * pos1, and optionally sets its field of view.
 */
using UnityEngine;

public class cCamera1 {
	Camera m_camera;


	public void SetCamera(Vector3 pos0, Vector3 pos1) {
		Vector3 vecDir = pos1 - pos0;
		Quaternion qt = Quaternion.LookRotation(vecDir);

		m_camera.transform.position = pos0;
		m_camera.transform.rotation = qt;
	}

	public void SetCamera(Vector3 pos0, Vector3 pos1, float fov0) {
		Vector3 vecDir = pos1 - pos0;
		Quaternion qt = Quaternion.LookRotation(vecDir);

		m_camera.transform.position = pos0;
		m_camera.transform.rotation = qt;
		m_camera.fieldOfView = fov0;
	}


	public void SetMainCamera(Camera cam) {
		m_camera = cam;
	}
}
