/*
 * Fades all of a timing pointer's child sprites from opaque to transparent over limitTime seconds,
 * then destroys the pointer. The coroutine runs on the cRound component of the scene object named
 * Round, and nothing happens if that object does not exist.
 */
using UnityEngine;
using System.Collections;

public class cTimingPointerUI : MonoBehaviour {
	
    public void PlayDestroyAnimation(float limitTime=0.0f){
        GameObject obj = GameObject.Find("Round");
        if(obj == null) return;
        obj.GetComponent<cRound>().CallCoroutine(co_PlayDestroyAnimation(limitTime));
    }
    
    private IEnumerator co_PlayDestroyAnimation(float limitTime){
        TweenAlpha[] tweens = gameObject.GetComponentsInChildren<TweenAlpha>(true);
        // Disabling the alpha tweens keeps them from also changing alpha during the manual fade.
        foreach(TweenAlpha tween in tweens) tween.enabled = false;
        UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(true);
        float alpha = 1.0f;
        float time = 0.0f;
        // A limitTime of 0 or less destroys the object at once. With 0.5 and frames of 0.1
        // seconds, alpha goes 0.8, 0.6 and so on down to 0.
        if(limitTime > 0.0f){
            while(alpha > 0.0f){
                time += Time.deltaTime;
                alpha = Mathf.Lerp(1.0f,0.0f,time / limitTime);
                foreach(UISprite sprite in sprites) sprite.alpha = alpha;
                yield return null;
            }
        }
        // Checks that this object still exists after the frames spent fading before destroying it.
        if(this != null && gameObject != null) Destroy(gameObject);
    }
    
}
