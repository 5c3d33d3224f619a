/*
 * Sorts an integer condition value into one of seven bands, and builds an icon name from the
 * band's enum index.
 */
using System;

/// <summary>
/// コンディション情報.
/// </summary>
public class cConditionInfo
{
	public enum eConditionType
	{
		Down,
		Worst,
		Bad,
		Normal,
		Good,
		Best,
		Full,
	}

	// ******** ******** ******** ******** 

	public cConditionInfo( int condition ) { this.mCondition = condition; }

	/// <summary>
	/// コンディションの種類を返す.
	/// </summary>
	/// <value>The type.</value>
	public eConditionType Type {  get {
			eConditionType work = eConditionType.Normal;
			// This test comes first, so any value of 100 or more is Full. Below that, the bands
			// step down by 20: 81-99 Best, 61-80 Good, 41-60 Normal, 21-40 Bad, 1-20 Worst, and 0
			// or less Down.
			if( this.Condition >= this.mConditionMax ) {
				work = eConditionType.Full;
			} else if( this.Condition >= 81 ) {
				work = eConditionType.Best;
			} else if( this.Condition >= 61 ) {
				work = eConditionType.Good;
			} else if( this.Condition >= 41 ) {
				work = eConditionType.Normal;
			} else if( this.Condition >= 21 ) {
				work = eConditionType.Bad;
			} else if( this.Condition >= 1 ) {
				work = eConditionType.Worst;
			} else {
				work = eConditionType.Down;
			}
			return work;
		} }

	/// <summary>
	/// コンディションを返す.
	/// </summary>
	/// <value>The condition.</value>
	public int Condition { get { return mCondition; } }
	
	/// <summary>
	/// コンディションアイコンのファイル名を返す.
	/// </summary>
	/// <returns>The make icon name.</returns>
	public string MakeIconName(){
		// The enum position is zero-padded to two digits. For example, Good is index 4, which
		// gives cmn_cond04.
		return string.Format( "cmn_cond{0:00}", (int)this.Type );
	}

	// ******** ******** ******** ******** 

	private int mCondition;
	/// <summary>
	/// Threshold for the Full band; nothing in this class changes it after initialization.
	/// </summary>
	private int mConditionMax = 100;
}
