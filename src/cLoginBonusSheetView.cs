/*
 * Switches a login bonus sheet's background and six decoration sprites between the gold event set
 * and the normal set. SetSheet finds the background under a named root by a global path, then
 * walks three parallel arrays. The arrays must keep the same length and order, because one index
 * picks the child and its sprite name together.
 */
using UnityEngine;

public class cLoginBonusSheetView : MonoBehaviour
{

    private string mBGName = "/Anchor(center)/center_scale/cmn_window01/Sprite(BG_01)";

    private string[] mSheetSpriteName = {"Sprite(frmBtm)", "Sprite(frmTop)", "Sprite(obj)", "Sprite(ptnBtm)", "Sprite(ptnTop)","Sprite(title)"
    };

    private string[] mNormalSpriteName = {"frm_Nbtm", "frm_Ntop", "obj_N","ptn_Nbtm", "ptn_Ntop","title_N"
    };

    private string[] mEventSpriteName = {"frm_Gbtm", "frm_Gtop", "obj_G","ptn_Gbtm", "ptn_Gtop","title_G"
    };

    public void SetSheet(string objName, bool type)
    {
        
        // GameObject.Find uses the full slash path, so objName must name a root object that has
        // this exact hierarchy below it.
        GameObject BGObj = GameObject.Find(objName + mBGName);

        if (BGObj == null)
        {
            return;
        }

        // 名前を核にして、型通りだったら背景を金などに変化させる
        cSpriteUtl.SetSprite(BGObj, type ? "BG_G01" : "BG_N01");

        // 区別化されてるスプライト
        int num = 0;
        foreach (string name in mSheetSpriteName)
        {
            // The index num follows the foreach position, so it picks the same entry as name and
            // the matching sprite from the other two arrays.
            Transform spriteObj = BGObj.transform.Find(mSheetSpriteName[num]);
            string spriteName = type ? mEventSpriteName[num] : mNormalSpriteName[num];
            cSpriteUtl.SetSprite(spriteObj,spriteName);

            num++;
        }
    }

}
