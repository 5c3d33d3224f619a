/*
 * Draws a full-screen texture whose alpha is mCount on every GUI pass. From creation it raises
 * mCount by mSpeed each frame until it reaches 1; StartFadeIn makes it lower mCount until it drops
 * below 0, then destroys the texture and the component.
 */
using UnityEngine;

public class cFade : MonoBehaviour 
{
	/// <summary>
	/// Per-frame step, not scaled by time, so going from 0 to 1 takes about 50 frames.
	/// </summary>
	private float		mSpeed = 0.02f;

	private Texture2D	mTexture;
	private bool		mbFadeStartFlag = true;
	private bool		mbFadeInFlag;
	private float		mCount;

	void Awake()
	{
		mTexture = new Texture2D( 1, 1 );
	}

	void Start()
	{
	}

	void Update()
	{
		if( mbFadeStartFlag == false ) return;

		if( mbFadeInFlag == true ) 
		{
			if( mCount < 0.0f ) 
			{
				mbFadeStartFlag = false;
				Destroy( mTexture );
				Destroy( this );
			}
			else
				mCount -= mSpeed;
		} 
		else 
		{
			if( mCount >= 1.0f ) 
			{
				mbFadeStartFlag = false;
			}
			else
				mCount += mSpeed;
		}
	}


	void OnGUI()
	{
		mTexture.SetPixel( 0, 0, new Color( 255,255,255, mCount ) );
		mTexture.Apply();
		GUI.DrawTexture( new Rect(0,0,Screen.width,Screen.height), mTexture );	
	}

	void OnApplicationQuit()
	{
		Destroy( mTexture );
	}

	public void StartFadeIn() 
	{
		mbFadeStartFlag = true;
		mbFadeInFlag = true;
	}

	public bool IsFade() { return mCount > 0.0f; }

	public bool IsFadeIn() { return (mbFadeStartFlag && mbFadeInFlag); }

	public bool IsFadeOut() { return (mbFadeStartFlag && mbFadeInFlag == false); }
}
