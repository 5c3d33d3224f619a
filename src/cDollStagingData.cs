/*
 * ScriptableObject holding a doll number string, a camera motion number, an array of motion
 * numbers, a variation number and a voice number. The four empty subclasses reuse exactly these
 * fields as separate asset types.
 */
using UnityEngine;

[System.Serializable]
public class cDollStagingData : ScriptableObject {

  [SerializeField]
  private string dollNo;

  [SerializeField]
  private int camMotionNo;

  [SerializeField]
  private int[] motionNos;

  [SerializeField]
  private int variationNo;

  [SerializeField]
  private int voiceNo;


  #region Accessor.

  public string DollNo {
    get{return this.dollNo;}
    set{this.dollNo  = value;}
  }

  public int CamMotionNo {
    get{return this.camMotionNo;}
    set{this.camMotionNo = value;}
  }

  /// <summary>
  /// The setter stores the caller's array reference and the getter returns it, so both sides share
  /// one array.
  /// </summary>
  public int[] MotionNos {
    get{return this.motionNos;}
    set{this.motionNos = value;}
  }

  /// <summary>
  /// The setter is private, so outside code can only read the variation number.
  /// </summary>
  public int VariationNo {
    get{return this.variationNo;}
    private set{this.variationNo = value;}
  }

  public int VoiceNo {
    get{return this.voiceNo;}
    set{this.voiceNo = value;}
  }

  #endregion

}
