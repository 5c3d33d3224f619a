/*
 * Attached to a button, this registers the method whose name matches event_name as the button's
 * handler through cButtonUtl, so each enum member needs a method of the same name here, and both
 * handlers change scene. The button's active state is the inverse of the tutorial's IsGacha check.
 */
using UnityEngine;

public class AddButtonEvent : MonoBehaviour {
	public enum EventName
	{
	    GachaMenu,
	    ShopMenu,
	}

    public EventName event_name;

	void Start () {
        cButtonUtl.AddButtonEvent(this.gameObject,this,event_name.ToString());
        cButtonUtl.ChangeButtonActive(GetComponent<UIButton>(),!SingletonBehaviour<cTutorial>.Instance.IsGacha(false),false);
	}
	void Update () {
	
	}
    void startScene()
    {
        cButtonUtl.AddButtonEvent(this.gameObject, this, event_name.ToString());
        cButtonUtl.ChangeButtonActive(GetComponent<UIButton>(), !SingletonBehaviour<cTutorial>.Instance.IsGacha(false), false);
    }
    
    void GachaMenu() 
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Gacha, "GachaList", false);
	}
    
    void ShopMenu() 
	{
        cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Shop, "ShopSelect", false);
    }
}
