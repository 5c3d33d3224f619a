/*
 * Unity calls Update every frame, which only forwards to the subclass's abstract SceneUpdate; the
 * scene start and end hooks do nothing unless overridden.
 */
using UnityEngine;

public abstract class cSceneBase : MonoBehaviour
{
    protected abstract void SceneUpdate();

    private void Start() {}

    private void Update()
    {
        SceneUpdate();
    }


    protected virtual void OnStartScene(object parameter) {}

    protected virtual void OnEndScene(object parameter) {}
}
