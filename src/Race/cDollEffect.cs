using UnityEngine;

namespace Race
{
/// <summary>
/// エフェクト情報クラス
/// </summary>
public class cDollEffect
{
	/// <summary>
	/// Never negative: Decrement stops at zero, so extra removals cannot leave a debt that a later
	/// Add would have to repay.
	/// </summary>
	private int RefCount = 0;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="groupId">グループID</param>
	/// <param name="effectName">エフェクト名</param>
	/// <param name="obj">Object.</param>
	public cDollEffect(int groupId, string effectName, GameObject obj) 
	{
		this.GroupId = groupId;
		this.EffectName = effectName;
		this.Effect = obj;
		this.RefCount = 0;
		// A new entry starts with one reference, standing for the Add that created it.
		this.Increment();
	}
	//! グループID
	public int GroupId { private set; get; }

	//! エフェクト名
	public string EffectName { private set; get; }

	//! ゲームオブジェクト
	public GameObject Effect { private set; get; }

	/// <summary>
	/// 参照数を１つ増やす
	/// </summary>
	public void Increment()
	{ 
		++RefCount;
	}

	/// <summary>
	/// 参照数を１つ減らす
	/// </summary>
	public void Decrement() 
	{
		--RefCount;
		if (RefCount < 0) {
			RefCount = 0;
		}
	}

	/// <summary>
	/// 参照有無
	/// </summary>
	/// <returns></returns>
	public bool ExistsReference()
	{
		return RefCount > 0;
	}
}
}
