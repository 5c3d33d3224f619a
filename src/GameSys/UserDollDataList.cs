/*
 * Caches UserDollData entries under the user_doll tag and keeps them current from three kinds of
 * payload. applyFromJSON loads a whole map of dolls, and applyForInnerEntryFromJSON replaces or
 * deletes one entry by key. applyPartialUpdate copies a named group of fields into one doll,
 * creating the doll if it is absent. After each full JSON parse, the four parameter containers are
 * deserialized before the doll enters the list. Partial updates skip that step and go through
 * UserDollData's static field tables.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace GameSys
{
    namespace Data
    {
        namespace IDB
        {
            namespace Impl
            {
                [Serializable]
                public class UserDollDataList : BaseListCacheData<UserDollData>
                {
                    #region IDBDの実装

                    public override eIDBD getADBDataTag()
                    {
                        return eIDBD.user_doll;
                    }

                    #endregion
                    #region BaseIDBDataList の実装

                    public override BaseIDBDate applyFromJSON( string json_text, bool is_patch_data )
                    {
                        Dictionary<string,UserDollData> parseRes = null;
                        try
                        {
                            parseRes = JsonMapper.ToObject<Dictionary<string,UserDollData>>(json_text);
                            if (parseRes == null)
                                return null;
                            // Each parsed doll runs all four container deserializations before the
                            // map is injected. An exception in any of them aborts the whole load,
                            // leaving the list untouched, and returns null.
                            foreach (var d in parseRes)
                            {
                                d.Value.DeserializeBiasParamsContainer();
                                d.Value.DeserializeGrowParamsContainer();
                                d.Value.DeserializeBiasResistContainer();
                                d.Value.DeserializeGrowResistContainer();
                            }
                            list.InjectionFromDictionary(parseRes, true);
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.LogException( e );
                            UnityEngine.Debug.LogError( "Data parse error in " + GetType().Name );
                            return null;
                        }
                        return this;
                    }

                    public override bool applyForInnerEntryFromJSON(string json_text, string key)
                    {
                        // Null text marks a deletion. The key is parsed as a doll number, so "12"
                        // removes every entry whose dollNo is 12. A non-numeric key makes
                        // uint.Parse throw, and that happens outside the try block.
                        if (json_text == null)
                        {
                            //	削除データを受け取った
                            uint del_doll_no = uint.Parse (key);
                            list.RemoveMatches (x => x.dollNo == del_doll_no);
                            return true;
                        }
                        UserDollData patch_part = null;
                        try
                        {
                            patch_part = JsonMapper.ToObject<UserDollData>(json_text);
                            if( patch_part == null )
                                return false;
                            patch_part.DeserializeBiasParamsContainer();
                            patch_part.DeserializeGrowParamsContainer();
                            patch_part.DeserializeBiasResistContainer();
                            patch_part.DeserializeGrowResistContainer();
                            // The entry is stored under the given key and replaces any existing
                            // doll wholesale rather than merging fields.
                            list[key] = patch_part;
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.LogException( e );
                            UnityEngine.Debug.LogError( "Data parse error in " + GetType().Name );
                            return false;
                        }
                        return true;
                    }

                    /// <summary>
                    /// Two keys are expected. Only the second one, data_keys[1], names the doll;
                    /// the first is not read in this class.
                    /// </summary>
                    public override int needPartialDataKeysNum()
                    {
                        return 2;
                    }

                    public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys)
                    {
                        var dataKey = data_keys [1];

                        // A null result means no doll exists under this key yet. A blank doll is
                        // patched and then added only once the group is known to be valid.
                        UserDollData result = this[dataKey];
                        bool is_new = false;
                        if( result == null )
                        {
                            result = new UserDollData();
                            is_new = true;
                        }
                        // The payload is parsed before the group name is checked, and a parse
                        // exception is not caught in this method.
                        UserDollData patch = JsonMapper.ToObject<UserDollData> (payload_json);
                        if (!UserDollData._partialGroups.ContainsKey (partial_group_name))
                        {
                            UnityEngine.Debug.LogError ("Received PartialGroup-Key is NotFound!! : " + partial_group_name);
                            return false;
                        }
                        foreach (var key in UserDollData._partialGroups[partial_group_name])
                            UserDollData._partialActions [key] (result, patch);
                        // A new doll is stored under its own GetUniqueKey after patching, not
                        // under dataKey. The group therefore has to set whatever fields that key
                        // is built from.
                        if (is_new)
                            this [result.GetUniqueKey ()] = result;
                        return true;
                    }

                    #endregion
                }
            }
        }
    }
}
