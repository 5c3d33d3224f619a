/*
 * Shows a floating evaluation icon that takes its sprite from EvaluateType, sits PosOfsY above the
 * given position and destroys itself once its one-shot animation stops.
 */
using UnityEngine;

public class cSpeedBonusUI : MonoBehaviour
{
    public TimingGauge.eEvaluateType EvaluateType { get; set; }
		
    public float PosOfsY = 80f;

    public void SetPos(Vector3 pos){
        Vector3 p = pos;
        p.y = p.y + PosOfsY;
        transform.localPosition = p;
    }

    /// <summary>
    /// Bad, Poor and any other type yield an empty sprite name.
    /// </summary>
    private string GetIconName(TimingGauge.eEvaluateType type){
        string iconName = string.Empty;
        switch(type){
        case TimingGauge.eEvaluateType.Excellent:
            iconName = "race_text27";
            break;
        case TimingGauge.eEvaluateType.Great:
            iconName = "race_text28";
            break;
        case TimingGauge.eEvaluateType.Good:
            iconName = "race_text29";
            break;
        }
        return iconName;
    }
    
    /// <summary>
    /// EvaluateType must be set before Start runs, because the sprite is chosen only here.
    /// </summary>
    private void Start() {
        UISprite sprite = GetComponentInChildren<UISprite>();
        if(sprite != null) sprite.spriteName = GetIconName(EvaluateType);
        animation.wrapMode = WrapMode.Once;
    }
    
    private void Update(){
        // Needs an Animation component; the object is destroyed on the first frame the animation
        // is not playing.
        if(animation.isPlaying == false) Destroy(gameObject);
    }
}
