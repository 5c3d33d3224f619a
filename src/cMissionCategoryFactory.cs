/*
 * Picks the category list class for a mission kind: SpEvent and Compe each get their own subclass,
 * and Normal or any other kind gets the base list. Callers use the same methods on the result, and
 * only the overridden table lookups and info types differ.
 */
using EvviNix.Game.Const;

public class cMissionCategoryFactory
{
    public cMissionCategoryFactory()
    {
    }
    static public cMissionCategoryList Create(eMissionKind type)
    {
        cMissionCategoryList retInstance = null;

        switch(type) {
            case eMissionKind.Normal:
                retInstance = new cMissionCategoryList();
                break;
            case eMissionKind.SpEvent:
                retInstance = new cSpMissionCategoryList();
                break;
            case eMissionKind.Compe:
                retInstance = new cCompeMissionCategoryList();
                break;
            // Unknown kinds fall back to the base list, so Create never returns null.
            default:
                retInstance = new cMissionCategoryList();
                break;
        }
        return retInstance;
    }
}
