/*
 * Tells the TrainingResult object that result display has finished, passing send_objs, and then
 * deactivates itself. Start does not run again, so Update repeats this each time the object is
 * re-enabled.
 */
using UnityEngine;

public class TrainingFinishMessenger : MonoBehaviour
{
    public GameObject[] send_objs;
    GameObject training_result;
    void Start()
    {
        training_result = GameObject.Find("TrainingResult");
        training_result.SendMessage("ResultDisplayFinished", send_objs);
        gameObject.SetActive(false);
    }

    void Update()
    {
        //Destroyでは機能しない２回実行してしまいます。
        training_result.SendMessage("ResultDisplayFinished", send_objs);
        gameObject.SetActive(false);
    }
}
