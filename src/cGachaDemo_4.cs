/*
 * Drives a gacha result demo built from sequence blocks. StartDemo plays block1, and the public cb
 * methods react as blocks finish. StartDemo2 hides blocks 1 and 2 and plays block3 instead. When
 * cbEndDemo0 or cbEndDemo1 sets m_end_demo, Update advances the demo. StartNext shows the skip
 * button for multi-item results, fills the dress views, rarity sequences and bonus icon for the
 * item at m_count, increments m_count and replays block4. Update calls Callback once m_count
 * reaches the item count, or Callback3 as soon as a skip is flagged.
 */
using UnityEngine;
using EvviNix.Game.Const;

/// <summary>
/// ガチャのデモ( ScrGacha3から使用)
/// 月の庭専用
/// </summary>
[System.Serializable]
[AddComponentMenu("04g/Gacha/cGachaDemo_4")]
public class cGachaDemo_4 : cGachaDemoBase {
    #region 定数
    #endregion
	
	#region SerializeField
    [SerializeField]
    CompSequenceManager m_block1;
    [SerializeField]
    CompSequenceManager m_block2;
    [SerializeField]
    CompSequenceManager m_block3;
    [SerializeField]
    CompSequenceManager m_block4;

    [SerializeField]
    GameObject m_skip;

    [SerializeField]
    CompSequenceManager m_seqEffect;
    [SerializeField]
    CompSequenceManager m_seqRarityEff;
    [SerializeField]
    CompSequenceManager m_seqRarity;
    [SerializeField]
    CompSequenceManager m_seqResult;

    [SerializeField] cDressIconInfoView m_dressIcon;
	[SerializeField] cDressDetailScrView m_dressDetail;

    [SerializeField] GameObject m_omakeRoot;
    [SerializeField] cGeneralIconInfoView m_omakeIcon;
	#endregion
	
	#region メンバ変数
    bool m_end_demo;
    bool m_skip_demo;
	#endregion
	
	#region 初期化
    /// レア度を割出し
    protected int CalcRarity(uint nItemRarity)
    {
        // Only the upper end is clamped: rarity 7 becomes 5, while 0 stays 0.
        int r = (int)nItemRarity;
        if (r > 5) r = 5;
        return r;
    }
    /// レア度によるエフェクトを割出し
    protected int CalcEffectRarity(uint nItemRarity)
    {
        int r = (int)nItemRarity;
        if (r > 5) r = 5;

        return r;
    }
    /// おまけをセットします
    private void SetOmake(cGeneralIconInfo gii0)
    {
        if (m_omakeRoot != null) {
            // A PART bonus needs its parts info and the listed types need Num above zero; any
            // other type only needs to be non-null.
            bool flag = (gii0 != null);
            if (gii0 != null) {
                switch (gii0.Type) {
                case eItemType.PART:
                    if ( gii0.PartsInfo == null ) {
                        flag = false;
                    }
                    break;

                case eItemType.FCN:
                case eItemType.GCN:
                case eItemType.GPT:
                case eItemType.FMDL:
                case eItemType.GTIC:
                case eItemType.SCEN:
                    if (gii0.Num <= 0) {
                        flag = false;
                    }
                    break;
                }
            }

            // The root is hidden before the early return, so a bonus from the previous item does
            // not stay on screen when the current one has none.
            m_omakeRoot.SetActive(flag);
            if (flag == false) {
                return;
            }

            m_omakeIcon.SetInfo(gii0);
        }
    }
    /// 現在の表示アイテムをセット
    private void SetItem(cItemInfo ii0)
    {
		if (ii0 == null) {
			Debug.LogError("no cItemInfo.");
			return;
		}
        string id = ii0.ItemId;
        cPartsInfo pi0 = ii0 as cPartsInfo;
        // Only parts items are displayed; any other item is logged and returns before touching the
        // views, which keep showing the previous item.
        if (pi0 == null) {
            Debug.LogError("no cPartsInfo. id:" + id);
            return;
        }

        if (m_dressIcon != null) {
            m_dressIcon.SetInfo(pi0);
        }
        if (m_dressDetail != null) {
            m_dressDetail.SetInfo(pi0);
        }

        uint nItemRarity = pi0.Rarity;
        // レア度
        int rarity = CalcRarity(nItemRarity);
        // レア度に紐づくエフェクト
        int rarityEfct = CalcEffectRarity(nItemRarity);

        if (m_seqRarityEff != null) {
            m_seqRarityEff.SetString("RarityEFF", rarityEfct);
        }
        if (m_seqEffect != null) {
            string flash0 = "Flash0";
            // All five flash switches are cleared before one is set, so with rarity 3 only Flash03
            // is left on.
            for (int i0 = 0; i0 < 5; ++i0) {
                m_seqEffect.SetString(flash0 + (i0 + 1), 0);
            }

            m_seqEffect.SetString(flash0 + rarityEfct, 1);
            m_seqEffect.SetString("Smoke", 1);
        }
        if (m_seqRarity != null) {
            string rarity0 = "Rarity_0";
            // Works as a star count using the unclamped rarity: rarity 4 sets Rarity_01 to
            // Rarity_04 to 1, and Rarity_05 and Rarity_06 to 0.
            for (int i0 = 0; i0 < 6; ++i0) {
                int flag = (i0 >= nItemRarity) ? 0 : 1;
                m_seqRarity.SetString(rarity0 + (i0 + 1), flag);
            }
        }

        if (m_seqResult != null) {
            string rarity0 = "Rarity";
            // Only one result label stays on: Rarity1 to Rarity5 are cleared, then the clamped
            // value is set, so rarity 7 lights Rarity5.
            for (int i0 = 0; i0 < 5; ++i0) {
                m_seqResult.SetString(rarity0 + (i0 + 1), 0);
            }
            
            m_seqResult.SetString(rarity0 + rarity, 1);
        }
    }
	#endregion
	
	#region デモ操作
    /// デモ開始
    public override void StartDemo()
    {
        m_end_demo = false;
		m_skip_demo = false;
        // Resetting m_count makes the first StartNext read item 0.
        m_count = 0;

        if (m_block1 != null) {
            m_block1.gameObject.SetActive(true);
            m_block1.enabled = true;

            m_block1.Play();
        }
    }
    /// デモ開始
    public void StartDemo2()
    {
        m_end_demo = false;
		m_skip_demo = false;
        m_count = 0;

        if (m_block1 != null) {
            // Skips the block1 and block2 stages and starts block3 with its Navi and Oven switches
            // on.
            m_block1.gameObject.SetActive(false);
        }
        if (m_block2 != null) {
            m_block2.gameObject.SetActive(false);
        }
        if (m_block3 != null) {
            m_block3.gameObject.SetActive(true);

            m_block3.Play();

            m_block3.SetString("Navi", 1);
            m_block3.SetString("Oven", 1);
        }
    }

    /// スキップ表示
    private void SetSkipButton()
    {
        if (m_skip == null) {
            return;
        }
        // The skip button is offered only when more than one item has to be shown.
        m_skip.SetActive((GetItemNum()>1));
    }

    /// 次のアイテム
	public override void StartNext()
	{
		m_end_demo = false;
		
		SetSkipButton();

		// 次のアイテムに備えて初期化
		cItemInfo ii0 = GetItemInfo(m_count);
        SetItem(ii0);
        cGeneralIconInfo gii0 = GetOmakeInfo(m_count);
        SetOmake(gii0);

        // Incremented after item and bonus are read at the old index, so after the first StartNext
        // m_count is 1, and Update stops advancing once it equals GetItemNum().
        ++m_count;
        #region デモ再生

        if (m_block4 != null) {
            m_block4.gameObject.SetActive(true);
            m_block4.enabled = true;

            m_block4.Play();
        }
        #endregion
	}

    /// 現在表示している3Dモデルを削除
    void RemoveDoll()
    {
        if (m_doll != null) {
            Destroy(m_doll.gameObject);
            m_doll = null;
        }
    }
	#endregion

    #region コールバック関数
    /// beginのブロックが終わったらstartが閉じてる
    public void cbEndStart()
    {
        // Same effect as cbEndBlock1.
        cbEndBlock1();
    }

    // beginのブロックが終わったらstartが閉じてる
    public void cbEndBlock1()
    {
        if (m_block2 == null) {
            return;
        }
        // ガチャマシーンの開閉(直下のオブジェクト群)
        foreach (Transform ci in m_block2.transform) {
            ci.gameObject.SetActive(true);
        }
    }

    /// startブロックが終わったら次へ
    public void cbEndDemo0()
    {
        // Setting m_end_demo makes the next Update call StartNext for the first item; block3 is
        // hidden at the same time.
        m_end_demo = true;
        if (m_block3 != null) {
            m_block3.gameObject.SetActive(false);
        }
    }

    /// 演出が終わった
    public void cbEndDemo1()
    {
        m_end_demo = true;
    }

    /// 演出をスキップした
    public void cbSkipDemo()
    {
        m_skip_demo = true;
    }
	#endregion
	
	#region MonoBehaviour Method
	public void OnDestroy()
	{
		base.OnDestroy();
        // Also destroys any model still loaded when the component goes away.
        RemoveDoll();
	}

    void Start()
    {
    }
	
    void Update()
    {
        if (m_end_demo == false && m_skip_demo == false) {
            return;
        }
        if (m_skip_demo == true) {
            // スキップ
            Callback3();
        } else {
            if (m_count >= GetItemNum()) {		// 全部ゲットしたか？
                Callback();			// 終わり
            } else {
                StartNext();        // 次へ
            }
        }
    }
	#endregion
}
