/*
 * Loads doll reborn recipes and finds them by their first base doll; each recipe names two base
 * dolls, five stuffMaterial values, a price and a result doll. Lookups and patches key only on
 * baseDoll_1Id; baseDoll_2Id is stored but not searched. A patch replaces the recipes for
 * version_fid. An empty patch records that id in notFoundToBaseDollsList, which
 * IsNotFoundRecipesDoll reports. A full load resets recipes and record alike. Master version
 * checks are off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
    [Serializable()]
	public class MstDollRebornRecipeList: BaseListMasterData<MstDollRebornRecipe>
    {
        //サーバーで対象の存在するIDを伸ばしたが、データが存在せず、
        //リボーンレシピが見つからなかったドールのリストは別の管理にする
        [SerializeField]
        protected List<string> notFoundToBaseDollsList = new List<string>();

        public MstDollRebornRecipeList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_re_recipe; }
        // マスターバージョンチェックを利用しない
        public override bool IsUseCheckMasterVersion() { return false; }

        public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
        {
            BaseMasterData.DecodeResultPayload<MstDollRebornRecipe> dc = null;
            try
            {
                dc = JsonMapper.ToObject<BaseMasterData.DecodeResultPayload<MstDollRebornRecipe>>(json_text);
                if (dc == null) return null;

                if (is_patch_data)
                {
                    // Rows are removed before the count is checked, so a patch without rows still
                    // wipes this doll's earlier recipes.
                    string patch_doll_id = dc.version_fid;
                    //差分データ割り込み時はあるかもしれない差分レコードを削除出来るようにしておく
                    list.RemoveMatches(x =>
                        x.baseDoll_1Id == patch_doll_id
                    );

                    //入れるデータがあるか？
                    if (dc.res_count > 0)
                    {
                        //一度リストに入れたものなので、データが入ったらもうリストから削除する
                        int pos = notFoundToBaseDollsList.IndexOf(patch_doll_id);
                        // Arriving rows end the doll's not-found status.
                        if (pos >= 0)
                        {
                            notFoundToBaseDollsList.RemoveAt(pos);
                        }

                        // false here against true in the full load keeps the other dolls' recipes
                        // in place.
                        list.InjectionFromDictionary(dc.res_list, false);
                    }
                    else
                    {
                        int pos = notFoundToBaseDollsList.IndexOf(patch_doll_id);
                        // The record holds each id once, however many empty patches repeat it.
                        if (pos < 0)
                        {
                            notFoundToBaseDollsList.Add(patch_doll_id);
                        }
                    }
                }
                else
                {
                    // A full load starts the not-found record over from empty.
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
        public MstDollRebornRecipe FindRecipeAtBaseDoll(string base_doll_1_id)
        {
            // First match only; several recipes for one doll need FindAllRecipeAtBaseDoll.
            return Find(x => x.baseDoll_1Id == base_doll_1_id);
        }

        public bool FindAllRecipeAtBaseDoll(string base_doll_1_id, ref List<MstDollRebornRecipe> out_founds)
        {
            // out_founds is appended to, not cleared, and the result only reports whether this
            // call found any.
            bool isFind = false;
            foreach (MstDollRebornRecipe x in this)
            {
                if (x.baseDoll_1Id == base_doll_1_id)
                {
                    out_founds.Add(x);
                    isFind = true;
                }
            }
            return isFind;
        }

        public bool IsNotFoundRecipesDoll(string base_doll_id)
        {
            // True from an empty patch for this doll until a patch with rows or a full load.
            return notFoundToBaseDollsList.Contains(base_doll_id);
        }
    }


    [Serializable()]
    public class MstDollRebornRecipe : ISKLEntry
    {
        public uint no;
        public string resultDollId;
        public string baseDoll_1Id;
        public string baseDoll_2Id;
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
