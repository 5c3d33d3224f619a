/// <summary>
/// トレーニング結果情報.
/// </summary>
public class cTrainingResultInfo
{
	private TrainingResult.TrainingApiResult mTrainingResult;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public cTrainingResultInfo(TrainingResult.TrainingApiResult trainingResult)
	{
		// Holds the API result as passed; null is accepted and returned unchanged.
		this.mTrainingResult = trainingResult;
	}
	
	/// <summary>
	/// トレーニングAPI結果情報取得.
	/// </summary>
	public TrainingResult.TrainingApiResult TrainingResult{
		get{ return mTrainingResult; }
	}
}
