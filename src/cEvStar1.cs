using UnityEngine;

/// <summary>
/// 星表示.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEvStar1")]
public class cEvStar1 : MonoBehaviour {
	/// <summary>
	/// 星_sp.
	/// </summary>
	[SerializeField]
	UISprite m_sprite;

	/// <summary>
	/// fillAmount 0.5 半分に.
	/// </summary>
	public void SetHalf() {
		if(m_sprite != null) {
			// Only the sprite fill is halved; the object keeps its full slot in the grid.
			m_sprite.fillAmount = 0.5f;
		}
	}
}
