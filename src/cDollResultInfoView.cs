/*
 * Writes a doll's before-and-after result values into labels that are found by GameObject name
 * anywhere in the scene. SetDollResultInfo fills the name, experience, both levels and four
 * before/after status values, and SetDollName updates only the name. Every lookup goes through
 * GetUILabel, so a missing object or label skips that one value without error.
 */
using UnityEngine;

public class cDollResultInfoView : MonoBehaviour {
    /// <summary>
    /// These names are matched with GameObject.Find across the whole scene, not under this
    /// transform. Each pre/next pair holds the before and after value of one status.
    /// </summary>
    string mDollNameObjectName = "cmn_font(dollName)";
    string mLevelObjectName = "cmn_font(Level)";
    string mNextLevelObjectName = "cmn_font(nextLevel)";
    string mExpObjectName = "cmn_font(Experience)";
    string mPowObjectName = "cmn_font(prePOW)";
    string mNextPowObjectName = "cmn_font(nextPOW)";
    string mSpdObjectName = "cmn_font(preSPD)";
    string mNextSpdObjectName = "cmn_font(nextSPD)";
    string mStmObjectName = "cmn_font(preSTM)";
    string mNextStmObjectName = "cmn_font(nextSTM)";
    string mCutObjectName = "cmn_font(preCUT)";
    string mNextCutObjectName = "cmn_font(nextCUT)";

    public void SetDollResultInfo(cDollResultInfo info) {
        UILabel label;

        label = GetUILabel(mDollNameObjectName);
        if (label != null) {
            label.text = info.DollName;
        }

        label = GetUILabel(mExpObjectName);
        if (label != null) {
            // The experience label shows only NextExp, with no before/after pair.
            label.text = info.NextExp.ToString();
        }

        label = GetUILabel(mLevelObjectName);
        if (label != null) {
            label.text = info.BeforeLevel.ToString();
        }

        label = GetUILabel(mNextLevelObjectName);
        if (label != null) {
            label.text = info.AfterLevel.ToString();
        }

        label = GetUILabel(mPowObjectName);
        if (label != null) {
            label.text = info.BeforeStatus.Power.ToString();
        }

        label = GetUILabel(mSpdObjectName);
        if (label != null) {
            label.text = info.BeforeStatus.Speed.ToString();
        }

        label = GetUILabel(mCutObjectName);
        if (label != null) {
            // Technique is written into the CUT labels.
            label.text = info.BeforeStatus.Technique.ToString();
        }

        label = GetUILabel(mStmObjectName);
        if (label != null) {
            label.text = info.BeforeStatus.Stamina.ToString();
        }

        label = GetUILabel(mNextPowObjectName);
        if (label != null) {
            label.text = info.AfterStatus.Power.ToString();
        }

        label = GetUILabel(mNextSpdObjectName);
        if (label != null) {
            label.text = info.AfterStatus.Speed.ToString();
        }

        label = GetUILabel(mNextCutObjectName);
        if (label != null) {
            label.text = info.AfterStatus.Technique.ToString();
        }

        label = GetUILabel(mNextStmObjectName);
        if (label != null) {
            label.text = info.AfterStatus.Stamina.ToString();
        }
    }

    public void SetDollName(string dollName) {
        UILabel label;

        label = GetUILabel(mDollNameObjectName);
        if (label != null) {
            label.text = dollName;
        }
    }

    UILabel GetUILabel(string name) {
        GameObject obj;
        UILabel label;

        // GameObject.Find matches only active objects. If several objects share the name, the text
        // goes to whichever one Find returns.
        obj = GameObject.Find(name);
        if (obj == null) {
            return null;
        }
        // GetComponent yields null when the object has no UILabel, and callers skip that case just
        // like a missing object.
        label = obj.GetComponent<UILabel>();
        return label;
    }
}
