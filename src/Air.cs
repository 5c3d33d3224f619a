/*
 * Pushes a set of physics joints along z while a watched object moves forward in z. Start saves
 * each joint's original mass; Update compares the object's z with last frame's z and either pushes
 * the joints with a fixed mass or gives them back their saved masses.
 */
using UnityEngine;

public class Air : MonoBehaviour
{
    public GameObject yObj;

    public GameObject[] joints;

    public bool debugMode;
    /// <summary>
    /// Watched object's z from the previous Update; it starts at 0, so the first frame compares
    /// against 0.
    /// </summary>
    private float zPos;

    public float mass = 1.5f;
    public float velocityZ = -55.0f;

    private int jointsSize;
    private float[] massBack;

    void Start()
    {
        if (joints == null)
            return;

        jointsSize = joints.Length;
        massBack = new float[joints.Length];

        for (int i = 0; i < jointsSize; i++)
        {
            if (joints[i] != null)
                massBack[i] = joints[i].rigidbody.mass;
        }
    }

    void Update()
    {
        if (yObj == null)
            return;

        var yPos = yObj.transform.position;
        if (yPos.z - zPos > 0.05f)
        {
            for (int i = 0; i < jointsSize; i++)
            {
                if (joints[i] != null)
                {
                    // The force scales with frame time: at 60 fps, -55 * 100 / 60 is about -92 per
                    // frame.
                    joints[i].rigidbody.AddForce(0, 0, velocityZ * 100 * Time.deltaTime);
                    joints[i].rigidbody.mass = mass;
                }
            }
        }
        else
        {
            for (int i = 0; i < jointsSize; i++)
            {
                if (joints[i] != null)
                {
                    if (debugMode)
                    {
                        joints[i].rigidbody.mass = mass;
                    }
                    else
                    {
                        // Masses saved in Start are restored here unless debugMode keeps the fixed
                        // mass on.
                        joints[i].rigidbody.mass = massBack[i];
                    }
                }
            }
        }

        zPos = yObj.transform.position.z;
    }
}
