/*
 * Adds nothing to cDollStagingData; it is a separate asset type with identical fields.
 */
using UnityEngine;

[System.Serializable]
public class cDollCreateStagingData : cDollStagingData {
  // No Member.


}
