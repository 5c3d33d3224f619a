using UnityEngine;
using System;
using System.Xml;

public class LoadXmlStream : ILoadStreamingAssets{
	protected override void ExecuteAction<T>(System.Action<T> callback, string str)
	{
		// XmlResolver null stops external entities and DTDs from being resolved.
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		// A null string yields an empty XmlDocument rather than no document.
		if(str!=null){
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
			System.IO.MemoryStream st = new System.IO.MemoryStream(bytes);
			st.Flush();
			st.Position = 0;
	 		doc.Load(st);
		}
		callback(doc as T);
	}
	protected override void ExecuteAction<T>(System.Action<T> callback, WWW www)
	{
		// A null www is parsed as an empty string, and doc.Load would throw on that empty input.
		this.ExecuteAction(callback,www==null?string.Empty:www.text);
	}
}
