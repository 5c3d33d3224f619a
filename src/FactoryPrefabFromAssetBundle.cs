/*
 * Binds the generic asset-bundle factory to GameObject as its asset type.
 */
using UnityEngine;

public class FactoryPrefabFromAssetBundle : FactoryAssetFromAssetBundle<GameObject>{
}
