using UnityEngine;
using System;
using LitJson;

using nsADBDT = GameSys.Data.IDB.eIDBD;

namespace GameSys.Data.IDB {
	[Serializable]
	public abstract class BaseIDBDate {
		public abstract nsADBDT getADBDataTag();
		public virtual string DataFormatVersion { get { return "1.0.0"; } }


		protected BaseIDBDate() {}


		/// <summary>
		/// (*必須) 受容したSvResult情報からJsonDataを適用する.
		/// </summary>
		/// <param name="json_text"></param>
		public virtual BaseIDBDate applyFromJSON(string json_text, bool is_patch_data) {
			return null;
		}

		/// <summary>
		/// (省略可) 指定されたエントリ単体情報を受容して、登録してください.
		/// このメソッドは、個別応答( SvResult.DataIndividual )のコールバック内で実行されます。
		/// </summary>
		/// <param name="json_text"></param>
		/// <param name="key"></param>
		public virtual bool applyForInnerEntryFromJSON(string json_text, string key) {
			return false;
		}

		/// <summary>
		/// (*任意) ローカルキャッシュデータを初期化する.
		/// （RESETIDB通信の応答コールバック内で実行されます）
		/// </summary>
		public virtual BaseIDBDate Clear() {
			// The base reset reparses an empty JSON object; with the base applyFromJSON this
			// returns null.
			return this.applyFromJSON("{}", false);
		}


		/// <summary>
		/// (*任意) 部分更新情報における、受容応答むけ処理.
		/// </summary>
		/// <param name="partial_group_name">バイナリタグ名</param>
		/// <param name="payload_json">受容したデータのJSON文字列</param>
		/// <param name="data_keys">対象エントリのキー</param>
		public virtual bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys) {
			return false;
		}

		/// <summary>
		/// (*任意) 部分更新情報における、applyPartialUpdate()に必要とするデータキーの個数返却
		/// このメソッドでは、2つ必要とすると返却された場合は、applyPartialUpdate()の処理は
		/// string[] data_keysの0, 1 番目にその値を格納した状態で呼び出される.
		/// </summary>
		public virtual int needPartialDataKeysNum() {
			return 0;
		}

		/// <summary>
		/// (*任意) InnerData内にキャッシュされているデータをアップグレードする時に使用する
		/// </summary>
		/// <param name="version">バージョン名</param>
		/// <param name="instance">インスタンス</param>
		public virtual void commitVersion(string version, BaseIDBDate instance) {
		}
	}
}
