using UnityEngine;

/// <summary>
/// 1ランク表示.
/// 詰めて表示していく.
/// </summary>
[AddComponentMenu("obrerix/EventSkill/cEvRank1View")]
public class cEvRank1View : MonoBehaviour {
	/// <summary>
	/// star配置用grid.
	/// </summary>
	[SerializeField]
	UIGrid m_uiGrid;

	/// <summary>
	/// 通常prefab.
	/// </summary>
	[SerializeField]
	cEvStar1 m_prefabNormal;

	/// <summary>
	/// 空star prefab.
	/// </summary>
	[SerializeField]
	cEvStar1 m_prefabEmpty;

	/// <summary>
	/// 上がるstar prefab.
	/// </summary>
	[SerializeField]
	cEvStar1 m_prefabUp;

	/// <summary>
	/// 下がるstar prefab.
	/// </summary>
	[SerializeField]
	cEvStar1 m_prefabDown;

	/// <summary>
	/// 時間用.
	/// </summary>
	int m_time;

	/// <summary>
	/// type指定からstar prefabを取得します.
	/// </summary>
	/// <returns>star prefab</returns>
	/// <param name="type0">type0.</param>
	private cEvStar1 GetStarPrefab(eStarType type0) {
		cEvStar1 find = null;
		switch(type0) {
			case eStarType.Normal:
			find = m_prefabNormal;
			break;
			case eStarType.Empty:
			find = m_prefabEmpty;
			break;
			case eStarType.Up:
			find = m_prefabUp;
			break;
			case eStarType.Down:
			find = m_prefabDown;
			break;
		}
		return find;
	}

	/// <summary>
	/// 星を表示する.
	/// type:Normalで表示するが、grid上のstar配置方法が通常と異なる.
	/// </summary>
	/// <param name="nStars">星の数.</param>
	/// <param name="type0">type0.</param>
	public void SetStars(int nStars, eStarType type0) {
		if(m_uiGrid == null) {
			return;
		}

		// ランクで上限にする.
		if(nStars > 16) {
			nStars = 16;
		}

		// prefab取得 prefabがあればそのgameObject化.
		cEvStar1 prefab0 = GetStarPrefab(type0);
		if(prefab0 == null) {
			Debug.LogError("no star-prefab. type:"+type0.ToString());
			return;
		}

		// 子消す.
		cGameObjectUtl.RemoveChildren(m_uiGrid.gameObject);

		// 半分と通常に分ける.
		int half = nStars % 2;
		int normal = (nStars - half) / 2;

		// 通常.
		for(int i = 0; i < normal; i++) {
			GameObject temp = Instantiate(prefab0.gameObject) as GameObject;
			cGameObjectUtl.SetParent(temp, m_uiGrid.gameObject, false);
		}

		// 半分.
		if(half != 0) {
			GameObject temp = Instantiate(prefab0.gameObject) as GameObject;
			cEvStar1 star0 = temp.GetComponent<cEvStar1>();
			if(star0 != null) {
				star0.SetHalf();
			}
			cGameObjectUtl.SetParent(temp, m_uiGrid.gameObject, false);
		}

		// Restarting the counter makes Update reposition the grid on the next frame, after the new
		// children are in place.
		m_time = 0;
	}

	void Update() {
		// The grid is repositioned only on the frame where the counter reaches 1; later frames
		// leave the layout alone.
		m_time++;
		if(m_time == 1
		&& m_uiGrid != null
		){
			m_uiGrid.Reposition();
		}
	}
}
