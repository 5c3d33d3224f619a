/*
 * Holds a set of communication-related chunks, each a PropertyChunk of string properties, and
 * tells BaseData how to save and load them under format version 1.0.2. GetChunkDataEntityEnumrator
 * always yields the eleven chunks in a fixed order. GetChunkDataSetterEnumrator yields nine
 * setters for 1.0.0 files and adds one more for each later version, so the two lists line up by
 * position. CalcVersion turns dotted version text into an integer for those comparisons.
 * TutorialInfo also packs per-index seen flags into a decimal string, which it reaches through
 * SysDataManager's registered CommData.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SystemData
{
    public class CommData : BaseData
    {
        public CommData() : base()
        {
            // Every chunk exists from construction, so the entity enumerator yields no null before
            // a load replaces anything.
            Initialize();
        }

        #region chunks
        /// <summary>
        /// Private setters mean only Initialize and the load setters below replace these instances.
        /// </summary>
        public Comm.AccountInfo account { get; private set; }
        public Comm.SessionInfo session { get; private set; }
        public Comm.VersionInfo version { get; private set; }
        public Comm.PrivilegeInfo privilege { get; private set; }
        public Comm.PublicUserInfo publicUser { get; private set; }
        public Comm.TutorialInfo tutorial { get; private set; }
        public Comm.TakeoverInfo takeover { get; private set; }
        public Comm.OptionInfo option { get; private set; }
        public Comm.EventInfo evnet { get; private set; }//イベント

        // 20150223 追加
        public Comm.TutorialInfo_101 tutorial_101 { get; private set; }

        // 20150414 追加
        public Comm.ClientVersion_102 clientVersion_102 { get; private set; }
        #endregion

        #region chunk operations
        /// <summary>
        /// Replaces every chunk with a fresh default instance. Handlers hooked on the old instances
        /// by SetupDefaultDelegate do not apply to the new ones.
        /// </summary>
        public void Initialize()
        {
            account = new Comm.AccountInfo();
            session = new Comm.SessionInfo();
            version = new Comm.VersionInfo();
            privilege = new Comm.PrivilegeInfo();
            publicUser = new Comm.PublicUserInfo();
            tutorial = new Comm.TutorialInfo();
            takeover = new Comm.TakeoverInfo();
            option = new Comm.OptionInfo();
            evnet = new Comm.EventInfo();
            tutorial_101 = new Comm.TutorialInfo_101();
            clientVersion_102 = new Comm.ClientVersion_102();
        }
        #endregion

        public override string SaveName
        {
            get { return "CD"; }
        }

        public override eTargetDir SaveTargetDir
        {
            get { return eTargetDir.Document; }
        }

        public override string DataFormatVersion
        {
            // Written into each MetaHeader on save and used when a failed load restores chunks.
            // CalcVersion turns it into 10002.
            get { return "1.0.2"; }
        }

        /// <summary>
        /// The version argument is ignored and all eleven chunks are yielded every time. The order
        /// must match the setters below, because BaseData.Load pairs the two lists by position when
        /// it restores chunks after a failed load.
        /// </summary>
        protected override IEnumerable<PropertyChunk> GetChunkDataEntityEnumrator(string ver)
        {
            yield return account;
            yield return session;
            yield return version;
            yield return privilege;
            yield return publicUser;
            yield return tutorial;
            yield return takeover;
            yield return option;
            yield return evnet;

            // ver1.0.1 に追加
            yield return tutorial_101;

            // ver1.0.2 に追加 
            yield return clientVersion_102;

		}

        /// <summary>
        /// Each setter casts with as, so an object of another type stores null. Worked counts:
        /// "1.0.0" gives 10000, which passes neither gate, so nine setters are yielded. "1.0.1"
        /// gives 10001 and adds tutorial_101. "1.0.2" gives 10002 and also adds clientVersion_102.
        /// A chunk whose setter is not yielded keeps its current instance.
        /// </summary>
        protected override IEnumerable<Action<object>> GetChunkDataSetterEnumrator(string ver)
        {
            yield return (data) => { account = (data as Comm.AccountInfo); };
            yield return (data) => { session = (data as Comm.SessionInfo); };
            yield return (data) => { version = (data as Comm.VersionInfo); };
            yield return (data) => { privilege = (data as Comm.PrivilegeInfo); };
            yield return (data) => { publicUser = (data as Comm.PublicUserInfo); };
            yield return (data) => { tutorial = (data as Comm.TutorialInfo); };
            yield return (data) => { takeover = (data as Comm.TakeoverInfo); };
            yield return (data) => { option = (data as Comm.OptionInfo); };
            yield return (data) => { evnet = (data as Comm.EventInfo); };

            // ver1.0.1 に追加
            if (CalcVersion(ver) > CalcVersion("1.0.0"))
            {
                yield return (data) => { tutorial_101 = (data as Comm.TutorialInfo_101); };
            }

            // ver1.0.2 に追加
            if (CalcVersion(ver) > CalcVersion("1.0.1"))
            {
                yield return (data) => { clientVersion_102 = (data as Comm.ClientVersion_102); };
            }

        }



        /// <summary>
        /// Always reports success.
        /// </summary>
        protected override bool PreSaveProc()
        {
            return true;
        }

        /// <summary>
        /// Always reports success, whatever version was loaded.
        /// </summary>
        protected override bool PostLoadProc(string loaded_version)
        {
            return true;
        }

        /// <summary>
        /// バージョンを整数に置き換える。
        /// ※仕様的に、100以上のバージョンがある場合、うまく行かない
        /// </summary>
        /// <param name="ver"></param>
        /// <returns></returns>
        private int CalcVersion(string ver)
        {
            int result = 0;

            // Parts are read from the right, and each is weighted by 100 to the power of its
            // position. "1.0.2" is 2 + 0*100 + 1*10000 = 10002, and "2.5" is 5 + 2*100 = 205.
            string[] vers = ver.Split('.');

            if (vers != null)
            {
                int count = vers.Length;

                for (int i = 0; i < count; ++i)
                {
                    int v = 0;
                    if (int.TryParse(vers[count - 1 - i], out v))
                    {
                        // col is 100 to the power i: 1, 100 and 10000 for the first three parts
                        // from the right.
                        int col = 1;
                        for (int k = 0; k < i; ++k)
                        {
                            col *= 100;
                        }
                        result += v * col;
                    }
                    else
                    {
                        Debug.LogError("CalcVersion Not Num : " + ver);
                        // A part that is not an integer ends the calculation with 10000, the same
                        // value as "1.0.0". Such a version therefore passes neither setter gate.
                        return 10000;
                    }
                }
            }

            return result;
        }
    }
}

namespace SystemData.Comm
{
    #region STRUCTURES CHUNK

	// Account情報// IDとPW
    [Serializable]
    public sealed class AccountInfo : PropertyChunk
    {
        public NotificatableProperty<string> appID;
        public NotificatableProperty<string> gameuserID;
        public NotificatableProperty<string> password;

        /// <summary>
        /// Each property starts as an empty string. The two optional delegates are handed to every
        /// property alike, and the same pattern holds in the chunks below.
        /// </summary>
        public AccountInfo(AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null)
        {
            appID = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            gameuserID = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            password = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
        }

        /// <summary>
        /// Yields the properties that SetupDefaultDelegate hooks for change tracking.
        /// </summary>
        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
            yield return appID;
            yield return gameuserID;
            yield return password;
        }
    }

	//セッションID情報
    [Serializable]
    public sealed class SessionInfo : PropertyChunk
    {
        public NotificatableProperty<string> sessionID;
        public NotificatableProperty<string> sessionID2;

        public SessionInfo(AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null)
        {
            sessionID = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            sessionID2 = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
        }

        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
            yield return sessionID;
            yield return sessionID2;
        }
    }

    [Serializable]
    public sealed class VersionInfo : PropertyChunk
    {
        public NotificatableProperty<string> sessionInfo0;
        public NotificatableProperty<string> sessionInfo1;
        public NotificatableProperty<string> sessionInfo2;   // 20140110 ミニイベ対応

        public VersionInfo(AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null)
        {
            sessionInfo0 = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            sessionInfo1 = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            sessionInfo2 = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
        }

        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
            yield return sessionInfo0;
            yield return sessionInfo1;
        }
    }

    [Serializable]
    public sealed class PrivilegeInfo : PropertyChunk
    {
        public NotificatableProperty<string> info;

        public PrivilegeInfo(AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null)
        {
            info = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
        }

        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
            yield return info;
        }
    }

    [Serializable]
    public sealed class PublicUserInfo : PropertyChunk
    {
        public NotificatableProperty<string> userID;
        public NotificatableProperty<string> checkCode;

        public PublicUserInfo(AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null)
        {
            userID = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            checkCode = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
        }

        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
            yield return userID;
            yield return checkCode;
        }
    }

    [Serializable]
    public sealed class TutorialInfo : PropertyChunk
    {
        //二回目以降チュートリアルを行わないためのフラグ
        public enum eOpen
        {
            /// <summary>
            /// These flags store the enum name as text, so AllEnd writes the text "End" rather than
            /// a number.
            /// </summary>
            New,    //未開封
            End,    //開封済
        }

        public NotificatableProperty<string> dollID;
        public NotificatableProperty<string> dollName;
        public NotificatableProperty<string> userName;
        public NotificatableProperty<string> firstSkill;
        public NotificatableProperty<string> firstUseSkill;
        public NotificatableProperty<string> firstDollMenu;
        public NotificatableProperty<string> firstDressUp;
        public NotificatableProperty<string> firstRaceWin;
        public NotificatableProperty<string> firstInterimRating;
        public NotificatableProperty<string> firstFinalRating;
        public NotificatableProperty<string> firstRefresh;
        public NotificatableProperty<string> firstGoals;
        public NotificatableProperty<string> firstRace;
        public NotificatableProperty<string> firstBreak;
        public NotificatableProperty<string> firstRandomEvent;
        public NotificatableProperty<string> firstMainScenario;
        public NotificatableProperty<string> firstSubScenario;
        public NotificatableProperty<string> firstTrainingUnlock;
        public NotificatableProperty<string> firstRareTraining;
        public NotificatableProperty<string> firstVS;

        // 自己紹介を見たかフラグ
        public NotificatableProperty<string> selfIntroduction;

        public TutorialInfo(AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null)
        {
            dollID = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            dollName = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            userName = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            firstSkill = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            firstUseSkill = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            firstDollMenu = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            firstDressUp = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            firstRaceWin = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
            firstInterimRating = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate); // 中間査定
            firstFinalRating = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);   // 最終評価
            firstRefresh = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);       // 目利き
            firstGoals = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);          // ゴール成功
            firstRace = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);            // レース開催
            firstBreak = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);           // 休憩したとき
            firstRandomEvent = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);     // ランダムイベント
            firstMainScenario = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);    // メインシナリオ
            firstSubScenario = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);     // サブシナリオ
            firstTrainingUnlock = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);  // トレーニング解放
            firstRareTraining = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);    // 天才トレーニング

            firstVS = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);    // ラ・マン24時間

            selfIntroduction = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
        }

        #region StaticMethod
        /// <summary>
        /// すべてのチュートリアルを終了
        /// </summary>
        public void AllEnd()
        {
            // Writes the text of eOpen.End into each listed first* flag. Identity fields such as
            // dollID and userName are left untouched.
            firstSkill.Val = eOpen.End.ToString();
            firstUseSkill.Val = eOpen.End.ToString();
            firstDollMenu.Val = eOpen.End.ToString();
            firstDressUp.Val = eOpen.End.ToString();
            firstRaceWin.Val = eOpen.End.ToString();
            firstInterimRating.Val = eOpen.End.ToString();    // 中間査定
            firstFinalRating.Val = eOpen.End.ToString();
            firstRefresh.Val = eOpen.End.ToString();
            firstGoals.Val = eOpen.End.ToString();
            firstRace.Val = eOpen.End.ToString();
            firstBreak.Val = eOpen.End.ToString();
            firstRandomEvent.Val = eOpen.End.ToString();
            firstMainScenario.Val = eOpen.End.ToString();
            firstSubScenario.Val = eOpen.End.ToString();
            firstTrainingUnlock.Val = eOpen.End.ToString();
            firstRareTraining.Val = eOpen.End.ToString();   // 天才トレーニング
            // The self-introduction field is a bit set stored as decimal text. This is a mask
            // with every bit set.
            selfIntroduction.Val = uint.MaxValue.ToString();
        }
        #endregion

        /// <summary>
        /// Yields all twenty-one properties, so once they are hooked, a write to any of them marks
        /// the chunk changed.
        /// </summary>
        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
			yield return dollID;
            yield return dollName;
            yield return userName;
            yield return firstSkill;
            yield return firstUseSkill;
            yield return firstDollMenu;
            yield return firstDressUp;
            yield return firstRaceWin;
            yield return firstInterimRating;     // 中間査定
            yield return firstFinalRating;
            yield return firstRefresh;
            yield return firstGoals;
            yield return firstRace;
            yield return firstBreak;
            yield return firstRandomEvent;
            yield return firstMainScenario;
            yield return firstSubScenario;
            yield return firstTrainingUnlock;
            yield return firstRareTraining; // 天才トレーニング
            yield return firstVS; // ラ・マン24時間
            yield return selfIntroduction;
        }

        /// <summary>
        /// 自己紹介を見たか記録
        /// </summary>
        public void OrSelfIntroduction(int idx)
        {
            // Reads the mask and passes it with bit 1u << idx to cUtl.orFlag, then writes the
            // result back as decimal text. C# uses only the low five bits of a uint shift count,
            // so idx 32 addresses bit 0.
            uint flag = GetSelfIntroduction();
            cUtl.orFlag(ref flag, 1u << idx);
            SetSelfIntroduction(flag);
        }

        /// <summary>
        /// 自己紹介を見たか取得
        /// </summary>
        public bool IsSelfIntroduction(int idx)
        {
            // Returns the negation of cUtl.isFlag for the same bit.
            return !cUtl.isFlag(GetSelfIntroduction(), (1u << idx));
        }

        /// <summary>
        /// 自己紹介を見たか取得
        /// </summary>
        private uint GetSelfIntroduction()
        {
            uint result = 0;

            // Reads through SysDataManager's CommData rather than this instance, so the mask comes
            // from the registered object's tutorial. Text that is not a decimal uint reads as 0,
            // meaning no bits are set.
            if (!uint.TryParse(SysDataManager.Get<SystemData.CommData>().tutorial.selfIntroduction.Val, out result))
            {
                return 0;
            }

            return result;
        }

        /// <summary>
        /// 自己紹介を見たかセット
        /// </summary>
        private void SetSelfIntroduction(uint flag)
        {
            // Writes to the same shared instance that GetSelfIntroduction reads.
            SysDataManager.Get<SystemData.CommData>().tutorial.selfIntroduction.Val = flag.ToString();
        }
    }

    [Serializable]
    public sealed class TutorialInfo_101 : PropertyChunk
    {
        /// <summary>
        /// The setter for this chunk is only yielded for files whose version computes above 1.0.0.
        /// </summary>
        public NotificatableProperty<string> firstMemories;
        public NotificatableProperty<string> helpMemories;

        public TutorialInfo_101(AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null)
        {
            firstMemories = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);   // メモリーズ
            helpMemories = new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);   // メモリーズ
        }

        #region StaticMethod
        /// <summary>
        /// すべてのチュートリアルを終了
        /// </summary>
        public void AllEnd()
        {
            // Uses TutorialInfo's eOpen, so both chunks store the same End text.
            firstMemories.Val = TutorialInfo.eOpen.End.ToString();
            helpMemories.Val = TutorialInfo.eOpen.End.ToString();
        }
        #endregion

        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
           yield return firstMemories;
           yield return helpMemories;
        }
    }

    // ver1.02追加　クライアントバージョン
    [Serializable]
    public sealed class ClientVersion_102 : PropertyChunk
    {
        /// <summary>
        /// Loaded only from files whose version computes above 1.0.1. Older files leave the default
        /// instance with its empty string.
        /// </summary>
        public NotificatableProperty<string> version;

        public ClientVersion_102(AccessNoticeDelegate common_set_delegate = null, AccessNoticeDelegate common_get_delegate = null)
        {
            version= new NotificatableProperty<string>(string.Empty, common_set_delegate, common_get_delegate);
        }

        public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
        {
            yield return version;
        }
    }

    #endregion
}
