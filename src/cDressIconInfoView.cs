/*
 * Fills a dress icon with its image, rarity marks, level number, friend badge and an optional type
 * view, from either a cDressIconInfo or a bare cPartsInfo. The three Disp flags are serialized and
 * also settable through properties; they are read only inside SetInfo and can suppress rarity,
 * level or badge regardless of the data. When PartsInfo is null, the icon and rarity are skipped,
 * but the level, badge and type view (which receives the null) are still updated.
 */
using UnityEngine;

[AddComponentMenu("04g/InfoView/Common/cDressIconInfoView")]
public class cDressIconInfoView : MonoBehaviour {

    #region 公開プロパティ
    public bool DispRarity {
        get { return m_dispRarity; }
        set { m_dispRarity = value; }
    }

    public bool DispLevel {
        get { return m_dispLevel; }
        set { m_dispLevel = value; }
    }

    public bool DispFriend {
        get { return m_dispFriend; }
        set { m_dispFriend = value; }
    }
    #endregion 公開プロパティ

    #region 公開定義
    public void SetInfo(cDressIconInfo info)
    {
        cPartsInfo pi0;

        pi0 = info.PartsInfo;
        if (pi0 != null)
        {
            SetIcon(pi0);
            SetRarity(pi0.Rarity);
        }
        SetLevel(info.Level);
        SetFriendBadge(info.Friend);

        if (m_type != null)
        {
            m_type.SetTypeInfo(pi0);
        }
    }

    public void SetInfo(cPartsInfo info)
    {
        // Wraps the parts info with its level cast to int and the friend flag false, so the badge
        // stays hidden.
        cDressIconInfo dii = new cDressIconInfo(info, (int)info.Level, false);
        SetInfo(dii);
    }
    #endregion 公開定義
    #region 非公開定義
    private void SetIcon(cPartsInfo info0)
    {
        cIconUtl.SetIcon(m_iconRoot, info0);
        return;
    }
    private void SetRarity(uint nRarity)
    {
        int i, l;
        Transform t;

        if (m_rarityRoot == null)
        {
            Debug.LogError("no rarity.");
            return;
        }
        for (i = 0, l = m_rarityRoot.transform.childCount; i < l; i++)
        {
            t = m_rarityRoot.transform.GetChild(i);
            if (t == null)
                continue;
            // Child i is active when i < nRarity: rarity 3 over five children shows the first
            // three.
            t.gameObject.SetActive((i < nRarity));
        }
        // After the per-child states are set, the whole grid is hidden when rarity display is off
        // or rarity is zero.
        bool b = m_dispRarity && (nRarity != 0);
        m_rarityRoot.gameObject.SetActive(b);
    }
    private void SetLevel(int nLevel)
    {
        if (m_levelNum != null)
        {
            // The level text is written even when the level root is hidden just below.
            m_levelNum.text = (string.Empty + nLevel);
        }
        {
            // A level of zero or less hides the level root.
            bool b = m_dispLevel && (nLevel > 0);
            if (m_levelRoot != null)
            {
                m_levelRoot.SetActive(b);
            }
        }
    }
    private void SetFriendBadge(bool bFrd)
    {
        if (m_friend != null)
        {
            m_friend.SetActive(m_dispFriend ? bFrd : false );
        }
    }

    [SerializeField]
    GameObject m_iconRoot = null;
    [SerializeField]
    UIGrid m_rarityRoot = null;
    [SerializeField]
    GameObject m_levelRoot = null;
    [SerializeField]
    UILabel m_levelNum = null;
    [SerializeField]
    GameObject m_friend = null;
    [SerializeField]
    cDressTypeInfoView m_type = null;
    [SerializeField]
    bool m_dispRarity = true;
    [SerializeField]
    bool m_dispLevel = true;
    [SerializeField]
    bool m_dispFriend = true;
    #endregion 非公開定義
}
