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
		// A null www is passed on as a null string, which yields an empty XmlDocument.
		this.ExecuteAction(callback,www==null?null:www.text);
	}
}
