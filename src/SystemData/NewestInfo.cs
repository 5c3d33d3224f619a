using System.Collections.Generic;

namespace SystemData
{
    namespace Training
	{
        /// <summary>
        /// [Serializable] lets this chunk be stored in binary form. The type name is part of that
        /// form, so renaming or moving the class affects data already saved.
        /// </summary>
        [System.Serializable]
		public sealed class NewestInfo : PropertyChunk
		{

			// ------ プロパティ-------- ##

            /// <summary>new表示フラグを立てたTraining IDの所持</summary>
            public NotificatableProperty<List<uint>> isNewestList;

            /// <summary>
            /// Initializes a new instance of the <see cref="NewestInfo"/> class.
            /// </summary>
            /// <param name="common_set_delegate">Common set delegate.</param>
            /// <param name="common_get_delegate">Common get delegate.</param>
            public NewestInfo(AccessNoticeDelegate common_set_delegate = null ,AccessNoticeDelegate common_get_delegate = null)
			{
				// Starts with an empty list, so Val is not null on a new instance. Both
				// notifications go to the given delegates.
				this.isNewestList = new NotificatableProperty<List<uint>>(
                                        new List<uint>(),
                                        common_set_delegate,
                                        common_get_delegate
                    );
			}

            /// <summary>
            /// プロパティのイテレーターを作る.
            /// </summary>
            public override IEnumerable<IOutNotificatableProperty<object>> GetPropertyEnumrator()
			{
				// Lists every property of the chunk; a new property must be yielded here as well.
				yield return this.isNewestList;
			}
		}
	}
}
