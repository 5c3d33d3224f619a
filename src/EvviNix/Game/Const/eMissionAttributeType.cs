namespace EvviNix.Game.Const
{
	/// <summary>開催状態を判別するタイプ</summary>
	[System.Serializable]
	public enum eMissionAttributeType
	{
		/// <summary>開放日</summary>
		OPEN,
		/// <summary>閉鎖日</summary>
		CLOSE,
		/// <summary>開催フラグ</summary>
		FLAG,
		/// <summary>動作対象時点バージョン</summary>
		VER,
		/// <summary>経験値倍率</summary>
		B_EXP,
		/// <summary>資金倍率</summary>
		B_GCN,
		/// <summary>最小エネルギー消費</summary>
		B_ENG,
		/// <summary>ロット制限</summary>
		B_LOT
	}
}
