/*
 * A Unity asset that holds one mission category's serialized display data, loaded by category id
 * when the category list is built. Each property reads and writes its backing field directly.
 */
using UnityEngine;

public class cMissionCategoryData : ScriptableObject {

	#region Field

	[SerializeField]
	private string id;

	[SerializeField]
	private string nameId;

	[SerializeField]
	private int detailId;

	[SerializeField]
	private string open;

	[SerializeField]
	private int level;

	[SerializeField]
	private string rank;
	#endregion  // Field end

	#region Property

	public string Id {
		get { return id; }
		set { this.id = value; }
	}
	
	/// <summary>
	/// Returns the stored nameId as is; the category list uses it as the displayed category name.
	/// </summary>
	public string Name {
		get { return nameId; }
		set { this.nameId = value; }
	}


	public int Detail {
		get { return detailId; }
		set { this.detailId = value; }
	}

	public string Open {
		get { return this.open; }
		set { this.open = value; }
	}

	public int Level {
		get { return this.level; }
		set { this.level = value; }
	}

	public string Rank {
		get { return this.rank; }
		set { this.rank = value; }
	}

	#endregion  // Property end


}
