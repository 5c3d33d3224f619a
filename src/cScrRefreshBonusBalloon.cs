/*
 * Shows a balloon once a refresh bonus can be received. While IsEnableRefresh is set and the
 * balloon has not been shown, Update asks cDataUpdateSignalsUtl at most once per m_checkInterval
 * seconds. The first positive answer shows the balloon and sets AlreadyEnabled, which stops
 * further checks.
 */
using UnityEngine;

public class cScrRefreshBonusBalloon : MonoBehaviour
{
	// ***** シリアライズフィールド

	// チェックの間隔
	[SerializeField]
	private float m_checkInterval = 1f;

	[SerializeField]
	private GameObject m_balloonObject;

    // ***** プロパティ

	// 一度吹き出しを有効にしたか
	public bool AlreadyEnabled
	{
		get
		{
			return m_alreadyEnabled;
		}
		
		set
		{
			m_alreadyEnabled = value;
		}
	}

	// リフレッシュボーナスの受け取り可能フラグ
	public bool IsEnableRefresh
	{
		get
		{
			return m_isEnableRefresh;
		}
		set
		{
			m_isEnableRefresh = value;
		}
	}

	// ***** private フィールド
	private bool m_alreadyEnabled = false;

	private float m_prevCheckTime = 0f;

	// リフレッシュボーナスの受け取り可能フラグ
	private bool m_isEnableRefresh = false;

	// ***** MonoBehaviourコールバック
	void Start()
	{
		// Start resets both flags, so values set before it runs are lost.
		AlreadyEnabled = false;
		IsEnableRefresh = false;
		
		m_prevCheckTime = 0f;
	}

	void Update()
	{
		// まだ一度も吹き出しを有効にしていない
		if(AlreadyEnabled == false)
		{
			// リフレッシュボーナスのフラグがON
			if(IsEnableRefresh == true)
			{
				var time = Time.time;
				// With the default interval of 1, a check at time 5.0 blocks the next one until
				// 6.0; the first check runs as soon as Time.time reaches 1.
				if(time >= m_prevCheckTime + m_checkInterval)
				{
					m_prevCheckTime = time;

					// リフレッシュボーナスがある
					if(cDataUpdateSignalsUtl.isReceivableDailyAlternationBonus())
					{
						SetBalloonActive(true);

						AlreadyEnabled = true;
					}
				}
			}
		}
	}

	// ***** publicメソッド

	/// <summary>
	/// 吹き出しのアクティブを設定する
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetBalloonActive(bool isActive)
	{
		if(m_balloonObject != null)
		{
			m_balloonObject.SetActive(isActive);
		}
	}
}
