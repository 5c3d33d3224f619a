/*
 * Asset record for one part, filled by Unity serialization and exposed through getters with
 * private setters, so other code can only read it. Name returns nameId and WetTex returns
 * wetTexure, while modelId defaults to 0 when unset.
 */
using UnityEngine;

[System.Serializable]
public class cPartsData : ScriptableObject
{
  [SerializeField]
  private string id;

  [SerializeField]
  private string nameId;

  [SerializeField]
  private int modelId = 0;

  [SerializeField]
  private string colorName;

  [SerializeField]
  private int cameraId;

  [SerializeField]
  private int growTypeTxt;

  [SerializeField]
  private int paramMaxTypeTxt;

  /// <summary>
  /// Only the bool field has an explicit default: false unless serialized as true.
  /// </summary>
  [SerializeField]
  private bool wetTexure = false;

  public string Id
  {
    get {return id;}
    private set{id = value;}
  }

  public string Name
  {
    get { return nameId; }
    private set { nameId = value; }
  }

  public int ModelId
  {
    get { return modelId; }
    private set { modelId = value; }
  }

	public string ColorName
	{
		get { return colorName; }
		private set { colorName = value; }
	}

	public int CameraId
	{
		get { return cameraId; }
		private set { cameraId = value; }
	}

	public int GrowTypeTxt
	{
		get { return growTypeTxt; }
		private set { growTypeTxt = value; }
	}

	public int ParamMaxTypeTxt
	{
		get { return paramMaxTypeTxt; }
		private set { paramMaxTypeTxt = value; }
	}

	public bool WetTex
	{
		get { return wetTexure; }
		private set { wetTexure = value; }
	}
}
