using UnityEngine;

// モデルにキャラアニメーションをつなげて再生する。
public class CharaAnimationTsunagi : MonoBehaviour {
	
	// Animationコンポーネント
	public Animation mAnimation;
	
	// 再生するアニメーション名
	public string[] mAnimationNames;
	
	// いまのアニメId
	private int mId;
	
	// 再生開始
	void Start () {
		// 再生してみる
		mAnimation.Play (mAnimationNames[ mId ]);
	}
	
	// 更新した
	void Update () {
		// もしいまのアニメが再生が終わったら...
		if (!mAnimation.IsPlaying (mAnimationNames[ mId ])) {
			// Idを進める
			mId++;
			
			// もしIdが無効な値だったら
			if (mId >= mAnimationNames.Length || string.IsNullOrEmpty (mAnimationNames[ mId ])) {
				// 止まる
				enabled = false;
			} else {
				// 再生する
				mAnimation.Play (mAnimationNames[ mId ]);
			}
		}
	}
}
