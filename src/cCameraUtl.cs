/*
 * Camera helpers: one builds an extra 2D camera beside the existing UI camera, and co_Shake is a
 * coroutine that jitters a camera's local position and then restores it. co_Shake flips the
 * offset's sign each step, starting negative, and scales it by the remaining time over the
 * duration; power 10 gives a first offset of (0, -0.1, -0.1). Each step waits 0.03 seconds but
 * subtracts Time.fixedDeltaTime from the timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// カメラ便利クラス
/// NGUI非依存のStaticクラスです
/// </summary>
public static class cCameraUtl
{
    /// <summary>
    /// 2Dカメラを作成する
    /// </summary>
    /// <param name="layer">設定するレイヤー値</param>
    /// <param name="depth">カメラの深度</param>
    /// <param name="bAddUICamera">UICameraを付加するか</param>
    /// <returns></returns>
    public static GameObject Create2dCamera( int layer, float depth, bool bAddUICamera = false )
    {
        GameObject rootObj = GameObject.Find("/UI_2D");
        GameObject originalCam = GameObject.Find("/UI_2D/Camera");
        // Both objects must exist at these root paths; if /UI_2D/Camera is missing, GetComponent
        // on null throws before anything is created.
        Camera originalCamera = originalCam.GetComponent<Camera>();
        
        //新規に追加
        GameObject newCamObj = new GameObject("detail_2d_camera");
        cGameObjectUtl.SetParent( newCamObj, rootObj, false );
        Camera newCamera = newCamObj.AddComponent<Camera>();
        // CopyFrom takes over the UI camera's settings, and then the culling mask and depth are
        // overridden; for example, layer 9 gives mask 512, so only that layer is drawn.
        newCamera.CopyFrom(originalCamera);
        newCamera.cullingMask = 1 << layer;
        newCamera.depth = depth;
        if( bAddUICamera ){
            UICamera uiCamera = newCamObj.AddComponent<UICamera>();            
            // The & 0x1F keeps the shift between 0 and 31, and the layer is added to the
            // UICamera's existing event mask rather than replacing it.
            uiCamera.eventReceiverMask.value |= 1 << (layer & 0x1F);

        }

        return newCamObj;
    }

    /// <summary>
    /// カメラを揺らす
    /// </summary>
    /// <returns></returns>
    public static IEnumerator co_Shake(GameObject camObj, int power, float duration)
    {
        //ベース座標
        Vector3 basePos = camObj.transform.localPosition;

        //時間
        float baseTime = duration;
        //ベース力
        Vector3 baseVec = new Vector3(0f, power, power) * 0.01f;
        //逆方向か
        bool bDir = false;
        //現在の力
        Vector3 vec = baseVec;
        //タイマ
        float timer = baseTime;
        //wait時間
        float waitTime = 0.03f;

        //更新ループ
        while (timer >= 0f)
        {
            //座標セット
            camObj.transform.localPosition = (basePos + (vec * (bDir ? 1f : -1f)));
            //力の情報を更新
            vec = baseVec * (timer / baseTime);
            //チェンジ
            bDir = !bDir;

            //タイマ進行
            timer -= Time.fixedDeltaTime;

            //wait時間を待つ
            yield return new WaitForSeconds(waitTime);
        }

        //ベース座標
        camObj.transform.localPosition = basePos;
    }
}
