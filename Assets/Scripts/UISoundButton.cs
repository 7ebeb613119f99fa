/*
 * Plays a UI sound through UISoundManager when this component is clicked while it is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UISoundButton : MonoBehaviour, IPointerClickHandler
{
	/// <summary>
	/// すべてのボタンに対して適用
	/// </summary>
	public static bool enableYesNoSound = false;

	[SerializeField] UISoundManager.SoundType _soundType = UISoundManager.SoundType.MenuSelect;

	public UISoundManager.SoundType soundType
	{
		get{ return this._soundType; }
		set{ this._soundType = value; }
	}

	void OnClick()
	{
		if (enabled)
		{
			if(soundType != UISoundManager.SoundType.Yes && soundType != UISoundManager.SoundType.No)
			{
				UISoundManager.PlaySound(soundType);
			}
			else if(enableYesNoSound)
			{
				UISoundManager.PlaySound(soundType);
			}
			else
			{
				// With the shared flag off, Yes and No fall back to MenuSelect, and the stored
				// type stays MenuSelect for later clicks even if the flag is turned on.
				soundType = UISoundManager.SoundType.MenuSelect;
				UISoundManager.PlaySound(soundType);
			}
		}
	}

	public void OnPointerClick(PointerEventData eventData){
		OnClick();
	}
}
