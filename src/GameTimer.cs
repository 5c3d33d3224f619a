/*
 * Per-frame delta time that can be scaled, paused or chained under a parent. Watch must be called
 * each frame, and a child's Watch refreshes its parent first, so scales multiply down the chain.
 */
using UnityEngine;

public class GameTimer
{
	public float DeltaTime { get; private set; }
	public float TimeScale { get; set; }

	public bool isStopped { get; set; }
	public bool isDestroyed { get; private set; }
	
	GameTimer ParentTimer;
	
	public GameTimer( GameTimer _parentTimer = null )
	{
		DeltaTime = 0.0f;
		TimeScale = 1.0f;
		isStopped = false;
		isDestroyed = false;

		ParentTimer = _parentTimer;
	}
	
	~GameTimer()
	{
		ParentTimer = null;
	}
	
	public void Watch()
	{
		if( isDestroyed ) return;
		if (ParentTimer != null)
		{
			ParentTimer.Watch();
		}
		float dt = ParentTimer != null ? ParentTimer.DeltaTime : Time.deltaTime;
		// When stopped the delta is 0; otherwise a parent delta of 0.016 with TimeScale 0.5 gives
		// 0.008.
		DeltaTime = ! isStopped ? dt * TimeScale : 0.0f;
	}
	
	public void Destroy()
	{
		DeltaTime = 0.0f;
		isStopped = true;
		isDestroyed = true;
		ParentTimer = null;
	}
}
