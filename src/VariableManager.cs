/*
 * Holds one named, serializable value of type string, int, float or bool. Each constructor fills
 * the matching field and sets the type tag. The value property reads or writes the field that the
 * tag selects. Compare checks this value against an entry of the same name in a list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class VariableManager {
	public string name = "New Variable Value";
	public string adapter;
	public int adapter1;
	public float adapter2;
	public bool adapter3;
	/// <summary>
	/// Selects which field is live. Any other text makes value return null and ignore writes.
	/// </summary>
	public string type;
	
	public VariableManager(string _adapter){
		adapter = _adapter;
		type = "string";
	}
	
	public VariableManager(int adapter){
		adapter1 = adapter;
		type = "int";
	}
	
	public VariableManager(float adapter){
		adapter2 = adapter;
		type = "float";
	}
	
	public VariableManager(bool adapter){
		adapter3 = adapter;
		type = "bool";
	}
	
	public object value{
		get{
			object _object=null;
			switch (type) {
				case "string":
			       _object = adapter;
			       break;
				case "int":
			      _object = adapter1;
			       break;
				case "float":
			      _object = (float) adapter2;
			       break;
				case "bool":
			       _object = adapter3;
			       break;
			}
			return _object;
			
		}
		set{
			switch (type) {
				case "string":
			       	// These casts throw InvalidCastException when the assigned object does not
			       	// match the tag, e.g. a boxed int assigned while type is "float".
			       	adapter = (string) value;
					break;
				case "int":
			      	adapter1 = (int) value;
					break;
				case "float":
			      	adapter2 = (float) value;
					break;
				case "bool":
			       adapter3 = (bool) value;
					break;
			}
		}
	}
	
	/// <summary>
	/// Returns true when no entry has this name. Otherwise only the last entry with a matching name
	/// decides the result.
	/// </summary>
	public bool Compare(List<VariableManager> VM_list){
		bool _b=true;
		foreach (VariableManager adapter in VM_list){
			if (name == adapter.name){
				switch (type) {
				case "string":
			        _b = this.adapter == adapter.adapter;
			        break;
				case "int":
			       	_b = adapter1 == adapter.adapter1;
			        break;
				case "float":
			      	_b = adapter2 == adapter.adapter2;
			        break;
				case "bool":
			        _b = adapter3 == adapter.adapter3;
			        break;
				}
			   
			}
		}
		return _b;
	}
	
	
}
