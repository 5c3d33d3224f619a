/*
 * A static Debug class whose members all do nothing: every logging, assert, break and draw method
 * has an empty body, and isDebugBuild returns false. Because it sits in the global namespace,
 * calls to Debug in other files here resolve to this class rather than UnityEngine.Debug.
 */
using System;

public static class Debug {
	/// <summary>
	/// Always false, so any code that checks it takes the non-debug path.
	/// </summary>
	public static bool isDebugBuild { 
		get {
			return false;
		}
	}
	
	public static void Assert(bool f){}
	
	public static void Assert(bool f, string s){
	}
	
	///
	/// リリースビルド
	///
	
	public static void Log(object arg){
	}
	
	public static void Log(string arg){
	}
	
	public static void Log(string format, params object[] arg){
	}

	public static void LogException(Exception e){
	}
	
	public static void LogException(Exception e, UnityEngine.Object c){
	}
	
	public static void LogWarning(object arg){
	}
	
	public static void LogWarning(string format, params object[] arg){
	}
	
	public static void LogWarning(string arg){
	}
	
	public static void LogError(object arg){
	}	
	
	public static void LogError(string arg){
	}
	
	public static void LogError(string format, params object[] arg){
	}
	
	public static void Break(){
	}
	
	public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float duration = 0.0f, bool depthTest = true){
	}
	
	public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir, UnityEngine.Color color, float duration = 0.0f, bool depthTest = true){
	}
}
