/*
 * Lets a comic page report that it has finished: onFinished passes the call to the page manager
 * set through Parent.
 */
using UnityEngine;

[AddComponentMenu("04g/StartComic/cStartComicPage1View")]
public class cStartComicPage1View : MonoBehaviour {
	private cStartComicPageManager m_parent;

	public cStartComicPageManager Parent{
		set{
			m_parent = value;
		}
	}

	public void onFinished(){
		if( m_parent == null ){
			Debug.LogError( "no parent." );
			return;
		}
		m_parent.onFinished();
	}
}
