using UnityEngine;

/// <summary>
/// 距離メーター: shows the distance to the opponent with the icon of cDistanceMeter's relation
/// (ahead or behind), whose size shrinks with the distance; a narrow gap shows neither.
/// </summary>
public class cDistanceMeterUI : MonoBehaviour
{
	private cDistanceMeter Meter = new cDistanceMeter();
	private cGameObjectList ObjectList;
	private cDistanceMeter.eRelation[] Relations = new cDistanceMeter.eRelation[] {
		cDistanceMeter.eRelation.Superior,
		cDistanceMeter.eRelation.Inferior,
	};

	private void Start()
	{
		this.ObjectList = new cGameObjectList(this.gameObject);
		// The icon sizes of the prefab are the full sizes that ImageSize scales.
		for (int i = 0; i < this.Relations.Length; i++) {
			this.ObjectList.AddRange(new string[] { this.Meter.ObjectName(this.Relations[i]) });
			UIWidget sprite = this.GetWidget(this.Meter.SpriteName(this.Relations[i]));
			if (sprite != null) {
				this.Meter.IconSizes[i][0] = sprite.width;
				this.Meter.IconSizes[i][1] = sprite.height;
			}
		}
	}

	private void Update()
	{
		cPlayerManager man = cPlayerManager.GetManager();
		if (man == null || man.GetPlayer(0) == null || man.GetPlayer(1) == null) {
			return;
		}

		// Positive while the opponent leads.
		float dist = man.DistMileage(1, 0);
		cDistanceMeter.eRelation relation = this.Meter.InRange(dist);
		int idx = System.Array.IndexOf(this.Relations, relation);
		this.ObjectList.ChangeActive(this.Meter.ObjectName(relation));
		if (idx < 0) {
			return;
		}

		Transform label = this.transform.Find(this.Meter.LabelName(relation));
		if (label != null) {
			cNguiUtl.SetLabel(label, this.Meter.DistanceText(dist));
		}

		UIWidget sprite = this.GetWidget(this.Meter.SpriteName(relation));
		if (sprite != null && this.Meter.ChangableImageSize()) {
			float scale = this.Meter.ImageSize(dist);
			sprite.width = Mathf.RoundToInt(this.Meter.IconSizes[idx][0] * scale);
			sprite.height = Mathf.RoundToInt(this.Meter.IconSizes[idx][1] * scale);
		}
	}

	private UIWidget GetWidget(string path)
	{
		Transform trans = this.transform.Find(path);
		return (trans != null) ? trans.GetComponent<UIWidget>() : null;
	}
}
