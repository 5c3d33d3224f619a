/*
 * Keeps the game's data tables in seven fixed banks, each an IDBScheme holding an ordered set of
 * table objects with one change-event registry per table. AwakeImpl builds a lookup from each
 * table's tag to its bank and position, and the indexer, the registry getter and every update path
 * depend on it, so it must run before any lookup. Server JSON arrives through ProcessResultData,
 * for a whole table or one inner entry, and through ProcessPartialPacketData for keyed partial
 * updates; each success updates the table and fires its registry. Save and Load handle only the
 * caches-directory banks and use backups to restore the previous state on failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB;
using LitJson;
using Impl = GameSys.Data.IDB.Impl;


/// <summary>
/// +++ IDBマネージャ
/// ゲームで必要な各種データ(IDB)を纏めて管理し、保存・復元・サーバデータの反映と変更通知を行います。
/// </summary>
public class IDBManager : SingletonBehaviour<IDBManager>
{
    /// <summary>
    /// The index in this array equals the bank number passed to InstantiateIDBScheme, which Load
    /// relies on when it rebuilds a bank with InstantiateIDBScheme(i). Banks 0, 1 and 3 are Master
    /// or Limited and go to the caches directory; banks 2, 4, 5 and 6 are OnData and go to the
    /// temporary directory, so Save and Load only ever process the first three.
    /// </summary>
    private IDBScheme[] idbsList = new IDBScheme[]
    {
        InstantiateIDBScheme(0), InstantiateIDBScheme(1), InstantiateIDBScheme(2),

        InstantiateIDBScheme(3), InstantiateIDBScheme(4), InstantiateIDBScheme(5), InstantiateIDBScheme(6)
    };

    /// IDBスキーム
    internal class IDBScheme : SecureSaveData
    {
        /// IDBが保存方式について定める方針
        public enum eStragePolicy
        {
            Master, // マスターデータ (on a start up scene : download → sync → exclusive access(배타 접근원) .or. only readonly)
            Limited, // 期間限定系マスター (on a start up scene : download → sync → exclusive access(배타 접근원) .or. only readonly)
            Archive, // アーカイブ (weak assertion : donlowad → partial access, bop and delete)

            OnData, // 変更可能なデータ (on a start up scene : download → exclusive access(배타 접근원))
            Weak, // 一部情報に変更可能性を持つもの (on a start up scene : download → partial access, once per login)
        }

        /// 要約IDB名
        public string DBName { get; private set; }

        /// IDBが保存方式について定める方針
        public eStragePolicy StragePolicy { get; private set; }

        /// IDBが管理している、保存ファイル名の一部を構成する要約記号
        private string saveName;

        /// IDB毎のデータ変更時コールバック
        internal OnIDBDataChangedEventRegistry[] even_list;

        /// この要約IDBが具象IDB(IDBD)の集合をまとめている配列
        internal BaseIDBDate[] idbd_list; // IDB split types

        /// IDBのバックアップ管理先
        public SecureSaveData.eTargetDir SaveClass { get; private set; }

        /// <summary>
        /// One bank is a persistent unit whose save stream is a version header followed by one
        /// container per table. The order of idbd_types fixes each table's slot, and the AwakeImpl
        /// lookup, even_list and the save stream all use that same index.
        /// </summary>
        public IDBScheme(string db_name, string save_name, eStragePolicy strage_policy, params BaseIDBDate[] idbd_types)
        {
            DBName = db_name;
            StragePolicy = strage_policy;
            saveName = save_name;
            this.idbd_list = idbd_types;

            // One registry per table, parallel to idbd_list, so the registry at index j always
            // belongs to the table at index j.
            this.even_list = new OnIDBDataChangedEventRegistry[idbd_types.Length];
            for (int i = 0; i < even_list.Length; ++i)
            {
                even_list[i] = new OnIDBDataChangedEventRegistry();
            }

            // Master and Limited banks go to the caches directory and are the only ones Save and
            // Load process; Archive, OnData and Weak all map to the temporary directory, which
            // both skip.
            switch (StragePolicy)
            {
                case eStragePolicy.Master: case eStragePolicy.Limited:
                    SaveClass = SecureSaveData.eTargetDir.LibraryCaches; break;
                case eStragePolicy.Archive:
                    SaveClass = SecureSaveData.eTargetDir.Temporary; break;
                case eStragePolicy.OnData: case eStragePolicy.Weak:
                    SaveClass = SecureSaveData.eTargetDir.Temporary; break;
            }
        }

        [System.Serializable]
        public class SaveMetaHeader
        {
            public string version;
        }

        [System.Serializable]
        public class SaveContainer
        {
            public string version;
            /// <summary>
            /// Holds the table object itself; its concrete type is whatever occupies the slot at
            /// save time.
            /// </summary>
            public BaseIDBDate payload;
        }


        /// <summary>
        /// Yields the header first, then one container per table in slot order, each stamped with
        /// that table's own format version; GetLoadDataEnumrator must consume items in exactly this
        /// order.
        /// </summary>
        protected override IEnumerable<object> GetSaveDataEnumrator()
        {
            var meta = new SaveMetaHeader();
            meta.version = this.DataFormatVersion;
            yield return meta;

            foreach (var idbd in idbd_list)
            {
                var container = new SaveContainer();
                container.version = idbd.DataFormatVersion;
                container.payload = idbd;
                yield return container;
            }
        }

        /// <summary>
        /// Returns one handler per saved item, in the order written by GetSaveDataEnumrator: the
        /// first takes the header, then handler i takes the container for slot i.
        /// </summary>
        protected override IEnumerable<System.Action<object>> GetLoadDataEnumrator()
        {
            SaveMetaHeader meta = null;
            yield return data =>
            {
                meta = (SaveMetaHeader)data;
            };

            var tmpList = new List<SaveContainer>();
            for (int i = 0; i < idbd_list.Length; ++i)
            {
                yield return data =>
                {
                    var container = (SaveContainer)data;
                    // A matching version replaces the slot with the stored object outright;
                    // otherwise the current slot object keeps its place and receives the stored
                    // version and payload through commitVersion.
                    if (idbd_list[i].DataFormatVersion == container.version)
                    {
                        idbd_list[i] = (BaseIDBDate)container.payload;
                    }
                    else{
                        this.idbd_list[i].commitVersion(container.version, container.payload);
                    }
                };
            }
        }

        public string DataFormatVersion { get { return "1.0.0"; } } // 外部データ(特にセーブデータ)の構造バージョン。クラス構造修正時に変更

        protected override bool PreSaveProc()
        {
            return true;
        }

        protected override bool PostLoadProc(object meta)
        {
            return true;
        }

        public override string SaveName
        {
            // Gives names such as "IDBm1" for the Master1 bank; InstantiateFileHandle appends
            // ".sys".
            get { return "IDB" + this.saveName; }
        }

        public override SecureSaveData.eTargetDir SaveTargetDir
        {
            get { return this.SaveClass; }
        }

        /// <summary>
        /// 本IDBのFileHandleを取得する
        /// </summary>
        /// <returns></returns>
        public virtual FileHandle InstantiateFileHandle()
        {
            // Example: Master1 has SaveName "IDBm1" and the caches directory, so this opens
            // "IDBm1.sys" through openCaches. A directory value not handled here yields null,
            // which Save treats as no existing file.
            var fm = SingletonFactory<FileManager>.getInstance(false);
            var fn = this.SaveName + ".sys";
            switch (this.SaveTargetDir)
            {
                case SecureSaveData.eTargetDir.Document:
                    return fm.openDoc(fn);
                case SecureSaveData.eTargetDir.Temporary:
                    return fm.openTmp(fn);
                case SecureSaveData.eTargetDir.LibraryCaches:
                    return fm.openCaches(fn);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// keys carries the primary-key parts of a partial update; whole-table and single-entry updates
    /// fire with none.
    /// </summary>
    public delegate void OnIDBDataChangedNortify(GameSys.Data.IDB.eIDBD idbd, BaseIDBDate idbdata, params string[] keys);

	public class OnIDBDataChangedEventRegistry
    {
        /// 外的シーンでイベントが発生しても通知しないコールバックリスト
        public event OnIDBDataChangedNortify inManagedScene;

        /// 司るシーンが同一の場合のみイベントを通知するコールバックリスト
        public event OnIDBDataChangedNortify inGlobalScene;

        /// シーンを問わずにイベントを通知するコールバックリスト
        public event OnIDBDataChangedNortify inGlobal;

        /// <summary>
        /// Invokes the three lists in this fixed order with identical arguments, and no scene check
        /// is made here; an exception from a subscriber propagates and skips the lists after it.
        /// </summary>
        internal void OnEventFire(GameSys.Data.IDB.eIDBD idbd, GameSys.Data.IDB.BaseIDBDate idbdata, params string[] keys)
        {
            if (this.inManagedScene != null) this.inManagedScene(idbd, idbdata, keys);
            if (this.inGlobalScene != null) this.inGlobalScene(idbd, idbdata, keys);
            if (this.inGlobal != null) this.inGlobal(idbd, idbdata, keys);
        }
    }
	
    public GameSys.Data.IDB.BaseIDBDate this[GameSys.Data.IDB.eIDBD key]
    {
        get
        {
            // The slot lookup comes from AwakeImpl. A tag that no table reported leaves a null
            // entry, and a key outside 0 to MAX-1 throws from the array index.
            var _smeta = this.schemeMetaLis[(int)key];

            if(_smeta == null) // 本テストが失敗するとき、IDBを参照する側に問題があります。
            {
                return null;
            }

            // 上位判定は添え字アクセス自体に勝手にやってくれる。ここまできて_smetaに格納される=添え字の除去には含まれていない
            if (idbsList == null) // 本テストが失敗するとき、IDBを参照する側に問題があります。
            {
                return null; // 常時アクセス。厳密なチェックは行わない
            }

            // flOrder picks the bank and slOrder picks the slot inside it.
            return this.idbsList[_smeta.flOrder].idbd_list[_smeta.slOrder];
        }

        /// <summary>
        /// 【通常使用不可】排他アクセス
        /// </summary>
        private set
        {
            // An unmapped tag throws here instead of returning null as the getter does. This
            // setter only puts a replacement table object, returned by applyFromJSON or Clear,
            // back into its slot.
            var _smeta = this.schemeMetaLis[(int)key]; // 排他アクセスする程度の条件では、キーの事前チェックで落ちると判断
            this.idbsList[_smeta.flOrder].idbd_list[_smeta.slOrder] = value;
        }
    }

    /// <summary>
    /// IDBD更新時コールバック設定口を取得
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public OnIDBDataChangedEventRegistry GetDataChangedEventRegistry(GameSys.Data.IDB.eIDBD key)
    {
        // Same lookup as the indexer, but reads the parallel even_list, so a registry stays in
        // place when the setter replaces the table; Load also carries registries over to reloaded
        // banks.
        var _smeta = this.schemeMetaLis[(int)key];
        return this.idbsList[_smeta.flOrder].even_list[_smeta.slOrder];
    }

    /// <summary>
    /// Indexed by eIDBD value and sized to MAX, so every tag below MAX has an entry; AwakeImpl
    /// fills it.
    /// </summary>
    private SchemeMeta[] schemeMetaLis = new SchemeMeta[(int)GameSys.Data.IDB.eIDBD.MAX];
    private class SchemeMeta
    {
        public int flOrder;
        public int slOrder;
    }

    /// <summary>
    /// Walks every bank and slot and files the position under the tag that table reports. Example:
    /// the second table of bank 0 gets flOrder 0 and slOrder 1. If two tables report the same tag,
    /// the later one wins. Load rebuilds banks with the same layout, so the lookup stays valid
    /// without running this again.
    /// </summary>
    protected override void AwakeImpl()
    {
        for (int i = 0; i < this.idbsList.Length; ++i)
        {
            for (int j = 0; j < this.idbsList[i].idbd_list.Length; ++j)
            {
                var _idbd = this.idbsList[i].idbd_list[j];
                var _idx = (int)_idbd.getADBDataTag();
                var _smeta = new SchemeMeta();
                _smeta.flOrder = i;
                _smeta.slOrder = j;
                this.schemeMetaLis[(int)_idbd.getADBDataTag()] = _smeta;
            }
        }
    }

    protected override void DestroyImpl()
    {
    }

    /// <summary>
    /// Set through SetDirty; Save writes nothing while it is false.
    /// </summary>
    private bool isdirty = false;

    /// <summary>
    /// 要約IDBの更新フラグを立てます
    /// </summary>
    public void SetDirty(bool dirty)
    {
        this.isdirty = dirty;
    }


	/// 要約IDBをセーブさせます
	public bool Save()
    {
        Debug.LogWarning("+++ IDB Begin save..."); // debug

        // A clean state counts as success and leaves every file untouched.
        if (!isdirty)
        {
            Debug.LogWarning("+++ IDB Skip save"); // debug
            return true;
        }

        // Cleared before writing, so a failed save also leaves the flag false until SetDirty is
        // called again.
        isdirty = false;

        // リネーム要約IDB
        var backList = new List<FileHandle>();
        // Moves each existing file aside to "<name>.tmp", deleting a leftover .tmp first so the
        // rename can succeed, and remembers the handle for restore or cleanup.
        foreach (var idb in idbsList)
        {
            if (idb.SaveClass == SecureSaveData.eTargetDir.Temporary)
            {
                continue;
            }

            var fh = idb.InstantiateFileHandle();
            if (fh != null && fh.Exists)
            {
                var bfn = fh.getFullName() + ".tmp";
                var fhbx = new FileHandle(bfn);
                if (fhbx.Exists)
                {
                    fhbx.remove();
                }
                fh.rename(bfn);
                backList.Add(fh);
            }
        }


        // SecureSave
        var errored = false;
        foreach (var idb in this.idbsList)
        {
            if (idb.SaveClass == SecureSaveData.eTargetDir.Temporary)
            {
                continue;
            }
            // Stops at the first failing bank; later banks are not attempted.
            if (!idb.Save())
            {
                Debug.LogWarning("+++ encount save error!! at " + idb.DBName); // debug

                errored = true;
                break;
            }
        }

        // バックアップ復旧
        if (errored)
        {
            // Deletes whatever the failed run wrote for every saved bank, then renames each backup
            // back.
            foreach (var idb in idbsList)
            {
                if (idb.SaveClass == SecureSaveData.eTargetDir.Temporary)
                {
                    continue;
                }

                var fh = idb.InstantiateFileHandle();
                if (fh != null && fh.Exists)
                {
                    fh.remove();
                }
            }
            foreach (var fh in backList)
            {
                // Drops the four characters of ".tmp" from the handle's name, which relies on the
                // handle reporting its renamed path; for example, IDBm1.sys.tmp becomes IDBm1.sys.
                var bfn = fh.getFullName().Substring(0, fh.getFullName().Length - 4);
                fh.rename(bfn);
            }
        }
        else
        {
            foreach (var fh in backList)
            {
                // On success the backups are no longer needed.
                fh.remove();
            }
        }

        Debug.LogWarning ("+++ IDB End save : (err)" + errored); // debug
		return !errored;
	}
	
	
	/// 要約IDBの永続化情報を復元します
	public bool Load()
    {
        Debug.LogWarning ("+++ IDB Begin load..."); // debug

        // バックアップ
        var backList = new IDBScheme[this.idbsList.Length];
        int i;
        for (i = 0; i < this.idbsList.Length; ++i)
        {
            backList[i] = this.idbsList[i];
            if (this.idbsList[i].SaveClass == SecureSaveData.eTargetDir.Temporary)
            {
                continue;
            }
            this.idbsList[i] = InstantiateIDBScheme(i);
        }


		// SecureSave
		var errored = false;
		for (i = 0; i < this.idbsList.Length; ++i) {
            var idb = this.idbsList[i];

            if (idb.SaveClass == SecureSaveData.eTargetDir.Temporary)
            {
                continue;
            }
            // Stops at the first bank that fails to load.
            if (!idb.Load()) {
                Debug.LogWarning ("+++ encount load error!! at " + idb.DBName); // debug

                errored = true;
                break;
            }

            // Carries the old registries over so subscribers registered through
            // GetDataChangedEventRegistry stay attached to the reloaded bank.
            idb.even_list = backList[i].even_list;
        }

		// ロード失敗時要約IDBを無効化
		if (errored) {
          // Puts every original bank back, including those already loaded in this call, so a
          // failed load leaves the previous data and registries in effect.
          for (i = 0; i < this.idbsList.Length; ++i) {
              this.idbsList[i] = backList[i];
          }
		}

        backList = null;
        
		Debug.LogWarning ("+++ IDB End load : (err)" + errored); // debug
		return !errored;
	}


    /// <summary>
    /// Web APIメッセージ処理プロセスを行います
    /// 渡されたjsonの内容で使用するIDBを更新します。
    /// idbd_keyは本メソッドではjson_textのIDBデータ種別と同一であるというチェックは行われません。
    /// </summary>
    /// <param name="idbd_key"></param>
    /// <param name="json_text"></param>
    /// <param name="is_patch_data"></param>
    /// <returns></returns>
    public bool ProcessResultData(GameSys.Data.IDB.eIDBD idbd_key, string json_text, bool is_patch_data = false)
    {
        Debug.Log("+++ IDB ResultData Process (At List) : " + idbd_key);

        bool ret = false;

        try
        {
            // An unmapped key gives null here, the call on it then throws, and the catch turns
            // that into a false result.
            var refIdbd = this[idbd_key];
            // applyFromJSON returns the object to keep, possibly a new instance, or null on
            // failure; is_patch_data is passed through unchanged.
            var outIdbd = refIdbd.applyFromJSON(json_text, is_patch_data);

            if (outIdbd != null)
            {
                // The private setter stores the result before the event fires, so handlers that
                // read this[idbd_key] see the new data.
                this[idbd_key] = outIdbd;
                this.GetDataChangedEventRegistry(idbd_key).OnEventFire(idbd_key, outIdbd);
                ret = true;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

        if (!ret)
        {
            // The raw JSON is logged on any failure, including exceptions.
            Debug.LogWarning(json_text);
        }

        Debug.Log("+++ ...End (" + ret + ") : " + idbd_key);

        return ret;
    }

    /// <summary>
    /// Web API1要素単体のメッセージ処理プロセスを行います
    /// 渡されたjsonの内容で使用するIDBを更新します。
    /// key引数に基づいてjson_textから部分的なデータ抽出を行います。
    /// </summary>
    /// <param name="idbd_key"></param>
    /// <param name="json_text"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool ProcessResultData(GameSys.Data.IDB.eIDBD idbd_key, string json_text, string key)
    {
        Debug.Log("+++ IDB ResultData Process (At One) : " + idbd_key);

        bool ret = false;

        try
        {
            var refIdbd = this[idbd_key];
            // Unlike the whole-table overload, this changes the existing object in place, so no
            // slot replacement is needed and the event carries the same instance.
            if (refIdbd != null)
            {
                ret = refIdbd.applyForInnerEntryFromJSON(json_text, key);
                if (ret)
                {
                    this.GetDataChangedEventRegistry(idbd_key).OnEventFire(idbd_key, refIdbd);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

        if (!ret)
        {
            Debug.LogWarning(json_text);
        }

        Debug.Log("+++ ...End (" + ret + ") : " + idbd_key);

        return ret;
    }

    /// <summary>
    /// 部分更新内容解釈処理
    /// </summary>
    /// <param name="p3_raw"></param>
    /// <returns></returns>
    public bool ProcessPartialPacketData(string p3_raw)
    {
        // PartialData -> {[IDBD_ID] { [scope_1] { [[pkeys]] {[data_1]... } }
        sortWork.Clear();

        GameSys.Data.IDB.eIDBD _idbd_key;

        // Four nested levels: table name, numeric order key, partial name, then primary-key string
        // mapped to that entry's JSON text. A malformed document throws here, outside the
        // per-table try, so the exception reaches the caller.
        var data = JsonMapper.ToObject<Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>>(p3_raw);

        foreach (var p1 in data)
        {
            Debug.Log("+++> IDB PPD Process : " + p1.Key);

            try
            {
                // Enum.IsDefined with a string matches member names exactly and is case-sensitive;
                // an unknown name is logged and that table is skipped.
                if (System.Enum.IsDefined(typeof(GameSys.Data.IDB.eIDBD), p1.Key))
                {
                    _idbd_key = (GameSys.Data.IDB.eIDBD)System.Enum.Parse(typeof(GameSys.Data.IDB.eIDBD), p1.Key);
                }
                else
                {
                    Debug.LogError("+++> !!Encountered unknown IDBD-ID : " + p1.Key);
                    continue;
                }

                // 数値パースと数値順ソート
                sortWork.Clear();
                foreach (var p2 in p1.Value)
                {
                    sortWork.Add(int.Parse(p2.Key), p2.Value);
                }
                // 解析処理
                foreach (var p2 in sortWork)
                {
                    foreach (var p3 in p2.Value)
                    {
                        foreach (var p4 in p3.Value)
                        {
                            // Each primary-key entry is applied separately and fires its own
                            // change event; a failed entry only logs and does not stop the rest.
                            this._ProcessPartialPacketDataOne(_idbd_key, p3.Key, p4.Key, p4.Value);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                Debug.LogError(e.Source);
            }

            Debug.Log("+++ ...End : " + p1.Key); // debug
        }

        sortWork.Clear();

        // Returns true regardless of per-entry or per-table failures; those are reported only
        // through the log.
        return true;
    }

    /// 最終処理単元
    private bool _ProcessPartialPacketDataOne(GameSys.Data.IDB.eIDBD idbd_key, string partial_name, string pkey_raw, string data_json)
    {
        // A table the lookup cannot find makes this entry fail without any log.
        var idbd = this[idbd_key];
        if (idbd == null)
        {
            return false;
        }

        // A key containing '@' is split into parts, so "12@3" becomes ["12","3"] and needs a table
        // that expects exactly 2 keys. A key without '@' is used whole and needs a table that
        // expects 1.
        if (pkey_raw.Contains(PARTIAL_DATA_PKEY_DELIMITER.ToString()))
        {
            var pkeys = pkey_raw.Split(PARTIAL_DATA_PKEY_DELIMITER);

            if (idbd.needPartialDataKeysNum() == pkeys.Length)
            {
                if (idbd.applyPartialUpdate(partial_name, data_json, pkeys))
                {
                    // The event receives the key parts so subscribers can tell which entry
                    // changed.
                    this.GetDataChangedEventRegistry(idbd_key).OnEventFire(idbd_key, idbd, pkeys);
                    return true;
                }
                else
                {
                    Debug.LogError("+++> !!Partial update failure : " + idbd_key + " pkey(s) : " + pkey_raw); // pkey_rawで代用
                }
            }
            else
            {
                Debug.LogError("+++> !!PKey num is diffaent!! IDBD-ID : " + idbd_key);
            }
        }
        else
        {
            var pkey = pkey_raw;

            if (idbd.needPartialDataKeysNum() == 1)
            {
                if (idbd.applyPartialUpdate(partial_name, data_json, pkey))
                {
                    this.GetDataChangedEventRegistry(idbd_key).OnEventFire(idbd_key, idbd, pkey);
                    return true;
                }
                else
                {
                    Debug.LogError("+++> !!Partial update failure : " + idbd_key + " pkey(s) : " + pkey_raw); // pkey_rawで代用
                }
            }
            else
            {
                Debug.LogError("+++> !!PKey num is diffaent!! IDBD-ID : " + idbd_key);
            }
        }

        return false;
    }

    /// <summary>
    /// 全IDBDの内容をリセットします。
    /// </summary>
    public void Clear()
    {
        Debug.Log("+++ IDB Clear");

        BaseIDBDate writeBackIO = null;
        // Goes through every eIDBD value rather than through the banks, skipping MAX; a value with
        // no mapped table gives null and is passed over.
        var tagLis = System.Enum.GetValues(typeof(GameSys.Data.IDB.eIDBD));
        foreach (GameSys.Data.IDB.eIDBD tag in tagLis)
        {
            if (tag == GameSys.Data.IDB.eIDBD.MAX)
            {
                continue;
            }
            
            try{
	            var idbd = this[tag];
	            if (idbd != null)
	            {
	                // Clear may reset in place and return null, or return a replacement object,
	                // which is written back through the private setter. No change event is fired,
	                // and an exception for one tag is logged before the loop moves to the next
	                // tag.
	                writeBackIO = idbd.Clear();
	                if (writeBackIO != null)
	                {
	                    this[tag] = writeBackIO;
	                }
	            }
            }
            catch(System.Exception e)
            {
                Debug.LogException(e); // 正常系ではなく、必ず警告される必要がある。
            }
        }

        Debug.Log("+++ ...End");
    }

    /// <summary>
    /// Separates the parts of a multi-part primary key in partial packets.
    /// </summary>
    private const char PARTIAL_DATA_PKEY_DELIMITER = '@';

    /// 汎用ソート用オーダーバッファ
    private SortedList<int, Dictionary<string, Dictionary<string, string>>> sortWork = new SortedList<int, Dictionary<string, Dictionary<string, string>>>();

    /// <summary>
    /// Builds a fresh bank of newly constructed table objects. The table order inside each bank
    /// defines slot positions and must stay the same between calls. Any bank number other than 0 to
    /// 6 returns null.
    /// </summary>
    private static IDBScheme InstantiateIDBScheme(int bank)
    {
        if (bank == 0)
        {
            return new IDBScheme("Master1", "m1", IDBScheme.eStragePolicy.Master,
                new Impl.MstDollList(),
                new Impl.MstPartsList(),
                new Impl.MstMaterialList(),
                new Impl.MstSkillList(),
                new Impl.MstDollEvolveRecipeList(),
                new Impl.MstDollRebornRecipeList(),
                new Impl.MstPurchaseLimitList());
        }

        if (bank == 1)
        {
            return new IDBScheme("Master2", "m2", IDBScheme.eStragePolicy.Master,
                new Impl.MstMissionCategoryList(),
                new Impl.MstMissionList(),
                new Impl.MstRoundList(),
                new Impl.MstEpisodeScenarioDataList(),
                new Impl.MstConditionalScenarioDataList(),
                new Impl.MstDateScenarioDataList(),
                new Impl.MstTrainingList(),
                new Impl.MstGoodTrainingList(),
                new Impl.MstTrainingUnlockList(),
                new Impl.MstFlashSkillUnlockList(),
                new Impl.MstSkillFlashByTrainingList(),
                new Impl.MstSkillFlashByDollList(),
                new Impl.MstDollUniqueSkillList());
        }
        if (bank == 3)
        {
            return new IDBScheme("LtdMaster", "lm", IDBScheme.eStragePolicy.Limited,
                new Impl.MstSpMissionCategoryList(),
                new Impl.MstSpMissionList(),
                new Impl.MstSpRoundList(),
                new Impl.MstCompeMissionCategoryList(),
                new Impl.MstCompeMissionList(),
                new Impl.MstCompeRoundList(),
                new Impl.MstMissionAttributeList(),
                new Impl.MstMerchandiseItemList(),
                new Impl.MstExchangeItemList());
        }
        if (bank == 2)
        {
            return new IDBScheme("CUser", "cu", IDBScheme.eStragePolicy.OnData,
                new Impl.UserCommonData(),
                new Impl.UserDollDataList(),
                new Impl.DollHeaderList(),
                new Impl.UserInventory(),
                new Impl.UserPartsEntities(),
                new Impl.UserMissionAchievementList(),
                new Impl.UserMissionList(),
                new Impl.UserRoundList(),
                new Impl.UserSpMissionAchievementList(),
                new Impl.UserSpMissionList(),
                new Impl.UserSpRoundList(),
                new Impl.UserCompeMissionAchievementList(),
                new Impl.UserCompeMissionList(),
                new Impl.UserCompeRoundList(),
                new Impl.UserPresentPacketList(),
                new Impl.UserWalletList(),
                new Impl.UserSequenceList(),
                new Impl.UserExchangeItemList(),
                new Impl.DataUpdateSignals());
        }
        if (bank == 4)
        {
            return new IDBScheme("SNS", "sd", IDBScheme.eStragePolicy.OnData,
                new Impl.FriendDataList(),
                new Impl.PublicFriendDataList(),
                new Impl.PublicHelperDataList(),
                new Impl.FriendUserDollSnapshotList(),
                new Impl.HelperUserDollSnapshotList(),
                new Impl.AlbumDollSnapshotList());
        }
        if (bank == 5)
        {
            return new IDBScheme("OnDataMaster", "om", IDBScheme.eStragePolicy.OnData,
                new Impl.MstGachaList(),
                new Impl.MstAgeDollList());
        }
        if (bank == 6)
        {
            return new IDBScheme("CFlags", "fl", IDBScheme.eStragePolicy.OnData,
                new Impl.UserAchievementUserCommonDataList(),
                new Impl.UserAchievementDollCommonDataList(),
                new Impl.UserAchievementTrainingUnlockDataList(),
                new Impl.UserAchievementTrainingDataList(),
                new Impl.UserAchievementMissionCategoryUnlockDataList(),
                new Impl.UserAchievementMissionDataList(),
                new Impl.UserAchievementUniqueEventDataList(),
                new Impl.UserAchievementSkillbookUnlockDataList());
        }
        return null;
    }
}
