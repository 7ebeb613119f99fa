/*
 * Controls one tutorial finger hint. Its setters configure and then enable NGUI tweens, which
 * default to looping. AutoDelete arms a countdown that Update checks each frame. OnDestroy runs
 * the stored end action, so the callback fires whenever the object is destroyed, whether by the
 * timer or by other code.
 */
using System;
using UnityEngine;

public class TutorialGuideFinger : MonoBehaviour
{
	[SerializeField]
	public UISprite uiSprite;

	[SerializeField]
	public TweenAlpha uiAlpha;

	[SerializeField]
	public TweenScale uiScale;

	[SerializeField]
	public TweenRotation uiRotation;

	[SerializeField]
	public TweenPosition uiPosition;

	private float currentTime;

	private float deleteTime;

	private Action m_EndAction = null;

	public void ReverseSprite(bool horizontal)
	{
		// When horizontal is true, the x scale is negated; calling it twice restores the original
		// direction.
		uiSprite.transform.localScale = new Vector3((!horizontal) ? uiSprite.transform.localScale.x : (uiSprite.transform.localScale.x * -1f), uiSprite.transform.localScale.y);
	}

	public void SetTweenAlpha(float _duration, float _from, float _to, UITweener.Style _style = UITweener.Style.Loop)
	{
		uiAlpha.duration = _duration;
		uiAlpha.from = _from;
		uiAlpha.to = _to;
		uiAlpha.style = _style;
		// The tween is enabled only after all its fields are set.
		uiAlpha.enabled = true;
	}

	public void SetTweenScale(float _duration, Vector3 _from, Vector3 _to, UITweener.Style _style = UITweener.Style.Loop)
	{
		uiScale.duration = _duration;
		uiScale.from = _from;
		uiScale.to = _to;
		uiScale.style = _style;
		uiScale.enabled = true;
	}

	public void SetTweenRotation(float _duration, Vector3 _from, Vector3 _to, UITweener.Style _style = UITweener.Style.Loop)
	{
		uiRotation.duration = _duration;
		uiRotation.from = _from;
		uiRotation.to = _to;
		uiRotation.style = _style;
		uiRotation.enabled = true;
	}

	public void SetTweenPosition(float _duration, Vector3 _from, Vector3 _to, UITweener.Style _style = UITweener.Style.Loop)
	{
		uiPosition.duration = _duration;
		uiPosition.from = _from;
		uiPosition.to = _to;
		uiPosition.style = _style;
		uiPosition.enabled = true;
	}

	public void SetEndAct(Action _act)
	{
		m_EndAction = _act;
	}

	public void AutoDelete(float _time)
	{
		// A value of 0 or less leaves the timer disarmed. Elapsed time is not reset here.
		deleteTime = _time;
	}

	private void Update()
	{
		// Runs at most once per frame. For example, with deleteTime 3 the object is destroyed on
		// the first frame where the summed deltaTime reaches 3 seconds.
		while (deleteTime > 0f)
		{
			currentTime += Time.deltaTime;
			if (currentTime >= deleteTime)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			break;
		}
	}

	private void OnDestroy()
	{
		// The loop body runs at most once, so this acts as a null check.
		while (m_EndAction != null)
		{
			m_EndAction();
			break;
		}
	}
}
