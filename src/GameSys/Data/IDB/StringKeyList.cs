using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace GameSys.Data.IDB
{
  /// <summary>	"文字列キー" をもつデータリスト.	[SKL:StringKeyList]	</summary>
  [System.Serializable]
  public class StringKeyList<T> : IEnumerable<T> where T : ISKLEntry
  {
    /// <summary>
    /// 実体.
    /// </summary>
    [SerializeField] private List<T> entries = new List<T>();

    //~~~~~~~~~ IEnumerable

    /// <summary> 基本の列挙子.	IEnumerable を作ると、 LINQ も使えるようになる. </summary>
    IEnumerator IEnumerable.GetEnumerator() { return (IEnumerator)entries.GetEnumerator(); }

    //~~~~~~~~~ コンストラクタ

    /// <summary> コンストラクタ.	"挿入" は出来るが "末尾から挿入" しか出来ない. </summary>
    public StringKeyList()
    {
    }

    //~~~~~~~~~ public プロパティ

    //--------------------------indexer
    //リスト内の私的キーに対応する特定のインデックスの値を取得または設定
    public T this[string key]
    {
      get
      {
        // Linear search using culture-sensitive string CompareTo. Entries with a null key are
        // logged and skipped. Returns default(T) when nothing matches.
        return entries.Find((T test) => {
          if (test.GetUniqueKey() == null) {  Debug.LogError("!!! Encount 'NULL'keys entry."); return false; }
          return test.GetUniqueKey().CompareTo(key) == 0;
        });
      }
      // Replacing removes the first match and appends the new value at the end, so a replaced
      // entry changes position.
      set
      {
        int index = entries.FindIndex((T test) => {
          if (test.GetUniqueKey() == null) {  Debug.LogError("!!! Encount 'NULL'keys entry."); return false; }
          return test.GetUniqueKey().CompareTo(key) == 0;
        });
        if (0 <= index) {
          entries.RemoveAt(index);
        }
        entries.Add(value);
      }
    }

    //--------------------------総数
    public int Count { get { return entries.Count; } }

    //~~~~~~~~~ public メソッド

    /// <summary>	クリア	</summary>
    public void Clear()
    {
      entries.Clear();
    }

    /// <summary>	指定した条件に一致する要素を検索	</summary>
    public T Find(Predicate<T> match)
    {
      return entries.Find(match);
    }

    /// <summary>	指定した条件に一致するリストを検索	</summary>
    public List<T> FindAll(Predicate<T> match)
    {
      return entries.FindAll(match);
    }

    /// <summary>	リストのソート	</summary>
    public void Sort(Comparison<T> comparison)
    {
      entries.Sort(comparison);
    }

    /// <summary>	連想配列 [ディクショナリ] からの一括挿入	</summary>
    public void InjectionFromDictionary(Dictionary<string, T> list, bool cleanup = true)
    {
      // A null list still clears when cleanup is true.
      if (cleanup) {  entries.Clear();  }

      // Merge mode searches by the dictionary key, not the value's GetUniqueKey, so the two must
      // agree or duplicates build up.
      if (list != null) {
        foreach (var member in list) {
          if (cleanup) {
            entries.Add(member.Value);
          } else {
            this[member.Key] = member.Value;  // indexer を使った場合は重複を置き換え.
          }
        }
      }
    }

    /// <summary>	一般配列 [リスト] からの一括挿入	[リストの順序に注意]	</summary>
    public void InjectionFromList(List<T> list, bool cleanup = true)
    {
      // cleanup=true keeps list order and allows duplicate keys. cleanup=false merges by
      // GetUniqueKey, and later items replace earlier ones.
      if (cleanup) {  entries.Clear();  }

      if (list != null) {
        foreach (var member in list) {
          if (cleanup) {
            entries.Add(member);
          } else {
            this[member.GetUniqueKey()] = member;  // indexer を使った場合は重複を置き換え.
          }
        }
      }
    }

    //~~~~~~~~~ 独自拡張

    /// <summary>	指定した条件に一致する要素を一括削除	[API追加]	</summary>
    public void RemoveMatches(Predicate<T> match)
    {
      // Returns nothing; the count removed is dropped.
      entries.RemoveAll(match);
    }

    //~~~~~~~~~ IEnumerable

    /// <summary>	型安全な列挙子.	</summary>
    public IEnumerator<T> GetEnumerator() { return (IEnumerator<T>)entries.GetEnumerator(); }
  };
}
