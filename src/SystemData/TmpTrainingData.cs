/*
 * Groups three training chunks into one save unit named "TTD", stored in the Document area:
 * unlock, rare and rating-term info. The chunk enumerator and the setter enumerator list the
 * chunks in the same order: unlock, rare, ratingterm. Adding or reordering a chunk means changing
 * both in step.
 */
using System.Collections.Generic;

namespace SystemData
{
	//******************************************************************************
	//	クラス		TmpTrainingData
	//	概要		Training通常時渡しデータ
	//******************************************************************************
	/// <summary>
	/// Training通常時渡しデータ.
	/// </summary>
	public class TmpTrainingData : BaseData
	{
		/// <summary>
		/// イニシャライザ.
		/// </summary>
		public TmpTrainingData()
		{
			// Running Initialize here means none of the three properties is null after
			// construction.
			Initialize();
		}

		#region プロパティ

		/// <summary>アンロック済みTraining情報.</summary>
		public SystemData.TmpTraining.UnlockInfo unlock { get; private set; }

		/// <summary>Rare警告済みTraining情報.</summary>
		public SystemData.TmpTraining.RareInfo rare { get; private set; }

		/// <summary>レーティング補正期間中のTraining情報.</summary>
		public SystemData.TmpTraining.RatingTermInfo ratingterm { get; private set; }

		#endregion プロパティ

		//================================
		// public

		/// <summary>
		/// データの初期化
		/// </summary>
		public void Initialize()
		{
			// Calling this later replaces all three with new empty objects. Code that still holds
			// the old references keeps the old contents.
			this.unlock = new SystemData.TmpTraining.UnlockInfo();
			this.rare = new SystemData.TmpTraining.RareInfo();
			this.ratingterm = new SystemData.TmpTraining.RatingTermInfo();
		}

		//================================
		// protected

		/// <summary>ファイル名（拡張子除く）</summary>
		public override string SaveName { get { return "TTD"; } }

		/// <summary>保存先</summary>
		public override SecureSaveData.eTargetDir SaveTargetDir { get { return SecureSaveData.eTargetDir.Document; } }

		/// <summary>データフォーマット</summary>
		public override string DataFormatVersion
		{
			get {
				return "1.0.0";
			}
		}

        /// <summary>
        /// セーブデータ項目のイテレーターを作る.
        /// </summary>
        protected override IEnumerable<PropertyChunk> GetChunkDataEntityEnumrator(string ver)
		{
			yield return this.unlock;
			yield return this.rare;
			yield return this.ratingterm;
		}

        /// <summary>
        /// セーブデータ項目のsetterのイテレーターを作る.
        /// </summary>
        protected override IEnumerable<System.Action<object>> GetChunkDataSetterEnumrator(string ver)
		{
			// Each setter casts its argument. Passing a chunk of a different type throws
			// InvalidCastException.
			yield return (data) => {
				this.unlock = (SystemData.TmpTraining.UnlockInfo)data;
			};
			yield return (data) => {
				this.rare = (SystemData.TmpTraining.RareInfo)data;
			};
			yield return (data) => {
				this.ratingterm = (SystemData.TmpTraining.RatingTermInfo)data;
			};
		}

        /// <summary>
        /// 固有の処理を実行
        /// </summary>
        protected override bool PreSaveProc()
		{
			// No extra step is needed before saving, so it reports success.
			return true;
		}

        /// <summary>
        /// 固有の処理を実行
        /// </summary>
        protected override bool PostLoadProc(string loaded_version)
		{
			// No extra step is needed after loading.
			return true;
		}
	}
}
