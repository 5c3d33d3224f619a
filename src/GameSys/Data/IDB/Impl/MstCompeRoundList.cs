/*
 * Loads the competition round table from JSON into the inherited list of MstRound rows. A full
 * load replaces the list. A patch load first drops rows whose categoryId equals the payload's
 * version_fid, then adds any payload rows without clearing. Any exception is logged and yields
 * null; success returns this.
 */
using System;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public class MstCompeRoundList : MstRoundList
    {
        public MstCompeRoundList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_compe_round; }

        public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
        {
            DecodeResultPayloadList<MstRound> dc = null;
            try
            {
                dc = JsonMapper.ToObject<DecodeResultPayloadList<MstRound>>(json_text);
                if (dc == null) return null;

                if (is_patch_data)
                {
                    // The removal runs before the row count check, so a patch with res_count 0
                    // deletes that category's rows outright.
                    string patch_doll_id = dc.version_fid;
                    //差分データ割り込み時はあるかもしれない差分レコードを削除出来るようにしておく
                    list.RemoveMatches(x => 
                        x.categoryId == patch_doll_id
                    );

                    //入れるデータがあるか？
                    if (dc.res_count > 0)
                    {
                        list.InjectionFromList(dc.res_list, false);
                    }
                }
                else
                {
                    //通常はクリアしてから挿入
                    list.InjectionFromList(dc.res_list);
                }
            }
            catch (Exception ex)
            {                
                UnityEngine.Debug.LogException(ex);
                UnityEngine.Debug.LogError("Data parse error in " + GetType().Name);
                return null;
            }            
            return this;
        }

    }
}
