//----------------------------------------------------------------------
// スナップショットカメラ・コンポーネント

using UnityEngine;

//----------------------------------------------------------------------

public class cSnapshotCamera : MonoBehaviour {

    //------------------------------------------------------------------

    static string m_path = string.Empty;

    //------------------------------------------------------------------

    private const int SNAPSHOT_W = 512;        // スナップショット・テクスチャ幅
    /// <summary>
    /// The render target is a portrait texture, 512 wide and 1024 tall.
    /// </summary>
    private const int SNAPSHOT_H = 1024;	    // スナップショット・テクスチャ高さ

    //------------------------------------------------------------------

    private static cCharacter m_chr = null;          // 撮影対象キャラ
    /// <summary>
    /// These statics are set by Create before AddComponent, so the new component's Awake can read
    /// them. A second Create before the first snapshot finishes overwrites them.
    /// </summary>
    private static GameObject m_doll = null;         // 撮影対象ドール
    private static bool m_fixed = false;              // 固定スナップショットか
    private static cDollInfo.cSnapshotInfo m_snapshot_info; // スナップショット情報

    //------------------------------------------------------------------

    private RenderTexture m_renderTex = null;    // レンダーテクスチャ
    /// <summary>
    /// The main camera's enabled state is saved here so that OnPostRender can restore it after the
    /// shot.
    /// </summary>
    private bool m_boolMainCamera;          // メインカメラのオン・オフ
    private Camera m_mainCamera = null;     // メインカメラ

    //------------------------------------------------------------------

    /**
     * 指定ポーズをかける
     */

    private void Pose()
    {
        // This samples motion 70, variant 0, at time 0 onto the doll. The later assignment of 0
        // replaces the earlier time value.
        if (m_doll == null) {
            Debug.LogError("doll : null");
            return;
        }

        Animation anim = m_doll.animation;        // アニメーション・コンポ
        int nMot = 70;                            // モーション番号
        int nVar = 0;                             // 補助番号
        string name = cChrMot.MakeName(nMot, nVar);  // アニメ名

        AnimationState state = anim[name];
        state.time = 3.1f;        // 時刻
        state.time = 0.0f;        // 時刻

        state.enabled = true;     // ステートを有効にする
        state.weight = 1f;        // ウエイト(0～1)
        anim.Sample();            // サンプルしてローカル値(Transform)に入れる
        state.enabled = false;    // ステートを無効にする
    }

    /**
     * スナップショット情報からポーズをかける
     */
    private void Pose2()
    {
        if (m_doll == null) {
            Debug.LogError("doll : null");
            return;
        }

        if (m_snapshot_info == null) {
            Debug.LogError("snapshot-info : null");
            return;
        }

        Animation anim = m_doll.animation;        // アニメーション・コンポ
        int nMot = m_snapshot_info.MotId;         // スナップショット・モーション番号
        int nVar = m_snapshot_info.MotVar;        // スナップショット・モーション補助番号
        string name = cChrMot.MakeName(nMot, nVar);  // アニメ名

        // The state is enabled at full weight for a single Sample, which writes that frame into
        // the transforms. It is then disabled again, so the sampled pose stays in place until
        // something else animates the doll.
        AnimationState state = anim[name];
        state.time = m_snapshot_info.MotTime;     // スナップショット・モーション時刻

        state.enabled = true;     // ステートを有効にする
        state.weight = 1f;        // ウエイト(0～1)
        anim.Sample();            // サンプルしてローカル値(Transform)に入れる
        state.enabled = false;    // ステートを無効にする
    }

    /**
     * スナップショット情報から表情をかける
     */

    private void Facial()
    {
        // チェック
        if (m_doll == null) {
            Debug.LogError("doll : null");
            return;
        }
        if (m_snapshot_info == null) {
            Debug.LogError("snapshot-info : null");
            return;
        }

        // フェイシャル・モーション情報を適用
        int nCode = m_snapshot_info.Facial;       // スナップショット・フェイシャル・モーションコード
        // The facial motion is applied instantly, with a fade time of 0.
        m_chr.Facial(nCode, 0.0f);

        // 顔パーツ (目＋口)
        nCode = m_snapshot_info.LeftEyeExp;                                               // 表情
        // A closed left eye selects next state 2 and an open one selects 1. The same value is
        // applied to expression slots 2 and 4, and the right eye likewise uses slots 1 and 3.
        int nNext = !m_snapshot_info.CloseLeftEye ? 1 : 2;                                // 次状態
        m_chr.ChangeExpression(2, nCode, nNext, 0.0f);                                    // 差し替え
        m_chr.ChangeExpression(4, nCode, nNext, 0.0f);                                    // 差し替え
        nCode = m_snapshot_info.RightEyeExp;                                              // 表情
        nNext = !m_snapshot_info.CloseRightEye ? 1 : 2;                                   // 次状態
        m_chr.ChangeExpression(1, nCode, nNext, 0.0f);                                    // 差し替え
        m_chr.ChangeExpression(3, nCode, nNext, 0.0f);                                    // 差し替え
        nCode = m_snapshot_info.MouthExp;                                                 // 表情
        // The mouth uses the opposite mapping: open selects 1 and closed selects 2.
        nNext = !m_snapshot_info.OpenMouth ? 2 : 1;                                       // 次状態
        m_chr.ChangeExpression(5, nCode, nNext, 0.0f);                                    // 差し替え

        // 解剖情報を更新
        m_chr.gameObject.animation.Sample();

        // 目の制御情報
        if (m_snapshot_info.LookTarget) {
            // ダミー・ターゲットを生成
            if (m_chr.m_target == null) {
                // The dummy target is created only once and reused by later snapshots of the same
                // character.
                m_chr.m_target = new GameObject();
            }
            m_chr.m_target.transform.position = m_snapshot_info.TrgPos;

            // 目線を有効化
            m_chr.m_enableEye = true;
            m_chr.m_moveEye = true;
            m_chr.m_moveHead = true;

            // 目の方向制御を実行
            m_chr.UpdateEye();
        }
    }

    //------------------------------------------------------------------

    /**
     * 起動時処理
     */

    void Awake ()
    {
        // Awake runs inside AddComponent in Create, so the statics are already set. The doll is
        // moved onto the snapshot layer, and the light and camera are later limited to that layer,
        // so only the doll is captured.
        cUtl.SetLayerRec(m_doll, cLayer.Snapshot);  // スナップショット用レンダーレイヤー

        // レンダーテクスチャの生成
        RenderTexture temp = null;
        Pose2();    // ポーズをかける
        int nW = SNAPSHOT_W;   // 横幅
        int nH = SNAPSHOT_H;   // 高さ
        int nDepth = 24;       // 深度
        // This temporary texture is 512x1024 with a 24-bit depth buffer. OnPostRender releases it.
        temp = RenderTexture.GetTemporary(nW, nH, nDepth, RenderTextureFormat.ARGB32);

        // ライトの設定
        Light light = GetComponent<Light>();  // ライト
        light.cullingMask = 1 << cLayer.Snapshot;  // レンダーマスク（レイヤー31）
        light.type = LightType.Directional;  // 光源タイプ
        light.intensity = 0.5f;  // 光源強度

        // カメラの姿勢を設定して
        transform.localPosition = m_snapshot_info.CamPos;        // カメラ・ローカル位置
        transform.eulerAngles = m_snapshot_info.CamRot;          // カメラ・ローカル・オイラー角

        // 本来のカメラをオフ
        if (Camera.main != null) {
            m_mainCamera = Camera.main;
            m_boolMainCamera = m_mainCamera.enabled;
            // The current main camera is switched off. Tagging this camera MainCamera below then
            // makes it the main camera while the shot is taken.
            m_mainCamera.enabled = false;
        }

        // カメラの初期設定
        Camera camera = GetComponent<Camera>();   // カメラ・コンポ
        camera.tag = "MainCamera";                // メインカメラをセット
        Color col = new Color(0.0f, 0.0f, 0.0f, 0.0f);            // RGBA指定
        camera.nearClipPlane = 0.1f;              // ニアクリッピング平面
        camera.farClipPlane = 10f;                // ファークリッピング平面
        camera.fieldOfView = 60.0f;               // FOV角度（y方向）
        // The clear colour has zero alpha, so the background stays transparent in the saved PNG.
        camera.backgroundColor = col;             // クリアカラー (RGBA)
        camera.clearFlags = CameraClearFlags.SolidColor;  // クリアフラグ
        camera.cullingMask = 1 << cLayer.Snapshot;  // 撮影時はレンダーマスクで映すレイヤーを制限

        // フェイシャル差し替え
        Facial();

        // カメラの描画先をテクスチャにして描画
        camera.targetTexture = temp;

        // テクスチャを覚えておく。
        // Kept before Render, as its OnPostRender hands the texture back.
        m_renderTex = temp;

        // カメラを１回レンダリングさせる
        camera.Render();
    }

    //------------------------------------------------------------------

    /**
     * ポストレンダリング時処理
     */

    void OnPostRender()
    {
        // レンダーテクスチャをテクスチャに貼付け
        Camera camera = GetComponent<Camera>();
        // ReadPixels copies from the active render target, which during this camera's post-render
        // is its targetTexture. The full 512x1024 area is read.
        int nW = camera.targetTexture.width;
        int nH = camera.targetTexture.height;
        Texture2D texture = new Texture2D(nW, nH, TextureFormat.ARGB32, false);
        texture.ReadPixels(new Rect(0, 0, nW, nH), 0, 0, false);
        texture.Apply();

        // 保存
        bool boolRet = cChrTexMan.SaveTextureLocal(texture, m_path);
        // A failed save is only logged. Cleanup still runs.
        if (!boolRet) {
            Debug.LogError("save png-texture failed. " + m_path);

        }

        // レンダーレイヤーを戻す
        cUtl.SetLayerRec(m_doll, 0);

        // レンダーテクスチャを解除
        RenderTexture.ReleaseTemporary(m_renderTex);
        m_renderTex = null;

        // 後はリソースを解放
        Destroy(texture);
        texture = null;

        // 撮ったらドールとカメラを消してしまう
        m_doll.SetActive(false);
        gameObject.SetActive(false);
        Destroy(gameObject);

        // 固定の場合は、ドールも消す
        if (m_fixed) {
            Destroy(m_doll);
        }

        // メインカメラをもとに戻す
        if (m_mainCamera != null) {
            // The main camera is restored only if one was found in Awake.
            m_mainCamera.enabled = m_boolMainCamera;
        }
    }

    //------------------------------------------------------------------

    void Start () {}
    void Update () {}
	
    //==================================================================

    /**
     * スナップショット・ファイル名（パス付き・拡張子含む）を作成
     */
    public static string MakePath(int nUniqueId)
    {
        // For example, id 42 gives "snap_42.png", which cChrTexMan.MakeTexPath turns into the full
        // path.
        string name = "snap_" + nUniqueId + ".png";
        return cChrTexMan.MakeTexPath(name);
    }

    //------------------------------------------------------------------

    /**
     * 固定スナップショット・ファイル名（パス付き・拡張子含む）を作成
     */
    public static string MakeFixedPath(int nDollId)
    {
        string path = "Assets/Temp/Prefabs/Dolls";      // ディレクトリ

        // ドール名
        string padleft = (string.Empty + nDollId).PadLeft(5, '0');     // ５桁
        string doll = "doll_" + padleft;           // ドール名

        // ファイル名
        string file = "snap_" + padleft + ".png";  // ファイル名

        return path + "/" + doll + "/" + file;
    }

    //------------------------------------------------------------------

    /**
     * スナップショットカメラをキャラから生成してコンポを返す
     */

    public static cSnapshotCamera Create(cCharacter chr0, int nId0)
    {
        return Create(chr0, nId0, false);
    }

    //------------------------------------------------------------------

    /**
     * スナップショットカメラをキャラから生成してコンポを返す
     */

    public static cSnapshotCamera Create(cCharacter chr0, int nId0, bool bFixed)
    {
        // An id of 0 creates nothing and leaves all statics unchanged.
        if (nId0 == 0) {
            return null;
        }

        // 共通情報をセット
        m_chr = chr0;
        cAppear app = chr0.Appear;               // 着せ替え情報
        cDollInfo doll = chr0.DollInfo;          // ドール情報
        // A new cSnapshotInfo is built from the doll's snapshot info, and Awake reads the pose,
        // camera and face settings from it.
        m_snapshot_info = new cDollInfo.cSnapshotInfo(doll.SnapshotInfo);  // スナップショット情報

        // 要素をセット
        GameObject dollObj = chr0.gameObject;    // ドールオブジェクト
        m_fixed = bFixed;                        // 固定か
        m_doll = dollObj;                        // ドールオブジェクト

        // スナップショット・ファイル名を作成
        if (bFixed) {
            m_path = MakeFixedPath(nId0);
        } else {
            m_path = MakePath(nId0);    // スナップショット・ファイル名（パス付き）
        }
        Debug.Log(m_path);

        // ゲームオブジェクトを生成
        GameObject obj = new GameObject("RenderCamera_" + nId0);
        // Camera and Light must be added before cSnapshotCamera, because its Awake calls
        // GetComponent for both during AddComponent.
        obj.AddComponent<Camera>();           // カメラを付属
        obj.AddComponent<Light>();            // ライトを付属

        cSnapshotCamera ss = obj.AddComponent<cSnapshotCamera>();

        // Awake has already run inside AddComponent, so for fixed snapshots the pose, setup and
        // render steps run a second time.
        if (bFixed)
        {
            // 固定スナップショットの場合は撮影処理をもう一度行う
            ss.Awake();
        }

        return ss;      // スナップショットカメラ・コンポ
    }

    //------------------------------------------------------------------

}

//----------------------------------------------------------------------
