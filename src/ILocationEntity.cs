/*
 * Tracks outstanding progress handles for a MonoBehaviour entity. A default handle is present from
 * construction and is removed in AutoComponentPostAction. Subclasses supply the name, the
 * pre-action and the repositioning.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public abstract class ILocationEntity : MonoBehaviour {
	
	static object progress_hundle_default="ILocationEntity.default";

	public List<object> ProgressList                                                        = new List<object>() { progress_hundle_default };
    /// <summary>
    /// Reading this property rewrites ProgressList, dropping nulls and entries whose ToString is
    /// "null". It is true only when nothing remains, so a list holding the default handle stays
    /// false until AutoComponentPostAction runs.
    /// </summary>
    public bool isProgressFinish                                                            => (ProgressList = ProgressList.Where(c=>c!= null && c.ToString()!="null").ToList()).Count == 0;
	public System.Action OnMissingConfig                                                    = () => { };
	public System.Action OnLoadedConfig                                                     = () => { };
	public System.Action OnLoaded                                                           = () => { };

	public virtual void AutoComponentPostAction(){
		ProgressList.Remove( progress_hundle_default );
	}

	public virtual bool AutoComponentPreActionFinished(){
		return true;
	}
	public abstract string AutoComponentName();
	public abstract void AutoComponentPreAction();
	public abstract void repositionNow();
}
