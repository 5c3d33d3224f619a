/*
 * Sends the round-result request to the server and hands the decoded reply to listeners on the
 * same GameObject. Callers set the Req_ properties and Mode. CoMain then packs them into
 * APIPacket, registers _ResultRound_DelegateWithData as the response callback, posts, and polls
 * until that callback clears ResWait. The callback turns each result code into a SendMessage call.
 * On Success it also stores the parsed ResultRoundResult and sets ResSuccess, and CoMain sends the
 * success message only if ResSuccess is true. ResultRoundResult and its nested types describe the
 * reply and offer lookups over its attribute and drop lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// ラウンド結果通知API(現行サーバをを参考に記述してあります。)
/// </summary>
public class ResultRound : ApiModuleBase
{
    /// <summary>
    /// Receivers are reached by name through SendMessage, so these method names must match the
    /// eMessageHandler member names exactly.
    /// </summary>
    public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
    {
        void IResultRoundSucceeded(ResultRoundResult result_round_result);
        // ミッション情報取得に失敗した場合は、ユーザーのレベルとの整合性が取れない可能性があるため、直ちに通信エラー画面へ遷移
        void IHasMissionInvalidRequest(EvviNix.Game.Const.eApiResultCode err_code);
        /// <summary>
        /// Sent with the raw result code, after the response has been dumped through
        /// APIPacket.currentResultDump.
        /// </summary>
        void IHasMissionInvalidContext(EvviNix.Game.Const.eApiResultCode err_code);
        /// <summary>
        /// Sent on a database read or write failure with the current mode, so the receiver can
        /// reissue the same request.
        /// </summary>
        void IHasNeedContinueCode(eMode current_mode);
    }

    /// <summary>
    /// Each member's ToString() is the method name passed to SendMessage. Every send uses
    /// DontRequireReceiver, so a renamed member stops delivery without any error.
    /// </summary>
    private enum eMessageHandler
    {
        IResultRoundSucceeded,
        IHasMissionInvalidRequest,
        IHasMissionInvalidContext,
        IHasNeedContinueCode,
        IHasComCanceledByUser,
        IHasFatalErrorCode,
    }

    /// <summary>
    /// CoMain switches on Mode cast to this enum, and ResultRound is the only case that builds and
    /// posts a request.
    /// </summary>
    public enum eMode
    {
        ResultRound,    //!< A-3-10-1 ラウンド結果通知 の為にデッキ情報を取得する
    };

    public ResultRound()
    {
        ;
    }

    public bool Req_Victory
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-3
    /// 編成No
    /// 【備考】
    /// 使用したドールの編成NO
    /// </summary>
    public uint Req_DollNo
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-5
    /// ミッション経過時間
    /// </summary>
    public uint Req_Time
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-5-1
    /// 暗号化ミッション経過時間
    /// </summary>
    public int Req_CryptTime
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-6
    /// 獲得ポイント
    /// </summary>
    public int Req_Point
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-7
    /// 対戦相手ユーザーID
    /// </summary>
    public string Req_EnemyUserId
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-11
    /// スロット
    /// ※通常モードだと値入らない（API 寄せていただけたら嬉しいなぁ）
    /// </summary>
    public uint Req_SlotNo
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-15
    /// 武器交換フラグ
    /// 「0」 ：交換無し
    /// 「１」 ：交換有り
    /// </summary>
    public int Req_ChangeFlg
    {
        get;
        set;
    }


    /// <summary>
    /// A-3-10-18
    /// 時間チートの可能性があるユーザーの御報告対応
    /// ログに使用
    /// jsonそのままのデータを渡す
    /// 詳細は以下をご参照ください
    /// MLW-3321
    /// </summary>
    public string Req_TimeCheatInfo
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-19
    /// チート対応を追加（トラッキング対応）
    /// (Json形式の為エスケープ忘れずに)
    /// 想定は以下のJSON
    /// {
    ///  "0": [ 0, 10.3609437, 10 ],
    ///  "1": [ 0, 10.3609405, 10 ],
    ///  "2": [ 0, 38.64113, 10 ],
    ///  "3": [ 2, 38.63622, 10 ],
    ///  "4": [ 0, 43.74669, 10 ]
    /// }
    /// </summary>
    public string Req_CheatParameter
    {
        get;
        set;
    }

    /// <summary>
    /// A-3-10-21
    /// 装備中スキル情報
    /// </summary>
    /// 
    public Dictionary<string, Skill.cSkillKey> Req_SkillList
    {
        get;
        set;
    }

    private ResultRoundResult Res_ResultRoundResult
    {
        get;
        set;
    }

    protected override IEnumerator CoMain()
    {
        switch ((eMode)this.Mode)
        {
            case eMode.ResultRound:
                this.ResWait = true;
                //あらかじめ済ませておく
                APIPacket.ClearPacket();
                APIPacket.InitPacket();
                APIPacket.Delegate = this._ResultRound_DelegateWithData;
                // Booleans are sent as integers: Req_Victory true becomes vd=1, false becomes
                // vd=0.
                APIPacket.SetParam("vd", Req_Victory ? 1 : 0);
                APIPacket.SetParam("doll_no", Req_DollNo);
                APIPacket.SetParam("time", Req_Time);
                APIPacket.SetParam("ct", Req_CryptTime);
                // Req_Point travels under the key "npc", and Req_CryptTime under "ct", so the
                // server keys do not follow the property names.
                APIPacket.SetParam("npc", Req_Point);
                // debug_stamp_dummy is sent as the constant 1 and depends on no property.
                APIPacket.SetParam("debug_stamp_dummy", 1);
                APIPacket.SetParam("change_flg", Req_ChangeFlg);
                // Both cheat fields are passed as the caller's strings with no transformation
                // here.
                APIPacket.SetParam("cheat_parameter", Req_CheatParameter);
                APIPacket.SetParam("time_cheat_info", Req_TimeCheatInfo);

                //スキル送信
                List<string> in_skill = new List<string>();
                // Each skill becomes "id.lv", so id 12 at level 3 is sent as "12.3". Order follows
                // the dictionary's enumeration, and the dictionary keys themselves are not sent.
                foreach(KeyValuePair<string, Skill.cSkillKey> item in Req_SkillList) {
                    in_skill.Add(string.Format("{0}.{1}", item.Value.id, item.Value.lv));
                }
                APIPacket.SetParamList("in_skill", in_skill.ToArray());

                // Optional keys are left out rather than sent empty: the rival id only when it is
                // non-empty, and the slot only when it is non-zero, so 0 means no slot.
                if (!string.IsNullOrEmpty(Req_EnemyUserId))
                {
                    APIPacket.SetParam("rival_userid", Req_EnemyUserId);
                }
                if (Req_SlotNo != 0)
                {
                    APIPacket.SetParam("slot", Req_SlotNo);
                }
                // 現行の ServerAccess.Result はゲーム開始直後でないと使われることはないので
                APIPacket.post<ServerAccess.Result>(EvviNix.Game.Const.eApiInfo.ResultRound);

                // Every branch of the delegate clears ResWait at its end, including the branches
                // that only send an error message or do nothing.
                while (this.ResWait)
                {
                    yield return ApiModuleBase.genDefaultApiResponceWaitObject();
                }

                // Any error notification has already been sent by the delegate, so this exit skips
                // the success message.
                if (!this.ResSuccess) yield break;
                break;
        }

        // Carries the stored reply to IResultRoundSucceeded receivers.
        this.gameObject.SendMessage(eMessageHandler.IResultRoundSucceeded.ToString(), this.Res_ResultRoundResult, SendMessageOptions.DontRequireReceiver);
        yield break;
    }

    /// <summary>
    /// Response callback. It maps result_code to at most one handler message and, on Success,
    /// parses result_data into ResultRoundResult. It must end by clearing ResWait so that CoMain
    /// resumes.
    /// </summary>
    private void _ResultRound_DelegateWithData(EvviNix.Game.Const.eApiResultCode result_code, string result_data)
    {       
        ResultRoundResult responce = null;

        switch (result_code)
        {
            case EvviNix.Game.Const.eApiResultCode.DbReadFailed:
            case EvviNix.Game.Const.eApiResultCode.DbWriteFailed:
                // Both database failure codes ask receivers to retry, passing the current mode so
                // that the same request can be reissued.
                this.gameObject.SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)this.Mode, SendMessageOptions.DontRequireReceiver);
                break;
            // No message is sent for this code; only ResWait is cleared below.
            case EvviNix.Game.Const.eApiResultCode.TsmTransactionResultUnknown:
                ;
                break;
            case EvviNix.Game.Const.eApiResultCode.Success:
                responce = null;
                try
                {
					// If parsing throws, responce stays null, so a parse exception and a null
					// result both take the decode-failure path below.
					responce = JsonMapper.ToObject<ResultRoundResult>(result_data);
                    Debug.Log("LitJson   "+ result_data);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Debug.LogError("Data parse error in ResultRound");
                }

                // A missing or unparsable body is reported as CommResponseDecodeFailed even though
                // the server answered with Success.
                if (responce == null)
                {
                    APIPacket.currentResultDump();
                    this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), EvviNix.Game.Const.eApiResultCode.CommResponseDecodeFailed, SendMessageOptions.DontRequireReceiver);
                }
                this.Res_ResultRoundResult = responce;
                // CoMain reads this flag after the wait to decide whether to send the success
                // message.
                this.ResSuccess = (responce != null);
                break;
            case EvviNix.Game.Const.eApiResultCode.MissionInvalidRequest:
                APIPacket.currentResultDump();
                this.gameObject.SendMessage(eMessageHandler.IHasMissionInvalidRequest.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                break;
            case EvviNix.Game.Const.eApiResultCode.MissionInvalidContext:
                APIPacket.currentResultDump();
                this.gameObject.SendMessage(eMessageHandler.IHasMissionInvalidContext.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                break;

            case EvviNix.Game.Const.eApiResultCode.CommConnectionCanceledByUser:
                this.gameObject.SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                break;
            // Any code not listed above, including unexpected ones, is dumped and reported as
            // fatal.
            default:
                APIPacket.currentResultDump();
                this.gameObject.SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code, SendMessageOptions.DontRequireReceiver);
                break;
        }

        this.ResWait = false;
    }

    //!< A-3-10-20
    [System.Serializable]
    public class ResultRoundResult
    {
        /// <summary>
        /// LitJson's JsonMapper fills these public fields by matching JSON keys to member names, so
        /// renaming a field stops that key from being read.
        /// </summary>
        public bool vd;
        public bool end;
        public uint retry_count;
        public bool new_record;

        /// <summary>
        /// 所有エリアコインブースト倍率リスト
        /// 存在しない判定
        /// result_num == 0以外の場合、null? をセット
        /// </summary>
        public Dictionary<string, uint> coin_boost_list;

        public uint game_coin;
        public uint game_point;

        /// <summary>
        /// 所有エリアEXPブースト倍率リスト
        /// 存在しない判定
        /// result_num == 0以外の場合、null? をセット
        /// </summary>
        public Dictionary<string, uint> exp_boost_list;

        public uint result_exp;
        public uint rating_pt;

        /// <summary>
        /// ドールレベルアップ判定
        /// result_num == 0以外の場合、null? をセット
        /// </summary>
        public Dictionary<string, uint> lv_map;

        /// <summary>
        /// ラウンド報酬ドロップ
        /// Client側の判定にて無視します
        /// 旧様式での送信の為、ClientでPresent移動とPresentが満タンになった際のFlgUp
        /// に使用不可能です（Clientではr_dropを使用してください）
        /// </summary>
        public uint[] drop_list;

        /// <summary>
        /// 付与された属性情報
        /// 通常なし、医療の緊急通報成功時用
        /// </summary>
        public ApplyAttribute[] attr_list;

        /// <summary>
        /// 順位
        /// </summary>
        public uint rank;

        /// <summary>
        /// ミッションＩＤ
        /// </summary>
        public string mission_id;

        /// <summary>
        /// ミッションＩＤの何枚目
        /// </summary>
        public uint round_no;

        /// <summary>
        /// 前回ラウンドボーナスドロップ（Present追加 GameCoin Rarity){Present追加:0、Gamecoin:1,Rarity商品：2}
        /// </summary>
        public List<RoundDropDetail> r_drop_info;

        /// <summary>
        /// シートID(訂正時御報告用)
        /// </summary>
        public string sheet_id;

        /// <summary>
        /// ミッション前のスタンプ数
        /// </summary>
        public uint befor_stamp_num;

        /// <summary>
        /// ミッション後のスタンプ数
        /// </summary>
        public uint after_stamp_num;

        /// <summary>
        /// ミッションで得たメダルの数
        /// </summary>
        public uint game_medal;
        public uint GameMedal { get { return game_medal; } }

        /// <summary>
        /// ランクボーナスでもらうメダルの数
        /// </summary>
        public uint rank_medal;
        public uint RankMedal { get { return rank_medal; } }

        /// <summary>
        /// 敵の撃破ボーナスでもらうメダルの数
        /// </summary>
        public uint enemy_medal;
        public uint EnemyMedal { get { return enemy_medal; } }

        /// <summary>
        /// ラン活レベル
        /// </summary>
        public uint run_lv;
        public uint RunLevel { get { return run_lv; } }

        /// <summary>
        /// ラン活最高記録
        /// </summary>
        public uint old_run_lv;
        public uint BestRunLevel { get { return old_run_lv; } }

        /// <summary>
        /// 次Rankまで(ms)
        /// </summary>
        public uint n_rank_time;

        /// <summary>
        /// 次Rankまで(秒)
        /// </summary>
        public float NextRankTime { get { return (float)n_rank_time * 0.001f; } }

        /// <summary>
        /// ドールレベルアップ、(Present追加:0、
        /// Gamecoin:1,Rarity商品：2,Coin所有数上限:3,Exp所有数上限:4)
        /// </summary>
        public List<RoundDropDetail> lvup_drop_info;

        /// <summary>
        /// 特定属性.属性値を取得
        /// </summary>
        /// <param name="type">対象属性</param>
        /// <returns>値 未定義の場合は0</returns>
        public uint GetAttributeValue(EvviNix.Game.Const.eMissionAttributeType type)
        {
            // Returns 0 for a null or empty list and when no entry matches. Otherwise the first
            // matching entry decides the result.
            if (attr_list == null || attr_list.Length <= 0) return 0;
            int value = 0;
            for (int idx = 0, num = attr_list.Length; idx < num; ++idx)
            {
                ApplyAttribute attr = attr_list[idx];
                // Equals compares enum values, so later entries of the same type are never
                // reached.
                if (attr.attr_type.Equals(type))
                {
                    // attr_val is text. If it does not parse as an int, TryParse leaves value at 0
                    // and the method returns 0; for "5" it returns 5.
                    int.TryParse(attr.attr_val, out value);
                    return (uint)value;
                }
            }
            return 0;
        }

        /// <summary>
        /// ラウンド報酬のPresentボックスが上限を超えた
        /// </summary>
        /// <returns></returns>
        public bool IsCapacityOver()
        {
            // Without drop info there is nothing that can be over capacity.
            if (this.r_drop_info == null) return false;

            // Looks for a drop whose from equals 1 and whose toPresent flag is true. Only whether
            // such an entry exists matters, not which one it is.
            RoundDropDetail capa_over = this.r_drop_info.Find(delegate(RoundDropDetail drop)
                {
                    bool present_full = true;
                    return drop.from == 1 && drop.toPresent == present_full;
                });

            return capa_over != null;
        }
    }

    /// <summary>
    /// Element type of r_drop_info and lvup_drop_info; IsCapacityOver reads its from and toPresent
    /// fields.
    /// </summary>
    [System.Serializable]
    public class RoundDropDetail
    {
        public EvviNix.Game.Const.eItemType item_type;
        public string item_id;

        public EvviNix.Game.Const.eRoundDropRank drop_rank;

        /// <summary>
        /// 獲得したオブジェクト
        /// Present追加:0、Gamecoin:1,Rarity商品：2,Coin所有数上限:3,Exp所有数上限:4
        /// </summary>
        public uint from;

        /// <summary>
        /// Presentの所有数が上限超えていた場合true
        /// </summary>
        public bool toPresent;
    }

    /// <summary>
    /// Element type of attr_list; GetAttributeValue matches attr_type and parses attr_val as an
    /// integer.
    /// </summary>
    [System.Serializable]
    public class ApplyAttribute
    {
        /// <summary>
        /// 付与された属性の種別
        /// 医療では "1"、キャンセル用に"2"
        /// </summary>
        public EvviNix.Game.Const.eMissionAttributeType attr_type;

        /// <summary>
        /// 付与された属性の値
        /// 付与する値が文字列
        /// </summary>
        public string attr_val;
    }
}
