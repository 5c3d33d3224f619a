/*
 * Builds slash-separated path strings from a Transform hierarchy by recursing up parent links, and
 * wraps them in XPath expressions that select /data/content by @id. getUriName walks to the root
 * first and appends names on the way back, so the root comes first. getTypeAPEvent inserts the
 * root's name into LoaderSetting.LPDAttachEventName and resolves that as a Type.
 */
using UnityEngine;

///================================================
///　ロケーション操作を提供するローダーです
///　階層ツリーにおける親位置を必ず考慮して使用をして下さい
///　getParent()に値を入れることで親Uriからの場所を指示できます
///　getParentName()はルートから現在地までのURIを取得します
///================================================
public class LoadUri {
	
	///　タグから取得するにふさわしい名前が取れます
	public static string getUriName(Transform tr){
		// Starts empty, so the result begins with a slash, e.g. "/root/floor/chair".
		string buf = string.Empty;
		getParentName(tr, ref buf);
		return buf;
	}

	///　親をたどったUri
	///　return / root / sample_1stフロア / 玄関 / イス
	private static void getParentName(Transform tr, ref string uri){
		// rootまで処理を行います
		if(tr.parent != null){ 
			// Recursing before appending puts each ancestor's name ahead of its child's.
			getParentName(tr.parent, ref uri);
		}
		uri = uri + "/" + tr.name;
	}

	///　親を取得します 1が一つ上の親
	public static Transform getParent(int num, Transform tr){
		Transform resutl = tr;
		// num 1 returns the parent and num 2 the grandparent. num 0 or less returns tr itself, and
		// a num larger than the depth stops at the root.
		if(resutl.parent != null && num > 0){
			resutl = resutl.parent;
			resutl = getParent(num-=1, resutl);
		}
		return resutl;
	}
	
	public static string getUriParent(Transform tr){
		if(tr.parent != null){
			// Returns the root's name; a Transform with no parent returns its own name.
			return getUriParent(tr.parent);
		}else{
			return tr.name;
		}
	}
	
	public static Transform getRootTransform(Transform tr){
		if(tr.parent != null){
			return getRootTransform(tr.parent);
		}else{
			return tr;
		}
	}
	
	public static System.Type getTypeAPEvent(Transform tr){
		// Type.GetType returns null when no type has the formatted name.
		return System.Type.GetType(
			string.Format(LoaderSetting.LPDAttachEventName, getUriParent(tr))
			);
	}
	
	// 実際にattach?.myに使用する値を返す内部使用のみ
	protected static string getSelectNodeString(Transform t){
		// Uses t's parent, so t must have a parent; the recursion in getParentName dereferences
		// it.
		var h2 = (t.parent);
		var uri = "/data/content[@id='" + getUriName(h2) + "']";
		return uri;
	}
	
	// 実際にattach?.myに使用する値を返す内部使用のみ
	protected static string getSelectNodeStringWildcard(Transform t){
		var h2 = (t.parent);
		// Replaces "/" plus the root name with LoaderSetting.locationroot, so "/root/floor"
		// becomes locationroot + "/floor". string.Replace changes every occurrence.
		var uri = "/data/content[@id='" + getUriName(h2).Replace("/" + getUriParent(h2), LoaderSetting.locationroot) + "']";
		return uri;
	}
	
	// ロケーションを取得します
	public static string getSelectNodeString(string index){
		var uri = "/data/content[@id='" + index + "']";
		return uri;
	}
}
