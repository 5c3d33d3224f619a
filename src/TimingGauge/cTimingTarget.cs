/*
 * cPartition marks a range around a target and the evaluation that range yields. cTimingTarget
 * places a target at BasePos on the ring and converts its partitions into positions relative to
 * the controller's ScreenInfo.Pos, so pointer positions can be tested against them. It reaches
 * that ScreenInfo through its parent cTimingTargetManager, so it must be parented under one. Each
 * pointer's evaluation is stored in EvaluateList by pointer name, and IsPassed/IsEvaluated report
 * whether judging is done.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimingGauge
{
	[System.Serializable]
	public class cPartition
	{
		public float PartitionMin;
		public float PartitionMax;
		public eEvaluateType TimingType;

		public cPartition(float min, float max, eEvaluateType timing){
			PartitionMin = min;
			PartitionMax = max;
			TimingType   = timing;
		}
	}

	public class cTimingTarget : MonoBehaviour
	{
		/// <summary>
		/// Measured in revolutions; UpdateIcon turns 0.25 into z = -90 degrees.
		/// </summary>
		public float        BasePos;		    // 目標の評価ポジション
		public eTargetType TargetType;          // type
		public cPartition[] Partitions;	        // 分割情報
		// 評価結果 （開始距離が近い順番で格納されている事前提）

        [SerializeField]
		public List<cEvaluateInfo> EvaluateList = new List<cEvaluateInfo>();

		public GameObject uiObject;

		/// <summary>
		/// Set true in Awake; this class only stores it.
		/// </summary>
		public bool EnabledEvaluation{ get; set; }  // 目標の評価を有効化／無効化するフラグ

		// Use this for initialization
		private void Awake(){
			EnabledEvaluation = true;
		}

		// Use this for initialization
		private void Start(){
	    }
		
		private void FixedUpdate(){
			//ターゲット側の回転角度を更新
			UpdateIcon();
		}
		
		private void OnDestroy(){
			if( uiObject != null ){
				// The target destroys its UI immediately, unlike a pointer, which plays a destroy
				// animation.
				Object.Destroy( uiObject );
				uiObject = null;
			}
	    }

		/// <summary>
		/// 目標をセット
		/// </summary>
		public void Create(float basePos, eTargetType targetType, cPartition[] partitions) {
			BasePos    = basePos;
			TargetType = targetType;
			Partitions = partitions;
		}
		
		// UI生成
		public void CreateTargetUI(Object resourceObj){
			uiObject = Instantiate( resourceObj ) as GameObject;
			
			GameObject anchorCenter = GameObject.Find( "race(test)/Anchor(Center)" );
			if( anchorCenter != null ){
                uiObject.name	= uiObject.name.Replace( "(Clone)", string.Empty );
				Transform parent = anchorCenter.transform.FindChild( "RingGaugeUI/Target" );
				TransformUtl.Reset( uiObject.transform, parent );
			}
			UpdateIcon();
		}
		
		// アイコンを再描画
		public void SetIcon(string spriteName){
			if( uiObject == null ) return;
			Transform circleRoot = uiObject.transform.FindChild( "Icon" );
			if (circleRoot == null) {
				return;
			}
			cSpriteUtl.SetSprite( circleRoot.gameObject, spriteName );
		}
		
		// 評価演出の生成通知
		public void CreateEvaluateUI(eEvaluateType type){
			if( uiObject == null ){
				return;
			}

			// UISprite(ターゲットの画像)のいる位置を見つける
			UISprite uiSprite = uiObject.GetComponentInChildren<UISprite>();
			if( uiSprite == null ){
				return;
			}

			// 使ってない箇所のようだ
			float uiPosTopZ;
			float uiPosTopY;
			Vector3 uiPosTop; // エフェクトを作る座標（追加方式なので、pointerからのエフェクトはそのまま）
			
			Vector3 eulerAngles = uiSprite.transform.eulerAngles;
			uiPosTopZ = eulerAngles.z;
			uiPosTopY = uiSprite.transform.localPosition.y;
			
			uiPosTop = Vector3.zero;
			uiPosTop.x = uiPosTopY * Mathf.Sin( - uiPosTopZ * Mathf.Deg2Rad );
			uiPosTop.y = uiPosTopY * Mathf.Cos( - uiPosTopZ * Mathf.Deg2Rad );
		}

		//ターゲット側の回転角度を更新
		private void UpdateIcon(){
			if( uiObject == null ) return;

            Vector3 eulerAngles = uiObject.transform.eulerAngles;
			// Example: BasePos 0.25 sets the UI z to -90, and the "Icon" child gets local z +90 so
			// it counter-rotates.
			float Angle2 = BasePos * 360;
            eulerAngles.z = - Angle2;
			uiObject.transform.eulerAngles = eulerAngles;
			
			Transform rank = uiObject.transform.FindChild( "Icon" );
			if (rank == null) {
				return;
			}
            eulerAngles.z = - eulerAngles.z;
			rank.localEulerAngles = eulerAngles;
		}

		/// <summary>
		/// ポインタのポジションが分割区間内に入っているか
		/// </summary>
		/// <param name="pointerPos">Pointer position.</param>
		public cPartition InRange(float pointerPos){

			// With no partitions, no range can match, so the result is null.
			if (Partitions == null || Partitions.Length <= 0) {
				return null;
			}

			cScreenInfo screenInfo = transform.parent.GetComponent<cTimingTargetManager>().Controller.ScreenInfo;

			int idx = -1;
			for( int i=0; i<Partitions.Length; ++i ){
				cPartition partition = Partitions[i];
				// Each bound is BasePos plus the controller-adjusted partition offset, made
				// relative to ScreenInfo.Pos. pointerPos must be in that same relative frame.
				float target_01_min = screenInfo.AdjustPos( BasePos + cTimingController.AdjustValue(partition.PartitionMin) );
                float target_01_max = screenInfo.AdjustPos( BasePos + cTimingController.AdjustValue(partition.PartitionMax) );
                if( !InRange( pointerPos, target_01_min, target_01_max ) ){
					continue;
				}
                // Among the matching partitions, the one with the larger TimingType value wins. On
                // a tie the earlier partition is kept.
                if( idx >= 0 && partition.TimingType <= Partitions[idx].TimingType ){
					continue;
				}
				idx = i;
			}
			// 分割範囲内に入っていない場合
			if( idx < 0 ){
				return null;
			}
			
			return Partitions[idx];
		}
		
		/// <summary>
		/// ポインタが区間内に入っているかどうか
		/// </summary>
		/// <returns><c>true</c>, if range was ined, <c>false</c> otherwise.</returns>
		/// <param name="pos">現在のポインタポジション</param>
		/// <param name="min">判定の区間開始ポジション.</param>
		/// <param name="max">判定の区間終了ポジション.</param>
		private bool InRange(float pos, float min, float max){
			// min > max means the range wraps past 1 back to 0. Example: min 0.9, max 0.1 accepts
			// 0.95 and 0.05. For 0.5, the checks below return false because min > pos.
			if( min > max ){
				if( pos >= min && pos <= 1 ){
					return true;
				}
				if( pos >= 0 && pos <= max ){
					return true;
				}
			}

			if( min > pos ){
				return false;
			}
			if( max < pos ){
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// 目標地点を現在の回転位置からの距離で返す
		/// </summary>
		public float GetPos(){
			cScreenInfo screenInfo = transform.parent.GetComponent<cTimingTargetManager>().Controller.ScreenInfo;
			float pos = screenInfo.AdjustPos( BasePos );
			return pos;
		}
		
		/// <summary>
		/// 終点を評価割合で足したものを返す
		/// </summary>
		public float GetEndPoint(){
			cScreenInfo screenInfo = transform.parent.GetComponent<cTimingTargetManager>().Controller.ScreenInfo;
			
			// 終点を全分割リストのMaxで算出
			float max = -1.0f;
			// Starts at -1, so any partition max at or above -1 replaces it. With an empty array
			// the end point uses -1.
			foreach( cPartition partition in Partitions ){
				if( max < partition.PartitionMax ){
					max = partition.PartitionMax;
				}
			}
			{
				float pos = screenInfo.AdjustPos( BasePos + cTimingController.AdjustValue(max) );
				return pos;
			}
		}

		/// <summary>
		/// 拡大値の終点を評価割合で足したものを返す
		/// </summary>
		public float GetEndPoint01(){
			float pos = GetEndPoint();
			// Shifts by one revolution only once: -0.2 becomes 0.8 and 1.3 becomes 0.3.
			if( pos < 0 ) pos ++;
			else if( pos > 1 ) pos --;
			return pos;
		}

		
		/// <summary>
		/// ターゲットの判定が終了しているか
		/// </summary>
		/// <returns></returns>
		public bool IsPassed(cTimingPointer pointer){
			// 未プッシュの場合はスルー
			if( pointer == null ){
				return false;
			}
			// 判定が終了していない場合はスルー
			if( pointer.Value < GetEndPoint() ){
				return false;
			}
			
			return true;
		}


		/// <summary>
		/// 指定したポインタの判定が、評価済みかどうか
		/// </summary>
		public bool IsEvaluated(cTimingPointer pointer, bool bExcludeBadEvaluation = false ){
			if( pointer == null ){
				return false;
			}

			// Evaluations are matched by the pointer GameObject's name, which the pointer manager
			// numbers uniquely.
			cEvaluateInfo evaluaion = EvaluateList.Find( (cEvaluateInfo evaluation) => {
				return evaluation.PointerName.Equals( pointer.name );
			} );
			
			if( evaluaion == null ){
				return false;
			}

			// A stored None counts as not evaluated. With bExcludeBadEvaluation, a stored Bad also
			// counts as not evaluated.
			if( evaluaion.Evaluation.Equals( eEvaluateType.None ) ){
				return false;
			}
			
			// 良否評価を除外する場合は、バッドのみ非評価
			if( bExcludeBadEvaluation && evaluaion.Evaluation.Equals( eEvaluateType.Bad ) ){
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// 指定したポインタ全ての判定が、評価済みかの結果が返る
		/// </summary>
		public bool IsEvaluated(cTimingPointer[] pointers, bool bExcludeBadEvaluation = false ){
			// A null array gives false. An empty array gives true, because the loop never runs.
			if( pointers == null ){
				return false;
			}
			
			foreach (cTimingPointer pointer in pointers) {
				if( !IsEvaluated( pointer, bExcludeBadEvaluation ) ){
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// 指定したポインタの評価を記録
		/// </summary>
		public bool SaveEvaluation(cTimingPointer pointer, eEvaluateType type){
			if( pointer == null ){
				return false;
			}
			
			cEvaluateInfo evaluation = EvaluateList.Find( (cEvaluateInfo info) => {
				return info.PointerName.Equals(pointer.name);
			} );

			// An existing entry is overwritten, so each pointer name has at most one entry.
			if( evaluation != null ){
				evaluation.Evaluation = type;
			} else {
				evaluation             = new cEvaluateInfo();
				evaluation.PointerName = pointer.name;
				evaluation.Evaluation  = type;
				EvaluateList.Add(evaluation);
			}
			return true;
		}


		/// <summary>
		/// 目標の評価を有効化／無効化するフラグをセットする
		/// </summary>
		public void EnabledTimingEvaluation(bool enabled){
			EnabledEvaluation = enabled;
		}
	}
}
