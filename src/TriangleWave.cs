public class TriangleWave
{
	///
	/// \param Peak 頂点
	/// \param Cycle 周期
	/// \param Height 高さ
	/// \param time 時間
	///
	static public float height(float Peak, float Cycle, float Height, float time){

		if (Cycle == 0) {
			return 0.0f;
		}

		float temp;
		// Rises from 0 to Height over 0..Peak; a Peak of 0 never enters this branch.
		if (time % Cycle < Peak) {
			temp = (time % Cycle) * (Height / Peak);
		}else {
			// Peak 2, Cycle 4, Height 1, time 3: (1-0.75)/0.5 = 0.5. Negative time gives a
			// negative modulo.
			temp = (Height - ((time % Cycle)* Height / Cycle)) / ((Cycle - Peak)/Cycle);
		}
		return temp;
	}
}
