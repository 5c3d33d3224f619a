/*
 * Creates and tracks the pointers of one gauge as child GameObjects. Start loads the pointer
 * prefab from Resources and takes the cTimingController from the parent, so CreatePointer needs
 * Start to have run. Children are named by a rising counter, and cTimingTarget records evaluations
 * by pointer name. Because children are appended, the last child is the newest pointer, which
 * SearchLastPointer and DestroyExcludeLastPointer rely on.
 */
using UnityEngine;

namespace TimingGauge
{
	public class cTimingPointerManager : MonoBehaviour
	{
		public string   ResourcePrefabPath;	//プレハブのリソース名
		private Object  ResourcePrefabObject;
		public Object EffectResourcePrefab{ get; private set; }
		public cTimingController Controller{ get; private set; }	//属しているコントローラ
		
		public string[] IconNames;	//ポインタのアイコン名
		
		/// <summary>
		/// Incremented before use, so the first pointer is named "1". DestroyPointer does not reset
		/// it, so names stay unique after clearing.
		/// </summary>
		private int PointerIndex;		//ポインターの現在番号

		private void Awake(){
			PointerIndex = 0;
		}
		
		// Use this for initialization
		private void Start(){
			ResourcePrefabObject = Resources.Load( ResourcePrefabPath );
			Controller = transform.parent.GetComponent<cTimingController>();
		}
		private void OnDestroy(){
			
			if (EffectResourcePrefab != null) {
				EffectResourcePrefab = null;
			}
			ResourcePrefabObject = null;
			Controller = null;
		}
		
		// Update is called once per frame
		private void Update(){

		}
		
		private void FixedUpdate(){

		}

		//ポインタを生成
		public cTimingPointer CreatePointer( ePointerType pointerType, float baseVal, float move ){

			//次のポインタを生成する
			PointerIndex ++;

			//空のオブジェクトにポインタコンポーネントを付ける
			GameObject newPointerObj = new GameObject();
			newPointerObj.name		= PointerIndex.ToString();
			newPointerObj.transform.parent    = transform;
			cTimingPointer newPointerScript	= newPointerObj.AddComponent<cTimingPointer>();
			// Must be set before Create and CreatePointerUI, because the pointer's UpdateIcon
			// reads PointerManager.Controller.
			newPointerScript.PointerManager	= this;
			newPointerScript.Create( baseVal, move );

			// The UI exists only when the controller shows UI, and it starts hidden through
			// ViewPointerUI(false). pointerType is used here only to pick the icon.
			if( Controller.VisibleUI ){
				newPointerScript.CreatePointerUI( baseVal, ResourcePrefabObject );
			    newPointerScript.SetIcon(GetIconName(pointerType));
				newPointerScript.ViewPointerUI( false );
			}
			return newPointerScript;
		}
		
		//生成したポインタを破棄
		public void DestroyPointer(){
			cTimingController.DestroyChildObject( transform );
		}

		//最後（新しい）ポインタを返す
		public cTimingPointer SearchLastPointer(){
			int count = transform.childCount;
			if( count <= 0 ){
				return null;
			}

			// The last child is the most recently parented, which here means the newest pointer.
			Transform pointerObject = transform.GetChild( count - 1 );
			if (pointerObject == null) {
				return null;
			}
			return pointerObject.GetComponent<cTimingPointer>();
		}

		//最後（新しい）ポインタ以外を削除し、スキップ分を加算
		public void DestroyExcludeLastPointer(){
			var pointers = gameObject.GetComponentsInChildren<cTimingPointer>();
			if( pointers == null ){
				return;
			}

			//ポインタが一個場合は、スキップ処理をする必要がない
			int pointerLen = pointers.Length;
			// With zero or one pointer there is nothing to skip, so the method returns.
			if( pointerLen <= 1 ){
				return;
			}

			// Destroy is deferred by Unity, so the objects still exist for the rest of this frame.
			for (int i = 0; i < pointerLen-1; ++i) {
				Destroy( pointers[i].gameObject );
			}
			// Moving the pointer's Value into ScreenInfo.Pos keeps Pos + Value unchanged. Example:
			// Pos 2.0 and Value 0.3 become Pos 2.3 and Value 0, so the icon angle does not jump.
			cTimingPointer pointer = pointers[pointerLen-1];
			// ポインタ一個分画面を進める（スキップ演出）
			Controller.ScreenInfo.Pos += pointer.Value;
			// ポインタの位置を先頭へ移す
			pointer.Value = 0;
		}
		
		public string GetIconName(ePointerType pointerType){
			// IconNames needs one entry per ePointerType value, in enum order.
			return IconNames[ (int)pointerType ];
		}
	}
}
