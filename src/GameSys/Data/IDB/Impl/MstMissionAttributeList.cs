/*
 * Loads the mission attribute master table, decoding each row's schedule and its actual data
 * before storing anything. A full or patch load takes the same path, since is_patch_data is not
 * read. One bad row fails the whole load.
 */
using EvviNix.Game.Const;
using System;
using LitJson;
using UnityEngine;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public class MstMissionAttributeList: BaseListMasterData<MstMissionAttribute>
    {
        public MstMissionAttributeList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_mission_attribute; }

        /// <summary>
        /// ミッション属性マスターデータを解釈します
        /// 継承先で再定義する場合はmasterデータの接頭辞を変えること
        /// </summary>
        public override BaseIDBDate applyFromJSON_Impl(string json_text, bool is_patch_data)
        {
            BaseMasterData.DecodeResultPayload<MstMissionAttribute> dc = null;
            try
            {
                dc = JsonMapper.ToObject<BaseMasterData.DecodeResultPayload<MstMissionAttribute>>(json_text);
                if (dc == null) return null;

                //１ミッション属性の個別コンテナ文字列デコード
                foreach (var kv in dc.res_list)
                {
                    kv.Value.DeserializeScheduleDecs();
                    // A false return aborts with null before InjectionFromDictionary, so the
                    // previous list stays and rows already decoded are discarded.
                    if (!kv.Value.DeserializeActualData())
                    {
                        return null;
                    }
                }

                //いずれにしてもクリア
                list.InjectionFromDictionary(dc.res_list);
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
