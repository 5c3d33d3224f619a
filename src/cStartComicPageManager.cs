/*
 * Plays the start comic page by page. Start counts the pages and shows page 0. Each page's
 * cStartComicPage1View then calls onFinished, which hides the current page and shows the next one.
 * After the last page it calls OnFinished on the cScrStartComic parent.
 */
using UnityEngine;

[AddComponentMenu("04g/StartComic/cStartComicPageManager")]
public class cStartComicPageManager : MonoBehaviour {
	[SerializeField] private string[] m_pages;
	[SerializeField] private GameObject m_pageRoot;
	private cScrStartComic m_parent;
	private int m_currentPage;
	private int m_totalPages;
	private GameObject[] m_pagePrefabs;

	public cScrStartComic Parent{
		set{
			m_parent = value;
		}
	}

	private GameObject LoadPage(int nPageNum){
		// Each entry must have the form "bundle/asset", and both parts are trimmed. For example,
		// "Comic / page01" loads the asset "page01" from the bundle "Comic". An entry with no
		// slash throws an IndexOutOfRangeException at param[1].
		string strPageName = m_pages[nPageNum];

		string[] param = strPageName.Split( '/' );

		string bundle_name = param[0].Trim();
		string asset_name = param[1].Trim();
		Debug.LogError( "load bundle:" + bundle_name + " file:" + asset_name );
		FactoryAssetFromAssetBundle<GameObject> factory_bg = new FactoryAssetFromAssetBundle<GameObject>();
		GameObject page = factory_bg.load( bundle_name, asset_name );
		if (page == null) {
			Debug.LogError ("no StartComic-data." + strPageName);
			return null;
		}

		page = Instantiate( page ) as GameObject;

		return page;
	}

	private void ErasePage(int nPageNum){
		if (m_pagePrefabs [nPageNum] == null) {
			return;
		}
		m_pagePrefabs[nPageNum].SetActive( false );
	}

	private void DisplayPage(int nPageNum){
		GameObject page = LoadPage(nPageNum);
		if (page == null) {
			// A page that fails to load is skipped. onFinished treats it as the current page and
			// moves on to the next one.
			m_currentPage = nPageNum;
			onFinished();
			return;
		}
		cGameObjectUtl.SetParent( page, m_pageRoot, false );
		// Kept by index so that ErasePage can hide this page once it finishes.
		m_pagePrefabs[nPageNum] = page;

		cStartComicPage1View[] children = page.GetComponentsInChildren<cStartComicPage1View>( true );
		foreach( cStartComicPage1View child in children ){
			if (child == null) {
				continue;
			}
			child.Parent = this;
		}

		page.SetActive (true);
		m_currentPage = nPageNum;
		Debug.Log( "page idx:" + m_currentPage );
	}

	public void onFinished (){
		int nextPageNum = m_currentPage + 1;
		int erasePageNum = m_currentPage;
		ErasePage (erasePageNum);
		if (nextPageNum >= m_totalPages) {
			if( m_parent != null ){
				m_parent.OnFinished();
			}
			else{
				Debug.LogError( "no parent." );
			}
			return;
		}

		DisplayPage( nextPageNum );
	}

	private void Start () {
		int len = m_pages.Length;
		int totalLen = 0;
		// Only the leading non-empty entries count. For example, {"a/b", "c/d", "", "e/f"} gives 2
		// pages, so "e/f" is never shown.
		for (int i = 0; i < len; i++) {
			if( !string.IsNullOrEmpty( m_pages[i] ) ){
				totalLen++;
			}
			else{
				break;
			}
		}

		m_totalPages = totalLen;
		m_currentPage = 0;
		m_pagePrefabs = new GameObject[ m_totalPages ];

		DisplayPage(0);
	}
}
