/*
 * MonoBehaviour with the same Setup, Setup2, positive and negative entry points as the popup
 * variant, plus OnOverlayButton. It keeps a mode value and two parameterless callbacks but no
 * serialized scene references.
 */
using UnityEngine;

public class CompressItemWithPresetOptionPopupLogic : MonoBehaviour
{
	public delegate void PopupEvent();

	private CompressItemWithPresetOptionPopupLogic.PopupMode mode;

	private PopupEvent m_OnCallbackPositive;

	private PopupEvent m_OnCallbackNegative;

	private void CreateOptionParam(ref EquipItemOption[] optionsP, ref int[] valueP, ref double[] percentP, ref EquipItemOption?[] options1, ref int?[] value1, ref double?[] percent1, ref EquipItemOption?[] options2, ref int?[] value2, ref double?[] percent2, EquipItemSet setItem, ServerItem serverItem)
	{
	}

	public void Setup(ServerItem preset, ServerItem target)
	{
	}

	public void Setup2(ServerItem preset1, ServerItem preset2, ServerItem target)
	{
	}

	public void OnOverlayButton()
	{
	}

	public void OnPositive()
	{
	}

	public void OnNegative()
	{
	}

	/// <summary>
	/// Declared separately from the popup's PopupMode, so the two enums are distinct types even
	/// though their values match.
	/// </summary>
	private enum PopupMode
	{
		Positive,
		Negative
	}
}
