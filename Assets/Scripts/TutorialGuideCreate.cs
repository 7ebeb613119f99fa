/*
 * Builds on-screen tutorial hints (a tap finger, a sliding finger and a text panel) by
 * instantiating UI prefabs through CommonApiBase.CreateUi. Each factory lazily creates one shared
 * parent object under GameSystemBase.AnchorCenter and places the hint there unless the caller
 * passes its own parent. The visible setter toggles only that shared parent, so hints given a
 * custom parent are unaffected. Each factory sets position, tweens and optional timed removal on
 * the new component before returning its GameObject.
 */
using System;
using UnityEngine;

public class TutorialGuideCreate : MonoBehaviour
{
	public enum Hand
	{
		LEFT,
		RIGHT
	}

	/// <summary>
	/// Shared container, created by the first call to any Create method; until then it is null and
	/// setting visible does nothing.
	/// </summary>
	private static GameObject m_goParentObject = null;

	public static bool visible
	{
		set
		{
			// The loop body runs at most once, so this acts as an if guard.
			while (m_goParentObject != null)
			{
				m_goParentObject.SetActive(value);
				break;
			}
		}
	}

	/// <summary>
	/// Tap guide: fades alpha from 0 to 1 over one second while scaling between the prefab's scale
	/// times _scaleFrom and times _scaleTo, using the default Loop style. For example, base scale 1
	/// with factors 1.2 and 1.0 tweens from 1.2 to 1.0. With the default _deleteTime of 0, the hint
	/// stays until something else destroys it.
	/// </summary>
	public static GameObject CreateTapGuide(Vector3 _position, float _scaleFrom, float _scaleTo, float _deleteTime = 0f, Action _endAct = null, GameObject _parent = null)
	{
		TutorialGuideFinger tutorialGuideFinger = null;
		if (m_goParentObject == null)
		{
			m_goParentObject = new GameObject("TutorialGuide");
			m_goParentObject.transform.parent = GameSystemBase.AnchorCenter.transform;
			m_goParentObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		tutorialGuideFinger = CommonApiBase.CreateUi((!(_parent == null)) ? _parent : m_goParentObject, "tutorialhand", "TutorialHand", true).GetComponent<TutorialGuideFinger>();
		tutorialGuideFinger.SetTweenAlpha(1f, 0f, 1f);
		tutorialGuideFinger.transform.eulerAngles = new Vector3(0f, 0f, 20f);
		// The prefab's scale is read before the tween starts, so the factors are relative to it.
		Vector3 localScale = tutorialGuideFinger.transform.localScale;
		tutorialGuideFinger.SetTweenScale(1f, localScale * _scaleFrom, localScale * _scaleTo);
		tutorialGuideFinger.transform.localPosition = _position;
		if (_deleteTime > 0f)
		{
			tutorialGuideFinger.AutoDelete(_deleteTime);
		}
		tutorialGuideFinger.SetEndAct(_endAct);
		return tutorialGuideFinger.gameObject;
	}

	/// <summary>
	/// Slide guide: a LEFT hand mirrors the sprite and tilts it -20 degrees, and a RIGHT hand tilts
	/// it +20. It moves from _posFrom to _posTo while fading from 1 to 0 over one second.
	/// </summary>
	public static GameObject CreateSlideGuide(Hand _hand, Vector3 _posFrom, Vector3 _posTo, float _deleteTime = 0f, Action _endAct = null, GameObject _parent = null)
	{
		TutorialGuideFinger tutorialGuideFinger = null;
		if (m_goParentObject == null)
		{
			m_goParentObject = new GameObject("TutorialGuide");
			m_goParentObject.transform.parent = GameSystemBase.AnchorCenter.transform;
			m_goParentObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		tutorialGuideFinger = CommonApiBase.CreateUi((!(_parent == null)) ? _parent : m_goParentObject, "tutorialslide", "TutorialSlide", true).GetComponent<TutorialGuideFinger>();
		tutorialGuideFinger.ReverseSprite(_hand != Hand.RIGHT);
		tutorialGuideFinger.SetTweenAlpha(1f, 1f, 0f);
		tutorialGuideFinger.transform.eulerAngles = new Vector3(0f, 0f, (_hand == Hand.RIGHT) ? 20 : (-20));
		tutorialGuideFinger.SetTweenPosition(1f, _posFrom, _posTo);
		if (_deleteTime > 0f)
		{
			tutorialGuideFinger.AutoDelete(_deleteTime);
		}
		tutorialGuideFinger.SetEndAct(_endAct);
		return tutorialGuideFinger.gameObject;
	}

	/// <summary>
	/// Panel has no tweens; a _deleteTime of 0 or less keeps it until something else destroys it.
	/// </summary>
	public static GameObject CreateGuidePanel(Vector3 _position, float _deleteTime, string _str, GameObject _parent = null)
	{
		TutorialGuidePanel tutorialGuidePanel = null;
		if (m_goParentObject == null)
		{
			m_goParentObject = new GameObject("TutorialGuide");
			m_goParentObject.transform.parent = GameSystemBase.AnchorCenter.transform;
			m_goParentObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		tutorialGuidePanel = CommonApiBase.CreateUi((!(_parent == null)) ? _parent : m_goParentObject, "tutorialpanel", "TutorialPanel", true).GetComponent<TutorialGuidePanel>();
		tutorialGuidePanel.transform.localPosition = _position;
		tutorialGuidePanel.SetText(_str);
		if (_deleteTime > 0f)
		{
			tutorialGuidePanel.AutoDelete(_deleteTime);
		}
		return tutorialGuidePanel.gameObject;
	}
}
