/*
 * Wraps one doll for menu screens: it holds the doll's parameter data (cMenuDollParameterInfo), an
 * optional 3D model (a cCharacter, or a cMannequin when loaded for dressing up), and the
 * cPlayerAnimation component added to that model. The parameters come from one of four
 * constructors: master stats plus given parts, a snapshot with bias and growth added, a
 * UserDollData record, or a unique number looked up in the user_doll table. LoadModel must run
 * before the model, animation and mannequin methods do anything; until then most of them return
 * early with null, false or -1. The mannequin methods act only when the model was loaded with
 * bMannequin set, and most of them play cMenuDollManager.mMotId again after changing parts. Skill
 * lists are built from awake, inherit and visual-equipment skills, with duplicate skill ids merged
 * by summing levels.
 */
using UnityEngine;
using System.Collections.Generic;

using Skill;

using GameSys.Data.IDB.Impl;

/// <summary>
/// メニューの人形管理
/// </summary>
public class cMenuDoll
{
    /// <summary>
    /// 各パラメータデータ
    /// </summary>
    private cMenuDollParameterInfo mParamInfo;
    /// <summary>
    /// メインキャラクタ
    /// </summary>
    cCharacter mChara;
    /// <summary>
    /// マネキン化の切り替え
    /// </summary>
    private bool m_bMannequin;
    /// <summary>
    /// プレイヤーアニメーションコンポーネント
    /// </summary>
    cPlayerAnimation mPlayerAnimation;
    /// <summary>
    /// Set only by SetStatus, so it stays null for dolls built from a doll id or a snapshot;
    /// GetDollID then falls back to 1.
    /// </summary>
    public UserDollData DollData { get { return mDollData; } }

    private UserDollData mDollData;

    /// <summary>
    /// Builds parameters from master data only: base stats of dollId, a level info starting at
    /// level, and the given parts. The unique number is used as passed, the name is empty and no
    /// awake or inherit skill dictionaries are given. DollData is not set.
    /// </summary>
    public cMenuDoll(int uniqueNo, string dollId, int level = 1, cPartsInfo[] partsInfos = null, cPartsInfo[] visualPartsInfos = null)
    {
        // GetMstDoll reads the m_doll table by this id, and every stat below comes from the
        // returned entry.
        MstDoll mstDoll = this.GetMstDoll(dollId);

        // Each master stat is cast to int, so any fractional part is dropped.
        cMenuDollStatusInfo statusInfo = new cMenuDollStatusInfo((int)mstDoll.GetPower(), (int)mstDoll.GetSpeed(), (int)mstDoll.GetTechnique(),
            (int)mstDoll.GetStamina(), (int)mstDoll.GetMental(), (int)mstDoll.GetHeat(), (int)mstDoll.GetGaugeSpeed() );

        cLevelInfo levelInfo = new cLevelInfo(level, 100, 0, 0);

        // A null or empty array becomes six null slots, so the equip info always gets an array;
        // for example, passing new cPartsInfo[0] gives six empty slots.
        if (partsInfos == null || partsInfos.Length <= 0)
        {
            partsInfos = new cPartsInfo[6];
        }

        if (visualPartsInfos == null || visualPartsInfos.Length <= 0)
        {
            visualPartsInfos = new cPartsInfo[6];
        }

        cMenuDollEquipInfo paramEquipInfo = new cMenuDollEquipInfo(partsInfos);
        cMenuDollEquipInfo visualEquipInfo = new cMenuDollEquipInfo(visualPartsInfos);
        this.mParamInfo = new cMenuDollParameterInfo(uniqueNo, dollId, string.Empty, statusInfo, levelInfo, paramEquipInfo, visualEquipInfo,
            (Dictionary<string, cSkillKey>)null, (Dictionary<string, cSkillKey>)null);
    }

    /// <summary>
    /// Builds parameters from a snapshot: master base stats plus bias and growth, level fixed at 1,
    /// equips from the snapshot lists, and awake and inherit skills from the container. UniqueId is
    /// 0 here, so GetDollAppear(true) also gives unique id 0.
    /// </summary>
    public cMenuDoll(UserDollSnapshot snapshot)
    {
        UserDoll_DollSnapshotContainer container = snapshot.dollDetail;
        MstDoll mstDoll = this.GetMstDoll(container.dollId);

        cMenuDollStatusInfo statusInfo = new cMenuDollStatusInfo((int)mstDoll.GetPower(), (int)mstDoll.GetSpeed(), (int)mstDoll.GetTechnique(),
            (int)mstDoll.GetStamina(), (int)mstDoll.GetMental(), (int)mstDoll.GetHeat(), (int)mstDoll.GetGaugeSpeed());

        // Bias is added before growth, and both are added to the base stats before the
        // recalculation below.
        statusInfo.AddStatus(container.biasStatus);
        statusInfo.AddStatus(container.growStatus);

        cLevelInfo levelInfo = new cLevelInfo(1, 100, 0, 0);

        List<cPartsInfo> paramEquips = snapshot.GetPartsInfoList();
        List<cPartsInfo> visualEquips = snapshot.GetVisualPartsInfoList();
        // A null list from the snapshot gives an equip info built with no arguments instead of a
        // null reference.
        cMenuDollEquipInfo paramEquipInfo = (paramEquips == null) ?
            new cMenuDollEquipInfo() : new cMenuDollEquipInfo(paramEquips.ToArray());
        cMenuDollEquipInfo visualEquipInfo = (visualEquips == null) ?
            new cMenuDollEquipInfo() : new cMenuDollEquipInfo(visualEquips.ToArray());

        // The parameter object must exist before CalcParameters runs, because that call also
        // receives the bias and growth resist values from the container.
        this.mParamInfo = new cMenuDollParameterInfo(0, container.dollId, string.Empty, statusInfo, levelInfo, paramEquipInfo, visualEquipInfo,container.GetAwakeSkillList(),container.GetInheritSkillList());

        // ステータス再計算
        this.mParamInfo.CalcParameters(container.dollId, container.biasStatus, container.biasResist, container.growStatus, container.growResist);
    }

    /// <summary>
    /// Fills everything from a user doll record; with null, mParamInfo and DollData both stay null.
    /// </summary>
    public cMenuDoll(UserDollData dollData)
    {
        this.SetStatus(dollData);
    }
    /// <summary>
    /// Looks the record up by unique number; if none is found, nothing is set.
    /// </summary>
    public cMenuDoll(int uniqueNo) { this.SetStatus(uniqueNo); }

    /// <summary>
    /// ゲームオブジェクトを返す.
    /// </summary>
    public GameObject GetGameObject()
    {
        if (mChara == null)
            return null;
        return mChara.gameObject;
    }

    /// <summary>
    /// キャラクターを返す.
    /// </summary>
    public cCharacter GetCharacter()
    {
        if (mChara == null)
            return null;
        return mChara;
    }

    /// <summary>
    /// マネキンを返す.
    /// </summary>
    public cMannequin GetMannequin()
    {
        // Returns null unless the last successful LoadModel used bMannequin; the cast also gives
        // null if mChara is not a cMannequin.
        if (false == m_bMannequin)
            return null;

        if (mChara == null)
            return null;

        return mChara as cMannequin;
    }

    /// <summary>
    /// プレイヤーアニメーションの取得.
    /// </summary>
    public cPlayerAnimation GetPlayerAnimation()
    {
        if (null == mPlayerAnimation)
            return null;

        return mPlayerAnimation;
    }

    /// <summary>
    /// ユニット辞書からユニットを返す.
    /// </summary>
    private UserDollData GetUserDoll(uint id)
    {
        // The user_doll table is keyed by the decimal string of the id; for example, id 25 reads
        // the key "25".
        UserDollDataList list = IDBManager.Instance[GameSys.Data.IDB.eIDBD.user_doll] as UserDollDataList;
        UserDollData userDoll = list[id.ToString()];
        return userDoll;
    }

    private MstDoll GetMstDoll(string id)
    {
        MstDollList list = IDBManager.Instance[GameSys.Data.IDB.eIDBD.m_doll] as MstDollList;
        MstDoll mstDoll = list[id];
        return mstDoll;
    }

    /// <summary>
    /// ユニットパラメータの再設定(表示更新で使用).
    /// </summary>
    public void ResetStatus()
    {
        // Reloads from user_doll using the current UniqueId, so mParamInfo must not be null (for
        // example after Delete). If the record is gone, the old values stay.
        this.SetStatus(this.mParamInfo.UniqueId);
    }
    public void ResetStatus(int uniqueNo)
    { this.SetStatus(uniqueNo); }

    private void SetStatus(int uniqueNo)
    {
        // The int is cast to uint, so a negative number wraps; -1 becomes 4294967295 and is looked
        // up as that key.
        UserDollData dollData = GetUserDoll((uint)uniqueNo);
        SetStatus(dollData);
    }

    private void SetStatus(UserDollData dollData)
    {
        // Returning here keeps the previous mParamInfo and mDollData unchanged.
        if (dollData == null) return;

        // The parameter object is rebuilt from the record and then recalculated with a null
        // argument, unlike the snapshot path, which passes bias and growth explicitly.
        mDollData = dollData;

        // パラメータ設定
        this.mParamInfo = new cMenuDollParameterInfo(dollData);
        // ステータス再計算
        this.mParamInfo.CalcParameters(null);

    }

    /// <summary>
    /// ユニット3Dモデルをスナップショットモードにする.
    /// </summary>
    public void SnapShot()
    {
        // Needs a loaded model; it only activates the GameObject.
        this.mChara.gameObject.SetActive(true);
    }

    /// <summary>
    /// 各パラメータデータにアクセスする.
    /// </summary>
    public cMenuDollParameterInfo ParamInfo { get { return this.mParamInfo; } }

    /// <summary>
    /// 毎フレーム呼ばれる処理.
    /// </summary>
    public void Update()
    {
        // Parameter updates are skipped with no model or while the model is inactive after
        // SetActiveDoll(false); SetVisibleDoll(false) keeps them running because it leaves the
        // object active.
        if (this.mChara == null)
            return;
        if (!this.mChara.gameObject.activeSelf)
            return;
        this.mParamInfo.Update();
    }

    /// <summary>
    /// ユニットの経験値を加算する
    /// </summary>
    public void AddExp(int addExp)
    {
        // Experience goes straight to the level info, so mParamInfo must exist.
        this.mParamInfo.LevelInfo.AddExp(addExp);
    }

    /// <summary>
    /// ユニット3Dモデルの位置を設定する.
    /// </summary>
    public void SetPosition(Vector3 pos)
    {
        if (this.mChara == null)
            return;
        // The position is local, relative to the parent given to LoadModel.
        this.mChara.transform.localPosition = pos;
    }

    /// <summary>
    /// ユニット3Dモデルの向きを設定する.
    /// </summary>
    public void SetRotation(Vector3 angle)
    {
        if (this.mChara == null)
            return;
        // Angles are in degrees and local, relative to the parent.
        this.mChara.transform.localEulerAngles = angle;
    }

    /// <summary>
    /// ユニット3Dモデルの向きを設定する.
    /// </summary>
    public void SetRotation(Quaternion q0)
    {
        if (this.mChara == null)
            return;
        this.mChara.transform.localRotation = q0;
    }

    /// <summary>
    /// 3dモデルの読み込み.
    /// </summary>
    public bool LoadModel(int dollId, Transform parent)
    {
        // 後でゼロクリアしないように
        cAppear appear = new cAppear();
        // The appear is built fresh with only the doll model set; every other field keeps
        // cAppear's default.
        appear.m_doll = dollId;
        // 強制見た目なし.
        mChara = cCharacter.Create(appear, 0);
        // On failure, mChara is left null and the call returns false.
        if (mChara == null)
        {
            return false;
        }
        // Activate, parent, add the animation component, then the shadow; the shadow needs mChara
        // set. Assigning transform.parent this way keeps the world position.
        mChara.gameObject.SetActive(true);
        // 親を設定
        mChara.gameObject.transform.parent = parent;
        // プレイヤーアニメーションコンポーネント追加.
        // 強制見た目なしの為、プレイヤーアニメーションを強制追加.
        this.mPlayerAnimation = mChara.gameObject.AddComponent<cPlayerAnimation>();

        // 影を付ける
        this.CreateShadow();

        return true;
    }

    /// <summary>
    /// 3dモデルの読み込み.
    /// </summary>
    /// <param name="parent">親オブジェクト</param>
    /// <param name="bSnap">スナップショットモード(メニューID設定)</param>
    /// <param name="bMannequin">マネキンフラグ(マネキンで読み込む)</param>
    /// <param name="bVisualMode">見た目装備モードか(見た目でマネキンを作る)</param>
    public bool LoadModel(Transform parent, bool bSnap = false, bool bMannequin = false, bool bVisualMode = false)
    {
        // Appear設定(UniqueId,DollMode).
        cAppear appear = this.GetDollAppear(bSnap);
        // マネキン.
        cMannequin cMannequin = null;
        // マネキン化フラグ.
        if (bMannequin)
        {
            // 現在のパーツ構成で装備させるのでAppearを持ってくる.
            cAppear paramAppear = this.mParamInfo.ParamEquips.CreateAppear();
            // Both appears get the same unique id and doll model number below, so the parameter
            // and visual sides describe the same doll.
            cAppear visualAppear = this.mParamInfo.VisualEquips.CreateAppear();
            // 実パラメータのIDをメニューIDに変更.
            paramAppear.m_unique_id = visualAppear.m_unique_id = this.mParamInfo.UniqueId;
            // 人形モデルの指定.
            paramAppear.m_doll = visualAppear.m_doll = this.mParamInfo.DollModelNo;
            // マネキン化してキャラクターに代入.
            cMannequin = cMannequin.Create(paramAppear, visualAppear);
            // mChara holds the mannequin as its base type; GetMannequin and the mannequin methods
            // cast it back.
            mChara = cMannequin;
        }
        // マネキンじゃないとき.
        else
        {
            // The non-mannequin path uses the appear from GetDollAppear(bSnap), which is computed
            // at the top for both paths but used only here.
            mChara = cCharacter.Create(appear, 0);
        }
        // 失敗したらfalseで帰る.
        if (mChara == null)
        {
            // m_bMannequin is set only after a model was created, so on failure it keeps its old
            // value.
            return false;
        }
        // マネキンフラグの設定.
        this.m_bMannequin = bMannequin;
        // GameObjectを有効にする.
        mChara.gameObject.SetActive(true);
        // 親を設定.
        mChara.gameObject.transform.parent = parent;
        // プレイヤーアニメーションコンポーネント追加.
        this.mPlayerAnimation = mChara.gameObject.AddComponent<cPlayerAnimation>();

        // 影を付ける
        this.CreateShadow();

        return true;
    }

    /// <summary>
    /// 新規に影を付ける
    /// </summary>
    private void CreateShadow()
    {
        if (null == mChara)
            return;

        // The shadow prefab is created as a child of the model. SetVisibleDoll finds it by the
        // name eff_cmn_kage01, so it can toggle it only if the created object carries that name.
        cGameObjectUtl.CreateGameObject("Prefabs/Effects/Cmn/eff_cmn_kage01", mChara.transform );

    }

    /// <summary>
    /// ユニットAppearの作成.
    /// </summary>
    /// <param name="bSnap">スナップショットモード(メニューIDにするか)</param>
    /// <returns>作成したユニットのAppear</returns>
    public cAppear GetDollAppear(bool bSnap = false)
    {
        // Starts from the final appear of the parameter info, or from a blank appear when there is
        // none.
        cAppear appear = (mParamInfo == null) ? new cAppear() : mParamInfo.GetFinalAppear();
        // For example, bSnap false gives 0, and bSnap true with UniqueId 12 gives 12.
        appear.m_unique_id = ((bSnap == false) ? 0 : mParamInfo.UniqueId);
        // The doll model is always overwritten from DollId, replacing whatever the final appear
        // held.
        appear.m_doll = cDollUtl.GetDollModelId(mParamInfo.DollId);
        return appear;
    }
    /// <summary>
    /// モデル情報の削除.
    /// </summary>
    public void Delete()
    {
        // The model is removed first, then the references are cleared. After Delete, methods that
        // read mParamInfo must not be called.
        DeleteModel();

        // パラメーターの削除
        this.mParamInfo = null;
        this.mPlayerAnimation = null;
    }

    public void DeleteModel()
    {
        if (mChara == null)
            return;

        // Unity defers Destroy to the end of the frame, so mChara is cleared at once to make the
        // other methods see no model. The shadow and the cPlayerAnimation component live on this
        // object and go with it.
        GameObject.Destroy(this.mChara.gameObject);

        this.mChara = null;
    }

    /// <summary>
    /// 装備情報をカテゴリ情報とセットで返す
    /// </summary>
    public cPartsInfo[] GetPartsInfoList()
    {
        // Returns null without parameters. Otherwise parameter entries come first and visual
        // entries follow, with null slots kept, so two six-slot arrays give 12 entries.
        if (mParamInfo == null)
            return null;

        List<cPartsInfo> listPartsInfo = new List<cPartsInfo>();

        if (mParamInfo.ParamEquips != null)
            listPartsInfo.AddRange(mParamInfo.ParamEquips.Info);

        if (mParamInfo.VisualEquips != null)
            listPartsInfo.AddRange(mParamInfo.VisualEquips.Info);

        return listPartsInfo.ToArray();
    }

    /// <summary>
    /// 見た目装備のスキルのリストを取得
    /// 拡張性を確保するため、スキルのリストを返却する
    /// </summary>
    public List<cSkillData> GetVisualEquipsSkillDataList()
    {
        // Requires mParamInfo and its VisualEquips to be non-null.
        cPartsInfo[] partsInfoArr = mParamInfo.VisualEquips.Info;

        List<cSkillData> retSkillDataList = new List<cSkillData>();
        for (int i = 0; i < partsInfoArr.Length; i++)
        {
            // Empty slots are skipped, and skills are added in slot order without merging here.
            if (partsInfoArr[i] == null)
                continue;

            retSkillDataList.AddRange(partsInfoArr[i].SkillList);
        }

        return retSkillDataList;
    }

    /// <summary>
    /// イベントスキル算出
    /// </summary>
    public List<cSkillData> GetEventSkillDataList()
    {
        List<cSkillData> retSkillList = new List<cSkillData>();

        List<cSkillData> lSkillData = this.GetVisualEquipsSkillDataList();

        cSkillData skillData = null;
        int eventIdx = 0;
        // Example: visual skills A (event, level 2), B (passive) and A (event, level 3) give one
        // entry A with level 5. The sum is written into the first A object itself, the same
        // instance held in the part's SkillList.
        for (int i = 0; i < lSkillData.Count; i++)
        {
            skillData = lSkillData[i];

            if (skillData.SkillType != EvviNix.Game.Const.eSkillType.Event)
                continue;

            // A linear search by SkillId; the delegate reads the skillData of the current
            // iteration.
            eventIdx = retSkillList.FindIndex(delegate(cSkillData eventSkillData)
            {
                return eventSkillData.SkillId == skillData.SkillId;
            });

            // 同じスキルの場合はスキルレベルを足す
            if (eventIdx != -1)
                retSkillList[eventIdx].SkillLevel += skillData.SkillLevel;
            else
                retSkillList.Add(skillData);
        }

        return retSkillList;
    }

    /// <summary>
    /// スキル算出
    /// </summary>
    public List<cSkillData> GetPassiveSkillDataList()
    {
        List<cSkillData> retSkillList = new List<cSkillData>();

        // 前衛後衛に保持しているスキルは必ず取得する
        retSkillList.AddRange(GetDollSkillDataList());

        List<cSkillData> lSkillData = this.GetVisualEquipsSkillDataList();

        cSkillData skillData = null;
        int equipIdx = 0;
        for (int i = 0; i < lSkillData.Count; i++)
        {
            skillData = lSkillData[i];

            // Event skills are excluded here and kept only by GetEventSkillDataList, so each
            // visual skill lands in exactly one of the two lists.
            if (skillData.SkillType == EvviNix.Game.Const.eSkillType.Event)
                continue;

            equipIdx = retSkillList.FindIndex(delegate(cSkillData eventSkillData)
            {
                return eventSkillData.SkillId == skillData.SkillId;
            });

            // 同じスキルの場合はスキルレベルを足す
            if (equipIdx != -1)
                retSkillList[equipIdx].SkillLevel += skillData.SkillLevel;
            else
                retSkillList.Add(skillData);
        }

        return retSkillList;
    }
    
    /// <summary>
    /// 人形が保持しているSkillDataの進化状態に合わせたリストの取得
    /// </summary>
    public List<cSkillData> GetDollSkillDataList()
    {
        List<cSkillData> retSkillList = new List<cSkillData>();

        // 覚醒スキル追加
        retSkillList.AddRange(ParamInfo.GetAwakeSkillDataList() );

        // 開花スキル追加
        retSkillList.AddRange(ParamInfo.GetInheritSkillDataList());

        return retSkillList;
    }

    /// <summary>
    /// ボイス再生中かどうか.
    /// </summary>
    public bool IsPlayVoice()
    {
        // This asks the global SoundController, so it reports any voice, not only this doll's.
        return SoundController.Instance.IsPlayingVoice();
    }

    /// <summary>
    /// ボイスを止める
    /// </summary>
    public void StopVoice()
    { SoundController.Instance.StopVoice(); }

    /// <summary>
    /// ボイス再生.
    /// </summary>
    /// <param name="id">ボイスID</param>
    public void PlayVoice(int id, bool mouthtest)
    {
        // The audio source returned by SoundController goes to the character through
        // SetSpeakSource only when mouthtest is true.
        var audiosource = SoundController.Instance.PlayVoice(mChara, id);
        if (mouthtest)
            mChara.SetSpeakSource(audiosource);
    }

    /// <summary>
    /// ボイス使用管理テーブルから検索し、該当するIDのボイスを再生する.
    /// </summary>
    /// <param name="situation">そのときのボイスの状況.</param>
    public void PlayVoice(SoundController.VoiceSituation situation)
    {
        // The lookup from situation to voice id happens inside SoundController.
        SoundController.Instance.PlayVoice(mChara, situation);
    }

    /// <summary>
    /// 人形Renderer有効化・無効化.
    /// </summary>
    /// <param name="bActive">有効:true/無効:false.</param>
    public void SetActiveDoll(bool bActive)
    {
        if (mChara == null)
            return;

        // Deactivating also hides the child shadow and stops the parameter updates in Update.
        mChara.gameObject.SetActive(bActive);
        mChara.EnableRenderer( bActive );
    }

    public void SetVisibleDoll(bool bVisible)
    {
        if (mChara == null)
            return;

        // Only the renderers and the shadow change; the GameObject stays active, so Update keeps
        // running.
        mChara.EnableRenderer( bVisible );
        Transform kage = mChara.transform.Find("eff_cmn_kage01");
        if (kage != null)
            kage.gameObject.SetActive(bVisible);
    }

    /// <summary>
    /// アニメーション再生中かどうか.
    /// </summary>
    public bool IsPlayAnimation()
    {
        if (null == mPlayerAnimation)
            return false;

        return mPlayerAnimation.IsPlayAnimation();
    }
    /// <summary>
    /// アニメーション再生.
    /// </summary>
    /// <param name="motId">モーションID</param>
    public bool PlayAnimation(int motId)
    {
        if (null == mPlayerAnimation)
            return false;

        // A true result means only that the call reached the component, not that the motion
        // exists.
        mPlayerAnimation.PlayAnimation(motId);

        return true;
    }
    /// <summary>
    /// アニメーション再生.
    /// </summary>
    /// <param name="motId">モーションID</param>
    /// <param name="variationId">バリエーションモーションID</param>
    public bool PlayAnimation(int motId, int variationId)
    {
        if (null == mPlayerAnimation)
            return false;

        this.mPlayerAnimation.PlayAnimation(motId, variationId);

        return true;
    }
    /// <summary>
    /// アニメーション再生.
    /// </summary>
    /// <param name="motId">モーションID</param>
    /// <param name="time">時間</param>
    public bool PlayAnimationContinue(int motId, float time)
    {
        if (null == mPlayerAnimation)
            return false;

        // Same as PlayAnimation, but time is passed on to the component for continued playback.
        mPlayerAnimation.PlayAnimationContinue(motId,time);

        return true;
    }

    /// <summary>
    /// 再生中のモーションIDの取得.
    /// </summary>
    public int GetAnimationId()
    {
        // -1 signals that no animation component exists; GetAnimationTime uses -1.0f the same way.
        if (null == mPlayerAnimation)
            return -1;

        int motionId = this.mPlayerAnimation.GetPlayingMotId();

        return motionId;
    }

    /// <summary>
    /// 再生中のモーション時間の取得.
    /// </summary>
    public float GetAnimationTime()
    {
        if (null == mPlayerAnimation)
            return -1.0f;

        float motionTime = this.mPlayerAnimation.GetPlayingMotTime();

        return motionTime;
    }

    /// <summary>
    /// カメラがアタッチしていたアニメーションClipを取得.
    /// </summary>
    /// <param name="motId">変更カメラを取る時にモーションID</param>
    /// <param name="varId">変更カメラを取る時にバリエーションモーションID</param>
    /// <param name="target">CharacterCamera.CameraIndex.</param>
    public AnimationClip GetCameraAnimationClip(int motId, int varId,int target)
    {
        if (mChara == null)
            return null ;

        // Delegates to the character, so the clip depends on motId, varId and the target camera
        // index.
        AnimationClip clip = mChara.GetCamera(motId, varId, target);

        return clip;
    }

    //----------------------------
    // マネキン化関係

    /// <summary>
    /// メニュー用のパーツを読み込む.
    /// </summary>
    public bool LoadParts(int nPartsId, bool bVisualMode)
    {
        // Every mannequin method needs both the flag and a successful cast, because mChara can
        // hold a plain cCharacter.
        if (false == this.m_bMannequin)
            return false;

        cMannequin mann = mChara as cMannequin;

        if (mann == null)
            return false;

        mann.LoadTestEquip(nPartsId, bVisualMode);
        // After the parts change, the menu motion from cMenuDollManager is played again from the
        // start value 0.
        mann.Play(cMenuDollManager.mMotId, 0);

        return true;
    }

    /// <summary>
    /// メニュー用のパーツを装備する.
    /// </summary>
    public bool Equip(int nPartsId, bool bVisual)
    {
        if (false == this.m_bMannequin)
            return false;

        cMannequin mann = mChara as cMannequin;

        if (mann == null)
            return false;

        mann.TestEquip(nPartsId, bVisual);
        mann.Play(cMenuDollManager.mMotId, 0);

        return true;
    }

    /// <summary>
    /// 対象の装備を解除する
    /// </summary>
    public bool RemoveEquip(int nPartsId)
    {
        if (false == this.m_bMannequin)
            return false;

        cMannequin mann = mChara as cMannequin;

        if (mann == null)
            return false;

        // This takes a parts id and converts it to a register number, while TakeOff takes the
        // register number directly; both end in EquipBack.
        int nRegNum = cChrId.GetRegId(nPartsId);
        mann.EquipBack(nRegNum);
        mann.Play(cMenuDollManager.mMotId, 0);

        return true;
    }

    /// <summary>
    /// メニュー用のパーツを外す.
    /// </summary>
    public bool TakeOff(int nRegNum)
    {
        if (false == this.m_bMannequin)
            return false;

        cMannequin mann = mChara as cMannequin;

        if (mann == null)
            return false;

        mann.EquipBack(nRegNum);
        mann.Play(cMenuDollManager.mMotId, 0);

        return true;
    }

    /// <summary>
    /// メニュー用のパーツを外す(強制的).
    /// </summary>
    public bool ForcedOff(int nRegNum, bool bVisualMode)
    {
        if (false == this.m_bMannequin)
            return false;

        cMannequin mann = mChara as cMannequin;

        if (mann == null)
            return false;

        mann.ForcedOff(nRegNum, bVisualMode);
        mann.Play(cMenuDollManager.mMotId, 0);

        return true;
    }

    /// <summary>
    /// メニュー用のパーツを外す(強制的).
    /// </summary>
    public bool ForcedOffAll( bool bVisualMode )
    {
        if( false == this.m_bMannequin )
            return false;

        cMannequin mann = mChara as cMannequin;

        // After this guard, register slots 1 to 6 are all forced off before any of them is fixed
        // again, and the motion plays once after all twelve calls.
        if( mann == null )
            return false;

        // パーツをすべてはずす
        mann.ForcedOff( 1, bVisualMode );
        mann.ForcedOff( 2, bVisualMode );
        mann.ForcedOff( 3, bVisualMode );
        mann.ForcedOff( 4, bVisualMode );
        mann.ForcedOff( 5, bVisualMode );
        mann.ForcedOff( 6, bVisualMode );

        // パーツを再着させる
        mann.FixParts( 1, bVisualMode );
        mann.FixParts( 2, bVisualMode );
        mann.FixParts( 3, bVisualMode );
        mann.FixParts( 4, bVisualMode );
        mann.FixParts( 5, bVisualMode );
        mann.FixParts( 6, bVisualMode );

        mann.Play( cMenuDollManager.mMotId, 0 );

        return true;
    }

    /// <summary>
    /// 再装着.
    /// </summary>
    public void FixParts(cDressType.eDressType dressType, bool bVisualMode)
    {
        if (false == this.m_bMannequin)
            return;

        cMannequin mann = mChara as cMannequin;

        if (mann == null)
            return;

        // The dress type is converted to the register number that the mannequin expects.
        int regNum = cChrId.ConvertFrom(dressType);

        mann.FixParts(regNum, bVisualMode);
        mann.Play(cMenuDollManager.mMotId, 0);
    }

    /// <summary>
    /// 対象の装備を削除し装着しなくする
    /// </summary>
    public void RemoveParts(cDressType.eDressType dressType, bool bVisualMode)
    {
        if( false == this.m_bMannequin )
            return;

        cMannequin mann = mChara as cMannequin;

        if( mann == null )
            return;

        int regNum = cChrId.ConvertFrom(dressType);

        // Unlike the other part methods, this does not play the menu motion again.
        mann.RemoveParts( regNum, bVisualMode );
    }

    public void ReloadParts()
    {
        if (false == this.m_bMannequin)
            return;

        cMannequin mann = mChara as cMannequin;

        if (mann != null)
        {
        }
    }

    /// <summary>
    /// 着せ替えモードをセットする.
    /// </summary>
    /// <param name="bVisualMode">見た目着せ替えモードか</param>
    public void SetChangeMode(bool bVisualMode)
    {
        if (false == this.m_bMannequin)
            return;

        cMannequin mann = mChara as cMannequin;

        if (mann == null)
            return;

        // Prepares the mannequin's take-off state for the chosen visual or parameter mode.
        mann.InitTakeOffParts(bVisualMode);
    }

    /// <summary>
    /// モーションリセット.
    /// </summary>
    public void ResetMotion( )
    {
        if( false == this.m_bMannequin )
            return;

        cMannequin mann = mChara as cMannequin;

        if( mann == null )
            return;

        // Only plays the menu motion again; the parts are left as they are.
        mann.Play( cMenuDollManager.mMotId, 0 );
    }

    /// <summary>
    /// まとめる.
    /// </summary>
    public void ResetAppear()
    {
        if( false == this.m_bMannequin )
            return;

        cMannequin mann = mChara as cMannequin;

        if( mann == null )
            return;

        // Hands the whole equipment reset to the mannequin.
        mann.ResetEquip();
    }

    /// <summary>
    /// 所持ドールの人形ID取得
    /// </summary>
    public int GetDollID()
    {
        UserDollData dollData = this.DollData;

        // 1 is returned when there is no DollData or its id is not in the table below.
        int nRet = 1;
        if (dollData != null)
        {
            //人形ID
            string[] dollIds = new string[]{
                "N0011",
                "N0021",
                "N0031",
                "N0071",
                "N0041",
                "N0051",
                "N0061",
            };

            string shuhaiDollId = dollData.dollId;
            // The result follows the position in the table, not the digits in the id, so a match
            // with the fourth entry gives 4.
            for (int i = 0; i < dollIds.Length; ++i)
            {
                if (dollIds[i] == shuhaiDollId)
                {
                    nRet = i + 1;
                    break;
                }
            }
        }
        return nRet;
    }


}
