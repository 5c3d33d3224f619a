/*
 * Lazily creates one instance per type T through its parameterless constructor, private ones
 * included, locking on typeof(T) unless the caller says it already holds that lock. Instances that
 * implement ISingletonStructure get onInstanciate after creation and onRelease on release. After
 * releaseInstance, the next getInstance builds a fresh object.
 */
using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// シングルトン実装の簡易置き換えクラス
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonFactory<T> where T : class {

  private static T instance = null;

  public SingletonFactory() {}

  // インスタンスへのアクセス
  public static T getInstance(bool _b_explicit_locked = false) 
  {
    // Passing true skips locking, so the caller should already hold the lock from getLockObject.
    if ( _b_explicit_locked ) {
      //明示的な同期ブロックを取ることを前提条件とする場合、二重ロック回避の為にこの分岐でなければならない・・・
      createInstance();
    } else {
      //非同期クライアント向けの暗黙的な同期ブロック
      System.Type locker = getLockObject();
      System.Threading.Monitor.Enter( locker );
      try {
        createInstance();
      } finally {
        System.Threading.Monitor.Exit( locker );
      }
    }
    return instance;
  }

  private static void createInstance()
  {
    if ( instance == null ) {
      instance = Activator.CreateInstance( typeof( T ), true ) as T;
      if ( instance == null ) throw new MissingMethodException( "デフォルトコンストラクタ呼び出しに失敗しました" );

      //Debug
      Debug.Log( "Created SingletonInstance : " + instance.GetType().ToString() );

      //初期化時にインターフェースを見てイベント
      if( instance is ISingletonStructure )
        (instance as ISingletonStructure).onInstanciate();
    }
  }

  public static void releaseInstance() 
  {
    if( instance != (T)null ) {
      //解放チェックと同時にイベント
      if( instance is ISingletonStructure )
        (instance as ISingletonStructure).onRelease();
      
      //Debug
      Debug.Log( "Release SingletonInstance : " + instance.GetType().ToString() );
      instance = (T)null;
    }
  }

  // ロック用メソッド
  // デッドロックを増やさないための、型別オブジェクト共通取得用
  public static Type getLockObject() { return typeof( T ); }


}
