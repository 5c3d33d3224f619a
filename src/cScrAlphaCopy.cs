/*
 * Each frame, copies the alpha of a sprite on a serialized source object onto this object's own
 * UISprite. If either sprite is missing, no copy happens.
 */
using UnityEngine;

public class cScrAlphaCopy : MonoBehaviour {
	/// <summary>
	/// アルファを取得できるオブジェクトをセット
	/// </summary>
	[SerializeField]
	private GameObject sourceObject;

	private UISprite targetSprite;
	private UISprite sourceSprite;
	
	void Awake(){
		targetSprite = gameObject.GetComponent<UISprite>();
		if(sourceObject != null){
			// The source sprite is looked up only once here, so assigning sourceObject after Awake
			// has no effect.
			sourceSprite = sourceObject.GetComponent<UISprite>();
		}
	}

	void Update(){
		if(sourceSprite != null){
			SetAlpah(sourceSprite.alpha);
		}
	}
	
	public void SetAlpah(float alpha){
		if(targetSprite != null){
			targetSprite.alpha = alpha;
		}
	}
}
