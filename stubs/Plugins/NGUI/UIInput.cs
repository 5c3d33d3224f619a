// Replaces NGUI's UIInput: a text field that keeps its value, cut to its character limit; nothing is typed or submitted here.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>
	/// The most characters the value may hold; 0 for no limit.
	/// </summary>
	public int characterLimit = 0;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = (value != null) ? value : "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			mValue = v;
		}
	}
}
