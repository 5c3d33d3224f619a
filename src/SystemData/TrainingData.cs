/*
 * Save unit named "TD", stored in the Document area, holding one NewestInfo chunk. Its
 * isNewestList records the training ids flagged as new. The static helpers reach the live instance
 * through SysDataManager.Get<TrainingData>(). setFlag appends an id, checkFlag tests for one, and
 * saveFlag hands the data to SysDataManager.SaveAt.
 */
using System.Collections.Generic;

namespace SystemData
{
//******************************************************************************
//	クラス		TrainingData
//******************************************************************************
	/// <summary>
	/// データ.
	/// </summary>
	public class TrainingData : BaseData
	{
		/// <summary>
		/// イニシャライザ.
		/// </summary>
		public TrainingData()
        {
            // Calling Initialize here means newest is never null after construction.
            Initialize();
        }

		#region プロパティ

        /// <summary>新着Training情報.</summary>
        public SystemData.Training.NewestInfo newest { get; private set; }

		#endregion プロパティ

        //================================
        // public

        /// <summary>
        /// データの初期化
        /// </summary>
        public void Initialize()
        {
            // Built with no delegates, so reading or writing isNewestList.Val fires no notifier
            // unless one is added later.
            this.newest = new SystemData.Training.NewestInfo();
        }

        //================================
        // protected

        /// <summary>ファイル名（拡張子除く）</summary>
        public override string SaveName { get { return "TD"; } }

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
            yield return this.newest;
        }

        /// <summary>
        /// セーブデータ項目のsetterのイテレーターを作る.
        /// </summary>
        protected override IEnumerable<System.Action<object>> GetChunkDataSetterEnumrator(string ver)
        {
            // The cast throws InvalidCastException if the chunk is not a NewestInfo.
            yield return (data) => {
                this.newest = (SystemData.Training.NewestInfo)data;
            };
        }

        /// <summary>
        /// 固有の処理を実行
        /// </summary>
        protected override bool PreSaveProc()
        {
            return true;
        }

        /// <summary>
        /// 固有の処理を実行
        /// </summary>
        protected override bool PostLoadProc(string loaded_version)
        {
            return true;
        }

		//--------------------------現場API

        /// <summary>new表示フラグを設定.</summary>
        public static void setFlag(uint id)
        {
            // リストに外部から追加できる.
			var list = SysDataManager.Get<TrainingData>().newest.isNewestList.Val;
			// Changes the list in place, so the OnSet notifier does not fire. Duplicates are not
			// checked: calling setFlag(5) twice stores 5 twice.
			list.Add(id);
        }

        /// <summary>new表示フラグを保存.</summary>
        public static void saveFlag()
        {
			var list = SysDataManager.Get<TrainingData>().newest.isNewestList.Val;
            // setFlag writes nothing to disk; this call passes the save to SysDataManager.
            SysDataManager.SaveAt<TrainingData>();
        }

        /// <summary>new表示フラグを確認.</summary>
        public static bool checkFlag(uint id)
        {
			var list = SysDataManager.Get<TrainingData>().newest.isNewestList.Val;
            // Contains scans the list, so the cost grows with the number of flagged ids.
            return list.Contains(id);
        }
    }
}
