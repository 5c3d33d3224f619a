/*
 * Stores one achievement record, an id and metadata pair with a count. uniqueID builds the key
 * "id.metadata" on first read and caches it, and GetUniqueKey returns it as the entry's key. Two
 * static tables support copying fields by name: _partialActions maps each field name to an action
 * that copies that one field from a patch into an entry, and _partialGroups maps a group name to
 * the fields it covers.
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
                public class UserAchievementData : ISKLEntry
                {
                    public string id;
                    public string metadata;
                    public long count;

                    string _uniqueID;
                    public string uniqueID
                    {
                        get
                        {
                            // The key is built once and then reused while non-empty: id "5" with
                            // metadata "a" gives "5.a". Two null parts still give ".", which is
                            // cached, so later changes to id or metadata never reach the key.
                            if (string.IsNullOrEmpty( _uniqueID ))
                                _uniqueID = id + "." + metadata;
                            return _uniqueID;
                        }
                    }

                    protected internal static Dictionary<string, System.Action<UserAchievementData, UserAchievementData>> _partialActions
                        = new Dictionary<string, System.Action<UserAchievementData, UserAchievementData>>
                    {
                        { "id", (entry, val) => entry.id = val.id },
                        { "metadata", (entry, val) => entry.metadata = val.metadata },
                        { "count", (entry, val) => entry.count = val.count },
                    };

                    protected internal static Dictionary<string, List<string>> _partialGroups
                        = new Dictionary<string, List<string>>
               {
                   { "all",  new List<string>{ "id","metadata","count" } },
               };

                    #region ISKLEntry の実装

                    public string GetUniqueKey()
                    {
                        return uniqueID;
                    }

                    #endregion
                }
            }
        }
    }
}
