/*
 * Singleton store of objects keyed by string. The enum overloads use the enum member's name as the
 * key.
 */
using System;
using System.Collections.Generic;
using Common.Game;

public class cTemporaryStorage : SingletonFactory<cTemporaryStorage>
{
	private Dictionary<string, System.Object> mStorage = new Dictionary<string, System.Object>();
	
	public void Save(string key, System.Object val)
	{
		if (mStorage == null) return;
		// Indexer assignment overwrites an existing value instead of throwing as Add would.
		mStorage[key] = val;
	}
	
	public System.Object Load(string key)
	{
		if (mStorage == null) return null;
		// A missing key and a stored null both return null.
		if (!mStorage.ContainsKey(key)) return null;
		return mStorage[key];
	}
	
	public void Remove(string key)
	{
		if (mStorage == null) return;
		if (!mStorage.ContainsKey(key)) return;
		mStorage.Remove(key);
	}

	public void Save(Common.Game.Const.eTemporaryStorage type, System.Object val)
	{
		if (mStorage == null) return;
		// type.ToString() gives the member name, so Save(type) and Save with that name as a string
		// share one entry.
		mStorage[type.ToString()] = val;
	}
	
	public System.Object Load(Common.Game.Const.eTemporaryStorage type)
	{
		if (mStorage == null) return null;
		if (!mStorage.ContainsKey(type.ToString())) return null;
		return mStorage[type.ToString()];
	}
	
	public void Remove(Common.Game.Const.eTemporaryStorage type)
	{
		if (mStorage == null) return;
		if (!mStorage.ContainsKey(type.ToString())) return;
		mStorage.Remove(type.ToString());
	}
	
	public void RemoveAll()
	{
		if (mStorage == null) return;
		mStorage.Clear();
	}
}
