/*
 * Holds one doll's fixed profile as a Unity ScriptableObject asset: a string id, a model number, a
 * display name, flavour text, an icon number, sixteen profile-text ids and four skill-text ids.
 * The profile and skill entries are int ids rather than text. Profile ids are written one slot at
 * a time through Prof0 to Prof15 and read back only as the whole array via ProfileTexts. Skill ids
 * can be read and written either one by one or through the array.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// 各ドール固有の情報を格納するクラス.
/// スクリプタブルオブジェクト化する.
/// 普通の人形の情報
/// </summary>
[System.Serializable]
public class cCharacterData : ScriptableObject {
  /// <summary>ドール id</summary>
  [SerializeField]
	private string dollId;

  /// <summary>モデル id</summary>
  [SerializeField]
	private int modelId;		//â Prefab name and Script name.

  /// <summary>ドール名</summary>
  [SerializeField]
	private string m_dollName;

  /// <summary>フレーバーテキスト</summary>
  [SerializeField]
	private string flavorText;

  /// <summary>アイコン id</summary>
  [SerializeField]
	private int iconId;

  /// <summary>プロフィールテキスト id</summary>
  [SerializeField]
	private int[] m_profileTextId = new int[16];		//â 16-element Array.

  /// <summary>スキルテキスト id</summary>
  [SerializeField]
	private int[] m_skillTextId = new int[4];			//â 4-element Array.

  public string DollId {
    get { return this.dollId; }
    set { this.dollId = value; }
  }

  public int ModelId {
    get { return this.modelId; }
    set { this.modelId = value; }
  }

  /// <summary>
  /// The setter is private, so outside code can only read the name; the value comes from the
  /// serialized field.
  /// </summary>
  public string Name {
    get { return this.m_dollName; }
    private set { this.m_dollName = value; }
  }

  public string FlavorText {
    get { return this.flavorText; }
    set { this.flavorText = value; }
  }

  public int IconId {
    get { return this.iconId; }
    set { this.iconId = value; }
  }

  /// <summary>
  /// Returns the backing array itself, so writing into the returned array changes this asset's data
  /// directly.
  /// </summary>
  public int[] ProfileTexts {
    get { return this.m_profileTextId; }
  }

	/// <summary>
	/// Prof0 to Prof15 are write-only and each sets one index; for example, Prof3 = 7 puts 7 at
	/// ProfileTexts[3].
	/// </summary>
	public int Prof0 {set {this.m_profileTextId[0] = value;}}
	public int Prof1 {set {this.m_profileTextId[1] = value;}}
	public int Prof2 {set {this.m_profileTextId[2] = value;}}
	public int Prof3 {set {this.m_profileTextId[3] = value;}}
	public int Prof4 {set {this.m_profileTextId[4] = value;}}
	public int Prof5 {set {this.m_profileTextId[5] = value;}}
	public int Prof6 {set {this.m_profileTextId[6] = value;}}
	public int Prof7 {set {this.m_profileTextId[7] = value;}}
	public int Prof8 {set {this.m_profileTextId[8] = value;}}
	public int Prof9 {set {this.m_profileTextId[9] = value;}}
	public int Prof10 {set {this.m_profileTextId[10] = value;}}
	public int Prof11 {set {this.m_profileTextId[11] = value;}}
	public int Prof12 {set {this.m_profileTextId[12] = value;}}
	public int Prof13 {set {this.m_profileTextId[13] = value;}}
	public int Prof14 {set {this.m_profileTextId[14] = value;}}
	public int Prof15 {set {this.m_profileTextId[15] = value;}}

  public int[] SkillTexts {
    get { return this.m_skillTextId; }
  }

  /// <summary>
  /// Skill0 to Skill3 read and write indices 0 to 3 of the same live array that SkillTexts returns.
  /// </summary>
  public int Skill0 {
    get { return this.m_skillTextId[0]; }
    set { this.m_skillTextId[0] = value; }
  }

  public int Skill1 {
    get { return this.m_skillTextId[1]; }
    set { this.m_skillTextId[1] = value; }
  }

  public int Skill2 {
    get { return this.m_skillTextId[2]; }
    set { this.m_skillTextId[2] = value; }
  }

  public int Skill3 {
    get { return this.m_skillTextId[3]; }
    set { this.m_skillTextId[3] = value; }
  }
}
