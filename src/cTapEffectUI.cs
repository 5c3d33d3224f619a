/*
 * Drives a tap feedback effect. Init stops and hides every direct child, then maps the evaluation
 * to a view index. It re-enables and plays the children listed for that index, switches on the
 * matching particles under Icon_EFF2, tints sprites with the configured colour and shows a combo
 * label when the count exceeds one. Update then deactivates the whole object once no direct
 * child's animation is still playing, so a later Init can reuse it. Start records each child
 * sprite's default size by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class cTapEffectUI : MonoBehaviour
{
    [Serializable]
	public class cEffectColor{
		public TimingGauge.eEvaluateType Evaluate;
		public Color EffectColor;
	}
	public List<cEffectColor> EffectColors;
	
	private Dictionary<string,Vector2> DefaultScaleDict = new Dictionary<string, Vector2>();
	
	public float PosOfsY;
	
	private cEffectColor FindEffectColor(TimingGauge.eEvaluateType evaluate){
		if(EffectColors == null) return null;
		return EffectColors.Find((cEffectColor effect)=>{return effect.Evaluate.Equals(evaluate);});
	}
	public TimingGauge.ePointerType PointerType { get; set; }
	public TimingGauge.eEvaluateType EvaluateType { get; set; }
		
	public void SetPos(Vector3 pos){
		Vector3 p = pos;
		p.y = p.y + PosOfsY;
		transform.localPosition = p;
	}
	
    /// <summary>
    /// The index order is Good 0, Great 1, Excellent 2, Bad 3. Any other type gives -1, for which
    /// the lookup tables return empty or null, so Init stops after hiding the children.
    /// </summary>
    private int GetViewType(TimingGauge.eEvaluateType evaluate){
        int type = -1;
        switch(evaluate){
        case TimingGauge.eEvaluateType.Excellent:
            type = 2;
            break;
        case TimingGauge.eEvaluateType.Great:
            type = 1;
            break;
        case TimingGauge.eEvaluateType.Good:
            type = 0;
            break;
        case TimingGauge.eEvaluateType.Bad:
            type = 3;
            break;
        }
        return type;
    }
	
	private string[] GetActiveParticles(int type){
		// Indexed by view type: Good and Bad enable no particles, Great enables two and Excellent
		// enables all three.
		string[][] particles = new string[][] { new string[0], new string[]{"Particle_ui_eff","Particle_ui_eff3"}, new string[]{"Particle_ui_eff","Particle_ui_eff2","Particle_ui_eff3"}, new string[0]};
		if(type < 0 || type >= particles.Length) return new string[0];
		return particles[type];
	}
	
	private void SetActiveParticles(string[] particleNames){
        Transform child = transform.FindChild("Icon_EFF2");
        if(child == null) return;
        // Turns every particle child off first, so only the listed ones stay on.
        TransformUtl.SetActiveChildren(child,false);
		foreach(string name in particleNames){
            TransformUtl.SetActiveChild(child,name,true);
		}
	}
	
	private string[] GetAnimationObjects(int type){
		// Uses the same indexing as GetActiveParticles; Bad shows Icon_EFF_Miss in place of the
		// Icon_EFF1 to Icon_EFF3 layers.
		string[][] objs = new string[][] { new string[]{"Icon_EFF1","Icon_EFF_pointer", "Combo_EFF"}, new string[]{ "Icon_EFF1", "Icon_EFF2", "Icon_EFF_pointer", "Combo_EFF"}, new string[]{ "Icon_EFF1", "Icon_EFF2", "Icon_EFF3", "Icon_EFF_pointer", "Combo_EFF"}, new string[]{"Icon_EFF_Miss", "Icon_EFF_pointer", "Combo_EFF"}};
		
		if(type < 0 || type >= objs.Length) return null;
	
		return objs[type];
	}
	
	private void Start(){
	    Transform tr;
	    UISprite sprite;
	    for(int childCnt=transform.childCount, n=0;n<childCnt;n++){
	        tr = transform.GetChild(n);
	        sprite = tr.GetComponent<UISprite>();
	        if(sprite == null) continue;
	        DefaultScaleDict[sprite.name] = new Vector2(sprite.width,sprite.height);
		}
    }
    
    /// <summary>
    /// Passes the EvaluateType property; in the other overload the parameter of the same name
    /// shadows the property and does not update it.
    /// </summary>
    public void Init(int comboCount=0){
        Init(EvaluateType,comboCount);
    }
    
	public void Init(TimingGauge.eEvaluateType EvaluateType,int comboCount=0){
		var anims = GetComponentsInChildren<Animation>();
		foreach(var anim in anims){
			anim.wrapMode = WrapMode.Once;
            anim.Stop();
		}
	
        Transform childTrs;
	    for(int childCnt=transform.childCount, n=0;n<childCnt;n++){
            childTrs = transform.GetChild(n);
            if(childTrs == null) continue;
            
            childTrs.eulerAngles = Vector3.zero;
            // Resetting rotation and hiding every child clears what a previous play left before
            // the effect chooses what to show.
            childTrs.gameObject.SetActive(false);
        }
				
        int type = GetViewType(EvaluateType);
        string[] names = GetAnimationObjects(type);
        if(names == null) return;

        Transform tr;

        foreach(var name in names) {
			tr = transform.FindChild(name);
            if(tr == null) continue;
            tr.gameObject.SetActive(true);
            var anim = tr.GetComponent<Animation>();
            // Each listed child is expected to carry an Animation component.
            anim.Play();
        }
		
		SetActiveParticles(GetActiveParticles(GetViewType(EvaluateType)));
		
		cEffectColor effect = FindEffectColor(EvaluateType);
		if(effect != null){
			// GetComponentsInChildren skips inactive objects here, so only active sprites, such as
			// the ones just enabled, are tinted.
			var sprites = GetComponentsInChildren<UISprite>();
			if(sprites != null){
				foreach(var sprite in sprites){
					// The pointer icon and any child named Sprite keep their own colours.
					if(sprite.name == "Icon_EFF_pointer") continue;
					if(sprite.name == "Sprite") continue;
					sprite.color = effect.EffectColor;
				}
			}
		}
		SetCombo(comboCount);
	}
	
	public void SetPointerIcon(string iconName){
	    Transform child = transform.FindChild("Icon_EFF_pointer");
	    if(child == null) return;
	    
	    cSpriteUtl.SetSprite(child.gameObject,iconName);
	}
	
	private void SetCombo(int count){
	    Transform child = transform.Find("Combo_EFF");
	    if(child == null) return;
	    // The combo is shown only from two upward: a count of 1 hides it, while 3 shows the label
	    // "3". The label text is set in either case.
	    TransformUtl.SetActive(child,(count>1));
	    Transform label = child.Find("ComboLabel");
	    cNguiUtl.SetLabel(label,count.ToString());
	}
	
	private void Update() {
		if(gameObject.activeSelf == false) return;
		Transform childTrs;
        for(int childCnt=transform.childCount, n=0;n<childCnt;n++){
            childTrs = transform.GetChild(n);
			// A single child animation that is still playing keeps the effect active for this
			// frame.
			if(childTrs.animation != null && childTrs.animation.isPlaying==true) return;
		}
		
		gameObject.SetActive(false);
	}
	
	
	
}
