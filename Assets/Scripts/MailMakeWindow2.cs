/*
 * Runs the mail-writing panel. Awake fills the labels from the string table. Start builds the
 * address pull-down and the focus list, then asks for guild info to choose between the pull-down
 * (player in a guild) and the friend-address button. Clicks are routed by child name through
 * OnChildTask, and m_isClickUpdate lets only one action run at a time. Choosing recipients and
 * sending hide this panel; the other window's callback shows it again, and OnEnable then releases
 * the click guard. Closing reports to m_call_back and destroys the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MailMakeWindow2 : UiPanelControl
{
    [SerializeField]
    private UILabel m_title_label;

    [SerializeField]
    private UILabel m_address_label;

    /// <summary>
    /// Not serialized; PullDownInit finds it among the children the first time it is needed.
    /// </summary>
    private PullDownListButton m_pull_down;

    [SerializeField]
    private UILabel m_address_input_label;

    [SerializeField]
    private UILabel m_subject_label;

    [SerializeField]
    private UILabel m_transmission_button_label;

    [SerializeField]
    private UILabel m_reset_button_label;

    [SerializeField]
    private UILabel m_conserve_button_label;

    [SerializeField]
    private UILabel m_close_button_label;

    [SerializeField]
    private InputCheck m_message_input;

    [SerializeField]
    private InputCheck m_subject_input;

    private UIFocusableComponent m_focus;

    private MailGroup m_selectGroup;

    /// <summary>
    /// Only stored here and copied onto the transmission confirmation window.
    /// </summary>
    private bool m_is_failed;

    /// <summary>
    /// Click guard: true while an action started by OnChildClick is still pending. Dialog callbacks
    /// clear it, and so does OnEnable when the panel is shown again.
    /// </summary>
    private bool m_isClickUpdate;

    /// <summary>
    /// Copied onto the transmission confirmation window along with m_is_failed.
    /// </summary>
    private int m_mail_no;

    private Action<MailMenuWindow.Result> m_call_back;

    /// <summary>
    /// Current friend recipients. It starts as an empty array, and SelectFriendsCallBack keeps the
    /// old value when given null, so Length can be read without a null check.
    /// </summary>
    private MailMultiAddressSelectBar.BarMetaData[] m_select_friends = new MailMultiAddressSelectBar.BarMetaData[0];

    public static readonly string kResourcePath = Module.gwl<string>(3735162253u);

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

    public Action<MailMenuWindow.Result> call_back
    {
        set
        {
            m_call_back = value;
        }
    }

    /// <summary>
    /// Can be set before Start runs, so the pull-down is built on demand before selecting the bar.
    /// </summary>
    public string address_pull_down_selection
    {
        set
        {
            if (m_pull_down == null)
            {
                PullDownInit();
            }
            m_pull_down.SelectBar(value);
        }
    }

    public string subject_input_text
    {
        set
        {
            m_subject_input.text = value;
        }
    }

    public string message_input_text
    {
        set
        {
            m_message_input.text = value;
        }
    }

    /// <summary>
    /// Instantiates the panel prefab under the UI root and stores the result callback, which Close
    /// and TransmissionComplite later invoke.
    /// </summary>
    public static MailMakeWindow2 Create(Action<MailMenuWindow.Result> res)
    {
        GameObject windowObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, kResourcePath);
        MailMakeWindow2 window = windowObj.GetComponent<MailMakeWindow2>();
        window.m_call_back = res;
        return window;
    }

    protected override void Awake()
    {
        base.Awake();
        m_title_label.text = StringTable.GetStringTable(StringTable.TableData.MailMakeTitle);
        m_address_label.text = StringTable.GetStringTable(StringTable.TableData.MailMakeAddress);
        m_transmission_button_label.text = StringTable.GetStringTable(StringTable.TableData.MailMakeTransmission);
        m_reset_button_label.text = StringTable.GetStringTable(StringTable.TableData.MailMakeReset);
        m_conserve_button_label.text = StringTable.GetStringTable(StringTable.TableData.MailMakeConserve);
        m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.CommonClose);
        m_address_input_label.text = StringTable.GetStringTable(StringTable.TableData.MailAddressSelect);
        m_subject_label.text = StringTable.GetStringTable(StringTable.TableData.MailMakeSubject);
        // Friend is the default group until a pull-down choice changes it.
        m_selectGroup = MailGroup.Friend;
    }

    /// <summary>
    /// PullDownInit must run before UpdateFocus, because the focus list includes the pull-down's
    /// own focus objects.
    /// </summary>
    private void Start()
    {
        if (m_pull_down == null)
        {
            PullDownInit();
        }
        UpdateFocus();
        // The connect dialog stays up until the guild info callback deletes it.
        CommonUtilBase.CreateConnectDialog();
        CommonApi.GetGuildInfoStart(delegate(GuildInfo guild_info, GuildMemberInfo[] member_infos)
        {
            // A leader number above zero counts as being in a guild; for example, 0 hides the
            // pull-down and shows the friend-address button instead.
            bool inGuild = guild_info.leader_no > 0;
            m_pull_down.gameObject.SetActive(inGuild);
            m_address_input_label.transform.parent.gameObject.SetActive(!inGuild);
            // The first focused control is whichever address control was just made visible.
            m_focus.SelectObject(inGuild ? m_pull_down.gameObject : m_address_input_label.transform.parent.gameObject, false);
            CommonUtilBase.DeleteConnectDialog();
        }, 0, false);
    }

    private void PullDownInit()
    {
        List<string> entries = default(List<string>);
        if (m_pull_down == null)
        {
            m_pull_down = base.gameObject.GetComponentInChildren<PullDownListButton>();
        }
        // The entry order is "select", then friends, then guild. OnSelectionChange compares the
        // chosen text with these same strings.
        entries = new List<string>(new string[3]
        {
            StringTable.GetStringTable(StringTable.TableData.MailAddressSelect),
            StringTable.GetStringTable(StringTable.TableData.MailAddressFriends),
            StringTable.GetStringTable(StringTable.TableData.MailAddressGuild)
        });
        m_pull_down.Init(entries, OnSelectionChange);
    }

    /// <summary>
    /// Opens the friend picker and hides this panel. The picker's callback clears the guard and
    /// passes the result to SelectFriendsCallBack, which shows the panel again.
    /// </summary>
    private IEnumerator AddressInput()
    {
        MailMultiAddressSelectWindow.CreateInFriends(delegate(MailMultiAddressSelectBar.BarMetaData[] result)
        {
            m_isClickUpdate = false;
            SelectFriendsCallBack(result, m_address_input_label);
        });
        base.gameObject.SetActive(false);
        yield break;
    }

    private IEnumerator TransmissionMail()
    {
        // Guild mode is chosen by comparing the pull-down's visible label with the guild entry
        // text, not by m_selectGroup.
        if (m_pull_down.ButtonLabel.text == StringTable.GetStringTable(StringTable.TableData.MailAddressGuild))
        {
            MailMultiTransmissionConfirmationWindow guildWindow = MailMultiTransmissionConfirmationWindow.CreateInGuildMode(TransmissionComplite, m_subject_input.text, m_message_input.text);
            guildWindow.is_failed = m_is_failed;
            guildWindow.mail_no = m_mail_no;
            base.gameObject.SetActive(false);
        }
        else if (m_select_friends.Length > 0)
        {
            // Friends mode passes the selected recipient array with the subject and body.
            // TransmissionComplite later either closes this panel or shows it again.
            MailMultiTransmissionConfirmationWindow mailMultiTransmissionConfirmationWindow = MailMultiTransmissionConfirmationWindow.CreateInFriendsMode(TransmissionComplite, m_subject_input.text, m_message_input.text, m_select_friends);
            mailMultiTransmissionConfirmationWindow.is_failed = m_is_failed;
            mailMultiTransmissionConfirmationWindow.mail_no = m_mail_no;
            base.gameObject.SetActive(false);
        }
        else
        {
            // With no guild choice and no friends, an OK dialog explains the missing address. Its
            // callback only releases the click guard, and the panel stays visible.
            OkWindowExec.Create(delegate(bool res)
            {
                m_isClickUpdate = false;
            }, StringTable.GetStringTable(StringTable.TableData.MailNoAddressTitle), StringTable.GetStringTable(StringTable.TableData.MailNoAddressMessage));
        }
        yield break;
    }

    private IEnumerator ResetMessage()
    {
        YesNoExec.Create(delegate(bool result)
        {
            m_isClickUpdate = false;
            if (result)
            {
                // Only the body is cleared; the subject is kept.
                m_message_input.text = string.Empty;
            }
        }, StringTable.GetStringTable(StringTable.TableData.MailMakeReset), StringTable.GetStringTable(StringTable.TableData.MailResetConfirm));
        yield break;
    }

    private IEnumerator ConserveMail()
    {
        // The answer is handled by OnConserveConfirm. The panel is not hidden here.
        YesNoExec.Create(OnConserveConfirm, StringTable.GetStringTable(StringTable.TableData.MailMakeConserve), StringTable.GetStringTable(StringTable.TableData.MailConserveConfirm));
        yield break;
    }

    private void ConserveComplete(bool ok_result)
    {
        base.gameObject.SetActive(true);
    }

    /// <summary>
    /// Used by both the close button and the back key. It reports Back, then destroys the panel, so
    /// the click guard is never reset.
    /// </summary>
    private IEnumerator Close()
    {
        if (m_call_back != null)
        {
            m_call_back(MailMenuWindow.Result.Back);
        }
        UnityEngine.Object.Destroy(base.gameObject);
        yield break;
    }

    public override void OnChildClick(GameObject component)
    {
        // While a previous action is pending, further clicks are ignored.
        if (!m_isClickUpdate)
        {
            m_isClickUpdate = true;
            StartCoroutine(OnChildTask(component));
        }
    }

    private IEnumerator OnChildTask(GameObject component)
    {
        // The clicked child's name is compared against five fixed names, each mapped to one
        // action.
        string name = component.name;
        if (name == Module.gwp<string>(2188411695u))
        {
            yield return AddressInput();
        }
        else if (name == Module.gwo<string>(2608990530u))
        {
            yield return TransmissionMail();
        }
        else if (name == Module.gwo<string>(1908638496u))
        {
            yield return ResetMessage();
        }
        else if (name == Module.gwo<string>(1402885046u))
        {
            yield return ConserveMail();
        }
        else if (name == Module.gwn<string>(1212199091u))
        {
            yield return Close();
        }
        else
        {
            // Unknown names release the guard at once, or every later click would be ignored.
            m_isClickUpdate = false;
        }
    }

    /// <summary>
    /// Any child window that reactivates this panel frees the click guard here. The branches that
    /// hide the panel never clear it themselves.
    /// </summary>
    private void OnEnable()
    {
        m_isClickUpdate = false;
    }

    public override void OnChildSubmit(GameObject component)
    {
        string text = component.name;
        // A null name matches neither field, so it returns early.
        if (text == null)
        {
            return;
        }
        if (!(text == Module.gwp<string>(2434577955u)))
        {
            if (text == Module.gwl<string>(480245289u))
            {
                // The body and the subject are both filtered in the same two steps: first the word
                // filter's changeString, then ReplaceInvalidChars, with the result written back
                // into the field.
                m_message_input.text = MailMakeWindow.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_message_input.text));
            }
        }
        else
        {
            m_subject_input.text = CommonUtilBase.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_subject_input.text));
        }
    }

    /// <summary>
    /// A true result reports Close to the caller and destroys the panel. A false result only shows
    /// it again for further editing.
    /// </summary>
    private void TransmissionComplite(bool is_close)
    {
        if (is_close)
        {
            if (m_call_back != null)
            {
                m_call_back(MailMenuWindow.Result.Close);
            }
            UnityEngine.Object.Destroy(base.gameObject);
        }
        else
        {
            base.gameObject.SetActive(true);
        }
    }

    public override void OnBackKey()
    {
        StartCoroutine(Close());
    }

    /// <summary>
    /// Choosing friends opens the picker and hides the panel until SelectFriendsCallBack shows it
    /// again.
    /// </summary>
    private void OnSelectionChange(string selected_item)
    {
        if (selected_item == StringTable.GetStringTable(StringTable.TableData.MailAddressFriends))
        {
            MailMultiAddressSelectWindow.CreateInFriends(delegate(MailMultiAddressSelectBar.BarMetaData[] result)
            {
                m_selectGroup = MailGroup.Friend;
                SelectFriendsCallBack(result, m_pull_down.ButtonLabel);
            });
            base.gameObject.SetActive(false);
        }
        else if (selected_item == StringTable.GetStringTable(StringTable.TableData.MailAddressSelect) || selected_item == StringTable.GetStringTable(StringTable.TableData.MailAddressGuild))
        {
            // Both "select" and guild clear the friend recipients and set the group to Guild.
            // Sending then depends only on the pull-down label text.
            m_select_friends = new MailMultiAddressSelectBar.BarMetaData[0];
            m_selectGroup = MailGroup.Guild;
        }
    }

    /// <summary>
    /// The label argument is whichever control started the selection: the pull-down button or the
    /// friend-address label.
    /// </summary>
    private void SelectFriendsCallBack(MailMultiAddressSelectBar.BarMetaData[] result, UILabel label)
    {
        if (result != null)
        {
            m_select_friends = result;
        }
        // For example, three picked friends give three names, and the label is passed with them to
        // build a shortened address text. An empty result resets both the pull-down and the label
        // to the "select" entry.
        if (m_select_friends.Length > 0)
        {
            string[] friendNames = new string[m_select_friends.Length];
            for (int i = 0; i < friendNames.Length; i++)
            {
                friendNames[i] = m_select_friends[i].name;
            }
            label.text = CommonApi.GetMultiAddressNameOmission(friendNames, label);
        }
        else
        {
            m_pull_down.SelectBar(StringTable.GetStringTable(StringTable.TableData.MailAddressSelect));
            label.text = StringTable.GetStringTable(StringTable.TableData.MailAddressSelect);
        }
        base.gameObject.SetActive(true);
    }

    private void UpdateFocus()
    {
        // Controls are added in the order they should receive focus: address controls, subject,
        // body, then the four buttons.
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.Add(m_address_input_label.transform.parent.gameObject);
        focusObjs.AddRange(m_pull_down.GetFocusObjList().ToArray());
        focusObjs.Add(m_subject_input.gameObject);
        focusObjs.Add(m_message_input.gameObject);
        focusObjs.Add(m_transmission_button_label.transform.parent.gameObject);
        focusObjs.Add(m_reset_button_label.transform.parent.gameObject);
        focusObjs.Add(m_conserve_button_label.transform.parent.gameObject);
        focusObjs.Add(m_close_button_label.transform.parent.gameObject);
        // Any earlier focus component is destroyed before the new one is created, so the panel
        // keeps only one.
        if (m_focus != null)
        {
            UnityEngine.Object.Destroy(m_focus.gameObject);
        }
        m_focus = UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.Normal, base.gameObject);
    }
}
