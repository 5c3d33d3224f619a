/*
 * In every LateUpdate, moves the object a further 3200 units down its local y axis, so the offset
 * accumulates.
 */
using UnityEngine;


public class cGachaMaterialAnim : MonoBehaviour {
    public void LateUpdate() {
        Vector3 pos = transform.localPosition;
        pos.y -= 3200;
        transform.localPosition = pos;
    }
}
