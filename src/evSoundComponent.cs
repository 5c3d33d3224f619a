using UnityEngine;

/// <summary>
/// evサウンドコンポーネント.
/// </summary>
public class evSoundComponent : MonoBehaviour
{
	/// <summary>
	/// BGMセット.
	/// </summary>
	/// <param name="nBgmId">BGMID.</param>
	public void PlayBgm(int nBgmId)
	{
		// BGM is started with the flag true, while jingle and SE are started with false.
		SoundController.Instance.PlayBgm(nBgmId, true);
	}
	/// <summary>
	/// ジングルセット.
	/// </summary>
	/// <param name="nJingleId">JingleID.</param>
	public void PlayJingle(int nJingleId)
	{
		SoundController.Instance.PlayJingle(nJingleId, false);
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="nSeId">SE id.</param>
	public void PlaySe(int nSeId)
	{
		SoundController.Instance.PlaySe(nSeId, false);
	}
	
	/// <summary>
	/// ボイス再生
	/// </summary>
	/// <param name="nLineId">Line identifier.</param>
	public void PlayVoice(int nLineId)
	{
		SoundController.Instance.PlayVoice(nLineId);
	}
	
	/// <summary>
	/// 全停止
	/// </summary>
	public void StopSound()
	{
		SoundController.Instance.StopSound();
	}
	
	/// <summary>
	/// BGM停止
	/// </summary>
	public void StopBgm()
	{
		SoundController.Instance.StopBGM();
	}

	/// <summary>
	/// SE停止
	/// </summary>
	public void StopSe()
	{
		SoundController.Instance.StopSFX();
	}

	/// <summary>
	/// ジングル停止.
	/// </summary>
	public void StopJingle()
	{
		SoundController.Instance.StopJingle();
	}

	/// <summary>
	/// ボイス停止
	/// </summary>
	public void StopVoice()
	{
		SoundController.Instance.StopVoice();
	}
	/// <summary>
	/// SE　ガチャジェム　通常
	/// </summary>
	public void SE_Jem1()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Jem, false);
	}
	/// <summary>
	/// SE　ガチャ　ドアを閉じる
	/// </summary>
	public void SE_CloseDoor()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_CloseDoor, false);
	}
	/// <summary>
	/// SE　ガチャ　演出切り替え（決定）
	/// </summary>
	public void SE_Decide()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Decide, false);
	}
	/// <summary>
	/// SE　ガチャ　演出切り替え（スライド）
	/// </summary>
	public void SE_Slide()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Slide, false);
	}
	/// <summary>
	/// SE　ガチャ　スポットライト
	/// </summary>
	public void SE_SpotLight()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_SpotLight, false);
	}
	/// <summary>
	/// SE　ガチャ　シェイク
	/// </summary>
	public void SE_Shake()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Shake, false);
	}
	/// <summary>
	/// SE　ガチャ　フラッシュ
	/// </summary>
	public void SE_Flash()
	{
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.Gacha_Flash, false);
	}



	/// <summary>
	/// ジングル　ガチャ　商品を手に入れられた
	/// </summary>
	public void Jingle_Item()
	{
		SoundController.Instance.StopJingle();
		SoundController.Instance.PlayJingle(SoundController.JingleSituation.GachaItem, -1);
	}
}
