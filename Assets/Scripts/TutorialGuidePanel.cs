/*
 * Shows a text hint. SetText fills the label, and AutoDelete starts a per-frame countdown that
 * destroys the panel once the elapsed time reaches the given seconds.
 */
using System;
using UnityEngine;

public class TutorialGuidePanel : MonoBehaviour
{
	private const float CHANGE_TIME = 0.5f;

	[SerializeField]
	private UISlicedSprite m_ArrowSprite;

	[SerializeField]
	private UILabel m_Text;

	private float currentTime;

	private float deleteTime;

	public void SetText(string _str)
	{
		m_Text.text = _str;
	}

	public void AutoDelete(float _time)
	{
		deleteTime = _time;
	}

	private void Update()
	{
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
}
