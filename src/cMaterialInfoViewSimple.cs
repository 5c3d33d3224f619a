/*
 * Turns the material view into a list button with two modes, Normal and Select, each with its own
 * press callback. A long press opens the dress detail scene. SetMaterialInfo derives the mode from
 * the info's selected flag, updates the title object and the info's state, and enables or disables
 * the child buttons from the info's disabled flag. A press sets the sound to decide or cancel by
 * the current mode and then runs the callback stored for that mode. mButtonType is this view's own
 * mode, while IsFlagNormal and IsFlagSelect read the flags on the info.
 */
using System;
using UnityEngine;

public class cMaterialInfoViewSimple : cMaterialInfoView
{
    public GameObject mTitleObject;
    public GameObject mDetailObject;

    private ButtonType mButtonType;

    /// <summary>
    /// The array is indexed by (int)ButtonType; Max sizes it to two slots, one for Normal and one
    /// for Select.
    /// </summary>
    private Action[] mButtonEvent = new Action[(int)ButtonType.Max];

    public enum ButtonType
    {
        Normal = 0,

        Select = 1,

        Max = 2,
    }

    void Awake()
    {
        // Clears both callback slots; type_i holds the Max count as the loop bound.
        for (int type_i = (int)ButtonType.Max, i = 0; i < type_i; ++i)
        {
            mButtonEvent[i] = null;
        }
    }

    void Start()
    {
        // Both handlers are bound by method name string, so renaming ButtonEvent or
        // OpenMaterialDetail would break the binding.
        cButtonUtl.AddPressEvent(this.gameObject, this, "ButtonEvent");
        cButtonUtl.AddLongPressEvent(this.gameObject, this, "OpenMaterialDetail");
    }

    public override void SetMaterialInfo(cMaterialInfo info)
    {
        base.SetMaterialInfo(info);
        // This must follow the base call, because GetInfo() in SetButtonType reads the info that
        // the base setup stored.
        SetButtonType();

        SetButtonEnable();
    }

    public void SetButtonNormalEvent(Action callback)
    {
        mButtonEvent[(int)ButtonType.Normal] = callback;
    }

    public void SetButtonSelectEvent(Action callback)
    {
        mButtonEvent[(int)ButtonType.Select] = callback;
    }

    public void SetButtonType()
    {
        cMaterialInfo info = GetInfo();
        if (info.isSelected() == true)
        {
            SetButtonSelect();
        }
        else
        {
            SetButtonNormal();           
        }

    }
    /// <summary>
    /// Only Normal and Select change anything; Max or any other value leaves the mode as it is.
    /// </summary>
    public void SetButtonType(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.Normal:
                SetButtonNormal();
                break;

            case ButtonType.Select:
                SetButtonSelect();
                break;
        }

    }

    public void SetButtonNormal()
    {
        cMaterialInfo info = GetInfo();
        if (info != null)
        {
            // Writes 0u to the whole button state, whereas SetButtonSelect calls orSelected on it.
            info.setButtonTypeState(0u);
        }
        if (mTitleObject != null)
        {
            mTitleObject.SetActive(false);
        }
        mButtonType = ButtonType.Normal;
    }

    public void SetButtonSelect()
    {
        cMaterialInfo info = GetInfo();
        if (info != null)
        {
            info.orSelected();
        }     
        if (mTitleObject != null)
        {
            mTitleObject.SetActive(true);
        }
        mButtonType = ButtonType.Select;
    }

    private void SetButtonEnable()
    {
        cMaterialInfo info = GetInfo();
        if (info == null)
        {
            return;
        }

        if (info.isDisabled() == true)
        {
            cButtonUtl.ChangeChildButtonActive(this.gameObject, false);
        }
        else
        {
            cButtonUtl.ChangeChildButtonActive(this.gameObject, true);
        }
    }

    public bool IsNormal()
    {
        return mButtonType == ButtonType.Normal;
    }

    public bool IsSelect()
    {
        return mButtonType == ButtonType.Select;
    }

    public bool IsFlagNormal()
    {
        cMaterialInfo info = GetInfo();
        if (info == null)
        {
            return false;
        }
        return info.isNormal() ;
    }

    public bool IsFlagSelect()
    {
        cMaterialInfo info = GetInfo();
        if (info == null)
        {
            return false;
        }
        return info.isSelected();
    }

    private void SetPlaySESituation()
    {
        SoundController.SfxSituation situation = SoundController.SfxSituation.Decide;
        if (IsNormal() == true)
        { 
            // Normal plays the decide sound; any other mode, which here means Select, plays
            // cancel.
            situation = SoundController.SfxSituation.Decide;
        }
        else
        {
            situation = SoundController.SfxSituation.Cancel;
        }

        cButtonExpand expand = this.GetComponent<cButtonExpand>();
        // Without a cButtonExpand component no sound situation is set.
        if (expand == null)
        {
            return;
        }
        expand.SetSituation(situation);
    }

    private void ButtonEvent()
    {
        SetPlaySESituation();
        // The current mode picks the callback; an empty slot means the press only updates the
        // sound setting.
        int index = (int)mButtonType;
        if (mButtonEvent[index] != null)
        {
            mButtonEvent[index]();
        }
    }

    private void OpenMaterialDetail()
    {
        // SetPanel runs right after StartScene and looks for Scene/Doll/DressDetail; if that
        // object is not there yet, the material is not passed to the panel.
        cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Doll, "DressDetail", false);
        SetPanel();
    }

    private void SetPanel()
    {
        cMaterialInfo info = GetInfo();
        if (info == null)
        {
            return;
        }

        cScrDressDetail dressDetail = GetScrDressDetail();
        if (dressDetail == null)
        {
            return;
        }

        dressDetail.SetPanel(info);
    }

    private cScrDressDetail GetScrDressDetail()
    {
        GameObject scene = GameObject.Find("Scene");
        if (scene == null)
        {
            return null;
        }

        // FindChild walks the slash path under the Scene object.
        Transform child = scene.transform.FindChild("Doll/DressDetail");
        if (child == null)
        {
            return null;
        }

        cScrDressDetail dressDetail = child.GetComponent<cScrDressDetail>();
        return dressDetail;
    }

}
