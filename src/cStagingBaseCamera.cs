/*
 * Builds and drives a staging camera. The parameterless CreateCamera instantiates the
 * CameraController prefab under a new "cam" parent carrying cDramaCamera, sets skybox clearing and
 * adds a directional light. The other overloads then load clips into the Animation on
 * TranslationLayer/ControlledCamera. Clips are chained: each gets an event at its end that sends a
 * crossfade command naming the next clip, and mEndCameraAnimationName tracks the last clip so Skip
 * can jump there. The Vector3 overload instead builds a plain camera copied from Camera.main.
 * DestroyCamera removes the "cam" parent and this component.
 */
using UnityEngine;

using System.Collections.Generic;

public class cStagingBaseCamera : MonoBehaviour
{
    //--------
    private string mEndCameraAnimationName;
    /// <summary>
    /// Holds the prefab instance or the fixCam object. Its parent is the "cam" object that
    /// DestroyCamera destroys.
    /// </summary>
    private GameObject mCamera;
    private string mCameraControllerResourceName = "Prefabs/_Programs/CameraController";
 
    //---------
    public GameObject CameraObj { get { return mCamera; } }
    
    public void CreateCamera()
    {
        // A second call keeps the existing camera, so the overloads below add clips to it rather
        // than build a new one.
        if (mCamera != null)  return;

        var cameraResource = Resources.Load(mCameraControllerResourceName);

        // If the resource is missing, mCamera stays null, and every overload that continues checks
        // for that.
        if (cameraResource == null) return;

        mCamera = Object.Instantiate(cameraResource) as GameObject;

        GameObject camObj = new GameObject("cam");
        camObj.AddComponent< cDramaCamera>();
        mCamera.transform.parent = camObj.transform;

        //カメラの設定を少し変える処理
        Camera c = mCamera.GetComponentInChildren<Camera>();
        c.clearFlags = CameraClearFlags.Skybox;

        //ライトを追加
        Transform light_trans = mCamera.transform.FindChild("TranslationLayer/ControlledCamera");
        if ( light_trans!=null )
        {
            // The light goes on the same ControlledCamera transform that
            // GetCameraAnimationComponent reads the Animation from.
            Light light = light_trans.gameObject.AddComponent<Light>();
            light.type = LightType.Directional;
            light.intensity = 0.5f;
        }
    }

    public void CreateCamera(int startAnimationId)
    {
        CreateCamera();

        if (mCamera == null) return;

        //アニメーション用意
        Animation anim = GetCameraAnimationComponent(mCamera);

        // ExtractAnimation can return null or an empty list; AddClips ignores both, and Play then
        // uses whatever default clip is set.
        List<AnimationClip> list = ExtractAnimation(startAnimationId);
        AddClips(ref anim, list);
        PlayDefaultAnimation(ref anim);
    }

    public void CreateCamera(int motId, int varNum, cCharacter chara)
    {
        CreateCamera();
        AddCameraAnimation(motId, varNum, chara);
    }

    public void AddCameraAnimation(int motId, int varNum, cCharacter chara)
    {
        if (mCamera == null) return;

        //アニメーション用意
        Animation anim = GetCameraAnimationComponent(mCamera);

        AnimationClip clip = null;
        // Tries idNum 0, 1 and 2 in order and keeps the first clip found; if all three are null,
        // nothing is added.
        for( int idNum=0; idNum<=2; ++idNum)
        {
            clip = chara.GetCamera(motId, varNum, idNum);
            if ( null!=clip )
            {
                break;
            }
        }
        if (clip == null) return;

        // The count is taken before adding, so zero means the new clip is the first one and
        // becomes the default.
        int nClipCount = anim.GetClipCount();
        anim.AddClip(clip, clip.name);
        // The newest clip becomes the end target for Skip.
        mEndCameraAnimationName = clip.name;

        if (nClipCount == 0)
        {
            anim.clip = clip;
            PlayDefaultAnimation(ref anim);
        }
        else
        {
            List<string> animNameList = new List<string>();
            foreach (AnimationState state in anim)
            {
                animNameList.Add(state.name);
            }
            
            string nextAnimationName = clip.name;
            // This relies on the states enumerating in the order they were added. For example,
            // with A and B present and C added, nClipCount is 2, index 1 is B, and B gets an event
            // that crossfades to C.
            AddNextCameraAnimationEvent(anim.GetClip(animNameList[nClipCount - 1]), nextAnimationName);
        }
     }

    /// <summary>
    /// Unlike AddCameraAnimation, this builds no chain and leaves mEndCameraAnimationName
    /// unchanged; it plays the found clip directly.
    /// </summary>
    public void PlayCameraAnimation(int motId, int varNum, cCharacter chara)
    {
        if (mCamera == null) return;

        //アニメーション用意
        Animation anim = GetCameraAnimationComponent(mCamera);

        AnimationClip clip=null;
        for (int idNum = 0; idNum <= 2; ++idNum)
        {
            clip = chara.GetCamera(motId, varNum, idNum);
            if (null != clip)
            {
                break;
            }
        }

        // As in AddCameraAnimation, a null clip is not added, but here it is still set as the
        // default clip before Play.
        if (clip) anim.AddClip(clip, clip.name);
        anim.clip = clip;
        PlayDefaultAnimation(ref anim);
    }


    public void ActiveCamera(bool bActive)
    {
        if (mCamera == null) return;
        Camera c = mCamera.GetComponentInChildren<Camera>();
        c.enabled = bActive;
    }

    /// <summary>
    /// This replaces mCamera without checking for an existing camera. fixCam has no
    /// TranslationLayer child, so the animation methods get a null Animation for it.
    /// </summary>
    public void CreateCamera(Vector3 pos, Vector3 angle)
    {
        GameObject parent = new GameObject("cam");

        GameObject camera = new GameObject("fixCam");
        Camera c = camera.AddComponent<Camera>();
        mCamera = camera;
        mCamera.transform.parent = parent.transform;

        //ライトを追加
        GameObject lightObj = new GameObject("fixLight");
        lightObj.transform.parent = camera.transform;
        if (lightObj != null)
        {
            Light light = lightObj.AddComponent<Light>();
            light.type = LightType.Directional;
            light.intensity = 0.5f;
        }

        // CopyFrom also moves this camera to the main camera's transform, so SetCameraPosAngle
        // must run afterwards to take effect.
        c.CopyFrom(Camera.main);
        // Untagged after CopyFrom so this camera is not tagged like the main camera it copied from.
        c.tag = "Untagged";
        SetCameraPosAngle(pos, angle);
    }

    public void SetCameraPosAngle(Vector3 pos, Vector3 angle)
    {
        if (mCamera == null) return;
        GameObject target = mCamera;
        // The values are local, relative to the "cam" parent.
        target.transform.localPosition = pos;
        target.transform.localEulerAngles = angle;
    }

    public void DestroyCamera()
    {
        if (mCamera != null)
        {
            var targetCamera = mCamera.transform.parent;
            // Destroying the parent also removes mCamera and its light.
            Object.Destroy(targetCamera.gameObject);
        }
        Object.Destroy(this);
    }
    
    public void Skip()
    {
        // No clip was added (no camera or no clips), so there is no end to jump to.
        if (mEndCameraAnimationName == null) return;
        Animation anim = GetCameraAnimationComponent(mCamera);
        anim.Play(mEndCameraAnimationName);
        // Setting the time to the clip length puts the last clip at its end, so the camera shows
        // its final pose.
        anim[mEndCameraAnimationName].time = anim.GetClip(mEndCameraAnimationName).length;
     }

    Animation GetCameraAnimationComponent(GameObject rootObj)
    {
        if (rootObj == null) return null;
        Transform camTrans = rootObj.transform.Find("TranslationLayer/ControlledCamera");
        if (camTrans == null)
        {
            Debug.Log("error - camTrans is not found");
            return null;
        }

        GameObject targetCameraObj = camTrans.gameObject;
        Animation anim = targetCameraObj.GetComponent<Animation>();
        return anim;
    }

    private List<AnimationClip> ExtractAnimation(int startAnimationId)
    {
        var man = cMenuDollManager.GetManager();
        if (man == null) return null;

        var doll = man.GetMainDoll();
        if (doll == null) return null;

        var result = new List<AnimationClip>();

        // varNum counts up from 0 and stops at the first missing clip, so a gap ends the list. For
        // example, clips for 0 and 1 but not 2 give two clips.
        int varNum = 0;
        while (true)
        {
            AnimationClip clip = doll.GetCameraAnimationClip(startAnimationId, varNum, 0);
            if (clip == null)
            {
                break;
            }

            result.Add(clip);
            varNum++;
        }

        return result;
    }

    private void AddClips(ref Animation anim, List<AnimationClip> animList)
    {
        // A null list (no manager or main doll) or an empty one (no clips) adds nothing.
        if (anim == null || animList == null || animList.Count == 0) return;

        int nClipCount = animList.Count;
        // With clips A, B and C, A gets an event to B, B gets one to C, and C is recorded as the
        // end clip.
        for (int index = 0; index < nClipCount; index++)
        {
            string animationName = animList[index].name;
            anim.AddClip(animList[index], animationName);

            //もし最後のひとつなら、最後のアニメーション名を記録
            if ((index + 1) >= nClipCount)
            {
                mEndCameraAnimationName = animationName;
                continue;
            }

            //次のアニメーションに移る
            int next = index + 1;
            string nextAnimationName = animList[next].name;
            AddNextCameraAnimationEvent(anim.GetClip(animationName), nextAnimationName);
        }

        // The first clip becomes the default that PlayDefaultAnimation plays.
        AnimationClip c = anim.GetClip(animList[0].name);
        if (c != null)
        {
            anim.clip = c;
        }
    }

    void AddNextCameraAnimationEvent(AnimationClip clip, string nextAnimationName)
    {
        AnimationEvent callBackEvent = new AnimationEvent();
        callBackEvent.functionName = "TriggerCommandEventFromSentence";
        callBackEvent.stringParameter = "CAMCMD_ANIM_CROSSFADE:" + nextAnimationName + "/0F";
        // The event fires at the clip's end and calls the named method with the command string on
        // the animated object's components.
        callBackEvent.time = clip.length;
        clip.AddEvent(callBackEvent);
    }

    void PlayDefaultAnimation(ref Animation anim)
    {
        if (anim == null) return;
        anim.Play();
    }

    public void EnableLight(bool bOnOff)
    {
        // This covers both the prefab light and fixLight, since both sit under mCamera.
        Light[] lights = mCamera.GetComponentsInChildren<Light>();
        foreach (Light l in lights)
        {
            l.enabled  = bOnOff;
        }
    }

}
