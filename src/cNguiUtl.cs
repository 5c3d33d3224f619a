/*
 * Static helpers for NGUI widgets and a shared screen fade. The setters look up a UILabel,
 * UISprite, UISlider or UITexture on the given object and do nothing when the object or component
 * is absent. The fade and camera helpers all go through one GUI camera object, found as the child
 * "Camera" of the scene loader's GUI root and cached. The fade object is that camera's child
 * "Fade", created from a prefab when it is missing.
 */
using UnityEngine;

public class cNguiUtl {
    //
    //  UICameraを検索しキャッシュして取得
    //
    private static GameObject UICamera;
    //
    //  指定したGameObjectのUILabelのテキストを変更する
    //
    public static void SetLabel(GameObject obj0, string strTxt) {
		if (obj0 == null) {
			return;
		}
		var compLabel	= obj0.GetComponent<UILabel>();
		if (compLabel == null) {
 			return;
		}
		compLabel.text = strTxt;
	}
    public static void SetLabel(Transform trans0, string strTxt) {
        if (trans0 == null) {
            return;
        }
        var compLabel   = trans0.GetComponent<UILabel>();
        if (compLabel == null) {
            return;
        }
        compLabel.text = strTxt;
    }

    /// <summary>
    /// Alpha is dropped, because the three-argument overload builds a fully opaque color.
    /// </summary>
    public static void SetLabelColor(GameObject obj, Color color) {
		var compLabel	= obj.GetComponent<UILabel>();
		if (compLabel != null) {
			SetLabelColor(obj, color.r, color.g, color.b);
		}
	}
    public static void SetLabelColor(GameObject obj, float r, float g, float b) {
		var compLabel	= obj.GetComponent<UILabel>();
		if (compLabel != null) {
			compLabel.color = new Color(r, g, b);
		}
	}

    //  指定したGameObjectのSpriteのスプライト名を変更する
    public static void SetSprite(GameObject obj0, string strSpr) {
		if (obj0 == null) {
			return;
		}
		var compSprite	= obj0.GetComponent<UISprite>();
		if (compSprite == null) {
 			return;
		}
		compSprite.spriteName = strSpr;
	}
    public static void SetSlider(GameObject obj0, float rate) {
		if (obj0 == null) {
			return;
		}
		var compSlider	= obj0.GetComponent<UISlider>();
		if (compSlider == null) {
 			return;
		}
        if (rate == 0) { rate = 0.01f; } else if (rate == 1) { rate = 0.99f; } // 0または1の場合は切り詰められスタイル変換に失敗する為、回避
		compSlider.value = rate;
	}

    //
    //  指定したGameObjectのTextureを変更する
    //
    public static void SetTexture(GameObject obj0, Texture2D tex2d) {
		if (obj0 == null) {
			return;
		}
		var compTexture	= obj0.GetComponent<UITexture>();
		if (compTexture == null) {
 			return;
		}
		compTexture.mainTexture = tex2d;
	}
    public static void SetTexture(Transform trans0, Texture2D tex2d) {
        if (trans0 == null) {
            return;
        }
        var compTexture = trans0.GetComponent<UITexture>();
        if (compTexture == null) {
            return;
        }
        compTexture.mainTexture = tex2d;
    }
    /// <summary>
    /// Detaches the texture from the widget, then unloads that asset; nothing happens when the
    /// widget or texture is absent.
    /// </summary>
    public static void DestroyTexture(Transform trans0) {
        if (trans0 == null) {
            return;
        }
        var compTexture = trans0.GetComponent<UITexture>();
        if (compTexture == null) {
            return;
        }
        var tex = compTexture.mainTexture;
        if (tex == null) {
            return;
        }
        compTexture.mainTexture = null;
        Resources.UnloadAsset(tex);
    }

//-----------------------------------------------------------------------------
    //
    //  指定したGameObjectに含まれるcListのScrollInfoVIewを取得し設定する
    //
    public static cScrollInfoView GetScrollInfoView(GameObject target) {
        // Returns the first cScrollInfoView in the target's hierarchy. If there is none, one is
        // added to the first UIScrollView found, so repeated calls reuse it. Returns null when
        // neither is present.
        if (target == null) {
            return null;
        }
        var infoView = target.GetComponentInChildren<cScrollInfoView>();
        if (infoView != null) {
            return infoView;
        }
        //  cListを取得五体数。現時点だと一個しか持たない。
        var sv = target.GetComponentInChildren<UIScrollView>();
        if (sv == null) {
            return null;
        }
        infoView = sv.gameObject.AddComponent<cScrollInfoView>();
        return infoView;
    }
    //
    //  指定したGameObjectに含まれるcListのScrollInfoVIewを取得し設定する
    //
    public static cSkillScrollInfoView GetSkillScrollInfoView(GameObject target) {
        // Uses the same lookup-or-add rule as GetScrollInfoView, for cSkillScrollInfoView.
        if (target == null) {
            return null;
        }
        var infoView = target.GetComponentInChildren<cSkillScrollInfoView>();
        if (infoView != null) {
            return infoView;
        }
        //  cListを取得五体数。現時点だと一個しか持たない。
        var sv = target.GetComponentInChildren<UIScrollView>();
        if (sv == null) {
            return null;
        }
        infoView = sv.gameObject.AddComponent<cSkillScrollInfoView>();
        return infoView;
    }

    /// <summary>
    /// Makes sure the fade overlay exists and tints its "Sprite" child, without starting any tween.
    /// </summary>
    public static void CreateFade(Color color) {
        var objFade   = GetFadeObject();
        if (objFade == null) {
            // 作成
            var cameraCmn = GetCameraObject();
            objFade = cGameObjectUtl.CreateGameObject(
                "Prefabs/Gui/Menu/Common/Fade",
                cameraCmn.transform
            );
        }
        var objSprite = cGameObjectUtl.FindInChildren(objFade, "Sprite");

        // 色
        UISprite sprite = objSprite.GetComponent<UISprite>();
        sprite.color = color;
    }
    /// <summary>
    /// A type of 0 gives black and any other value gives white. A dir of 0 plays tween group 101
    /// and any other value plays group 100. A duration at or below float.Epsilon keeps the prefab's
    /// own duration. The callback is registered on the same tween group.
    /// </summary>
    public static UITweener StartFade(int type, int dir, float duration, EventDelegate.Callback callback = null) {
        Color color = (type == 0) ? Color.black : Color.white;
        int tweenVal = (dir == 0) ? 101 : 100;
        var objFade = GetFadeObject();
        if (objFade == null) {
            // 作成
            var cameraCmn = GetCameraObject();
            objFade = cGameObjectUtl.CreateGameObject(
                "Prefabs/Gui/Menu/Common/Fade",
                cameraCmn.transform
            );
        }
        var objSprite   = cGameObjectUtl.FindInChildren(objFade, "Sprite");

        //  色
        UISprite sprite = objSprite.GetComponent<UISprite>();
        sprite.color = color;

        UITweener tween = null;
        if (duration <= float.Epsilon) {
            // ゼロの場合はデフォ値のまま再生
            tween = cTweenUtl.PlayTween(objSprite, tweenVal);
        }
        else {
            tween = cTweenUtl.PlayTween(objSprite, tweenVal, duration);
        }
        cTweenUtl.AddTweenFinishEvent(objSprite, callback, tweenVal);

        return tween;
    }

    /// <summary>
    /// Destroys the overlay if it exists; the next CreateFade or StartFade rebuilds it from the
    /// prefab.
    /// </summary>
    public static void DeleteFade () {
        GameObject  objFade   = GetFadeObject();
        if (objFade) {
            GameObject.Destroy (objFade);
        }
    }

    private static GameObject GetFadeObject() {
        GameObject    cameraCmn   = GetCameraObject();
        GameObject    objFade     = cGameObjectUtl.FindInChildren(cameraCmn, "Fade");
        return          objFade;
    }
    
    private static GameObject GetCameraObject() {
        // Unity's == treats a destroyed object as null, so the cached camera is searched for again
        // after it is destroyed.
        if (UICamera == null) {
            UICamera = cGameObjectUtl.FindInChildren(cSceneLoader.GetMan().GetGUIRoot(), "Camera");
        }
        return UICamera;
    }

    /// <summary>
    /// Toggles NGUI's UICamera event component, which is separate from the Unity Camera that
    /// EnableCamera toggles; logs an error when the component is missing.
    /// </summary>
    public static void EnableUICamera(bool bActive) {
        var     go = GetCameraObject();
        var     uiCamera = go.GetComponent<UICamera> ();
        if (uiCamera == null) {
            Debug.LogError("no UICamera");
            return;
        }
        uiCamera.enabled = bActive;
    }
    /// <summary>
    /// Returns false both when the component is missing and when it is disabled.
    /// </summary>
    public static bool IsEnableUICamera() {
        var     go = GetCameraObject();
        var     uiCamera = go.GetComponent<UICamera> ();
        if (uiCamera == null) {
            return false;
        }
        return uiCamera.enabled;
    }

    public static void EnableCamera(bool bActive) {
        var     go = GetCameraObject();
        var     camera = go.GetComponent<Camera> ();
        if (camera == null) {
            Debug.LogError("no Camera");
            return;
        }
        camera.enabled = bActive;
    }
    public static bool IsEnableCamera() {
        var     go = GetCameraObject();
        var     camera = go.GetComponent<Camera> ();
        if (camera == null) {
            return false;
        }
        return camera.enabled;
    }
}
