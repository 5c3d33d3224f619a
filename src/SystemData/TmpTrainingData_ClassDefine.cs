using System.Collections.Generic;

namespace SystemData
{
	namespace TmpTraining
	{
        /// <summary>
        /// [Serializable] is needed so the chunk can be stored in binary form; its type name is
        /// part of that form.
        /// </summary>
        [System.Serializable]
		public sealed class UnlockInfo : PropertyChunk
		{

			// ------ プロパティ-------- ##

			/// <summary>アンロックリストの所持</summary>
			public NotificatableProperty<Dictionary<int, bool>> isUnlockedList;


			/// <summary>
			/// Initializes a new instance of the <see cref="UnlockInfo"/> class.
			/// </summary>
			/// <param name="common_set_delegate">Common set delegate.</param>
			/// <param name="common_get_delegate">Common get delegate.</param>
			public UnlockInfo(AccessNoticeDelegate common_set_delegate = null ,AccessNoticeDelegate common_get_delegate = null)
			{
				// Starts empty, so Val is not null on a new instance.
				this.isUnlockedList = new NotificatableProperty<Dictionary<int, bool>>(
                                        new Dictionary<int, bool>(),
                                        common_set_delegate,
                                        common_get_delegate
                    );
			}

            /// <summary>
            /// プロパティのイテレーターを作る.
            /// </summary>
            public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
			{
				yield return this.isUnlockedList;
			}
		}

        /// <summary>
        /// Stored inside a serialized list, so it needs [Serializable] itself. Renaming
        /// m_TrainingId, m_Days or m_Open changes the stored form and affects saved data.
        /// </summary>
        [System.Serializable]
		public sealed class RareInfo1
		{
			public int m_TrainingId;
			public int m_Days;
			public bool m_Open;

			public RareInfo1( int nTrnId, int days0, bool chk0 )
			{
				this.m_TrainingId		= nTrnId;

				this.m_Days	= days0;
				this.m_Open	= chk0;
			}

			public int Id { get { return this.m_TrainingId; } }
			public int Days { get { return this.m_Days; } }
			/// <summary>
			/// Chkd exposes m_Open.
			/// </summary>
			public bool Chkd { get { return this.m_Open; } }
		}

		//--------

        [System.Serializable]
		public sealed class RareInfo : PropertyChunk
		{

			// ------ プロパティ-------- ##

            /// <summary>Rare警告残日数が指定範囲にあり、警告を行ったトレーニング番号とDaysと数値の所持</summary>
			public NotificatableProperty<List<RareInfo1>> isRareList;

            /// <summary>
            /// Initializes a new instance of the <see cref="RareInfo"/> class.
            /// </summary>
            /// <param name="common_set_delegate">Common set delegate.</param>
            /// <param name="common_get_delegate">Common get delegate.</param>
            public RareInfo(AccessNoticeDelegate common_set_delegate = null ,AccessNoticeDelegate common_get_delegate = null)
			{
				this.isRareList = new NotificatableProperty<List<RareInfo1>>(
                                        new List<RareInfo1>(),
                                        common_set_delegate,
                                        common_get_delegate
                    );
			}

            /// <summary>
            /// プロパティのイテレーターを作る.
            /// </summary>
            public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
			{
				// The only property of this chunk.
				yield return this.isRareList;
			}
		}

        /// <summary>
        /// Used as a dictionary value in a serialized chunk, so it must stay [Serializable].
        /// </summary>
        [System.Serializable]
		public sealed class RatingTermInfo1
		{
            /// <summary>
            /// TmpTraining表示リスト
            /// </summary>
            public Dictionary<int, bool> m_isDispRatingList;

            /// <summary>
            /// Initializes a new instance of the <see cref="RatingTermInfo1"/> class.
            /// </summary>
            public RatingTermInfo1()
			{
                // Created empty, so IsDispRatingList is not null on a new instance.
                this.m_isDispRatingList = new Dictionary<int, bool>();
			}

			public Dictionary<int, bool> IsDispRatingList { get { return this.m_isDispRatingList; } }
		}

		//--------

        [System.Serializable]
		public sealed class RatingTermInfo : PropertyChunk
		{

			// ------ プロパティ-------- ##

            /// <summary>レーティング補正期間の表示情報の所持</summary>
			public NotificatableProperty<Dictionary<int, RatingTermInfo1>> dispInfoList;

            /// <summary>
            /// Initializes a new instance of the <see cref="RatingTermInfo"/> class.
            /// </summary>
            /// <param name="common_set_delegate">Common set delegate.</param>
            /// <param name="common_get_delegate">Common get delegate.</param>
            public RatingTermInfo(AccessNoticeDelegate common_set_delegate = null ,AccessNoticeDelegate common_get_delegate = null)
			{
				// Starts empty, so Val is not null on a new instance.
				this.dispInfoList = new NotificatableProperty<Dictionary<int, RatingTermInfo1>>(
                                        new Dictionary<int, RatingTermInfo1>(),
                                        common_set_delegate,
                                        common_get_delegate
                    );
			}

            /// <summary>
            /// プロパティのイテレーターを作る.
            /// </summary>
            public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
			{
				yield return this.dispInfoList;
			}
		}
	}
}
