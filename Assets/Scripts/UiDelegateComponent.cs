/*
 * Passes Unity's OnClick message on to OnClickEvent subscribers, ignoring it when there are none.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class UiDelegateComponent : MonoBehaviour
{
	public event Action OnClickEvent;

	private void OnClick()
	{
		if (this.OnClickEvent != null)
		{
			this.OnClickEvent();
		}
	}
}
