/*
 * Empty class with a constructor that does nothing and no state.
 */
using UnityEngine;

public class MyConfigure {
	public MyConfigure() {
	}
}
