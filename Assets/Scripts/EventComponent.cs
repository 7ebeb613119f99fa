using System;
using UnityEngine;

// Token: 0x0200001F RID: 31
[AddComponentMenu("Event/EventComponent")]
public class EventComponent : MonoBehaviour
{
	// Token: 0x0600004D RID: 77 RVA: 0x000049C4 File Offset: 0x00002BC4
	private void Awake()
	{
		// A Show action in the first slot means the object starts hidden, and only the Show action
		// reveals it.
		if (this.actionData.Length > 0)
		{
			if (this.actionData[0].actionType != EventComponent.ActionType.Show)
			{
				return;
			}
			if (base.gameObject.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(base.gameObject, false);
			}
		}
	}

	// Token: 0x0600004E RID: 78 RVA: 0x00004A20 File Offset: 0x00002C20
	public void EventStart(EventComponent.EventMode mode)
	{
		// Calls are ignored while an animation step is still pending reset, and also when the mode
		// has no matching slot.
		if (this.isActioning)
		{
			return;
		}
		// The EventMode value indexes actionData directly. Start is 0 and End is 1, and Not is 2,
		// which is out of range for the default array of 2.
		if ((int)mode >= this.actionData.Length)
		{
			return;
		}
		this.eventMode = mode;
		this.eventStartTime = Time.fixedTime;
	}

	// Token: 0x0600004F RID: 79 RVA: 0x00004A44 File Offset: 0x00002C44
	public void EventStart(EventComponent.EventMode mode, EventComponentManager manager)
	{
		if (this.isActioning)
		{
			return;
		}
		if ((int)mode >= this.actionData.Length)
		{
			return;
		}
		// Show actions are handed to the manager, since this object is inactive and its
		// FixedUpdate would not run.
		if (this.actionData[(int)mode].actionType == EventComponent.ActionType.Show)
		{
			manager.ObjectShowExec(base.gameObject, this.actionData[(int)mode].actionStartTime);
			return;
		}
		this.eventMode = mode;
		this.eventStartTime = Time.fixedTime;
	}

	// Token: 0x06000050 RID: 80 RVA: 0x00004AC4 File Offset: 0x00002CC4
	private void FixedUpdate()
	{
		if (this.eventMode == EventComponent.EventMode.Not)
		{
			return;
		}
		EventComponent.ActionObjectData actionObjectData = this.actionData[(int)this.eventMode];
		// After an animation starts, the state is cleared on the following tick rather than
		// immediately.
		if (this.isActioning)
		{
			this.isActioning = false;
			this.eventMode = EventComponent.EventMode.Not;
			return;
		}
		if (Time.fixedTime < this.eventStartTime + actionObjectData.actionStartTime)
		{
			return;
		}
		switch (actionObjectData.actionType)
		{
		case EventComponent.ActionType.Animation:
			if (actionObjectData.animationName != string.Empty)
			{
				base.GetComponent<Animation>().CrossFade(actionObjectData.animationName);
			}
			if (actionObjectData.queuedAnimationName != string.Empty)
			{
				base.GetComponent<Animation>().CrossFadeQueued(actionObjectData.queuedAnimationName);
			}
			this.isActioning = true;
			return;
		case EventComponent.ActionType.Destroy:
			// Destroy is deferred to the end of the frame; the state reset below still runs.
			UnityEngine.Object.Destroy(base.gameObject);
			break;
		case EventComponent.ActionType.Show:
			CommonUtilBase.SetActiveRecursively(base.gameObject, true);
			break;
		case EventComponent.ActionType.Hide:
			CommonUtilBase.SetActiveRecursively(base.gameObject, false);
			break;
		case EventComponent.ActionType.Not:
			break;
		}
		this.isActioning = false;
		this.eventMode = EventComponent.EventMode.Not;
	}

	// Token: 0x040000BC RID: 188
	public EventComponent.ActionObjectData[] actionData = new EventComponent.ActionObjectData[2];

	// Token: 0x040000BD RID: 189
	private bool isActioning;

	// Token: 0x040000BE RID: 190
	private EventComponent.EventMode eventMode = EventComponent.EventMode.Not;

	// Token: 0x040000BF RID: 191
	private float eventStartTime;

	// Token: 0x02000020 RID: 32
	public enum EventMode
	{
		// Token: 0x040000C1 RID: 193
		Start,
		// Token: 0x040000C2 RID: 194
		End,
		// Token: 0x040000C3 RID: 195
		Not
	}

	// Token: 0x02000021 RID: 33
	public enum ActionType
	{
		// Token: 0x040000C5 RID: 197
		Animation,
		// Token: 0x040000C6 RID: 198
		Destroy,
		// Token: 0x040000C7 RID: 199
		Show,
		// Token: 0x040000C8 RID: 200
		Hide,
		// Token: 0x040000C9 RID: 201
		Not
	}

	// Token: 0x02000022 RID: 34
	[Serializable]
	public class ActionObjectData
	{
		// Token: 0x040000CA RID: 202
		public EventComponent.ActionType actionType;

		// Token: 0x040000CB RID: 203
		public float actionStartTime;

		// Token: 0x040000CC RID: 204
		public string animationName = string.Empty;

		// Token: 0x040000CD RID: 205
		public string queuedAnimationName = string.Empty;
	}
}
