/*
 * Tracks one Tapjoy placement through requesting, loading and showing its content. It starts in
 * READY, and RequestCampain acts only from READY: it records the show type, requests content and
 * moves to LOADING. LoadCompleteCampain then shows at once for AUTO, or stores LOAD_COMPLETE for
 * MANUAL so the caller can show later. ShowCampain displays content only when the placement says
 * it is available and ready, and sets FINISH either way. Because State has a public setter,
 * callers can set READY again to allow another request.
 */
using UnityEngine;

public class TapjoyContentData {

	public enum ContentState{
		READY,
		LOADING,
		LOAD_COMPLETE,
		FINISH,
		NO_REGIST_FINISH,
	}
	
	public enum ShowType{
		AUTO,
		MANUAL,
	}

	private ContentState			contentState;
	private ShowType				showType;
	private TapjoyUnity.TJPlacement	placement;
	
	public TapjoyContentData( string placement_name ){
		contentState 	= ContentState.READY;
		placement 		= TapjoyUnity.TJPlacement.CreatePlacement( placement_name );
		Debug.Log ("##################### Tapjoy CreatePlacement: " + placement.GetName ());

	}

	/**
	 * @brief 状態取得
	 */
	public ContentState State{
		get{
			return contentState;
		}

		set{
			contentState	= value;
		}
	}

	public ShowType	ContentShowType{
		get{
			return showType;
		}
	}

	/**
	 * @brief Tapjoyコンテンツリクエスト
	 */
	public void RequestCampain( ShowType show_type ){
		// Calls made in any state other than READY are ignored, so a second request made while
		// loading does nothing.
		if( contentState != ContentState.READY ){
			return;
		}
		Debug.Log ("##################### Tapjoy RequestCampain: " + placement.GetName ());
		showType	= show_type;
		placement.RequestContent();

		contentState	= ContentState.LOADING;

	}

	public void LoadCompleteCampain(){
		Debug.Log (string.Format("Tapjoy LoadCompleteCampain showType:{0}",showType  ));
		switch( showType ){
		case ShowType.AUTO:
			ShowCampain();
			break;
		case ShowType.MANUAL:
			contentState = ContentState.LOAD_COMPLETE;
			Debug.Log (string.Format("Tapjoy LoadCompleteCampain :{0}",contentState  ));
			break;
		default:
			ShowCampain();
			break;
		}	
		
	}

	public void ShowCampain(){
		if( placement.IsContentAvailable() && placement.IsContentReady() ){
			Debug.Log ("##################### Tapjoy ShowCampain: " + placement.GetName ());
			placement.ShowContent();
		}
		// The state becomes FINISH even when nothing was shown.
		contentState	= ContentState.FINISH;
	}

}
