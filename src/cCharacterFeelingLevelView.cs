/*
 * Shows a character icon and a feeling-level panel. Awake runs first and fills any inspector field
 * left empty by searching the children by name. It then caches the cFeelingLevelInfoView found on
 * the level object, so SetIcon and SetFeelingLevel depend on Awake having run. OnDestroy destroys
 * that cached component and drops every reference.
 */
using UnityEngine;

public class cCharacterFeelingLevelView : MonoBehaviour
{
    //-----------------------------------------------------------------
    // method.
    //-----------------------------------------------------------------

    //---------------------------------------------------
    /// <summary>
    /// Awake.
    /// </summary>
    //---------------------------------------------------
    private void Awake()
    {
        // An object assigned in the inspector wins, and the name search is only a fallback.
        if (FeelingLevelObject == null)
        {
            FeelingLevelObject = cGameObjectUtl.FindInChildren(gameObject, "GoodFeeling");
        }

        // The component is looked up once here. If no level object was found or assigned,
        // SetFeelingLevel later sees a null view and does nothing.
        FeelingLevelView = cUtl.GetComponent<cFeelingLevelInfoView>(FeelingLevelObject);

        if (IconObject == null)
        {
            IconObject = cGameObjectUtl.FindInChildren(gameObject, "Texture(chr_00001_01)");
        }
    }

    //---------------------------------------------------
    /// <summary>
    /// OnDestroy.
    /// </summary>
    //---------------------------------------------------
    private void OnDestroy()
    {
        if (FeelingLevelView != null)
        {
            // Destroy removes only the cFeelingLevelInfoView component, not the GameObject that
            // carries it.
            Destroy(FeelingLevelView);
            FeelingLevelView = null;
        }

        IconObject = null;

        FeelingLevelObject = null;
    }

    //---------------------------------------------------
    /// <summary>
    /// Update.
    /// </summary>
    //---------------------------------------------------
    private void Update()
    {
    }

    //---------------------------------------------------
    /// <summary>
    /// 情報を設定.
    /// </summary>
    //---------------------------------------------------
    public void SetIcon(string dollId, eIconSize size = eIconSize.Icon128)
    {
        // キャラクターのアイコンを取得
        Texture2D chrIcon = cDollImageUtl.LoadTexture(
            dollId,
            eIconSize.Icon128
            );


        if (IconObject != null)
        {
            // IconObject must carry a UITexture, because the component is used without a null
            // check.
            UITexture tex = IconObject.GetComponent<UITexture>();
            tex.mainTexture = chrIcon;
        }
    }

    //---------------------------------------------------
    /// <summary>
    /// 情報を設定.
    /// </summary>
    //---------------------------------------------------
    public void SetFeelingLevel(cLevelInfo info)
    {
        // Calls made before Awake has cached the view, or when it found none, are ignored.
        if (FeelingLevelView == null)
        {
            return;
        }

        FeelingLevelView.SetLevelInfo(info);
    }

    //-----------------------------------------------------------------
    // member.
    //-----------------------------------------------------------------

    // アイコン.
    public GameObject IconObject;

    // 好感度レベル.
    public GameObject FeelingLevelObject;

    // 好感度レベルView.
    private cFeelingLevelInfoView FeelingLevelView;
}
