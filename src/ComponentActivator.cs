/*
 * Wraps a UITweener, an Animation or a nested CompSequenceManager behind one interface for
 * enabling, stopping, playing and checking completion. type records which adapter is set (1, 2 or
 * 3), and every member switches on it.
 */
using UnityEngine;

[System.Serializable]
public class ComponentActivator
{
	/// <summary>
	/// Any other type value reads as disabled and ignores writes.
	/// </summary>
	public bool enabled
	{
		get{
			switch(type)
			{
			case 1:
				return this.adapter1.enabled;
			case 2:
				return this.adapter2.enabled;
			case 3:
				return this.adapter3.enabled;
			}
			return false;
		}
		set{
			switch(type)
			{
			case 1:
				this.adapter1.enabled = value;
				break;
			case 2:
				this.adapter2.enabled = value;
				break;
			case 3:
				this.adapter3.enabled = value;
				break;
			}
		}
	}

	public HideFlags hide
	{
		get{
			switch(type)
			{
			case 1:
				return this.adapter1.hideFlags;
			case 2:
				return this.adapter2.hideFlags;
			case 3:
				return this.adapter3.hideFlags;
			}
			return 0;
		}
		set{
			switch(type)
			{
			case 1:
				this.adapter1.hideFlags = value;
				break;
			case 2:
				this.adapter2.hideFlags = value;
				break;
			case 3:
				this.adapter3.hideFlags = value;
				break;
			}
		}
	}

	/// <summary>
	/// If true, the manager disables this component in Init and enables it again when its entry
	/// starts.
	/// </summary>
	public bool active = false;
	public bool is_active_onstart = false;
	public bool is_hide_on_finished = false;
	public bool starg_flg = false;
	public int type = 0;
	public UITweener adapter1;
	public UnityEngine.Animation adapter2;
	public CompSequenceManager adapter3;

	public ComponentActivator( UITweener comp )
	{
		adapter1 = comp;
		type = 1;
	}
	public ComponentActivator( UnityEngine.Animation comp )
	{
		adapter2 = comp;
		type = 2;
	}

	public ComponentActivator( CompSequenceManager comp )
	{
		adapter3 = comp;
		type = 3;
	}

	public string GetInstanceID()
	{
		int switch_id = type;
		switch ( switch_id ) {
			
		case 1:
			int instanse1 = adapter1.GetInstanceID();
			return instanse1.ToString();
			
		case 2:
			int instanse2 = adapter2.GetInstanceID();
			return instanse2.ToString();
			
		case 3:
			return adapter3.GetInstanceID().ToString();
			
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// A tween is reset, an animation is stopped, kept from autoplaying and rewound, and a nested
	/// manager is re-initialised.
	/// </summary>
	public void Stop()
	{
		switch (type)
		{
		case 1:
			adapter1.ResetToBeginning();
			break;
		case 2:
			adapter2.Stop();
			adapter2.playAutomatically = false;
			adapter2.Rewind();
			break;

		case 3:
			adapter3.Init();
			break;
		}
	}

	/// <summary>
	/// The animation's default clip is rewound and set to normal speed; Play is called only if
	/// nothing is already playing.
	/// </summary>
	public void Play()
	{
		switch (type)
		{
		case 1:
			adapter1.ResetToBeginning();
			adapter1.Play();
			break;
		case 2:

			adapter2.Rewind();
			adapter2[adapter2.clip.name].speed = 1f;
			if(!adapter2.isPlaying)
			{
				adapter2.Play();
			}
			break;
		case 3:
			adapter3.Play();
			break;
		}
	}

	/// <summary>
	/// A nested manager counts as finished only after all its groups have run.
	/// </summary>
	public bool GetFinished()
	{
		switch (type)
		{
		case 1:
			return adapter1.is_finished;
		case 2:
			return !adapter2.isPlaying;
		case 3:
			return adapter3.all_done;
		}
		return false;
	}


	public string GetStaticTypeString()
	{
		switch(type)
		{
		case 1:
			return adapter1.GetType().ToString();
		case 2:
			return adapter2.GetType().ToString();
		case 3:
			return adapter3.GetType().ToString();
		}
		return string.Empty;
	}
}
