/*
 * Base component for a gacha presentation: subclasses override the empty Init0, StartDemo,
 * StartNext and PostProc hooks, while this class holds three caller-supplied callbacks, a
 * character object it can show or hide, and two cameras. Init_Camera builds the front and back
 * cameras from a camera prefab and picks each camera's animation clip through the item's parts
 * data. StartCamera then restarts both cameras before showing the menu background. InitMoneyBag
 * and InitSpark each turn on one object from their inspector arrays, using values stored earlier
 * by SetItemsCount and SetSparkType. The remaining public methods play sound effects and a jingle
 * chosen by rarity.
 */
using System.Xml.Serialization;

using System;

using UnityEngine;




public class cControlGachaBase : MonoBehaviour
{

	[HideInInspector] public int mUiEPNum = 1;
	[HideInInspector] public string mUiItemId = string.Empty;
	[HideInInspector] public bool mUiNew = true;

	[HideInInspector] public int m_material_type = -1;


	[HideInInspector] public int mUiType;

	[HideInInspector] public bool m_skip_button;


	[HideInInspector] public int mUiDebug = 1;


	[HideInInspector] protected int m_spark_type;


	[Serializable]
	public class cPriceObject {
		public int m_count;
		public GameObject m_object;
	}

	/// <summary>
	/// Scanned in array order by InitMoneyBag, which shows the object of the first entry whose
	/// m_count is at least the item count.
	/// </summary>
	public cPriceObject[] m_moneyBagObject;

	[HideInInspector] protected int m_item_count;

	public GameObject[] m_sparkObject;


	public virtual void Init0()
	{
	}

	public virtual void StartDemo()
	{
	}

	public virtual void StartNext()
	{
	}

	public virtual void PostProc()
	{
	}


	protected GameObject m_cam_front;
	protected GameObject m_cam_back;
	protected Animation m_cam_front_anim;

	protected System.Action m_callback;

	protected System.Action m_callback2;

	protected System.Action m_callback3;

	protected cCharacter m_doll;

	[HideInInspector]
	public int mUiRarity;
	[HideInInspector]
	public int mUiStop;
	[HideInInspector]
	public int mUiStart;
	[HideInInspector]
	public int mUiSkip1;
	[HideInInspector]
	public int mUiSkip2;

	public void SetCallback(System.Action cb0)
	{
		m_callback = cb0;
	}

	/// <summary>
	/// The stored delegate is invoked with no null check, so SetCallback must be called before
	/// this; the same holds for Callback2 and Callback3.
	/// </summary>
	public virtual void Callback()
	{
		m_callback();
	}


	public void SetCallback2(System.Action cb0)
	{
		m_callback2 = cb0;
	}

	public virtual void Callback2()
	{
		m_callback2();
	}
	public void SetCallback3(System.Action cb0)
	{
		m_callback3 = cb0;
	}

	public virtual void Callback3()
	{
		m_callback3();
	}

	public void SetCharacter(cCharacter chr0)
	{
		m_doll = chr0;
	}
	public void CharacterOn()
	{
		if (m_doll != null)
		{
			m_doll.gameObject.SetActive(true);
		}
	}
	public void CharacterOff()
	{
		if (m_doll != null)
		{
			m_doll.gameObject.SetActive(false);
		}
	}



	public void InitMoneyBag()
	{

		// All bag objects are hidden first, so at most one is visible when the method returns.
		int i, num = m_moneyBagObject.Length;
		for (i = 0; i < num; i++)
		{
			if (m_moneyBagObject[i].m_object == null)
				continue;
			m_moneyBagObject[i].m_object.SetActive(false);
		}

		// Example: counts {1, 10} with 5 items shows the second entry, and 11 items shows none. An
		// entry with a null object is skipped, and the search moves on to a later entry.
		for (i = 0; i < num; i++)
		{
			cPriceObject po = m_moneyBagObject[i];
			if (m_item_count <= po.m_count)
			{
				if (po.m_object == null)
					continue;
				po.m_object.SetActive(true);
				break;
			}
		}

	}

	public void InitSpark()
	{
		if (m_sparkObject == null)
		{
			return;
		}
		int i;
		int num = m_sparkObject.Length;
		if (num <= 0)
		{
			return;
		}
		for (i = 0; i < num; i++)
		{
			if (m_sparkObject[i] == null)
				continue;
			m_sparkObject[i].SetActive(false);
		}

		// The spark type is clamped into the array range: with 3 objects, -2 selects index 0 and 7
		// selects index 2.
		int type = m_spark_type;
		if (type < 0) {
			type = 0;
		}
		if (type >= num) {
			type = num - 1;
		}
		if (m_sparkObject[type] == null)
		{
			return;
		}
		m_sparkObject[type].SetActive(true);
	}

	public void SetItemsCount(int nItems)
	{
		m_item_count = nItems;
	}

	public void SetSparkType(int nType)
	{
		m_spark_type = nType;
	}


	/// <summary>
	/// nCamType 0 builds the background camera and 1 builds the character camera; each is stored in
	/// its field as well as being returned.
	/// </summary>
	protected GameObject CreateCamera(string strItemId, int nCamType)
	{

		string strDRAMA_CAM = "Prefabs/Mission/DramaCamera";

		GameObject goC = (Resources.Load(strDRAMA_CAM) as GameObject);
		GameObject go = Instantiate(goC) as GameObject;
		if (go == null)
		{
			Debug.LogError("gacha : no-CameraControl-prefab");
		}
		cGameObjectUtl.SetParent(go, null);

		Animation anim = go.GetComponentInChildren<Animation>();
		Camera cam0 = go.GetComponentInChildren<Camera>();
		if (anim == null)
		{
			Debug.LogError("gacha : no-anim.");
		}
		if (cam0 == null)
		{
			Debug.LogError("gacha : no-cam.");
		}

		cam0.gameObject.AddComponent<cAnimationSubject>();


		switch (nCamType)
		{
			case 0:
				// The background camera renders only layer 9 and, at depth -10, draws before the
				// character camera; clearing only depth leaves the existing colour beneath it.
				cam0.cullingMask = 1 << 9;
				cam0.clearFlags = CameraClearFlags.Depth;
				cam0.depth = -10.0f;                    // first
				go.name = "gacha_bg_camera";
				m_cam_back = go;
				break;
			case 1:
				// The character camera renders only layer 12 at depth -1, so it draws after the
				// background camera and over its image.
				cam0.cullingMask = 1 << 12;
				cam0.clearFlags = CameraClearFlags.Depth;
				cam0.depth = -1.0f;                             // second
				go.name = "gacha_chr_camera";
				m_cam_front = go;
				m_cam_front_anim = anim;

				Light light0 = m_cam_front_anim.gameObject.AddComponent<Light>();
				light0.type = LightType.Point;
				light0.intensity = 0.5f;



				break;
		}


		// These motion and variant values are used when no camera data row is found.
		int CamMot = 10200;
		int CamVar = 0;

		cPartsData posD0 = cDataContainerUtl.LoadData<cPartsData>(new object[]{
				strItemId
			});
		// If the item has no parts row, camera ID 1 is used; the camera row then supplies the
		// motion and variant that select the clip.
		int camID = posD0 == null ? 1 : posD0.CameraId;

		cPartsDetailCamera pcaD0 = cDataContainerUtl.LoadData<cPartsDetailCamera>(new object[]{
				camID
			});


		if (pcaD0 != null)
		{
			CamMot = pcaD0.CamMot;
			CamVar = pcaD0.CamVar;
		}
		else
		{
			Debug.LogError("no cPartsDetailCamera_" + camID);
		}




		AnimationClip clip = cCameraMan.GetExCamera(CamMot, CamVar);
		if (clip == null)
		{
			Debug.LogError("gacha : no-clip.");
		}

		// The clip is registered under its own name and set as the Animation's default clip.
		anim.AddClip(clip, clip.name);
		anim.clip = clip;

		return go;
	}

	/// <summary>
	/// Clearing the fields lets StartCamera and later calls skip cameras that no longer exist.
	/// </summary>
	protected void RemoveCamera()
	{
		m_cam_front_anim = null;

		if (m_cam_front != null)
		{
			GameObject.Destroy(m_cam_front);
			m_cam_front = null;
		}

		if (m_cam_back != null)
		{
			GameObject.Destroy(m_cam_back);
			m_cam_back = null;
		}
	}

	protected void Init_Camera(string strItemId)
	{
		// Old cameras are removed first, so repeated calls do not leave earlier camera objects in
		// the scene.
		RemoveCamera();
		m_cam_front = CreateCamera(strItemId, 1);
		m_cam_back = CreateCamera(strItemId, 0);
	}


	public void StartCamera()
	{
		// Switching each camera object off and back on re-enables it together with its components.
		if (m_cam_front != null)
		{
			m_cam_front.SetActive(false);
			m_cam_front.SetActive(true);
		}
		if (m_cam_back != null)
		{
			m_cam_back.SetActive(false);
			m_cam_back.SetActive(true);
		}

		cMenuBg.Display(true);
	}

	public void SE_Jem1()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Jem);
	}

	public void SE_CloseDoor()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_CloseDoor);
	}

	public void SE_Decide()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Decide);
	}

	public void SE_Slide()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Slide);
	}

	public void SE_SpotLight()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_SpotLight);
	}

	public void SE_Shake()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Shake);
	}

	public void SE_Flash()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Flash);
	}

	public void Jingle_Item()
	{
		SoundController.Instance.StopJingle();
		SoundController.JingleSituation jingle = SoundController.JingleSituation.GachaItem;
		// Rarity 0 to 3 picks the matching jingle; any other value keeps the GachaItem default.
		switch (this.mUiRarity) {
		case 0:
			jingle = SoundController.JingleSituation.GachaItem;
			break;
		case 1:
			jingle = SoundController.JingleSituation.GachaItem1;
			break;
		case 2:
			jingle = SoundController.JingleSituation.GachaItem2;
			break;
		case 3:
			jingle = SoundController.JingleSituation.GachaItem3;
			break;
		}
		SoundController.Instance.PlayJingle(jingle);
	}





}
