/*
 * Runs cScrDressUp2.co_ChangeEquip on the main doll with the equipment copies taken in Init,
 * holding the listener between Enter and Exit.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public partial class cScrDressSelect : cScrDollMenuBase {
	IEnumerator co_ChangeEquip( IWaitListener listener ) {
		listener.Enter( this );
		
		if( mDoll != null ) {
			cMenuDollParameterInfo param0 = mDoll.ParamInfo;
			if( param0 != null ) {
				yield return StartCoroutine( cScrDressUp2.co_ChangeEquip( mDoll , param0 , m_orgParamEquip , m_orgVisualEquip ) );
			}
		}
		
		listener.Exit( this );
	}
}
