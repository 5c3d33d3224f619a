/*
 * Plays staged effects through a cRaceEffect on a GameObject created with a given name.
 * ResourceLoad creates that object, fills one EffectInfo per entry and starts the resource
 * download. CreateEffect starts one delayed coroutine per entry, and PlayEffect spawns each index
 * at most once, tracked in mbPlayedEffect. PlayEffect and DeleteEffectAll find the object by name
 * through GameObject.Find, so ResourceLoad must run first and the name should be unique.
 */
using UnityEngine;
using System.Collections;

public class cStagingBaseEffect : MonoBehaviour
{
    string mEffectObjectName;
    cScrStagingBase.cEffectInfo[] mEffectInfoList;
    bool[] mbPlayedEffect;

    public void ResourceLoad(string objName, cScrStagingBase.cEffectInfo[] effectInfoList)
    {
        mEffectObjectName = objName;
        mEffectInfoList = effectInfoList;
        // There is one flag per entry, all false until that effect is played.
        mbPlayedEffect = new bool[mEffectInfoList.Length];

        //エフェクトを生成
        GameObject go = new GameObject(mEffectObjectName);
        if (go == null) return;
        cRaceEffect re = go.AddComponent<cRaceEffect>();

        //使用されるエフェクトのメモリを確保
        int num = mEffectInfoList.Length;
        re.mEffectInfos = new cRaceEffect.EffectInfo[num];

        //cRaceEffectのインスタンスを作成
        for (int i = 0; i < num; i++)
        {
            // Entries that are null or have an empty path leave their slot null.
            SetEffectInfo(re, mEffectInfoList[i], i);
        }

        //表示したいエフェクトのリソースをロード開始
        re.DownloadResource();
    }

    public void CreateEffect()
    {
        int num = mEffectInfoList.Length;
        for (int i = 0; i < num; i++ )
        {
            // Each coroutine is started by name with its entry index.
            StartCoroutine("co_CreateEffect", i);
        }
    }

    void SetEffectInfo(cRaceEffect eff, cScrStagingBase.cEffectInfo effectInfo, int num)
    {
        if (effectInfo == null) return;
        if (string.IsNullOrEmpty(effectInfo.resourcePath)) return;

        cRaceEffect.EffectInfo tmpEffectInfo = eff.mEffectInfos[num] = new cRaceEffect.EffectInfo();
        tmpEffectInfo.mResourcePath = effectInfo.resourcePath;
        tmpEffectInfo.mGroup = cRaceEffect.Group.None;
        tmpEffectInfo.mTimeZone = cTimeZone.TimeZone.All;
        tmpEffectInfo.mLimitedTime = -1;
    }
    

    IEnumerator co_CreateEffect(int id)
    {
        cScrStagingBase.cEffectInfo info = mEffectInfoList[id];
        float frameRate = 60.0f; //フレームレート決め打ち
        // playInterval is counted in frames at a fixed 60 fps; for example, 30 gives a delay of
        // 0.5 seconds.
        float seconds = info.playInterval / frameRate;
   
        yield return new WaitForSeconds(seconds);
        PlayEffect(id, info);
    }

    //エフェクトを生成する
    public void PlayEffect(int id)
    {
        cScrStagingBase.cEffectInfo info = mEffectInfoList[id];

        PlayEffect(id, info);
    }

    void PlayEffect(int id, cScrStagingBase.cEffectInfo info)
    {
        if (IsPlayedEffect(id)) return;

        // The flag is set before the lookups, so a missing object or target still marks the effect
        // as played, and it will not be retried.
        mbPlayedEffect[id] = true;
        GameObject go = GameObject.Find(mEffectObjectName);
        if (go == null) return;
        cRaceEffect re = go.GetComponent<cRaceEffect>();
        if (re == null) return;

        //相手オブジェクトの名前は見つかってるか
        GameObject target = GameObject.Find(info.TargetObjectName);
        if (target == null) return;

        bool bTrace = info.syncPosition;
        if (bTrace)
        {
            // A traced effect follows the target with the given offset and can also follow its
            // rotation.
            re.CreateEffectTrace( id, target, info.offsetPosition, -1, info.syncRotate);
        }
        else
        {
            // x is zeroed while the target's y and z are kept, and the yaw matches the main
            // camera.
            Vector3 pos = new Vector3(0, target.transform.position.y, target.transform.position.z);
            Vector3 angle = new Vector3(0, UnityEngine.Camera.main.transform.eulerAngles.y, 0);
            re.CreateEffect( id, pos, angle, -1);
        }
    }

    public void DeleteEffectAll()
    {
        GameObject go = GameObject.Find(mEffectObjectName);
        if (go == null) return;
        cRaceEffect re = go.GetComponent<cRaceEffect>();
        if (re == null) return;

        //objName以下のエフェクトを全て破棄.
        Destroy(re.gameObject);
        // This also removes the component, so its arrays are gone after the call.
        Destroy(this);
    }

    public void Skip()
    {
        DeleteEffectAll();
    }

    public bool IsPlayedEffect( int id)
    {
        // id must be a valid index into the effect list given to ResourceLoad.
        return mbPlayedEffect[id];
    }
}
