/*
 * Manages tab buttons that are children of this object. AddButtonEvent wires each child UIButton
 * to OnChangedTab, which maps the pressed button's name to a tab type through GetTabType.
 * OnChangedTab ignores the tab already shown; otherwise it stores the new type, calls ChangeTab,
 * and notifies OnChangedCallback. The default ChangeTab disables the button named like the new
 * type and enables all others, so the shown tab cannot be pressed again.
 */
using UnityEngine;

/// <summary>
/// タブ情報を初期設定するスクリプトの基底クラス.
/// </summary>
public class cTabInfoView : MonoBehaviour
{
    /// <summary>
    /// Receives the new tab type, with false as the flag when the change comes from a button press.
    /// </summary>
    public System.Action<string, bool> OnChangedCallback;
    /// <summary>現在のタブ種別.</summary>
    string mNowTabType = string.Empty;

    public string NowTabType
    {
        get { return mNowTabType; }
        set { mNowTabType = value; }
    }
    /// <summary>ボタンイベントを作成.</summary>
    public void AddButtonEvent()
    {
        // Children without a UIButton are skipped, so other child objects can sit among the tabs.
        for (int nIdx = transform.childCount, i = 0; i < nIdx; i++)
        {
            Transform obj = transform.GetChild(i);
            if (obj == null)
            {
                continue;
            }
            UIButton _Btn = obj.GetComponent<UIButton>();
			if (_Btn == null)
            {
                continue;
            }

			_Btn.defaultColor = new Color(1,1,1,1);	// ボタンのデフォルトカラーを原色指定しないと押下イーフェ適用後、元に戻らない。
			_Btn.UpdateColor (this.active);			// これ入れないと遷移不可能になる。
            cButtonUtl.AddButtonEvent(_Btn.gameObject, this, "OnChangedTab");
        }
    }


    /// <summary>開始処理.</summary>
    void Awake()
    {
    }
    /// <summary>開始処理.</summary>
    void Start()
    {
    }

    /// <summary>更新処理.</summary>
    void Update()
    {
    }
    /// <summary>あと片付け</summary>
    void OnDestroy()
    {
        // Cleared on destroy so listeners are no longer referenced by this view.
        OnChangedCallback = null;
    }
    private void OnChangedTab()
    {

        // 選択したボタン
        UIButton _SelButton = UIButton.current;
        // 選択したボタンの名前
        string _SelTabName = _SelButton.name;
        // タブ種別を取得
        string _SelTabType = GetTabType(_SelTabName);
        // 現在と同じであれば切り替えを行わない
        if (mNowTabType == _SelTabType)
        {
            // Pressing the tab that is already shown changes nothing and fires no callback.
            return;
        }

        // 表示しているＴａｂを記憶
        mNowTabType = _SelTabType;
        // 表示しているＴａｂを変更
        ChangeTab(_SelTabType);

        if (OnChangedCallback != null)
        {
            OnChangedCallback(_SelTabType, false);
        }
    }

    /// <summary>タブの切り替え</summary>
    public virtual void ChangeTab(string nextTabType)
    {
        Debug.Log("ChangeTab[{0}]", nextTabType);

        for (int nIdx = transform.childCount, i = 0; i < nIdx; i++)
        {
            Transform obj = transform.GetChild(i);
            if (obj == null)
            {
                continue;
            }
            UIButton _Btn = obj.GetComponent<UIButton>();
            if (_Btn == null)
            {
                continue;
            }
			// Matches the button name against the tab type, so this default is only correct when
			// GetTabType returns names unchanged.
			bool isNext = _Btn.name.Equals(nextTabType);
			_Btn.enabled = !isNext;

		}
    }

    /// <summary>
    /// Every button state gets the same sprite, so the image does not change on hover, press or
    /// disable.
    /// </summary>
    protected void SetButtonSprite(UIButton button, string spriteName)
    {
        cSpriteUtl.SetSprite(button.gameObject, spriteName);

        button.normalSprite = spriteName;
        button.hoverSprite = spriteName;
        button.disabledSprite = spriteName;
        button.pressedSprite = spriteName;
    }

    protected virtual string GetTabType(string tabName)
    {
        return tabName;
    }
}
