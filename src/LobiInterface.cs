/*
 * Static wrapper that passes recording, posting and playback calls to LobiRecBridge.
 * StartRecording either configures the mic, volumes and wipe and then starts capture, or shows a
 * dialog when the device is unsupported.
 */
using UnityEngine;
using Kayac.Lobi.SDK;

//ロビ動画機能共通のインターフェース
//UI非対応の動画機能などと切り替える場合はここで分岐を判定する
public class LobiInterface
{
	public static void SetupSampleRate() {
	}
	public static void StartRecording(bool isMicEnabled, bool isInCameraEnabled) {
		// On a supported device, every recording setting is sent before StartCapturing.
		if (IsSupported()) {
			LobiRecBridge.SetMicEnable(isMicEnabled);
			LobiRecBridge.SetMicVolume (1.0f);
			LobiRecBridge.SetGameSoundVolume (0.2f);

			if (isInCameraEnabled) {
				LobiRecBridge.SetLiveWipeStatus (LobiRecBridge.LiveWipeStatus.InCamera);
			}
			else {
				LobiRecBridge.SetLiveWipeStatus (LobiRecBridge.LiveWipeStatus.None);
			}
			// Wipe position and size are set even when the wipe status is None.
			LobiRecBridge.SetWipePositionX (10f);
			LobiRecBridge.SetWipePositionY (360f);
			LobiRecBridge.SetWipeSquareSize (100f);
			LobiRecBridge.SetCapturePerFrame (2);
			LobiRecBridge.StartCapturing();
		} else {
			cScrCommon.ShowDialogOK(
				"録画非対応", 
				"ご利用の端末は対応しておりません。", 
				string.Empty, null, null, 0);
		}
	}
	/// <summary>
	/// Unlike StartRecording, this makes no IsSupported check.
	/// </summary>
	public static void StopRecording() {
		LobiRecBridge.StopCapturing();
	}
	public static void PresentLobiPost() {
		LobiRecBridge.PresentLobiPost("【ないろん】なないろランガールズ　プレイ動画", string.Empty, 0L, "nairon");
	}
	public static void PresentLobiPlay() {
		LobiRecBridge.PresentLobiPlay();
	}
	public static bool IsCapturing() {
		return LobiRecBridge.IsCapturing();
	}
	public static bool IsSupported() {
		return LobiRecBridge.IsSupported();
	}
}
