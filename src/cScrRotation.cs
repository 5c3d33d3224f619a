/*
 * Spins its object every frame by updateDegree and, on each enable, applies a random starting turn
 * on the axes whose flag is set.
 */
using UnityEngine;
using System;

public class cScrRotation : MonoBehaviour {

    //回転角度
    [SerializeField]
    private Vector3 updateDegree;

    //ランダム値を使用X軸
    [SerializeField]
    private bool randomInitializeXAxis;

    //ランダム値を使用Y軸
    [SerializeField]
    private bool randomInitializeYAxis;

    //ランダム値を使用Z軸
    [SerializeField]
    private bool randomInitializeZAxis;

    //軸が有効であった場合指定したランダム値の最小値
    [SerializeField]
    private Vector3 initializeValueMin;

    //軸が有効であった場合指定したランダム値の最大値
    [SerializeField]
    private Vector3 initializeValueMax;

	/// <summary>
	/// Rotate takes degrees per call with no deltaTime, so speed follows frame rate, e.g. 2 degrees
	/// on Z at 60 frames per second is 120 degrees per second.
	/// </summary>
	void Update ()
    {
        // 指定した回転
        this.gameObject.transform.Rotate(updateDegree);
    }

    private void OnEnable()
    {
        var rotation = new Vector3(0f,0f,0f);

        if (randomInitializeXAxis)
        {
            rotation.x = UnityEngine.Random.Range(this.initializeValueMin.x, this.initializeValueMax.x);
        }

        if (randomInitializeYAxis)
        {
            rotation.y = UnityEngine.Random.Range(this.initializeValueMin.y, this.initializeValueMax.y);
        }

        if (randomInitializeZAxis)
        {
            rotation.z = UnityEngine.Random.Range(this.initializeValueMin.z, this.initializeValueMax.z);
        }

        // Rotate is relative, so each enable adds a new random offset on top of the current
        // rotation instead of resetting it; axes without a flag add 0.
        this.transform.Rotate(rotation.x, rotation.y, rotation.z);
    }
}
