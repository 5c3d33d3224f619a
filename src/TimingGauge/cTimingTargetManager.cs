/*
 * Creates and tracks the targets of one gauge as numbered child GameObjects, in the same way the
 * pointer manager handles pointers. Start loads the target prefab and takes the cTimingController
 * from the parent, which new targets also reach through this manager. GetEndPoint and
 * GetEndTargetPosition take the largest relative position over all child targets.
 */
using UnityEngine;

namespace TimingGauge
{
	public class cTimingTargetManager : MonoBehaviour
	{
		public string   ResourcePrefabPath; 	//プレハブのリソース名
		private Object  ResourcePrefabObject;	//読み込み済みプレハブオブジェクト

		public string[] IconNames;			//目標地点のアイコン名
		
		/// <summary>
		/// Incremented before use, so target names start at "1". DestroyTarget does not reset it.
		/// </summary>
		private int TargetIndex;			// 分割情報配列の現在番号

		// Use this for initialization
		private void Awake(){
			TargetIndex = 0;
		}
		
		// Use this for initialization
		private void Start(){
			ResourcePrefabObject = Resources.Load( ResourcePrefabPath );
			Controller = transform.parent.GetComponent<cTimingController>();
	    }
		
		private void OnDestroy(){
			ResourcePrefabObject = null;
			Controller = null;
	    }
		
		// Update is called once per frame
		private void Update(){
	    }

		// 指定した目標判定を生成
		public cTimingTarget CreateTarget(float pos, eTargetType type, cPartition[] partitions){
			
			//次の目標情報を生成する
			TargetIndex ++;
			
			//空のオブジェクトにターゲットコンポーネントを付ける
			GameObject newTargetObj = new GameObject();
			newTargetObj.name		= TargetIndex.ToString();
			newTargetObj.transform.parent	    = transform;
			cTimingTarget newTargetScript		= newTargetObj.AddComponent<cTimingTarget>();
			newTargetScript.Create( pos, type, partitions );
			// UI is built only when the controller shows UI. IconNames needs an entry for each
			// eTargetType value, in enum order.
			if( Controller.VisibleUI ){
				newTargetScript.CreateTargetUI( ResourcePrefabObject );
				newTargetScript.SetIcon( IconNames[(int)type] );
			}
			
			return newTargetScript;
		}
		
		//生成したターゲットを破棄
		public void DestroyTarget(){
			// Also reached through the DestroyTarget broadcast sent by
			// cTimingGenerator.RequestPauseTiming.
			cTimingController.DestroyChildObject( transform );
		}

		//終点を返す
		public float GetEndPoint(){
			// 終点を全ターゲットのMaxで算出
			cTimingTarget[] targets = GetComponentsInChildren<cTimingTarget>();
			// GetComponentsInChildren returns an empty array rather than null when there are no
			// targets. In that case the loop does nothing and -10000 is returned.
			if( targets == null ){
				return 0;
			}
			float max = -10000.0f;
			foreach( cTimingTarget target in targets ){
				float pos = target.GetEndPoint();
				if( max < pos ){
					max = pos;
				}
			}
			return max;
		}


		//ターゲット地点を返す
		public float GetEndTargetPosition(){
			// ターゲット位置を全ターゲットのMaxで算出
			cTimingTarget[] targets = GetComponentsInChildren<cTimingTarget>();
			if( targets == null ){
				return 0;
			}
			float max = -10000.0f;
			foreach( cTimingTarget target in targets ){
				// Uses each target's BasePos relative to ScreenInfo.Pos, so the farthest-ahead
				// target wins.
				float pos = target.GetPos();
				if( max < pos ){
					max = pos;
				}
			}
			return max;
		}
		
		// 属しているコントローラ
		public cTimingController Controller{ get; private set; }	//属しているコントローラ
	}
}
