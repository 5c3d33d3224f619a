/*
 * A request wrapper for SetAlbumDollSnapshot that, on success, updates local data for the main
 * doll before calling Succeeded. It removes the stored skill for that doll and slot. When the slot
 * is the doll's recorded album slot, it also saves the album entry with the doll's combat power.
 */
using EvviNix.Game.Const;
using UnityEngine;

/// <summary>
/// JsonのSetAlbumDollSnapshotを呼ぶためのリクエストクラス
/// </summary>
public class cSetAlbumDollSnapshotRequest
    : cAPIModuleRequest<SetAlbumDollSnapshot>
    , ApiModuleBase.IMessageHandlerBase
    , SetAlbumDollSnapshot.IMessageHandler
{
    public void AttachComponent(uint slotNo)
    {
        base.AttachComponent();
        if (null != mLoadModule)
        {
            mLoadModule.Req_SlotNo = slotNo;
        }
    }

    public void ISetAlbumDollSnapshotSucceeded()
    {
        Debug.Log("********************** SET ALBUM SUCCEEDED ************************");
        // アブダクション-----------------------------------------------------
        // アルバムに登録した時に所有データから削除する
        var dollPid = cDollUtl.GetMainDoll().ParamInfo.DollPid;
        // The slot is read from the module's Req_SlotNo, the same value that was posted, so the
        // local updates use the registered slot.
        var slotNo = mLoadModule.Req_SlotNo;
        SystemData.TmpSkillData.RemoveStoredSkill(dollPid, slotNo);
        // ----------------------------------------------------アブダクション

        // 記録-----------------------------------------------------
        if (SystemData.CompeData.GetAlbumSlotNo(dollPid) == slotNo)
        {
            // Example: if GetAlbumSlotNo returns 2 and slot 2 was registered, the album is saved
            // with the combat power computed from the main doll's TotalParam; if slot 1 was
            // registered, nothing is saved.
            SystemData.CompeData.SaveAlbum(dollPid, slotNo, cDollUtl.GetCombatPower( cDollUtl.GetMainDoll().ParamInfo.TotalParam ) );
        }
        // ----------------------------------------------------記録

        Succeeded();
    }

    public void IHasNeedContinueCode(SetAlbumDollSnapshot.eMode current_mode)
    {
        Debug.Log("********************** NEED CONTINUE ************************");
        Retry((int)current_mode);
    }

    protected override eApiInfo GetAPIInfo()
    {
        return eApiInfo.SetAlbumDollSnapshot;
    }
}
