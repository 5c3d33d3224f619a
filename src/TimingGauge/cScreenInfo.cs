using UnityEngine;

namespace TimingGauge
{
	[System.Serializable]
	public class cScreenInfo
	{
        [SerializeField]
		private float Speed;			// 回転速度

        [SerializeField]
		private float TargetSpeed;		// 最終回転速度

		private float TargetSpeedRate = 1; // 回転速度倍率

		public float Pos;				// 現在の回転位置

        [SerializeField]
		public int MaxSpeedUpNum;		// 回転速度を変更できる最大回数

        [SerializeField]
		private int SpeedUpNum;			// 現在の回転速度変更回数

		public cScreenInfo(float defaultSpeed, float minSpeed, float maxSpeed, int speedUpNum)
		{
			Speed           = defaultSpeed;
			SpeedMin		= minSpeed;
			SpeedMax		= maxSpeed;
            MaxSpeedUpNum   = speedUpNum;
            SpeedUpNum      = 0;			// 現在の回転速度変更回数

            // The target starts equal to the current speed, so nothing is lerping yet.
            SetTargetSpeed(Speed);

            TargetSpeedRate = 1f;

            // for general timing roullete tick positioning
            SetPos( 1f, 2.8f );
        }

        // ScreenInfo.SpeedMin
        public float SpeedMin{ get; set; }

        // ScreenInfo.SpeedMax
		public float SpeedMax{ get; set; }

        public void AdjustSpeedMin()
		{
	    	TargetSpeed = SpeedMin;
		}

		public void SetTargetSpeed(float speed)
		{
	    	TargetSpeed = speed;
		}

		public void AddSpeed(float speed)
		{
			// Zero does not use up a speed change.
			if( speed == 0) {
				return;
			}
			
			int cnt = 0;
			if( speed > 0 ){
				cnt = 1;
			} else if( speed < 0 ){
				cnt = -1;
			}
			
			// 追加速度増減値の追加が可能かどうか
			if( !AddableSpeedUpNum(cnt) ){
				return;
			}
			
			AddSpeedUpNum( cnt );
			TargetSpeed += speed;
	    	TargetSpeed = Mathf.Clamp( TargetSpeed, SpeedMin, SpeedMax );
		}


		public void UpdatePosition()
		{
	    	TargetSpeed = Mathf.Clamp( TargetSpeed, SpeedMin, SpeedMax );
			
	    	// A fixed factor of 0.5 per call, not scaled by time, closes half the gap every frame;
	    	// the rate multiplier is applied here and not clamped.
	    	Speed = Mathf.Lerp(Speed, TargetSpeed * TargetSpeedRate, 0.5f); // 増減速速度を、ここで変更しないようにするため、Time.deltaTimeに時間を足さないようにしました
	    	Pos += Speed * Time.deltaTime;
		}

		/// <summary>
		/// 1から始まる回転数で現在の回転位置を補正する
		/// </summary>
		public void SetPos(int loopCnt){ //loopCnt は回転数 2なら2周目に設定しようとしている
			// 回転位置を更新
			// 現在位置を回転数1で割ったあまり値 + 回転数
			Pos = Pos % 1 + 1 * loopCnt;
		}
		
		/// <summary>
		/// 指定位置を、ポインタが通る少し手前に新しい位置を設定
		/// </summary>
		/// <param name="targetPos">Target position.</param>
		/// <param name="periodTime">Period time.</param>
		public void SetPos(float targetPos, float periodTime){
			Pos = targetPos - periodTime * this.Speed;
		}
		
		/// <summary>
		///回転数カウントで現在の回転位置を補正する
		/// </summary>
		public void ResetPos(int loopCnt){
			// 回転位置を更新
			Pos = 1 * loopCnt;
		}

		/// <summary>
		/// 回転速度の割合取得
		/// </summary>
		/// <returns>The rate.</returns>
		public float SpeedRate(){
			// Ratio of current speed to SpeedMax; it can exceed 1 when TargetSpeedRate is above 1.
			return Speed / SpeedMax;
		}

		/// <summary>
		/// 現在の回転位置から対象座標への距離を算出
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="pos">Position.</param>
		public float AdjustPos(float pos){
			// Not wrapped; the result can be negative or larger than 1.
			return pos - Pos;
		}

		/// <summary>
		/// 回転速度を変更できるかどうか
		/// </summary>
		/// <returns><c>true</c> if this <see cref="TimingGauge.cScreenInfo"/> addable speed up num; otherwise, <c>false</c>.</returns>
		public bool AddableSpeedUpNum(int addCnt){
			if( SpeedUpNum + addCnt > MaxSpeedUpNum ) return false;
			if( SpeedUpNum + addCnt < 0 ) return false;
			return true;
		}
		
		/// <summary>
		/// 回転速度底を変更たときに追加カウントする
		/// </summary>
		public void AddSpeedUpNum(int addCnt){
			SpeedUpNum = Mathf.Clamp( SpeedUpNum + addCnt, 0, MaxSpeedUpNum );
		}
		
		public void ResetSpeedUpNum(){
			SpeedUpNum = 0;
		}

		public void SetTimesTargetSpeed( float times ){
			TargetSpeedRate = times;
		}
	}
}
