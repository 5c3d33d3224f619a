/*
 * Singleton holding an API endpoint string; Init clears it to null on Awake, and any caller may
 * set it.
 */
using UnityEngine;


//----------開発用のエンドポイントをすべて集めたオブジェクト

public class ServerEndPoint : SingletonBehaviour<ServerEndPoint>
{
	public string ApiEndPoint{ get; set; }
	
	protected override void AwakeImpl()
	{
		this.Init ();
	}
	
	protected override void DestroyImpl()
	{

	}
	
	public void Init()
	{
		this.ApiEndPoint = null;
	}
}
