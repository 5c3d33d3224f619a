using UnityEngine;

/// <summary>
/// Prefab上で参照可能オブジェクト化するため collapsed class / struct 等に対して利用する。
/// 【注意】
/// ・Unloadより前に削除しておかないと、リーク地獄になる（当たり前か）
/// ・シーン切り替えで削除・再作成でも、Unloadより前の削除が必須
/// </summary>
/// <typeparam name="T">非UnityEngine.Objectな、主に構造体サポート用。</typeparam>
public class ReferenceWrapper<T> : Object {

  public T wrapObject;

  public ReferenceWrapper(T _object) {
    wrapObject = _object;
  }
}
