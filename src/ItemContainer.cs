/*
 * Holds an item entry that can be read from JSON through LitJson and turns it into a cItemInfo.
 * PART, MTRL and EVPT go through cItemInfoFactory, and every other type becomes a
 * cGeneralPanelInfo whose count string is built from i and q.
 */
using EvviNix.Game.Const;
using LitJson;

public class ItemContainer
{

	public eItemType		t;		// アイテムの種類
	public string			i;		// アイテムＩＤ
	public int				q;		// アイテムの数
    public bool             tp;     // プレゼント枠として計上
	
	public ItemContainer()
	{

	}

	public static ItemContainer	DeserializeItemContainer( string json ) {
		ItemContainer res = null;

		if(json == null)
			res = new ItemContainer();
		else
			res = JsonMapper.ToObject<ItemContainer> ( json );	
		
		return res;
	}

    /// <summary>
    /// アイテム情報のインスタンス作成
    /// </summary>
    public cItemInfo GetItemInfo()
    {
		cItemInfo res = null;

        switch(t)
        {
        case eItemType.PART:
        case eItemType.MTRL:				// マテリアル
        case eItemType.EVPT:				// イベント用チケット
				res = cItemInfoFactory.Create(t, i);
                break;
        case eItemType.FCN:
        case eItemType.GPT:
        case eItemType.DOLL:
        case eItemType.FMDL:
        case eItemType.GTIC:
		case eItemType.SCEN:
        default:
                // Multiplies the parsed i by q, so i "50" with q 3 gives "150". int.Parse throws
                // if i is not an integer string.
                int count = int.Parse( i ) * q;
                res = new cGeneralPanelInfo(t, count.ToString());
                break;
        }

        return res;
    }


    /// <summary>
    /// プレゼント枠かを調べる
    /// </summary>
    /// <returns>プレゼント枠ならtrue</returns>
    public bool IsPresent()
    {
        return tp;
    }
}
