/*
 * Fades out one sound category over the step's duration: Type 0 fades the BGM, 1 fades sound
 * effects, and any other value fades the jingle.
 */
using UnityEngine;

public class cScnSeqSoundFadeView : cScnSeq1View
{
	#region member

	private	int				mType;

	#endregion

	public	cScnSeqSoundFadeView()
		: base()
	{
	}

	public	void	SetInfo(zScn.oScnSeqSoundFade scnSeq)
	{
		base.SetInfo(scnSeq);
		this.mType	= scnSeq.Type;
	}

	protected	override	void	PlayProcess()
	{
		if (this.mType == 0) {
			SoundController.Instance.FadeOutBGM(this.mDuration);
		}
		else if (this.mType == 1) {
			SoundController.Instance.FadeOutSE(this.mDuration);
		}
		else {
			SoundController.Instance.FadeOutJingle(this.mDuration);
		}
	}
}
