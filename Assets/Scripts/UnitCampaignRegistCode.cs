/*
 * Shows a panel for entering a campaign code, prefilled with any code already registered. Create
 * writes that code into the input and also keeps it in registAddress, so OnSubmit can tell whether
 * the user changed it. The OK button starts disabled in Awake. OnSubmit enables it only for
 * non-empty text that differs from the stored code. Registering hands the raw input text to
 * onClickRegist, while cancelling or the back key destroys the panel.
 */
using System;
using UnityEngine;

public class UnitCampaignRegistCode : UiPanelControl
{
	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UILabel _descLabel;

	[SerializeField]
	private UIInput _codeInput;

	[SerializeField]
	private UILabel _okButtonLabel;

	[SerializeField]
	private Collider _okButtonCollider;

	[SerializeField]
	private UISprite _okButtonBackground;

	[SerializeField]
	private UILabel _cancelButtonLabel;

	protected virtual UILabel titleLabel => _titleLabel;

	protected virtual UILabel descLabel => _descLabel;

	protected virtual UIInput codeInput => _codeInput;

	protected virtual UILabel okButtonLabel => _okButtonLabel;

	protected virtual Collider okButtonCollider => _okButtonCollider;

	protected virtual UISprite okButtonBackground => _okButtonBackground;

	protected virtual UILabel cancelButtonLabel => _cancelButtonLabel;

	public virtual Action<string> onClickRegist
	{
		get;
		set;
	}

	public virtual Action onClickCancel
	{
		get;
		set;
	}

	/// <summary>
	/// Stores the code that was registered when the panel opened, used only for comparison in
	/// OnSubmit.
	/// </summary>
	protected virtual string registAddress
	{
		get;
		set;
	}

	public static UnitCampaignRegistCode Create(string registAddress)
	{
		UnitCampaignRegistCode component = GameSystemBase.UIRoot.gameObject.CreateUi(null, "00_menu/010_campaign_code", true).GetComponent<UnitCampaignRegistCode>();
		// The input is filled after instantiation, so it shows the existing code rather than the
		// placeholder set in Awake.
		component.codeInput.text = registAddress;
		component.registAddress = registAddress;
		return component;
	}

	protected override void Awake()
	{
		base.Awake();
		titleLabel.text = StringTable.GetStringTable(StringTable.TableData.cpcode_title);
		descLabel.text = StringTable.GetStringTable(StringTable.TableData.cpcode_desc);
		okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.cpcode_button);
		codeInput.defaultText = StringTable.GetStringTable(StringTable.TableData.cpcode_placeholder);
		cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.skp_close);
		// OK stays disabled at first because the prefilled code is unchanged and gives nothing new
		// to register.
		okButtonCollider.enabled = false;
		okButtonBackground.color = Color.gray;
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name != null)
		{
			if (!(name == "Btn_Click_Regist"))
			{
				if (name == "Btn_Click_Cancel")
				{
					OnBackKey();
				}
			}
			else if (onClickRegist != null)
			{
				// The text goes out unchecked, and the panel stays open, leaving closing to the
				// callback.
				onClickRegist(codeInput.text);
			}
		}
	}

	public override void OnBackKey()
	{
		// Unlike registering, cancelling removes the panel here without notifying any callback.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void OnSubmit()
	{
		if (string.IsNullOrEmpty(codeInput.text))
		{
			okButtonCollider.enabled = false;
			okButtonBackground.color = Color.gray;
		}
		else if (registAddress != codeInput.text)
		{
			okButtonCollider.enabled = true;
			okButtonBackground.color = Color.white;
		}
		else
		{
			okButtonCollider.enabled = false;
			okButtonBackground.color = Color.gray;
		}
	}
}
