/*
 * Turns raw touches into per-frame tap, drag and pinch results, counting only gestures whose
 * finger first lands on a BoxCollider that Awake adds and sizes to the UI camera's view. Update
 * calls UpdateInput every frame. UpdateInput first clears every public result, then decides per
 * gesture whether to skip it, then updates the private history fields and fills the results. Drag
 * and pinch math uses positions that InputTouchPoint rescales from screen pixels into collider
 * units, while the public points stay in raw screen pixels. Skip decisions persist across frames
 * until fingers lift.
 */
using UnityEngine;

public class cInputGesture : MonoBehaviour {
	//==============================================================
	// 自クラス内カメラ使用用
	//==============================================================
	private Camera				mUICamera;
	/// <summary>
	/// Stays null when the camera is not found, which makes UpdateInput return before any gesture
	/// work.
	/// </summary>
	private BoxCollider			mUIArea;

	public bool					TapActive		{get;private set;}	//	タップ検知フラグ
	public Vector2 				TapPoint		{get;private set;}	//	画面座標タップ位置


	/// <summary>
	/// Set when touch 0 began off mUIArea; blocks tap and drag handling until all fingers are up.
	/// </summary>
	private bool				mInputDownskip;
	/// <summary>
	/// Last single-finger position in collider units; it is the base for the next DragValue and is
	/// reseeded from the remaining finger when a pinch ends.
	/// </summary>
	private Vector2 			mInputDownposition;
	private Vector2				mInputDownstart;
	/// <summary>
	/// Time and travel are accumulated only on frames where touch 0 is Moved or Stationary, and are
	/// compared at release against 0.25 seconds and 10 collider units to decide a tap.
	/// </summary>
	private float				mInputDowntime;
	private float				mInputDownmove;
	public bool					DragActive		{get;private set;}	//	ドラッグ検知フラグ
	public Vector2 				DragValue		{get;private set;}	//	画坐標ドラッグ方向
	public Vector2 				DragPoint		{get;private set;}	//	画面座標ドラッグ位置

	/// <summary>
	/// Works like mInputDownskip, but is decided when touch 1 begins and is cleared once at most
	/// one finger remains.
	/// </summary>
	private bool				mInputPinchskip;
	private Vector2				mInputPinchposition1;
	private Vector2				mInputPinchposition2;
	private Vector2				mInputPinchcenter;
	private float				mInputPinchlength;
	public bool					PinchActive		{get;private set;}	//	ピンチ検知フラグ
	public Vector2 				PinchDrag		{get;private set;}	//	ピンチ時のドラッグ情報
	public float				PinchInout		{get;private set;}	//	画面座標ピンチ時の移動量
	public Vector2 				PinchPoint1		{get;private set;}	//	画面座標ピンチ位置
	public Vector2 				PinchPoint2		{get;private set;}	//	画面座標ピンチ位置
	public float				PinchMove1		{get;private set;}	//	ピンチ操作の操作内容
	public float				PinchMove2		{get;private set;}	//	ピンチ操作の操作内容

	void Awake() {
//		統合していないエディタ上ではプレロード出来ていない可能性があるので状態チェック
		GameObject			LayerUI = GameObject.Find("UI_2D/Camera");
		if (LayerUI != null) {
			mUICamera = LayerUI.GetComponent<Camera>();
			if (mUICamera != null) {
			//	操作判定領域
				mUIArea = gameObject.AddComponent<BoxCollider>();
			//	対象GameObjectのアスペクト比を適用したサイズを算出
				var				uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
				
				float		nWidth, nHeight, nScale;
			//	アスペクト比に影響されない外枠サイズ
				Rect		r = mUICamera.pixelRect;
				nWidth = r.width;
				nHeight = mUICamera.pixelRect.height;
			//	日本などとは異なり、海外ではUIサイズが固定ではないゲームが見受けられる
			//	ビューポート全体に対してGUIの表示領域を算出。色々検証したが恐らく最強のクオリティだと思う
				if (uiRoot.pixelSizeAdjustment != 1f && nHeight > 1f) {
					nScale = uiRoot.activeHeight / nHeight;
					mUIArea.size = new Vector3(nWidth * nScale, nHeight * nScale, 1f);
				} else {
					mUIArea.size = new Vector3(nWidth, nHeight, 1f);
				}
			}
		}
	//	操作履歴を初期化する
		ClearInput();
	}
	// Use this for initialization
	void Start () {
		// Seeds the drag base if a finger is already down at start, so the first Moved frame does
		// not measure from zero.
		if (InputTouchCount() >= 1) {
			if (InputTouchIsBegin(0) || InputTouchIsMove(0)) {
				mInputDownposition = InputTouchPoint(0);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		UpdateInput();
	}
	//
	//	操作履歴を初期化する
	//
	void ClearInput() {
		mInputDownskip = false;
		mInputDownposition = Vector2.zero;
		mInputDownstart = Vector2.zero;
		mInputDowntime = 0f;
		mInputDownmove = 0f;
		mInputPinchskip = false;
		mInputPinchposition1 = Vector2.zero;
		mInputPinchposition2 = Vector2.zero;
		mInputPinchcenter = Vector2.zero;
		mInputPinchlength = 0f;
	}
	//
	//	操作履歴を更新する
	void UpdateInput() {
		// Results are one-frame events: they are cleared here each frame and set again only by
		// this frame's touch phases.
		TapActive = false;
		DragActive = false;
		DragValue = Vector2.zero;
		PinchActive = false;
		PinchDrag = Vector2.zero;
		PinchInout = 0f;
		PinchMove1 = 0f;
		PinchMove2 = 0f;

	//	まずは操作判定領域のチェック
		if (mUIArea == null) {
		//	操作判定がゲームシーンじゃない場所にあると
		//	ゲーム中に操作してもUI側で検知してしまい、誤動作するのでチェックする
			return;
		}
	//	タップ系を計算する前に、操作判定領域の外周の計算を実行する
		if (!mInputDownskip && InputTouchCount() >= 1 && InputTouchIsBegin(0)) {
			if (ColliderCastHit(mUICamera, InputTouchAbsolutePoint(0)) == mUIArea) {
				mInputDownskip = false;
			} else {
				mInputDownskip = true;
			}
		}
	//	ピンチ系を計算する前に、操作判定領域の外周の計算を実行する
		if (!mInputPinchskip && InputTouchCount() >= 2 && InputTouchIsBegin(1)) {
			var				p = InputTouchAbsolutePoint(1);
			if (ColliderCastHit(mUICamera, p) == mUIArea) {
				mInputPinchskip = false;
			} else {
				mInputPinchskip = true;
			}
		}

	//	計算処理に必要なデータは可能な限り早く更新しないと、
	//	その後の計算処理に時間がかかる場合に反応が遅くなるので先に更新する
		Vector2			v2First;
	//	タップ・ドラッグなどによる情報整理
		if (!mInputDownskip && InputTouchCount() == 1) {
			if (InputTouchIsBegin(0)) {
				mInputDownposition = InputTouchPoint(0);
				mInputDownstart = InputTouchPoint(0);
				mInputDowntime = 0f;
				mInputDownmove = 0f;
			} else if (InputTouchIsMove(0)) {
				v2First = InputTouchPoint(0);
				float 	delta = (v2First - mInputDownposition).magnitude;
				DragActive = true;
				// Movement since the previous frame in collider units, not the total since the
				// touch began.
				DragValue = InputTouchPoint(0) - mInputDownposition;
				DragPoint = InputTouchAbsolutePoint(0);
				mInputDownposition = v2First;
				mInputDowntime += Time.deltaTime;
				mInputDownmove += delta;
			} else if (InputTouchIsEnd(0)) {
				// Example: a release after 0.2 s of move frames with 6 units of travel is a tap;
				// 12 units or 0.3 s is not.
				if (mInputDowntime <= 0.25f && mInputDownmove < 10f) {
					TapActive = true;
					TapPoint = InputTouchAbsolutePoint(0);
				}
			}
		}
	//	ピンチ計算
		if (!mInputPinchskip && InputTouchCount() >= 2) {
		//	ピンチ判定
			float 			offset1, offset2;
			if (InputTouchIsBegin(1)) {
				mInputPinchposition1 = InputTouchPoint(0);
				mInputPinchposition2 = InputTouchPoint(1);
				// Midpoint of the two fingers: half the vector from finger 2 to finger 1, added to
				// finger 2.
				mInputPinchcenter = (mInputPinchposition1 - mInputPinchposition2) / 2f + mInputPinchposition2;
				mInputPinchlength = (mInputPinchposition1 - mInputPinchposition2).magnitude;
			} else if (InputTouchIsMove(0) || InputTouchIsMove(1)) {
				// How far each finger moved since the last pinch frame, measured before the stored
				// positions are overwritten.
				offset1 = (mInputPinchposition1 - InputTouchPoint(0)).magnitude;
				offset2 = (mInputPinchposition2 - InputTouchPoint(1)).magnitude;
				mInputPinchposition1 = InputTouchPoint(0);
				mInputPinchposition2 = InputTouchPoint(1);
			//	ピンチ後の情報整理
				Vector2		endPoint1 = InputTouchAbsolutePoint(0);
				Vector2		endPoint2 = InputTouchAbsolutePoint(1);
				Vector2 	pinchnow = (mInputPinchposition1 - mInputPinchposition2) / 2f + mInputPinchposition2;
				// Previous center minus current center, so it points opposite to the fingers'
				// shared movement.
				PinchDrag = mInputPinchcenter - pinchnow;
				mInputPinchcenter = pinchnow;
				v2First = (mInputPinchposition1 - mInputPinchposition2);
			//	指の間の距離
				var				len = v2First.magnitude;
			//	ピンチ量
				PinchInout = mInputPinchlength - len;
				mInputPinchlength = len;

				PinchActive = true;
				PinchPoint1 = endPoint1;
				PinchPoint2 = endPoint2;
				PinchMove1 = offset1;
				PinchMove2 = offset2;
			}
			// When one pinch finger lifts, the other becomes the drag base so the drag continues
			// without a jump. If touch 0 lifted, the survivor is touch 1, so the points and moves
			// are swapped to keep it in PinchPoint1 and PinchMove1.
			if (InputTouchIsEnd(1)) {
				mInputDownposition = mInputPinchposition1;
			} else if (InputTouchIsEnd(0)) {
				mInputDownposition = mInputPinchposition2;
				PinchPoint1 = InputTouchAbsolutePoint(1);
				PinchPoint2 = InputTouchAbsolutePoint(0);
				float	sub = PinchMove1;
				PinchMove1 = PinchMove2;
				PinchMove2 = sub;
			}
		}
	//	指が放れていたら履歴が残らないようにチェックする
		if (InputTouchCount() == 0) {
			mInputDownskip = false;
			mInputPinchskip = false;
		} else {
			if (InputTouchCount() == 1) {
				mInputPinchskip = false;
			}
		}
	}
	//
	//	現在のタッチ数を取得
	//
	int InputTouchCount() {
		return Input.touchCount;
	}
	//
	//	画面座標位置を返す ※変化時の絶対座標
	//
	Vector2 InputTouchPoint(int touch) {
		// Example: x 540 on a 1080-pixel-wide screen with a 720-wide collider gives 360.
		var 			pos = Input.touches[touch].position;
		float 			x = pos.x / Screen.width * mUIArea.size.x;
		float 			y = pos.y / Screen.height * mUIArea.size.y;
		return new Vector2(x, y);
	}
	//
	//	画面座標位置を返す ※絶対座標
	//
	Vector2 InputTouchAbsolutePoint(int touch) {
		return Input.touches[touch].position;
	}
	//
	//	画面操作状況を返す ※タッチ開始
	//
	bool InputTouchIsBegin(int touch) {
		return Input.touches[touch].phase == TouchPhase.Began;
	}
	//
	//	画面操作状況を返す ※ドラッグ、
	//
	bool InputTouchIsMove(int touch) {
		// Stationary counts as moving, so a held finger still sets DragActive with a zero
		// DragValue and adds time toward the tap limit.
		return Input.touches[touch].phase == TouchPhase.Stationary || Input.touches[touch].phase == TouchPhase.Moved;
		/*
	* The touch has not moved since last change.
	* The finger is moving on the screen.
		*/
	}
	//
	//	画面操作状況を返す ※タッチ終了、キャンセルも終了として扱う
	//
	bool InputTouchIsEnd(int touch) {
		// A cancelled touch is treated like a release, so it can still produce a tap.
		return Input.touches[touch].phase == TouchPhase.Ended || Input.touches[touch].phase == TouchPhase.Canceled;
		/*
	* The finger was lifted off the screen.
	* The system cancelled tracking for the touch.
		*/
	}
	//
	//	指定した画面位置でレイを飛ばし、当たったコライダーを返す
	//
	Collider ColliderCastHit(Camera camera, Vector2 point) {
		// Returns null when the ray hits nothing.
		var				r = camera.ScreenPointToRay(point);
		RaycastHit		hit;
		if (Physics.Raycast(r, out hit)) {
			return hit.collider;
		}
		return null;
	}
	//
	//	操作情報の読み取り後は必須で初期化する
	//
	public void Clear() {
		// Resets the history and skip flags but leaves the public results alone, since UpdateInput
		// clears those every frame.
		ClearInput();
	}
}
