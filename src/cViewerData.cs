/*
 * ScriptableObject storing viewer data as three lists: actions, motions and sounds. ViewerAction
 * pairs a state string with idling, idling action and reaction name lists. ViewerMotion holds a
 * key, an ID, a variation, a cotype and a time, and both the motion and sound lists use it. Each
 * value sits in a private serialized field behind a plain read/write property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class cViewerData : ScriptableObject
{
 [Serializable]
 public class ViewerAction
	{
		[SerializeField]
		private string state;

		[SerializeField]
		private List<string> idling;

		[SerializeField]
		private List<string> idlingaction;

		[SerializeField]
		private List<string> reaction;

		public string State
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}

		/// <summary>
		/// Each list getter returns the stored list itself, so adding or removing items through it
		/// changes this object's data directly.
		/// </summary>
		public List<string> Idling
		{
			get
			{
				return this.idling;
			}
			set
			{
				this.idling = value;
			}
		}

		public List<string> IdlingAction
		{
			get
			{
				return this.idlingaction;
			}
			set
			{
				this.idlingaction = value;
			}
		}

		public List<string> Reaction
		{
			get
			{
				return this.reaction;
			}
			set
			{
				this.reaction = value;
			}
		}
	}

	[Serializable]
	public class ViewerMotion
	{
		[SerializeField]
		private string key;

		[SerializeField]
		private int id;

		[SerializeField]
		private int variation;

		[SerializeField]
		private int cotype;

		[SerializeField]
		private float time;

		public string Key
		{
			get
			{
				return this.key;
			}
			set
			{
				this.key = value;
			}
		}

		public int ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public int Variation
		{
			get
			{
				return this.variation;
			}
			set
			{
				this.variation = value;
			}
		}

		public int CoType
		{
			get
			{
				return this.cotype;
			}
			set
			{
				this.cotype = value;
			}
		}

		public float Time
		{
			get
			{
				return this.time;
			}
			set
			{
				this.time = value;
			}
		}
	}

	[SerializeField]
	private List<ViewerAction> action;
	[SerializeField]
	private List<ViewerMotion> motion;
	/// <summary>
	/// sound reuses ViewerMotion, so sound entries carry the same key, ID, variation, cotype and
	/// time fields as motions.
	/// </summary>
	[SerializeField]
	private List<ViewerMotion> sound;
	public List<ViewerAction> Action
	{
		get
		{
			return action;
		}
		set
		{
			this.action = value;
		}
	}

	public List<ViewerMotion> Motion
	{
		get
		{
			return motion;
		}
		set
		{
			this.motion = value;
		}
	}

	public List<ViewerMotion> Sound
	{
		get
		{
			return this.sound;
		}
		set
		{
			this.sound = value;
		}
	}
}
