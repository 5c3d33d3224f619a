/*
 * Adds nothing to cDollStagingData; it is a separate asset type with identical fields.
 */
using System;

[System.Serializable]
public class cDollEvolutionStagingData : cDollStagingData {
  // No Member.
}
