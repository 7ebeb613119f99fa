/*
 * Shows a confirmation dialog for sending one mail to several recipients, either a chosen set of
 * friends or the guild. A static factory instantiates the UI, attaches a transmission manager,
 * fills the address, subject and message labels and stores a result callback, while Awake fills
 * the fixed captions and builds keyboard focus. Clicking send hands the label texts to the
 * manager, hides the window and later shows a result dialog. A failed send is saved as failed
 * mail, and a successful resend of such a mail deletes the saved copy. Cancel and back both end in
 * the callback with false, or in the window destroying itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailMultiTransmissionConfirmationWindow : UiPanelControl
{
	public static readonly string kResourcePath = Module.gwo<string>(1840274432u);

	[SerializeField]
	private UILabel m_title_label;

	[SerializeField]
	private UILabel m_address_label;

	[SerializeField]
	private UILabel m_address_input_label;

	[SerializeField]
	private UILabel m_subject_label;

	[SerializeField]
	private UILabel m_subject_input_label;

	[SerializeField]
	private UILabel m_message_input_label;

	[SerializeField]
	private UILabel m_message_label;

	[SerializeField]
	private UILabel m_transmission_button_label;

	[SerializeField]
	private UILabel m_cancel_button_label;

	private UIFocusableComponent m_focus;

	/// <summary>
	/// Receives true once a send attempt's result dialog closes, whether it succeeded or not, and
	/// false on cancel or back; when null the window destroys itself instead.
	/// </summary>
	private Action<bool> m_call_back;

	/// <summary>
	/// Only the friends factory sets this, so in guild mode the address button does nothing.
	/// </summary>
	private Action m_address_click;

	private IMailMultiTransmissionManager m_mail_manager;

	/// <summary>
	/// Set by callers resending a previously failed mail; on success m_mail_no picks the saved
	/// failed entry to delete.
	/// </summary>
	private bool m_is_failed;

	private int m_mail_no;

	public MailGroup GroupInfo
	{
		get;
		set;
	}

	public Action<bool> call_back
	{
		set
		{
			m_call_back = value;
		}
	}

	public string address_input_label_text
	{
		set
		{
			SetLabelText(m_address_input_label, value);
		}
	}

	public string subject_input_label_text
	{
		set
		{
			SetLabelText(m_subject_input_label, value);
		}
	}

	public string message_input_label_text
	{
		set
		{
			SetLabelText(m_message_input_label, value);
		}
	}

	public Action address_click
	{
		set
		{
			m_address_click = value;
		}
	}

	public IMailMultiTransmissionManager mail_manager
	{
		set
		{
			m_mail_manager = value;
		}
	}

	public bool is_failed
	{
		set
		{
			m_is_failed = value;
		}
	}

	public int mail_no
	{
		set
		{
			m_mail_no = value;
		}
	}

	/// <summary>
	/// Each entry's id is registered with a new multi manager in array order, and each name is
	/// collected for the address label. Clicking the address hides this window and opens a list of
	/// the same players, whose close callback reactivates it.
	/// </summary>
	public static MailMultiTransmissionConfirmationWindow CreateInFriendsMode(Action<bool> dst, string subject, string message, MailMultiAddressSelectBar.BarMetaData[] player_infos)
	{
		MailMultiTransmissionManager mailMultiTransmissionManager = new MailMultiTransmissionManager();
		foreach (MailMultiAddressSelectBar.BarMetaData barMetaData in player_infos)
		{
			mailMultiTransmissionManager.AddAddress(barMetaData.id);
		}
		string[] player_names = new string[player_infos.Length];
		for (int i = 0; i < player_infos.Length; i++)
		{
			player_names[i] = player_infos[i].name;
		}
		MailMultiTransmissionConfirmationWindow window = CreateUi(GameConstants.UI_ROOT_PATH, kResourcePath).GetComponent<MailMultiTransmissionConfirmationWindow>();
		window.mail_manager = mailMultiTransmissionManager;
		window.SetMultiAddressName(player_names);
		window.subject_input_label_text = subject;
		window.message_input_label_text = message;
		window.call_back = dst;
		window.address_click = delegate
		{
			MailTransmissionListWindow.Create(delegate
			{
				SetObjectActive(GetGameObject(window), true);
			}, player_infos);
			SetObjectActive(GetGameObject(window), false);
		};
		window.GroupInfo = MailGroup.Friend;
		return window;
	}

	/// <summary>
	/// Guild mode takes no recipient list; the address field shows a fixed string-table label
	/// instead of names.
	/// </summary>
	public static MailMultiTransmissionConfirmationWindow CreateInGuildMode(Action<bool> dst, string subject, string message)
	{
		MailGuildTransmissionManager mailGuildTransmissionManager = new MailGuildTransmissionManager();
		MailMultiTransmissionConfirmationWindow mailMultiTransmissionConfirmationWindow = CreateUi(GameConstants.UI_ROOT_PATH, kResourcePath).GetComponent<MailMultiTransmissionConfirmationWindow>();
		mailMultiTransmissionConfirmationWindow.mail_manager = mailGuildTransmissionManager;
		mailMultiTransmissionConfirmationWindow.address_input_label_text = GetString(StringTable.TableData.Profile_GuildName);
		mailMultiTransmissionConfirmationWindow.subject_input_label_text = subject;
		mailMultiTransmissionConfirmationWindow.message_input_label_text = message;
		mailMultiTransmissionConfirmationWindow.call_back = dst;
		mailMultiTransmissionConfirmationWindow.GroupInfo = MailGroup.Guild;
		return mailMultiTransmissionConfirmationWindow;
	}

	/// <summary>
	/// The joined names are shortened by GetMultiAddressNameOmission, which is given the label it
	/// will be written into.
	/// </summary>
	public void SetMultiAddressName(string[] player_names)
	{
		SetLabelText(m_address_input_label, CommonApi.GetMultiAddressNameOmission(player_names, m_address_input_label));
	}

	/// <summary>
	/// Focus is built here, so the panel can be navigated as soon as it exists.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		SetLabelText(m_title_label, GetString(StringTable.TableData.Profile_TitleIA));
		SetLabelText(m_address_label, GetString(StringTable.TableData.GuildMail_Address));
		SetLabelText(m_subject_label, GetString(StringTable.TableData.GuildMail_Subject));
		SetLabelText(m_message_label, GetString(StringTable.TableData.GuildMail_Message));
		SetLabelText(m_transmission_button_label, GetString(StringTable.TableData.Dialog_Send));
		SetLabelText(m_cancel_button_label, GetString(StringTable.TableData.Dialog_Cancel));
		UpdateFocus();
	}

	/// <summary>
	/// Dispatches on the clicked child's name. A null name is ignored, and a name matching none of
	/// the three looked-up names does nothing.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string text = GetObjectName(component);
		if (text == null)
		{
			return;
		}
		if (IsEqual(text, Module.gwn<string>(917370030u)))
		{
			if (m_address_click != null)
			{
				m_address_click();
			}
		}
		else if (IsEqual(text, Module.gwp<string>(711414135u)))
		{
			// Subject and message are read back from the labels, so a window opened for a failed
			// mail resends whatever text was placed there.
			m_mail_manager.Transmission(delegate(ServerApiResult result)
			{
				string button_text = GetString(StringTable.TableData.Dialog_Close);
				string result_text = GetString(StringTable.TableData.GuildMail_Failed_Message);
				if (result == ServerApiResult.Success)
				{
					button_text = GetString(StringTable.TableData.Dialog_OK);
					result_text = GetString(StringTable.TableData.GuildMail_Success_Message);
					if (m_is_failed)
					{
						MailMenuWindow.DeleteConserveMail(MailMenuWindow.ConserveType.Failed, m_mail_no);
					}
				}
				else
				{
					// Any non-success result saves the subject, message and group as failed mail
					// so it can be sent again later.
					MailMenuWindow.SetConserveMail(MailMenuWindow.ConserveType.Failed, GetLabelText(m_subject_input_label), GetLabelText(m_message_input_label), GroupInfo, false);
				}
				// The dialog's close reports true to m_call_back for both outcomes.
				OkWindowExec.Create(delegate(bool res)
				{
					if (m_call_back != null)
					{
						m_call_back(true);
					}
					else
					{
						DestroyObject(GetGameObject(this));
					}
				}, button_text, result_text);
			}, GetLabelText(m_subject_input_label), GetLabelText(m_message_input_label));
			// The window is hidden as soon as the request starts, before the result arrives, and
			// is not reactivated here.
			SetObjectActive(GetGameObject(this), false);
		}
		else if (IsEqual(text, Module.gwn<string>(1388603369u)))
		{
			// Cancel goes through OnBackKey, so both paths behave the same.
			InvokeBackKey(this);
		}
	}

	public override void OnBackKey()
	{
		if (m_call_back != null)
		{
			m_call_back(false);
		}
		else
		{
			DestroyObject(GetGameObject(this));
		}
	}

	/// <summary>
	/// Focus targets are the button objects that parent the two labels, cancel first. Any earlier
	/// focus component is destroyed before a new one is created.
	/// </summary>
	private void UpdateFocus()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(GetOwnerObject(GetParent(GetTransform(m_cancel_button_label))));
		focusObjs.Add(GetOwnerObject(GetParent(GetTransform(m_transmission_button_label))));
		if (IsNotEqual(m_focus, null))
		{
			DestroyObject(GetOwnerObject(m_focus));
		}
		m_focus = CreateFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.Panel, GetGameObject(this));
	}

	/// <summary>
	/// The static helpers below each forward to a single Unity or library call.
	/// </summary>
	internal static GameObject CreateUi(string a, string b)
	{
		return CommonApiBase.CreateUi(a, b);
	}

	internal static string GetString(StringTable.TableData a)
	{
		return StringTable.GetStringTable(a);
	}

	internal static void SetLabelText(UILabel a, string b)
	{
		a.text = b;
	}

	internal static string GetObjectName(UnityEngine.Object a)
	{
		return a.name;
	}

	internal static bool IsEqual(string a, string b)
	{
		return a == b;
	}

	internal static string GetLabelText(UILabel a)
	{
		return a.text;
	}

	internal static GameObject GetGameObject(Component a)
	{
		return a.gameObject;
	}

	internal static void SetObjectActive(GameObject a, bool b)
	{
		a.SetActive(b);
	}

	internal static void InvokeBackKey(UiPanelControl a)
	{
		a.OnBackKey();
	}

	internal static void DestroyObject(UnityEngine.Object a)
	{
		UnityEngine.Object.Destroy(a);
	}

	internal static Transform GetTransform(Component a)
	{
		return a.transform;
	}

	internal static Transform GetParent(Transform a)
	{
		return a.parent;
	}

	internal static GameObject GetOwnerObject(Component a)
	{
		return a.gameObject;
	}

	internal static bool IsNotEqual(UnityEngine.Object a, UnityEngine.Object b)
	{
		return a != b;
	}

	internal static UIFocusableComponent CreateFocus(GameObject[] a, UIFocusableComponent.OperationMode b, GameObject c)
	{
		return UIFocusableComponent.CreateAndSetFocus(a, b, c);
	}
}
