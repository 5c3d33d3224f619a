/*
 * Plays a sequence over a list of managed GameObjects: entries are grouped by their order value,
 * and each group plays its tween, animation or nested sequence before the next group starts. Play
 * resets every entry through Init and then sets is_playing. While playing, Update starts _Update
 * every frame; it launches one Processing coroutine per entry of the current group and one
 * IsTotalFinished watcher, which advances current_order once every entry has finished. Processing
 * waits on variable conditions and a delay, activates the target, and then hands off to WaitPlay
 * and IsFinished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
[AddComponentMenu("obrerix/CompSequenceManager/CompSequenceManager")]
public class CompSequenceManager : MonoBehaviour
{

	/// <summary>
	/// One managed entry: a target GameObject, the group it plays in, its timing and hiding
	/// options, and the runtime flags that the coroutines set and Init clears.
	/// </summary>
	[Serializable]
	public class SOS
	{
		[SerializeField]
		public GameObject target;
		/// <summary>
		/// Group key; entries that share a value start together. Groups run in the order their
		/// values first appear in sos_list, not in numeric order: orders 2, 0, 2 give order_list
		/// [2, 0], so the order-2 group runs first.
		/// </summary>
		public int order = 0;
		public int mask = 0;
		public float delayTime = 0;
		public bool bypass = false;
		public bool started = false;
		public float hideDelayTime = 0;
		public bool is_hide_on_Started = false;
		public bool is_hide_on_finished;
		/// <summary>
		/// When this entry finishes while its group is still current, the sequence advances at once
		/// instead of waiting for the group's other entries.
		/// </summary>
		public bool is_terminater;

		/// <summary>
		/// Applies only if the entry finished without being skipped; nextOrder is then stored in
		/// current_order, so it is used as an index into order_list, not as an order value.
		/// </summary>
		public bool jumpNextOrder;
		public int nextOrder;
		
		/// <summary>
		/// While the variable_list conditions fail, true keeps polling every frame and false marks
		/// the entry skipped and finished.
		/// </summary>
		public bool is_wait;
		public bool enableTapSkip;

		[HideInInspector]
		public bool finished = false;
		[HideInInspector]
		public bool skiped = false;
		[HideInInspector]
		public bool firstVisiable = true;
		[HideInInspector]
		public bool is_processing = false;
		[HideInInspector]
		public string fullPath = string.Empty;
		[SerializeField]
		public List<ComponentActivator> comps = new List<ComponentActivator>();
		[SerializeField]
		public List<VariableManager> variable_list = new List<VariableManager>();
		[SerializeField]
		public Action beforeAction;
		
		[SerializeField]
		public Action afterAction;

		public ComponentActivator target_comp;

		/// <summary>
		/// target must be non-null; the first collected component becomes target_comp, or null if
		/// there is none.
		/// </summary>
		public SOS(GameObject obj)
		{
			target = obj;
			createComps();

			if(comps.Count > 0)
			{
				target_comp = comps[0];
			}else
			{
				target_comp = null;
			}

		}

		/// <summary>
		/// comps and target_comp are rebuilt from the new target rather than copied, and
		/// variable_list is a new list holding the same VariableManager instances.
		/// </summary>
		public SOS Copy(GameObject target)
		{
			SOS sos = new SOS(target);
			sos.order = order;
			sos.mask = mask;
			sos.delayTime = delayTime;
			sos.bypass = bypass;
			sos.started = started;
			sos.hideDelayTime = hideDelayTime;
			sos.is_hide_on_Started = is_hide_on_Started;
			sos.is_hide_on_finished = is_hide_on_finished;
			sos.is_terminater = is_terminater;
			
			sos.jumpNextOrder = jumpNextOrder;
			sos.nextOrder = nextOrder;

			sos.is_wait = is_wait;
			sos.fullPath = fullPath;
			sos.finished = finished;
			sos.skiped = skiped;
			sos.firstVisiable = firstVisiable;
			sos.is_processing = is_processing;
			sos.variable_list = new List<VariableManager>(this.variable_list);
			
			sos.beforeAction = beforeAction;
			sos.afterAction = afterAction;
			return sos;
		}

		public void changeTargetComp(int index)
		{
			this.target_comp = comps[index];
		}

		/// <summary>
		/// Keeps a non-empty list; otherwise collects UITweener, then Animation, then
		/// CompSequenceManager components, so a tween becomes the default target_comp.
		/// </summary>
		public void createComps()
		{
			if(comps != null && comps.Count > 0 ) return;


			comps = new List<ComponentActivator>();

			UITweener[]  animations1 = target.GetComponents<UITweener>();
			foreach (UITweener comp in animations1) {
				comps.Add( new ComponentActivator(comp) );

			}

			UnityEngine.Animation[] animations2 = target.GetComponents<UnityEngine.Animation>();
			foreach (UnityEngine.Animation comp in animations2) {
				comps.Add( new ComponentActivator(comp) );

			}

			CompSequenceManager[] animations3 = target.GetComponents<CompSequenceManager>();
			foreach (CompSequenceManager comp in animations3) {
				comps.Add( new ComponentActivator(comp) );

			}
		}
	}


	/// <summary>
	/// Index into order_list of the group being played.
	/// </summary>
	[NonSerialized]
	private int current_order = 0;

	public bool all_done = false;
	
	public bool is_playing = false;

	public UIButton tap_skip_button;

	bool isTapSkip = false;
	public List<SOS> sos_list = new List<SOS>();
	public List<VariableManager> variable_list = new List<VariableManager>();
	
	private SOS currentSoS;
	/// <summary>
	/// Sets the shared skip flag only if a button is assigned and the current entry allows
	/// skipping. Processing clears the flag each time it starts an entry.
	/// </summary>
	public void OnTapSkip()
	{
		if(tap_skip_button == null) return;
		if(currentSoS == null)return;
		if(isTapSkip)return;
		if(!currentSoS.enableTapSkip)return;
		isTapSkip = true;
	}

	private void SetTapSkipButton()
	{
		if(tap_skip_button == null) return;
		if(currentSoS.enableTapSkip){
			tap_skip_button.gameObject.SetActive(true);
		}else{
			tap_skip_button.gameObject.SetActive(false);
		}
	}

	private void Awake()
	{
		sos_list.ForEach(x=>{
			if(x != null)
			{
				x.firstVisiable = x.target.activeSelf;

				cPlaySeOneShot sound = x.target.GetComponent<cPlaySeOneShot>();
				if( sound != null ) sound.enabled = false;
			}
		});
	}

	/// <summary>
	/// Restores every entry to its pre-play state and adds any new order value to order_list. A
	/// wrapped CompSequenceManager is stopped through its own Init, so nested sequences are reset
	/// as well.
	/// </summary>
	public void Init()
	{
		sos_list.ForEach(x=>{

			cPlaySeOneShot sound = x.target.GetComponent<cPlaySeOneShot>();
			if( sound != null ) sound.enabled = false;

			x.comps.ForEach(y=>{
				y.Stop();
				if(y.active)
				{
					y.enabled = false;
				}
			});

			if(x.target_comp != null)
			{
				x.target_comp.Stop();
				x.target_comp.enabled = false;
			}


			x.finished = false;
			x.skiped = false;

			if(!order_list.Contains(x.order))
			{
				order_list.Add(x.order);
			}

			x.target.SetActive(x.firstVisiable);

			if(x.is_hide_on_Started)
			{
				x.target.SetActive(false);
			}
		});

		all_done = false;
		current_order = 0;
		wait_order = -1;
		is_playing = false;

		isTapSkip = false;
	}

	
	/// <summary>
	/// Every named variable reads "0" afterwards, and both callbacks become empty actions.
	/// </summary>
	public void Reset()
	{
		variable_list.ForEach(v=>{
			v.value = "0";
		});
		sos_list.ForEach(v=>{
			v.beforeAction = ()=>{};
			v.afterAction = ()=>{};
		});
	}
	
	public void Play()
	{
		this.Init();       
		is_playing = true;
	}

	/// <summary>
	/// Index of the group whose coroutines have already been launched, so each group starts only
	/// once; -1 lets group 0 start.
	/// </summary>
	public int wait_order = -1;

	private List<int> order_list = new List<int>();

	/// <summary>
	/// _Update has no waiting yield, so each call runs to completion immediately.
	/// </summary>
	private void Update()
	{
		if(is_playing)
		{
			StartCoroutine("_Update");
		}
	}

	private IEnumerator _Update()
	{	
		if( order_list.Count == current_order )
		{
			all_done = true;
			is_playing = false;

			sos_list.ForEach(x=>{
				cPlaySeOneShot sound = x.target.GetComponent<cPlaySeOneShot>();
				if( sound != null ) sound.enabled = false;
			});

			StopCoroutine("Processing");
			StopCoroutine("WaitPlay");
			StopCoroutine("IsFinished");
			StopCoroutine("IsTotalFinished");
		}

		if( order_list.Count < current_order + 1 )
		{
			yield break;
		}

		// A new group has become current: start its entries and a single watcher for them.
		if( wait_order != current_order )
		{
			wait_order = current_order;

			current_sos_list = sos_list.FindAll(x=>x.order == order_list[current_order]);
			if(current_sos_list.Count == 0)
			{
				yield break;
			}
			
			foreach(SOS sos in current_sos_list)
			{
				if(sos == null) continue;

				cPlaySeOneShot sound = sos.target.GetComponent<cPlaySeOneShot>();
				if(sound != null)
				{
					sound.enabled = true;
				}
				
				StartCoroutine("Processing", sos );
			}
			StartCoroutine("IsTotalFinished", current_sos_list );

		}


		yield break;
	}

	
	/// <summary>
	/// Clears the skip flag, waits on the conditions, waits delayTime (a tap skip cuts this short),
	/// activates the target and its parents, enables components flagged active, and passes
	/// target_comp to WaitPlay. An entry with no components or no target_comp is marked finished
	/// here.
	/// </summary>
	private IEnumerator Processing( SOS sos )
	{

		isTapSkip = false;

		if(sos.finished)
		{
			yield    break;
		}

		if( sos.target_comp != null )
		{
			sos.target_comp.Stop();
		}

		if( sos.variable_list.Count != 0 )
		{
			bool variable_flg = false;
			// All conditions must hold in the same pass; the AND restarts from true every frame.
			while( !variable_flg )
			{
				variable_flg = true;

				foreach( VariableManager vm in sos.variable_list )
				{
					variable_flg = variable_flg & vm.Compare( variable_list );
				}

				if( sos.is_wait == false && variable_flg == false ){

					sos.skiped = true;
					sos.finished = true;
					yield  break;
				}
				yield return null;
			}

		}

		currentSoS = sos;
		this.SetTapSkipButton();
		for(float t=0.0f; t < sos.delayTime; )
		{
			t += Time.deltaTime;
			if(isTapSkip)
			{
				break;
			}
			yield return null;
		}

		if(!sos.target.activeSelf)
			sos.target.SetActive(true);

		// Activating only the target leaves it hidden under an inactive parent, so the whole
		// parent chain is switched on.
		activeInHierarchy(sos.target);

		if( sos.comps.Count == 0 )
		{
			if( sos.is_hide_on_finished == true ) StartCoroutine( hideObject( sos ) );
			sos.skiped = true;
			sos.finished = true;
			yield break;
		}

		sos.comps.ForEach(x=>{
			if(x.enabled == false && x.active != false)
			{
				x.enabled = true;
			}
		});
		if(sos.finished == false && sos.target_comp != null)
		{

			sos.target_comp.enabled = true;
			StartCoroutine( WaitPlay( sos ) );
		}
		else
		{
			sos.finished = true;
		}


		yield break;
	}

	private void activeInHierarchy(GameObject obj)
	{
		obj.SetActive(true);
		if(obj.transform.parent != null) activeInHierarchy(obj.transform.parent.gameObject);
	}

	/// <summary>
	/// Toggles enabled each frame until the component reports enabled, then plays it, runs
	/// beforeAction and hands over to IsFinished.
	/// </summary>
	private IEnumerator  WaitPlay( SOS sos )
	{
		while(sos.target_comp.enabled == false)
		{
			sos.target_comp.enabled = false;
			sos.target_comp.enabled = true;
			yield return null;
		}
		sos.target_comp.Play();

		sos.is_processing = true;
		if(sos.beforeAction != null) sos.beforeAction();

		StartCoroutine( "IsFinished", sos );	
	}

	/// <summary>
	/// Ends on the component's finish, or on a tap skip while the target is active.
	/// </summary>
	private IEnumerator IsFinished( SOS sos )
	{

		while(sos.is_processing && sos.target_comp.GetFinished() == false)
		{
			if(isTapSkip)
			{
				if(sos.target.activeSelf)
				{
					break;
				}
			}
			yield return null;
		}

		if(sos.afterAction != null) sos.afterAction();


		if(sos.is_hide_on_finished)
		{
			StartCoroutine(hideObject(sos));
		}
		
		sos.finished = true;
		// The jump replaces the watcher's advance, so the watcher is stopped to avoid a second
		// increment.
		if(!sos.skiped && sos.jumpNextOrder)
		{
			StopCoroutine("IsTotalFinished");
			this.current_order = sos.nextOrder;
			yield break;
		}

		// The wait_order check stops a late finish from advancing a group that is no longer
		// current.
		if(sos.is_terminater && wait_order == current_order )
		{
			current_order++;
			StopCoroutine("IsTotalFinished");
			
			yield break;
		}
	}

	IEnumerator hideObject(SOS sos)
	{
		yield return new WaitForSeconds (sos.hideDelayTime);
		sos.target.SetActive(false);
	}

	public List<SOS> current_sos_list = new List<SOS>();

	/// <summary>
	/// The scan stops at the first unfinished entry. It always yields at least once, so the next
	/// group starts a frame or more after the last finish; an empty list advances after one frame.
	/// </summary>
	private IEnumerator IsTotalFinished( List<SOS> current_sos_list )
	{


		bool flg = false;

		while( !flg )
		{
			flg = true;
			foreach( SOS sos in current_sos_list )
			{
				flg = sos.finished;
				if( flg == false )
				{
					break;
				}
			}
			yield return null;
		}
		
		current_order++;
	}

	public void SetString(string name, object val )
	{
		VariableManager vm = variable_list.Find( x => x.name == name );
		if( vm == null )
		{
			return;
		}
		
		vm.value = val.ToString();
	}
	
	public string GetString(string name )
	{
		VariableManager vm = variable_list.Find( x => x.name == name );
		if( vm == null )
		{
			return string.Empty;
		}
		
		return (string)vm.value;
	}
	public void AddManagedGameObject(SOS sos)
	{
		sos_list.Add(sos);
	}

	public SOS GetManagedGameObject(GameObject target)
	{
		SOS sos = sos_list.Find(x => x.target == target);
		return sos;
	}
	
	public void RemoveManagedGameObject(SOS sos)
	{
		sos_list.Remove(sos);
	}
	
	/// <summary>
	/// Matches are collected first and removed afterwards, so sos_list is not changed while it is
	/// being searched.
	/// </summary>
	public void CleanManagedGameObject()
	{
		var added_list = sos_list.FindAll(x => x.target == null );
		foreach( var item in added_list ) RemoveManagedGameObject( item );
		added_list = null;
	}
}
