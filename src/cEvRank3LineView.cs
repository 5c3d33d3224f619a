using UnityEngine;

/// <summary>
/// 3種類Rank表示.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEvRank3LineView")]
public class cEvRank3LineView : MonoBehaviour {
	/// <summary>
	/// 空き.
	/// </summary>
	[SerializeField]
	cEvRank1View m_empty;

	/// <summary>
	/// 上がる.
	/// </summary>
	[SerializeField]
	cEvRank1View m_up;

	/// <summary>
	/// 下がる.
	/// </summary>
	[SerializeField]
	cEvRank1View m_down;

	/// <summary>
	/// 通常.
	/// </summary>
	[SerializeField]
	cEvRank1View m_normal;

	/// <summary>
	/// rankを星表示.
	/// </summary>
	/// <param name="nStar">星の数.</param>
	/// <param name="nCapacity">星の最大数.</param>
	/// <param name="nUp">上がる数.</param>
	/// <param name="nDown">下がる数.</param>
	public void SetStars(int nStar, int nCapacity, int nUp = 0, int nDown = 0) {
		// Four rows are layered: empty slots underneath, then up and down, with the normal row set
		// last.
		if(m_empty != null) {
			m_empty.SetStars(nCapacity, eStarType.Empty);
		}
		if(m_up != null) {
			m_up.SetStars(nUp, eStarType.Up);
		}
		if(m_down != null) {
			m_down.SetStars(nDown, eStarType.Down);
		}
		if(m_normal != null) {
			m_normal.SetStars(nStar, eStarType.Normal);
		}
	}

	/// <summary>
	/// rankを星で表示.
	/// </summary>
	/// <param name="nCapacity">星の最大数.</param>
	/// <param name="nBefore">before.</param>
	/// <param name="nAfter">after.</param>
	public void SetChanges(int nCapacity, int nBefore, int nAfter) {
		int nNormal, nUp, nDown;
		nNormal = nUp = nDown = 0;
		if(nBefore == nAfter) {
			nNormal = nBefore;
		}else if(nBefore < nAfter) {
			nNormal = nBefore;
			nUp = nAfter;
		}else {
			nNormal = nAfter;
			nDown = nBefore;
		}
		SetStars(nNormal, nCapacity, nUp, nDown);
	}
}
