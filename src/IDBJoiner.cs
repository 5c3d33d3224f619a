using GameSys.Data.IDB;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// IDB Joiner 基底
/// </summary>
public class IDBJoiner<P, T> : Singleton<IDBJoiner<P, T>> where T : class, ISKLEntry
{
    /// <summary>
    /// Maps each table and property name pair to a lookup keyed by that property.
    /// </summary>
    Dictionary<object, Dictionary<P, T>> _entitys;

    public IDBJoiner()
        : base()
    {
        _entitys = new Dictionary<object, Dictionary<P, T>>();
    }

    /// <summary>
    /// プロパティになるオブジェクトを取得するメソッド
    /// </summary>
    /// <param name="idbl">エンティティの型(m_item 等)</param>
    /// <param name="prop">プロパティ名</param>
    /// <returns>プロパティの値をキーにした、引数で指定がされた型のエンティティの辞書</returns>
    public Dictionary<P, T> getEntityByProp(eIDBD idbl, string prop)
    {
        // The cache key is the table together with the property name.
        var key = new KeyValuePair<eIDBD, string>(idbl, prop);
        if (! _entitys.ContainsKey(key))
        {
            var getter = new Info<P, T>(prop);
            var dept = new Dictionary<P, T>();
            // Built once from the current table contents; rows loaded later are not added to the
            // cached dictionary.
            foreach (var i in SingletonBehaviour<IDBManager>.Instance[idbl] as IInternalListedIDBD<T>)
            {
                // Add throws on a duplicate key, so the chosen property must be unique across
                // rows; if the name matches neither a field nor a property, every key is
                // default(P) and a second row throws.
                dept.Add(getter.GetValue(i), i);
            }
            _entitys.Add(key, dept);
            return dept;
        }
        else
        {
            return _entitys[key];
        }
    }

    /// <summary>
    /// プロパティになるオブジェクトによって取得を行うメソッド
    /// </summary>
    /// <param name="idbl">エンティティの型(m_item 等)</param>
    /// <param name="prop">プロパティ名</param>
    /// <param name="uk">IDB内で指定したプロパティからIDBのハッシュを作成している場合に指定することができるプロパティの値</param>
    /// <returns>引数で指定されたプロパティの値と一致したエンティティ</returns>
    public T getEntity(eIDBD idbl, string prop, P uk)
    {
        // Builds the lookup on first use for this table and property.
        var dct = getEntityByProp(idbl, prop);
        if (dct.ContainsKey(uk))
        {
            return dct[uk];
        }
        else
        {
            return null;
        }
    }



    /// <summary>
    /// プロパティの値を取得するクラス
    /// </summary>
    private class Info<G, B> where B : class
    {
        FieldInfo f_info;
        PropertyInfo p_info;

        /// <summary>
        /// プロパティ値を取得するクラスのコンストラクタ
        /// </summary>
        /// <param name="prop">プロパティ名</param>
        public Info(string prop)
        {
            var type = typeof(T);
            // Reflects on T, not B; the only instance is Info<P, T>, so both are the same type. A
            // public field takes precedence over a property of the same name.
            f_info = type.GetField(prop);
            p_info = type.GetProperty(prop);
        }

        /// <summary>
        /// プロパティ値を取得
        /// </summary>
        /// <param name="obj">propを引数としたクラス等のエンティティ</param>
        /// <returns>prop変数と引数で与えられたオブジェクト内にあるprop値</returns>
        public G GetValue(B obj)
        {
            if (f_info != null)
            {
                return (G)f_info.GetValue(obj);
            }
            else if (p_info != null)
            {
                return (G)p_info.GetValue(obj, null);
            }
            else
            {
                //default値を一応指定
                return default(G);
            }
        }
    }
}
