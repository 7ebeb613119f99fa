/*
 * Shows a campaign menu with register, apply and close buttons, each forwarding to a callback the
 * caller assigns. Create builds the prefab and labels the register button according to whether a
 * code is already registered. The close button and the back key share one path to
 * onClickCloseCode. The menu never closes itself.
 */
using System;
using UnityEngine;

public class UnitCampaignMenu : UiPanelControl
{
	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UILabel _registButtonLabel;

	[SerializeField]
	private UILabel _applyButtonLabel;

	[SerializeField]
	private UILabel _closeButtonLabel;

	/// <summary>
	/// These virtual accessors let a subclass supply different labels, since SetText reads the
	/// labels only through them.
	/// </summary>
	protected virtual UILabel titleLabel => _titleLabel;

	protected virtual UILabel registButtonLabel => _registButtonLabel;

	protected virtual UILabel applyButtonLabel => _applyButtonLabel;

	protected virtual UILabel closeButtonLabel => _closeButtonLabel;

	public virtual Action onClickRegistCode
	{
		get;
		set;
	}

	public virtual Action onClickApplyCode
	{
		get;
		set;
	}

	public virtual Action onClickCloseCode
	{
		get;
		set;
	}

	public static UnitCampaignMenu Create(bool isRegisterd)
	{
		UnitCampaignMenu component = GameSystemBase.UIRoot.gameObject.CreateUi(null, "AppMenu/00_menu/010_campaign_mission", true).GetComponent<UnitCampaignMenu>();
		component.SetText(isRegisterd);
		return component;
	}

	public virtual void SetText(bool isRegisterd)
	{
		titleLabel.text = StringTable.GetStringTable(StringTable.TableData.cpselect_title);
		// With no code registered, the button invites entering a code, and once one exists it
		// offers an update.
		registButtonLabel.text = ((!isRegisterd) ? StringTable.GetStringTable(StringTable.TableData.cpselect_code) : StringTable.GetStringTable(StringTable.TableData.cpselect_update));
		applyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.cpselect_apply);
		closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.skp_close);
	}

	public override void OnChildClick(GameObject component)
	{
		switch (component.name)
		{
		case "Btn_Click_Regist":
			if (onClickRegistCode != null)
			{
				onClickRegistCode();
			}
			break;
		case "Btn_Click_Apply":
			if (onClickApplyCode != null)
			{
				onClickApplyCode();
			}
			break;
		case "Btn_Click_Close":
			// Routing the close button through OnBackKey gives it the same behaviour as the
			// hardware back key.
			OnBackKey();
			break;
		}
	}

	public override void OnBackKey()
	{
		if (onClickCloseCode != null)
		{
			onClickCloseCode();
		}
	}
}
