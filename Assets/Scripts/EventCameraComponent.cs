using System;
using UnityEngine;

// Token: 0x0200001C RID: 28
public class EventCameraComponent : MonoBehaviour
{
	// Token: 0x06000044 RID: 68 RVA: 0x000042D5 File Offset: 0x000024D5
	public bool IsEventing()
	{
		return this.isEventing;
	}

	// Token: 0x06000045 RID: 69 RVA: 0x000042E0 File Offset: 0x000024E0
	private void Awake()
	{
		this.eventCamera = base.GetComponent<Camera>();
		this.eventCamera.cullingMask = (1 << AvabelLayerMask.inst.GROUND | 1 << AvabelLayerMask.inst.BACKGROUND | 1 << AvabelLayerMask.inst.MOVE_FLOOR);
		this.eventCamera.enabled = false;
		this.eventCamera.depth = -10f;
		this.zoomDefaultValue = this.eventCamera.fieldOfView;
		this.camLookAt = this.eventCamera.transform.position;
	}

	// Token: 0x06000046 RID: 70 RVA: 0x00004364 File Offset: 0x00002564
	private void LateUpdate()
	{
		if (this.eventCamera == null)
		{
			return;
		}
		if (!this.isCameraShake)
		{
			return;
		}
		// Undo last frame's shake offset. This only runs when a shake was applied on the previous
		// frame.
		if (this.enableFrameEndQuat)
		{
			this.eventCamera.transform.rotation = this.frameEndQuat;
		}
		if (this.isShaking)
		{
			this.frameEndQuat = this.eventCamera.transform.rotation;
			// Shake is an offset applied on top of the clean rotation. The clean rotation is saved
			// first and restored at the top of the next LateUpdate, so the offsets never build up
			// frame after frame.
			this.eventCamera.transform.Rotate(this.shakeVerticalVal, this.shakeHorizontalVal, 0f);
			// Position is pinned to where the camera was in Awake while shaking.
			this.eventCamera.transform.position = this.camLookAt;
		}
		// Remember whether an offset is now on the transform, so the next frame knows to undo it.
		// When shaking stops, one last restore happens and then this turns false.
		this.enableFrameEndQuat = this.isShaking;
	}

	// Token: 0x06000047 RID: 71 RVA: 0x00004424 File Offset: 0x00002624
	private void FixedUpdate()
	{
		if (this.eventStart)
		{
			// A public flag lets an inspector or other script start the event on the next fixed
			// tick.
			this.eventStart = false;
			this.EventStart();
		}
		if (!this.isEventing)
		{
			return;
		}
		// With PlayType.Notice, this never ends on its own; EventEnd must be called from outside.
		if (this.playType == EventCameraComponent.PlayType.Time && Time.fixedTime >= this.eventStartTime + this.eventPlayTime)
		{
			this.EventEnd();
			return;
		}
		this.CameraZoomExec();
		if (this.isCameraShake)
		{
			this.CameraShakeExec();
		}
	}

	// Token: 0x06000048 RID: 72 RVA: 0x000044A0 File Offset: 0x000026A0
	private void CameraZoomExec()
	{
		if (this.zoomType == EventCameraComponent.ZoomType.Not)
		{
			return;
		}
		// The zoom setup runs once per component lifetime, because isZoomSetEnd is never cleared.
		// A second event on the same object will not zoom again.
		if (!this.isZoomSetEnd && Time.fixedTime >= this.eventStartTime + this.zoomStartTime)
		{
			this.zoomEndTime = Time.fixedTime + this.zoomTime;
			this.numZoomValue = this.eventCamera.fieldOfView;
			switch (this.zoomType)
			{
			case EventCameraComponent.ZoomType.ZoomIn:
				// The step per fixed tick spreads the full zoom range over zoomTime. For example,
				// with zoomInMax 20, zoomTime 1 and fixedDeltaTime 0.02, there are 50 ticks of 0.4
				// each. A zoomTime of 0 divides to a step of 0.
				this.zoomDir = this.zoomInMax / (this.zoomTime / Time.fixedDeltaTime);
				break;
			case EventCameraComponent.ZoomType.ZoomOut:
				this.zoomDir = this.zoomOutMax / (this.zoomTime / Time.fixedDeltaTime);
				break;
			}
			this.isZooming = true;
			this.isZoomSetEnd = true;
		}
		if (!this.isZooming)
		{
			return;
		}
		if (this.zoomType == EventCameraComponent.ZoomType.ZoomIn)
		{
			// The field of view is clamped against the value captured in Awake, not the value at
			// zoom start. It may overshoot the limit by up to one step.
			if (this.numZoomValue > this.zoomDefaultValue - this.zoomInMax)
			{
				this.numZoomValue -= this.zoomDir;
			}
		}
		else if (this.zoomType == EventCameraComponent.ZoomType.ZoomOut && this.numZoomValue < this.zoomDefaultValue + this.zoomOutMax)
		{
			this.numZoomValue += this.zoomDir;
		}
		this.eventCamera.fieldOfView = this.numZoomValue;
		if (Time.fixedTime >= this.zoomEndTime)
		{
			this.isZooming = false;
		}
	}

	// Token: 0x06000049 RID: 73 RVA: 0x0000461C File Offset: 0x0000281C
	private void CameraShakeExec()
	{
		// Like the zoom setup, this runs once only, because isShakeSetEnd is never reset.
		if (!this.isShakeSetEnd && Time.fixedTime >= this.eventStartTime + this.shakeStartTime)
		{
			this.shakeEndTime = Time.fixedTime + this.shakingTime;
			this.shakeVerticalVal = 0f;
			this.shakeHorizontalVal = 0f;
			// The per-tick step crosses the full amplitude in one interval. For example, 0.05 /
			// (0.04 / 0.02) = 0.025 degrees per tick with the defaults. The value swings between
			// -amp and +amp by reversing direction at each bound.
			this.shakeVerticalDir = this.shakeVerticalAmp / (this.shakeVerticalInterval / Time.fixedDeltaTime);
			this.shakeHorizontalDir = this.shakeHorizontalAmp / (this.shakeHorizontalInterval / Time.fixedDeltaTime);
			this.isShaking = true;
			this.isShakeSetEnd = true;
		}
		if (!this.isCameraShake)
		{
			return;
		}
		if (!this.isShaking)
		{
			return;
		}
		this.shakeVerticalVal += this.shakeVerticalDir;
		if (this.shakeVerticalVal <= -this.shakeVerticalAmp)
		{
			this.shakeVerticalDir = -this.shakeVerticalDir;
		}
		else if (this.shakeVerticalVal >= this.shakeVerticalAmp)
		{
			this.shakeVerticalDir = -this.shakeVerticalDir;
		}
		this.shakeHorizontalVal += this.shakeHorizontalDir;
		if (this.shakeHorizontalVal >= this.shakeHorizontalAmp)
		{
			this.shakeHorizontalDir = -this.shakeHorizontalDir;
		}
		else if (this.shakeHorizontalVal <= -this.shakeHorizontalAmp)
		{
			this.shakeHorizontalDir = -this.shakeHorizontalDir;
		}
		if (Time.fixedTime >= this.shakeEndTime)
		{
			// Zeroing here means the final LateUpdate applies no offset before the clean rotation
			// is restored.
			this.shakeVerticalVal = 0f;
			this.shakeHorizontalVal = 0f;
			this.isShaking = false;
		}
	}

	// Token: 0x0600004A RID: 74 RVA: 0x000047B4 File Offset: 0x000029B4
	public void EventStart()
	{
		this.eventStartTime = Time.fixedTime;
		float baseDepth = 0f;
		if (Camera.main != null)
		{
			baseDepth = Camera.main.depth;
		}
		else
		{
			Camera[] allCameras = Camera.allCameras;
			for (int i = 0; i < allCameras.Length; i++)
			{
				Camera camera = allCameras[i];
				if (baseDepth < camera.depth)
				{
					// With no main camera found, take the highest depth among cameras not tagged
					// MainCamera, floored at 0. The event camera then sits one above it.
					if (!(camera.tag == "MainCamera"))
					{
						baseDepth = camera.depth;
					}
				}
			}
		}
		this.eventCamera.depth = baseDepth + 1f;
		this.eventCamera.clearFlags = CameraClearFlags.Skybox;
		GameObject uiCameraObject = GameObject.Find("UICamera");
		if (uiCameraObject != null)
		{
			Camera uiCamera = uiCameraObject.GetComponent<Camera>();
			if (uiCamera != null)
			{
				// The UI camera's depth is saved so EventEnd can restore it. It is raised above
				// the event camera only when needed, so the UI stays on top.
				this.uiCameraBeforeDepth = uiCamera.depth;
				if (uiCamera.depth <= this.eventCamera.depth)
				{
					uiCamera.depth = this.eventCamera.depth + 1f;
				}
			}
		}
		this.isEventing = true;
		this.eventCamera.enabled = true;
	}

	// Token: 0x0600004B RID: 75 RVA: 0x000048C0 File Offset: 0x00002AC0
	public void EventEnd()
	{
		// -5 keeps the camera under the normal view, but the camera is not disabled here.
		this.eventCamera.depth = -5f;
		GameObject uiCameraObject = GameObject.Find("UICamera");
		if (uiCameraObject != null)
		{
			Camera uiCamera = uiCameraObject.GetComponent<Camera>();
			if (uiCamera != null)
			{
				uiCamera.depth = this.uiCameraBeforeDepth;
			}
		}
		this.isEventing = false;
		if (this.isEventEndedDestroy)
		{
			// DestroyImmediate means nothing on this object should be used after EventEnd returns.
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}

	// Token: 0x0400008F RID: 143
	public EventCameraComponent.ZoomType zoomType = EventCameraComponent.ZoomType.Not;

	// Token: 0x04000090 RID: 144
	public EventCameraComponent.PlayType playType = EventCameraComponent.PlayType.Time;

	// Token: 0x04000091 RID: 145
	public bool eventStart;

	// Token: 0x04000092 RID: 146
	public bool isEventEndedDestroy;

	// Token: 0x04000093 RID: 147
	private bool isEventing;

	// Token: 0x04000094 RID: 148
	private Camera eventCamera;

	// Token: 0x04000095 RID: 149
	private float eventStartTime;

	// Token: 0x04000096 RID: 150
	public float zoomStartTime;

	// Token: 0x04000097 RID: 151
	public float zoomTime;

	// Token: 0x04000098 RID: 152
	public float zoomOutMax;

	// Token: 0x04000099 RID: 153
	public float zoomInMax;

	// Token: 0x0400009A RID: 154
	private float zoomDir;

	// Token: 0x0400009B RID: 155
	private float numZoomValue;

	// Token: 0x0400009C RID: 156
	private float zoomEndTime;

	// Token: 0x0400009D RID: 157
	private bool isZooming;

	// Token: 0x0400009E RID: 158
	private bool isZoomSetEnd;

	// Token: 0x0400009F RID: 159
	private float zoomDefaultValue;

	// Token: 0x040000A0 RID: 160
	public float eventPlayTime = 10f;

	// Token: 0x040000A1 RID: 161
	public bool isCameraShake;

	// Token: 0x040000A2 RID: 162
	public float shakeVerticalAmp = 0.05f;

	// Token: 0x040000A3 RID: 163
	public float shakeVerticalInterval = 0.04f;

	// Token: 0x040000A4 RID: 164
	public float shakeHorizontalAmp = 0.15f;

	// Token: 0x040000A5 RID: 165
	public float shakeHorizontalInterval = 0.05f;

	// Token: 0x040000A6 RID: 166
	public float shakingTime = 8f;

	// Token: 0x040000A7 RID: 167
	public float shakeStartTime;

	// Token: 0x040000A8 RID: 168
	private float shakeEndTime;

	// Token: 0x040000A9 RID: 169
	private float shakeVerticalDir;

	// Token: 0x040000AA RID: 170
	private float shakeHorizontalDir;

	// Token: 0x040000AB RID: 171
	private float shakeVerticalVal;

	// Token: 0x040000AC RID: 172
	private float shakeHorizontalVal;

	// Token: 0x040000AD RID: 173
	private bool isShaking;

	// Token: 0x040000AE RID: 174
	private bool isShakeSetEnd;

	// Token: 0x040000AF RID: 175
	private Vector3 camLookAt;

	// Token: 0x040000B0 RID: 176
	private Quaternion frameEndQuat;

	// Token: 0x040000B1 RID: 177
	private bool enableFrameEndQuat;

	// Token: 0x040000B2 RID: 178
	private float moveDelay = 10f;

	// Token: 0x040000B3 RID: 179
	private float uiCameraBeforeDepth;

	// Token: 0x0200001D RID: 29
	public enum ZoomType
	{
		// Token: 0x040000B5 RID: 181
		Not,
		// Token: 0x040000B6 RID: 182
		ZoomOut,
		// Token: 0x040000B7 RID: 183
		ZoomIn
	}

	// Token: 0x0200001E RID: 30
	public enum PlayType
	{
		// Token: 0x040000B9 RID: 185
		Time,
		// Token: 0x040000BA RID: 186
		Notice
	}
}
