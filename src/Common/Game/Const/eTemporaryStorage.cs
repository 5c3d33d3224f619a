namespace Common.Game.Const
{
	/// <summary>
	/// 一時的なデータを格納する領域
	/// シーンをまたぐような受け渡しが必要だったらこっちに
	/// </summary>
	[System.Serializable]
	public enum eTemporaryStorage
	{
		/// <summary>
		/// GachaResultData格納用
		/// </summary>
		GACHA_RESULT,
		/// <summary>
		/// ドール生成用
		/// </summary>
		DOLL_CREATE_INFO,
		/// <summary>
		/// ドール強化用
		/// </summary>
		DOLL_BUILDUP_INFO,
		/// <summary>
		/// ドール変更用
		/// </summary>
		DOLL_ALTERNATION_INFO,
		/// <summary>
		/// 着せ替える服、もしくは素材の指定
		/// </summary>
		SELECT_DRESS_ITEM,
		/// <summary>
		/// Values are implicit from GACHA_RESULT = 0, so SELECT_ITEM_LIST is 5. Inserting a key
		/// above it shifts every later key's number.
		/// </summary>
		SELECT_ITEM_LIST,
		DOLL_DISPOSE_ITEM_LIST,
		DRESS_UP_MODE,
		/// <summary>
		/// シリアルコード格納用
		/// </summary>
		SERIAL_CODE_INFO,
		/// <summary>
		/// フレンドのユーザー情報格納用
		/// </summary>
		USER_PROFILE_INFO,
		/// <summary>
		/// ログイン画面から、TOP画面までの橋渡し用
		/// </summary>
		LOGIN,
		/// <summary>
		/// フレンド承認リクエスト
		/// </summary>
		FRIEND_CONFIRM,
		/// <summary>
		/// フレンド解除リクエスト
		/// </summary>
		FRIEND_CANCEL,
		/// <summary>
		/// ヘルパー承認リクエスト
		/// </summary>
		HELPER_CONFIRM,
		/// <summary>
		/// トレーニングパラメーター
		/// </summary>
		TRAINING_PARAM,
		/// <summary>
		/// トレーニングによって習得したスキル群パラメーター
		/// </summary>
		TRAINING_SKILL,
		/// <summary>
		/// インゲームから調教レース中画面へ遷移する際に、フルスクリーンに
		/// スクロールエフェクトを入れます。
		/// </summary>
		RATING_REWARD,
		/// <summary>
		/// トレーニングIDの受け渡し
		/// </summary>
		TRAINING_ID,
		/// <summary>
		/// 同一扱いのトレーニングの受け渡し
		/// </summary>
		TRAINING_GROUP_ID,
		/// <summary>
		/// 属性毎の昇格に必要な強化スタイルのステータス値
		/// </summary>
		TRAINING_NEXT_LEVEL,
		/// <summary>
		/// スキル解禁時にエフェクトします
		/// </summary>
		TRAINING_UNLOCK_ID,
		/// <summary>
		/// 空きスロット確認用の取得したスキル一覧
		/// </summary>
		EVENT_SKILL_LIST,
		/// <summary>
		/// 友情かエナジーかの判定用
		/// </summary>
		TRAINING_PAYMENT_TYPE,
		/// <summary>
		/// チェック済みのドールコインデータ
		/// </summary>
		CHECKED_DOLL,
		/// <summary>
		/// 選択スキル一覧
		/// </summary>
		SELECT_SKILL_LIST,
		/// <summary>
		/// 選択可能スキル枠の数
		/// </summary>
		SELECT_SKILL_LIST_MAX,
		/// <summary>ショップ状態表示（購入済みチェックなどで使用する）</summary>
		SHOP_TYPE,
		/// <summary>購入する商品</summary>
		BUY_MERCHANDISE,
		/// <summary>
		/// By position, DOLL_CHANGE_PANEL is 28 and SKILLBOOK_TAB is 42.
		/// </summary>
		DOLL_CHANGE_PANEL,
		RACE_NPC_DOLL,
		CUSTOM_SKILL_PAGE_TYPE,
		CUSTOM_SKILL_SELECT_INFO,
		EVENT_TYPE,
		DATE_CHANGE,
		COMPOSITE_BASE_DRESS,
		COMPOSITE_MATERIAL_DRESS,
		EQUIP_SELECTED_ITEM,
		BOOT_NOTICE,
		GACHA_ID,
		GACHA_TAB,
		MEMORIES_TYPE,
		MEMORIES_SAVE,
		SKILLBOOK_TAB,

		/// <summary>
		/// The trailing comma is legal C#. EXRACE_MISSIONID is 43, the last value, so adding keys
		/// after it renumbers nothing.
		/// </summary>
		EXRACE_MISSIONID,
	}
}
