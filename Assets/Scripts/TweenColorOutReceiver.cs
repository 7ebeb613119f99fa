/*
 * Holds a finished tween for stillTime seconds, then plays it in reverse, and on the reverse's end
 * destroys this object or its parent if flagged. End expects to be called twice: first to start
 * the hold, then after the reverse.
 */
using System;
using UnityEngine;

public class TweenColorOutReceiver : MonoBehaviour
{
	public void End(UITweener tweener)
	{
		this.callingTweener = tweener;
		if (!this.isOut)
		{
			if (!this.isStill)
			{
				this.isStill = true;
				this.stillStartTime = Time.time;
			}
		}
		else if (this.endToDestroyParent)
		{
			UnityEngine.Object.Destroy(base.transform.parent.gameObject);
		}
		else if (this.endToDestroy)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void RestartStillTime()
	{
		if (this.isStill)
		{
			this.stillStartTime = Time.time;
		}
	}

	public bool IsOut()
	{
		return this.isOut;
	}

	private void Update()
	{
		if (this.isOut)
		{
			return;
		}
		// A negative stillTime holds indefinitely; RestartStillTime extends the hold.
		if (this.isStill && 0f <= this.stillTime && this.stillStartTime + this.stillTime < Time.time)
		{
			this.isStill = false;
			this.isOut = true;
			this.callingTweener.Play(false);
		}
	}

	public bool endToDestroy;

	public bool endToDestroyParent;

	public float stillTime;

	private bool isStill;

	private bool isOut;

	public float stillStartTime;

	private UITweener callingTweener;
}
