/*
 * One pointer on the ring gauge. Value is its position in revolutions (1.0 is a full turn), and
 * Speed is kept within SpeedMin..SpeedMax. Each FixedUpdate counts down a short disable timer,
 * wraps Value back below 1, and rotates the UI icon to the angle of the controller's
 * ScreenInfo.Pos plus Value. cTimingPointerManager creates pointers and sets PointerManager before
 * Create and CreatePointerUI. The UI icon shows "_on"/"_off" child sprites and plays a destroy
 * animation when the pointer goes away.
 */
using UnityEngine;

namespace TimingGauge
{
	public class cTimingPointer : MonoBehaviour
	{
		public ePointerType PointerType;

		/// <summary>
		/// Create always sets this to true. It only flips the sign of the UI angle, making the icon
		/// turn one way or the other.
		/// </summary>
		private bool Sign;				//ポインタの「正（時計回り）」「負（反時計回り）」

		public float Value;				//ポインタのポジション
		public float Speed;				//速度

		public float SpeedMax = 1;		//速度上限
		public float SpeedMin= 0.1f;	//速度下限

		public bool Enabled;			//有効無効

		public cTimingPointerManager PointerManager{ get; set; }	//属しているポインタマネージャー
		/// <summary>
		/// SetDisabledTime sets 0.4 seconds. FixedUpdate subtracts Time.deltaTime (the fixed step
		/// inside FixedUpdate), and IsDisabled is true while the timer is above 0.
		/// </summary>
		private float mDisabledTimer;
		public GameObject uiObject;

		
		// Use this for initialization
		private void Start(){
			Enabled = true;
		}
		
		// Update is called once per frame
		private void Update(){
		}

		private void FixedUpdate(){
			if( mDisabledTimer > 0 )
				mDisabledTimer -= Time.deltaTime;
			
			//ターゲット越えしてたら回転目標を下げる
			if (Value > 1) {
				Value --;
			}
			
			UpdateIcon();
		}
		
		private void UpdateIcon(){
			if( uiObject == null ) return;

			cScreenInfo screenInfo = PointerManager.Controller.ScreenInfo;
			
			// Takes the fractional turn of the combined position as degrees. Example: Pos 2.25 and
			// Value 0.5 give 2.75 * 360 = 990, and 990 % 360 = 270. A negative sum gives a
			// negative remainder.
			float Angle2 = ( screenInfo.Pos + Value ) * 360 % 360;
			
			// UIオブジェクトにあてはめるため、- で魔方陣回転に。
			Vector3 eulerAngles = uiObject.transform.eulerAngles;
			eulerAngles.z = Sign ? -Angle2 : Angle2;
			uiObject.transform.eulerAngles = eulerAngles;
			
			// 魔方陣コンポーネントのオブジェクトについては逆回転
			eulerAngles.z = - eulerAngles.z;
			// Children get the opposite z, so they counter-rotate against the parent. The loop
			// stops at the first null child.
			int childCount = uiObject.transform.childCount;
			for (int i = 0; i < childCount; i++) {
				Transform uiObjectChild = uiObject.transform.GetChild( i );
				if (uiObjectChild == null) {
					return;
				}
				uiObjectChild.localEulerAngles = eulerAngles;
			}
		}
		
		private void OnDestroy(){
			// The UI object is not destroyed directly. It switches to the "_off" sprite and is
			// handed to its destroy animation with a 0.5 limit.
			DestroyUI(0.5f);
			PointerManager = null;
	    }
		
		//ポインタ破棄
		private void DestroyUI(float limitTime){
			if( uiObject == null ){
				return;
			}
			EnabledUI(false);
			uiObject.GetComponent<cTimingPointerUI>().PlayDestroyAnimation(limitTime);
		}

		//ポインタ生成
		public void Create(float angle, float speed){
			// ポインタの回る向きを設定
			Sign = true;

			//ポインタのポジションを基準位置に設定
			SetValue(angle);
			
			//ポインタの速さを設定
			SetSpeed(speed);
		}
		
		// UI生成
		public void CreatePointerUI(float angle, Object resourceObj){
			// The prefab copy has its legacy animation disabled. It is reparented and angled only
			// when the named anchor exists; otherwise it stays at the scene root but is still
			// rotated by UpdateIcon.
			uiObject = Instantiate( resourceObj ) as GameObject;
			if( uiObject.animation != null ){
				uiObject.animation.enabled = false;
			}
			
			GameObject anchorCenter = GameObject.Find( "race(test)/Anchor(Center)" );
			if( anchorCenter != null ){
	            uiObject.name	= uiObject.name.Replace( "(Clone)", string.Empty );
				Transform parent = anchorCenter.transform.FindChild( "RingGaugeUI/Pointer" );
				TransformUtl.Reset( uiObject.transform, parent );
				
				Vector3 eulerAngles = uiObject.transform.eulerAngles;
	            // Same sign rule as UpdateIcon: with Sign true, angle 90 becomes z = -90.
	            eulerAngles.z = Sign ? -angle : angle;
				uiObject.transform.eulerAngles = eulerAngles;

				//ポインタの判定割合
				cGameObjectUtl.AddComponentOnce<cTimingPointerUI>( uiObject );
			}

			UpdateIcon();
		}

		//ポインタタイプを切り替える
		public void SetPointerType(ePointerType pointerType){
			PointerType = pointerType;
			SetIcon();
		}
		
		// アイコンを再描画
		public void SetIcon(){
			if( PointerManager == null ) return; 
			
			SetIcon(PointerManager.GetIconName(PointerType));
		}
		
		// アイコンを再描画
		public void SetIcon(string spriteName){
			if( uiObject == null ) return;

			// The child "Pointer_on" gets spriteName, and "Pointer_off" gets spriteName + "_off".
			// A missing child is skipped.
			string[] prefix = new string[]{ "_on", "_off" };
			string[] suffix = new string[]{ string.Empty, "_off" };
			for (int i=0; i< prefix.Length; ++i) {
				Transform pointer = uiObject.transform.FindChild( "Pointer"+prefix[i] );
				if (pointer == null) {
					continue;
				}
				cSpriteUtl.SetSprite( pointer.gameObject, spriteName+suffix[i]);
			}
		}
		
		// アイコンを非表示
		public void EnabledUI(bool enabled){
			if( uiObject == null ){
				return;
			}

			string[] pSuffix = new string[]{ "_on", "_off" };
			// Exactly one of the two children is active: "Pointer_on" when enabled, "Pointer_off"
			// otherwise. Both children must exist.
			int idx = enabled ? 0 : 1;
			for (int i=0; i<pSuffix.Length; ++i) {
				Transform tran  = uiObject.transform.FindChild( "Pointer"+pSuffix[i] );
				tran.gameObject.SetActive( idx == i );
			}
		}
		
		// UI表示
		public void ViewPointerUI(bool visible){
			if( uiObject == null ){
				return;
			}

			// Hides or shows by toggling every UISprite component in the children; the GameObjects
			// themselves stay active.
			UISprite[] uiSprites = uiObject.GetComponentsInChildren<UISprite>();
			foreach (UISprite uiSprite in uiSprites) {
				uiSprite.enabled = visible;
			}
		}
		
		// 評価演出の生成通知
		public void CreateEvaluateEffect(eEvaluateType type){
			CreateEvaluateEffect(type, 0);
		}

		// 全タップ回数を渡して演出を再生
		public void CreateEvaluateEffect(eEvaluateType type, int comboCount){
			
			if (uiObject == null) {
				return;
			}
			// The effect container is found under the named anchor; without it no effect plays.
			GameObject anchorCenter       = GameObject.Find( "race(test)/Anchor(Center)" );
			Transform effectUITransform = null;
			if( anchorCenter != null ){
				effectUITransform = anchorCenter.transform.FindChild( "RingGaugeUI/Effect" );
			}
			if( effectUITransform == null ){
				return;
			}
			
			// Only the first non-null child is used, because of the break below. It is
			// reactivated, reset under the container, and given the pointer's icon, type and combo
			// count.
			for( int i=0; i<effectUITransform.childCount; ++i ){
				Transform effectTransform = effectUITransform.GetChild( i );
				if( effectTransform == null ){
					continue;
				}
				GameObject effectUI = effectTransform.gameObject;
				effectUI.SetActive( true );
				TransformUtl.Reset( effectUI.transform, effectUITransform );
				
				cTapEffectUI tapEffectUI = effectUI.GetComponent<cTapEffectUI>();
				tapEffectUI.SetPos( Vector3.zero);
				tapEffectUI.SetPointerIcon(PointerManager.GetIconName(PointerType));
				// エフェクト表示の回転角を設定（ポインタ角度を逆にかける）
				UISprite pointer = uiObject.GetComponentInChildren<UISprite>();
				if( pointer != null ){
					// The effect's local rotation is the negative of the pointer's first UISprite,
					// cancelling the pointer's turn.
					tapEffectUI.transform.localEulerAngles = -pointer.transform.localEulerAngles;
				}
				tapEffectUI.EvaluateType = type;
				tapEffectUI.Init(comboCount);

				break;
			}
		}
		
		public void SetDisabledTime(){
			mDisabledTimer = 0.4f;
		}
		
		public bool IsDisabled(){
			return mDisabledTimer > 0;
		}

		//ポインタのポジションをセットする
		public void SetValue(float value){
			Value = value;
		}

		//ポインタの移動スピードをセットする
		public void SetSpeed(float speed){
			// Example with SpeedMin 0.1 and SpeedMax 1: SetSpeed(1.5) stores 1, and AddSpeed(-2)
			// from 0.5 stores 0.1.
			Speed = Mathf.Clamp(speed, SpeedMin, SpeedMax);
		}

		// ポインタの移動スピードを足す
		public void AddSpeed(float speed){
			SetSpeed(Speed + speed);
		}

		//ポインタの回転角をセットする
		public float Degree(){
			// Converts revolutions to degrees, e.g. Value 0.25 gives 90.
			return Value * 360;
		}

		//操作できるかどうかのフラグ
		public void SetEnabled(bool enabled){
			Enabled = enabled;
		}
	}
}
