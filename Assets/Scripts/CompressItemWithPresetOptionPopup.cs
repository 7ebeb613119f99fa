/*
 * Popup component built on PopupBase that holds the scene references for a preset-option
 * compression dialog: labels for a specialized option and two further options, a penalty text
 * block, two server item icons, and positive and negative buttons. It also keeps a pair of
 * parameterless callbacks, a mode value and a gold cost.
 */
using UnityEngine;

public class CompressItemWithPresetOptionPopup : PopupBase
{
	public delegate void PopupEvent();

	/// <summary>
	/// Two fixed option pairs; readonly only stops the arrays from being replaced, and their
	/// elements can still be changed.
	/// </summary>
	private readonly EquipItemOption[] CONVERT_RESERVED_OPTION = new EquipItemOption[2]
	{
		EquipItemOption.AttackBaseDownAtk,
		EquipItemOption.AttackBaseDownMatk
	};

	private readonly EquipItemOption[] COMPOSE_RESERVE_OPTION = new EquipItemOption[2]
	{
		EquipItemOption.DeffenceBaseDownDef,
		EquipItemOption.DeffenceBaseDownMdef
	};

	/// <summary>
	/// Public, so Unity serializes it, and a value set on the prefab or in the scene replaces the
	/// default of 100.
	/// </summary>
	public int consumeGold = 100;

	[SerializeField]
	protected GameObject m_PresetSetParent;

	[SerializeField]
	protected UILabel m_SpecializedOptionLabelP;

	[SerializeField]
	protected UILabel m_SpecializedOption1Label;

	[SerializeField]
	protected UILabel m_SpecializedOption2Label;

	[SerializeField]
	protected GameObject m_PenaltyTextParent;

	[SerializeField]
	protected UILabel m_PenaltyTextLabel;

	[SerializeField]
	protected UILabel m_PenaltyDescLabel;

	[SerializeField]
	protected ServerItemIconCustom m_ServerItemIcon;

	[SerializeField]
	protected ServerItemIconCustom m_ServerItemIconSecond;

	[SerializeField]
	private UIButton m_PositiveButton;

	[SerializeField]
	private UIButton m_NegativeButton;

	private PopupEvent m_OnCallbackPositive;

	private PopupEvent m_OnCallbackNegative;

	private CompressItemWithPresetOptionPopup.PopupMode popupMode;

	private void CreateOptionParam(ref EquipItemOption[] optionsP, ref int[] valueP, ref double[] percentP, ref EquipItemOption?[] options1, ref int?[] value1, ref double?[] percent1, ref EquipItemOption?[] options2, ref int?[] value2, ref double?[] percent2, EquipItemSet setItem, ServerItem serverItem)
	{
	}

	public void Setup(ServerItem preset, ServerItem target)
	{
	}

	public void Setup2(ServerItem preset1, ServerItem preset2, ServerItem target)
	{
	}

	private void Start()
	{
	}

	public void OnPositive()
	{
	}

	public void OnNegative()
	{
	}

	private enum PopupMode
	{
		Positive,
		Negative
	}
}
