using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of children of one root, kept under the paths they were found by, of which one at a
/// time is shown.
/// </summary>
public class cGameObjectList
{
	private GameObject Root;
	private Dictionary<string, GameObject> ObjectList = new Dictionary<string, GameObject>();

	public cGameObjectList(GameObject root)
	{
		this.Root = root;
	}

	/// <summary>
	/// Adds the children at the paths; a missing child is left out.
	/// </summary>
	public void AddRange(string[] names)
	{
		foreach (string name in names) {
			Transform child = this.Root.transform.Find(name);
			if (child == null) {
				continue;
			}
			this.ObjectList[name] = child.gameObject;
		}
	}

	/// <summary>
	/// Shows the child added under name and hides the others; a name not in the list hides all.
	/// </summary>
	public void ChangeActive(string name)
	{
		foreach (KeyValuePair<string, GameObject> pair in this.ObjectList) {
			pair.Value.SetActive(pair.Key == name);
		}
	}
}
