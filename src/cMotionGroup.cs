/*
 * Loads the motion group asset for a personality id from the Data asset bundle, logging an error
 * and returning null when nothing loads.
 */
using UnityEngine;

public class cMotionGroup
{
	public static oMotionGroup LoadMotionGroup( int nPsnId )
	{
		string bundleName = "Data";
		string assetName = cFilename.MakeMotionGroupFilename( nPsnId );
		

		FactoryAssetFromAssetBundle<oMotionGroup> motionGroupContainerAsset = new FactoryAssetFromAssetBundle<oMotionGroup>();

		oMotionGroup motionGroupContainer = motionGroupContainerAsset.load( bundleName, assetName );

		if( motionGroupContainer == null ){
			Debug.LogError( "MotionGroupContainer load failed." );
		}

		return motionGroupContainer;
	}
}
