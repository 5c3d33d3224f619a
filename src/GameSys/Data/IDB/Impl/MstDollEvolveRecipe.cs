/*
 * Loads doll evolve recipes and finds them by base doll; each recipe links a base doll, five
 * stuffMaterial values and a price to a result doll. A patch load replaces the recipes of the base
 * doll named by version_fid. If the patch has no rows, that doll goes into
 * notFoundToBaseDollsList, so IsNotFoundRecipesDoll returns true for it. A full load clears both
 * the recipes and that record. Master version checks are switched off for this table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public class MstDollEvolveRecipeList: BaseListMasterData<MstDollEvolveRecipe>
	{
        //サーバーで対象の存在するIDを伸ばしたが、データが存在せず、
        //合成レシピが見つからなかったドールのリストは別の管理にする
        [SerializeField]
        protected List<string> notFoundToBaseDollsList = new List<string>();

        public MstDollEvolveRecipeList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_ev_recipe; }
        // マスターバージョンチェックを利用しない
        public override bool IsUseCheckMasterVersion() { return false; }

        public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
        {
            BaseMasterData.DecodeResultPayload <MstDollEvolveRecipe> dc = null;
            try
            {
                dc = JsonMapper.ToObject <BaseMasterData.DecodeResultPayload<MstDollEvolveRecipe>>(json_text);
                if (dc == null) return null;

                if (is_patch_data)
                {
                    // The removal comes before the row count test, so an empty patch also clears
                    // recipes loaded earlier for this doll.
                    string patch_doll_id = dc.version_fid;
                    //差分データ割り込み時はあるかもしれない差分レコードを削除出来るようにしておく
                    list.RemoveMatches(x =>
                        x.baseDollId == patch_doll_id
                    );

                    //入れるデータがあるか？
                    if (dc.res_count > 0)
                    {
                        //一度リストに入れたものなので、データが入ったらもうリストから削除する
                        int pos = notFoundToBaseDollsList.IndexOf(patch_doll_id);
                        // Once rows arrive, the doll leaves the not-found record and
                        // IsNotFoundRecipesDoll turns false again.
                        if (pos >= 0)
                        {
                            notFoundToBaseDollsList.RemoveAt(pos);
                        }

                        // This passes false where the full load passes true, so other dolls'
                        // recipes stay; only this doll's rows were removed above.
                        list.InjectionFromDictionary(dc.res_list, false);
                    }
                    else
                    {
                        int pos = notFoundToBaseDollsList.IndexOf(patch_doll_id);
                        // The IndexOf test keeps each doll id in the record at most once, however
                        // many empty patches arrive.
                        if (pos < 0)
                        {
                            notFoundToBaseDollsList.Add(patch_doll_id);
                        }
                    }
                }
                else
                {
                    // A full load forgets every not-found mark, since the new data set stands on
                    // its own.
                    notFoundToBaseDollsList.Clear();

                    //通常はクリアしてから挿入
                    list.InjectionFromDictionary(dc.res_list, true);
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

        /// <summary>
        /// まずはすごく簡単な検索機能
        /// </summary>
        public MstDollEvolveRecipe FindRecipeAtBaseDoll(string base_doll_id)
        {
            // Gives only the first match; a base doll with several recipes needs
            // FindAllRecipeAtBaseDoll.
            return Find(x => x.baseDollId == base_doll_id);
        }

        public bool FindAllRecipeAtBaseDoll(string base_doll_id, ref List<MstDollEvolveRecipe> out_founds)
        {
            // Matches are appended without clearing out_founds, so results accumulate across
            // calls; the return value only says whether this call added any.
            bool isFind = false;
            foreach (MstDollEvolveRecipe x in this)
            {
                if (x.baseDollId == base_doll_id)
                {
                    out_founds.Add(x);
                    isFind = true;
                }
            }
            return isFind;
        }

        public bool IsNotFoundRecipesDoll(string base_doll_id)
        {
            // True only between an empty patch for this doll and the next non-empty patch or full
            // load.
            return notFoundToBaseDollsList.Contains(base_doll_id);
        }
    }


    [Serializable()]
    public class MstDollEvolveRecipe : ISKLEntry
    {
        public uint no;
        public string resultDollId;
        public string baseDollId;
        public uint stuffMaterial_1;
        public uint stuffMaterial_2;
        public uint stuffMaterial_3;
        public uint stuffMaterial_4;
        public uint stuffMaterial_5;
        public uint price;

        // ISKLEntry 実装 
        public string GetUniqueKey() { return no.ToString(); }
    }
}
