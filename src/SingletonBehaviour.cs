/*
 * Base for a MonoBehaviour that keeps one live component per type T in a static field, which each
 * closed generic type has separately. Awake registers the first instance, and Instance falls back
 * to finding or adding T on a GameObject named SingletonContainer.
 */
using System;
using UnityEngine;

// シングルトン実装MonoBehaviour
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : UnityEngine.Component {

  // キャッシュ
  private static T instance = null;

  // Awake(abstract派生先のためoverride不要)
  protected abstract void AwakeImpl();
  // Destroy(abstract派生先のためoverride不要)
  protected abstract void DestroyImpl();

  protected SingletonBehaviour() {}

#region UNITY_MESSAGE
  // Awake
  protected void Awake() {
    if( null == SingletonBehaviour<T>.instance ) {
      // If the derived class is not T, the cast yields null and the field stays empty.
      SingletonBehaviour<T>.instance = this as T;
      if( null == SingletonBehaviour<T>.instance ) 
        Debug.LogError("SingletonBehaviourの使用方法が間違っています。 -> Require:"+base.GetType().FullName+", Given:"+typeof(T).FullName);     
    } else if( this != SingletonBehaviour<T>.instance ) {
      Debug.LogError("SingletonBehaviour実装クラスの重複するインスタンスを作成しようとしました。 -> "+typeof(T).FullName);
      // Only the duplicate component is destroyed, not its GameObject.
      GameObject.Destroy(this);
    }

    AwakeImpl();
  }

  // OnDestroy
  protected void OnDestroy() {
    DestroyImpl();
    // Destroying a duplicate leaves the registered instance in place.
    if( this == SingletonBehaviour<T>.instance ) SingletonBehaviour<T>.instance = null;
  }
  #endregion


#region ACCESSOR
  // SingletonInstance
  public static T Instance {
    get { 
      if( null == instance ) {
        const string containerName = "SingletonContainer";
        GameObject obj = GameObject.Find(containerName);
        if( null != obj ) {
          instance = obj.GetComponent<T>();
          // アタッチされていなければAddComponent
          if( instance == null ) {
            instance = obj.AddComponent<T>();
          }
        } else {
          Debug.LogError("SingletonBehaviourのコンテナオブジェクトが見つかりません。 -> Require-GameObject:"+containerName+", from:"+typeof(T).FullName);
        }
      }
      return instance; 
    }
    private set {
      instance = value;
    }
  }
#endregion
  
  // 全体で1つのロックを使うとデッドロックするので型のダミーオブジェクトにしてみる。
  // 他の型からのアクセス用
  public static Type getLockObject() { return typeof( T ); }

}
