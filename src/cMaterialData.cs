/*
 * Serializable asset holding one material's id, color name, name id and description id; its
 * setters are private, so other code can only read them, and Name returns the nameId field.
 */
using UnityEngine;

[System.Serializable]
public class cMaterialData : ScriptableObject
{
  [SerializeField]
  private string id;

  [SerializeField]
  private string colorName;

  [SerializeField]
  private string nameId;

  [SerializeField]
  private int descId = 0;

  public string Id
  {
    get {return id;}
    private set{id = value;}
  }

  public string ColorName
  {
    get { return colorName; }
    private set { colorName = value; }
  }

  public string Name
  {
    get { return nameId; }
    private set { nameId = value; }
  }

  public int DescId
  {
    get { return descId; }
    private set { descId = value; }
  }

}
