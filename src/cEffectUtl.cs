/*
 * Computes a particle scale factor that grows with the distance between the screen's
 * width-to-height ratio and 2:3.
 */
using UnityEngine;

public class cEffectUtl {
    //-----------------------------------------------------

    private static float GetDisplayAspectRatio() {
        return (float)Screen.width / (float)Screen.height;
    }
    //-----------------------------------------------------

    public static float AdjustParticleScale() {
        float aspbase = 2.0f / 3.0f;  // デフォは 320 x 480 = 2:3
        float aspnow = GetDisplayAspectRatio();
        // For example, 640x960 gives 1.0. 1080x1920 gives 1 + |0.5625 - 0.667| ≈ 1.104. Landscape
        // 1920x1080 gives about 2.111.
        return 1.0f + Mathf.Abs(aspnow - aspbase);
    }
}
