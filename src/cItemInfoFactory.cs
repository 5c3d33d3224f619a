/*
 * Maps an item type and ID to the matching cItemInfo subclass and scales its ItemNum by count.
 */
using EvviNix.Game.Const;

public class cItemInfoFactory
{

	public cItemInfoFactory()
	{
	}

    public static cItemInfo Create(eItemType itemType, string itemId, uint count = 1)
    {
        cItemInfo itemInfo = null;

        // Types with no case, such as non, invalid or XLOT, give null, and the count is ignored.
        switch (itemType)
        {
            case eItemType.PART:
                itemInfo = new cPartsInfo(itemId);
                break;
            case eItemType.MTRL:
                itemInfo = new cMaterialInfo(itemId);
                break;
			case eItemType.EVPT:
				itemInfo = new cEventTicketInfo(itemId);
				break;
            case eItemType.FCN:
            case eItemType.GCN:
            case eItemType.GPT:
            case eItemType.DOLL:
            case eItemType.FMDL:
            case eItemType.GTIC:
            case eItemType.SCEN:
                itemInfo = new cGeneralPanelInfo(itemType, itemId);
                break;
        }

        if (itemInfo != null)
        {
            // With count 3, an item whose ItemNum starts at 1 ends at 3.
            itemInfo.ItemNum *= count;
        }

        return itemInfo;
    }
}
