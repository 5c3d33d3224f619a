/*
 * Holds the player's single common record (name, currencies, stamina, progress and times) under
 * the user_data tag. applyFromJSON builds a fresh instance from full JSON. applyPartialUpdate
 * changes this instance in place: it checks that the one data key matches the logged-in user's ID,
 * then parses the payload as a UserCommonData. It then copies only the fields listed under the
 * named group through the static copy table. Groups overlap, so one payload can rewrite fields
 * that other groups also cover.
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
                public class UserCommonData : BaseCacheData
                {
                    public string userId;
                    public string userName;
                    public uint gameCoin;
                    public uint gamePoint;
                    public uint currentDollNo;
                    public uint whiteDollAmount;
                    public uint missionUnlockedOrder;
                    public uint startEffectAmount;
                    public uint staminaLeft;
                    public uint tutorialProgress;
                    public string ingameOriginTime;
                    public string ingameProgressTime;
                    public nLibAccess.DateTime latestLoginDate;
                    public nLibAccess.DateTime recoverBasetime;

                    /// <summary>
                    /// latestLoginDate gets a fresh value here, so any new instance, including a
                    /// parsed patch whose JSON lacks that field, holds this default.
                    /// </summary>
                    public UserCommonData()
                    {
                        latestLoginDate = new nLibAccess.DateTime();
                    }

                    #region 部分更新で許可しているデータの部分アクセス管理
                    /// <summary>
                    /// Maps each field name to an action that copies that one field from the second
                    /// argument into the first. Every name listed in _partialGroups must be a key
                    /// here, or applyPartialUpdate throws KeyNotFoundException.
                    /// </summary>
                    protected internal static Dictionary<string, System.Action<UserCommonData, UserCommonData>> _partialActions
                        = new Dictionary<string, System.Action<UserCommonData, UserCommonData>>
					{
						{ "userId",		(entry, val) => entry.userId		= val.userId },
						{ "userName",		(entry, val) => entry.userName		= val.userName },
						{ "gameCoin",		(entry, val) => entry.gameCoin		= val.gameCoin },
						{ "gamePoint",		(entry, val) => entry.gamePoint		= val.gamePoint },
						{ "currentDollNo",	(entry, val) => entry.currentDollNo	= val.currentDollNo },
						{ "whiteDollAmount",(entry, val) => entry.whiteDollAmount	= val.whiteDollAmount },
						{ "missionUnlockedOrder",(entry, val) => entry.missionUnlockedOrder	= val.missionUnlockedOrder },
						{ "startEffectAmount",(entry, val) => entry.startEffectAmount = val.startEffectAmount },
						{ "staminaLeft",	(entry, val) => entry.staminaLeft = val.staminaLeft },
						{ "tutorialProgress",	(entry, val) => entry.tutorialProgress = val.tutorialProgress },
						{ "ingameOriginTime",	(entry, val) => entry.ingameOriginTime = val.ingameOriginTime },
						{ "ingameProgressTime",	(entry, val) => entry.ingameProgressTime = val.ingameProgressTime },
						{ "latestLoginDate",(entry, val) => entry.latestLoginDate = val.latestLoginDate },
						{ "recoverBasetime",(entry, val) => entry.recoverBasetime = val.recoverBasetime },
					};

                    /// <summary>
                    /// Names the set of fields each kind of update replaces. The sets overlap:
                    /// whiteDollAmount belongs to all, coin, expand and doll, so a "coin" update
                    /// also rewrites it.
                    /// </summary>
                    protected internal static Dictionary<string, List<string>> _partialGroups
                        = new Dictionary<string, List<string>>
					{
						{ "all",		new List<string>{ "userId", "userName", "gameCoin", "gamePoint", "currentDollNo", "whiteDollAmount", "missionUnlockedOrder", "startEffectAmount", "staminaLeft", "tutorialProgress", "ingameOriginTime", "ingameProgressTime", "latestLoginDate", "recoverBasetime" }	},
						{ "health",		new List<string>{ "staminaLeft", "recoverBasetime", "ingameProgressTime" }	},
						{ "coin",		new List<string>{ "gameCoin", "gamePoint", "whiteDollAmount" }	},
						{ "expand",		new List<string>{ "whiteDollAmount", "startEffectAmount" }	},
						{ "doll",		new List<string>{ "currentDollNo", "whiteDollAmount" }	},
						{ "mission",		new List<string>{ "gameCoin", "gamePoint", "missionUnlockedOrder", "startEffectAmount", "staminaLeft", "recoverBasetime", "ingameProgressTime" }	},
						{ "name",		new List<string>{ "userName" } },
						{ "tutorial",		new List<string>{ "tutorialProgress" } },
					};
                    #endregion
                    #region IDBDの実装

                    public override eIDBD getADBDataTag()
                    {
                        return eIDBD.user_data;
                    }

                    #endregion
                    #region BaseIDBDataList の実装

                    /// <summary>
                    /// Returns a newly parsed instance and leaves this one unchanged. A null parse
                    /// result returns null, and so does any exception, after it is logged.
                    /// </summary>
                    public override BaseIDBDate applyFromJSON( string json_text, bool is_patch_data )
                    {
                        UserCommonData result = null;
                        try
                        {
                            result = JsonMapper.ToObject<UserCommonData>(json_text);
                            if (result == null)
                                return null;
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.LogException( e );
                            UnityEngine.Debug.LogError( "Data parse error in " + GetType().Name );
                            return null;
                        }
                        return result;
                    }

                    /// <summary>
                    /// One key is expected: the user ID that the payload belongs to.
                    /// </summary>
                    public override int needPartialDataKeysNum()
                    {
                        return 1;
                    }

                    public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys)
                    {
                        //	UserCommonData は常に１つしかないので、キーは自分自身一致確認のみで使用する
                        var dataKey = data_keys [0];

                        // When no user ID is known yet, the check is skipped and any key is
                        // accepted. For example, an empty selectID with key "u1" passes, while
                        // "u2" with "u1" is rejected.
                        string selectID = SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val;
                        if (!string.IsNullOrEmpty(selectID) && selectID != dataKey)
                        {
                            UnityEngine.Debug.LogError( "Received UserData is others users data!!" );
                            return false;
                        }

                        UserCommonData myself = this;
                        // The payload is parsed before the group name is checked, and a parse
                        // exception is not caught in this method. An unknown group returns false
                        // with nothing copied.
                        UserCommonData patch = JsonMapper.ToObject<UserCommonData> (payload_json);
                        if( !_partialGroups.ContainsKey(partial_group_name) )
                        {
                            UnityEngine.Debug.LogError( "Received PartialGroup-Key is NotFound!! : " + partial_group_name );
                            return false;
                        }
                        // Every listed field is copied even if the payload omitted it. Omitted
                        // fields are therefore overwritten with a new instance's defaults, such as
                        // 0 for the uint counters.
                        foreach (var key in _partialGroups[partial_group_name])
                            _partialActions[key] (myself, patch);
                        return true;
                    }

                    #endregion
                }
            }
        }
    }
}
