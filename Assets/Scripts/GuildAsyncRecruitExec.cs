/*
 * Shows the guild's recruitment settings and either posts a new recruitment or cancels the active
 * one. Start fills the policy pull-down, then DisplayUpdate loads the guild, its members, the
 * leader's name and the current recruitment. A stored maxLv of zero or less is treated as "no
 * recruitment": the form stays editable and the enter button posts. Otherwise the form is shown
 * locked and the enter button cancels. RecruitEnter relies on recruitState, memberNum and
 * MemberMaxCount set by DisplayUpdate, and reports back through the callback given to Create
 * before the panel destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class GuildAsyncRecruitExec : UiPanelControl
{
	[SerializeField] private UILabel GuildNameLabel;
	[SerializeField] private UILabel GuildMasterLabel;
	[SerializeField] private UILabel GuildRankLabel;
	[SerializeField] private UILabel MemberNumLabel;
	[SerializeField] private UILabel GuildInspectionLabel;
	/// <summary>
	/// The level range inputs; OnChildSubmit parses their text into minLv and maxLv and clamps the
	/// two values against each other.
	/// </summary>
	[SerializeField] private InputCheck m_limitMinInput;
	[SerializeField] private InputCheck m_limitMaxInput;
	[SerializeField] private PullDownListButton m_GuildPolicyPullDownListButton;
	[SerializeField] private UIButton m_GuildPolicyPullDownListStartButton;
	[SerializeField] private InputCheck messageInput;
	[SerializeField] private GameObject EnterButton;
	public partial struct RecruitData
	{
		public byte amount;
		public short minLv;
		public short maxLv;
		public string message;
		public int policy;

		public RecruitData(byte _amount, short _minLv, short _maxLv, string _message, int _policy)
		{
			amount = _amount;
			minLv = _minLv;
			maxLv = _maxLv;
			message = _message;
			policy = _policy;
		}
	}

	/// <summary>
	/// Working copy of the level range; DisplayUpdate fills it from the server, and the submit
	/// handlers overwrite it from user input.
	/// </summary>
	private short minLv;
	private short maxLv;
	private string message;
	/// <summary>
	/// True once DisplayUpdate finds an active recruitment; RecruitEnter then cancels instead of
	/// posting.
	/// </summary>
	private bool recruitState;
	/// <summary>
	/// Null until the pull-down picks a policy or DisplayUpdate fills it; used both as a list index
	/// and as the value sent to the server.
	/// </summary>
	private int? policy;
	private int memberNum;
	/// <summary>
	/// Set only by Create and invoked with Close or Back just before the panel destroys itself, so
	/// the panel must be built through Create.
	/// </summary>
	private Action<GuildManager.Result> result;

    [SerializeField] private UILabel RecruitGuildMasterLabel;
    [SerializeField] private UILabel RecruitGuildRankLabel;
    [SerializeField] private UILabel RecruitMemberNumLabel;
    [SerializeField] private UILabel RecruitGuildInspectionLabel;
    [SerializeField] private UILabel RecruitLvLabel;
    [SerializeField] private UILabel RecruitPolicyLabel;
    [SerializeField] private UILabel RecruitCommentLabel;
    [SerializeField] private UILabel EnterButtonLabel;
    [SerializeField] private UILabel CloseButtonLabel;

    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// Placeholder cap; DisplayUpdate replaces it with the default member limit plus any guild
    /// skill bonus.
    /// </summary>
    private int MemberMaxCount = 10;

    /// <summary>
    /// Instantiates the panel UI and stores the caller's result callback on the new component.
    /// </summary>
    public static GuildAsyncRecruitExec Create(Action<GuildManager.Result> res)
	{
		GuildAsyncRecruitExec window = CommonApiBase.CreateUi(Module.gwp<string>(3115240240u), Module.gwm<string>(1625379606u)).GetComponent<GuildAsyncRecruitExec>();
		window.result = res;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
        SetTexts();
    }

    private void SetTexts()
    {
        CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CoOpDungeonStartUi_Button04);
        RecruitGuildMasterLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_AsyncRecruitPanel_GuildMasterLabel);
        RecruitLvLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_AsyncRecruitPanel_LvLabel);
        RecruitPolicyLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_AsyncRecruitPanel_PolicyLabel);
        RecruitCommentLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_AsyncRecruitPanel_CommentLabel);
        EnterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_AsyncRecruitPanel_Button01);
        messageInput.m_placeholderText = StringTable.GetStringTable(StringTable.TableData.Message_Title);
		// Prefills the max level field with the level cap, so an untouched form offers the widest
		// range.
		m_limitMaxInput.text = ReincarnationUtilBase.GetMaxLevelFromReinCountMax().ToString();
        RecruitGuildRankLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_AsyncRecruitPanel_GuildRankLabel);
        RecruitMemberNumLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildInfo_MemberText);
        RecruitGuildInspectionLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildProfilePanel_Inspection);
    }

	/// <summary>
	/// Runs as a coroutine: the pull-down must be initialised before DisplayUpdate calls SelectBar
	/// on it, and focus is set only after the data has loaded.
	/// </summary>
	private IEnumerator Start()
	{
		List<string> guildPolicyList = new List<string>(GuildUtil.GetGuildPolicyList());
		m_GuildPolicyPullDownListButton.Init(guildPolicyList, delegate(string selLabelText)
		{
			// Stores the index of the chosen label in the policy list, which is the same list
			// DisplayUpdate indexes with policy.
			policy = GuildUtil.GetGuildPolicyIndex(selLabelText);
		});
		yield return DisplayUpdate();
		SetFocus();
	}

	private IEnumerator DisplayUpdate()
	{
		// The connect dialog covers all three server calls and is removed at the end of this
		// method.
		CommonUtilBase.CreateConnectDialog();
		GuildInfo guildInfo = default(GuildInfo);
		yield return CommonApi.GetGuildInfoStart(delegate(GuildInfo info, GuildMemberInfo[] member)
		{
			guildInfo = info;
			// Looks up the guild skill entry for the guild's extend_member_lv; its effect_value is
			// added to the default limit, so an effect_value of 5 gives DefaultMemberMax + 5
			// slots.
			GuildSkillElement guildSkillElement = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find(2, (byte)info.extend_member_lv);
			if (guildSkillElement != null)
			{
				MemberMaxCount = GuildManager.DefaultMemberMax + guildSkillElement.effect_value;
			}
			else
			{
				MemberMaxCount = GuildManager.DefaultMemberMax;
			}
			// Current member count, later used to judge whether the guild is full and how many
			// slots to advertise.
			memberNum = member.Length;
		}, 0, true, false, true);
		GuildNameLabel.text = guildInfo.name;
		if (guildInfo.enable)
		{
			yield return CommonApi.GetCharacterProfileStart(delegate(GetCharacterProfileRespons.CharacterProfileInfo prof)
			{
				GuildMasterLabel.text = prof.character_name;
			}, guildInfo.leader_no);
		}
		else
		{
			guildInfo.name = StringTable.GetStringTable(StringTable.TableData.GuildInfo_Uninhabited);
			// With no active guild, no leader profile is fetched and the master label is left
			// blank.
			GuildMasterLabel.text = string.Empty;
		}
        GuildRankLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GuildProfilePanel_GuildLv), guildInfo.lv.ToString());
		MemberNumLabel.text = string.Format(Module.gwl<string>(3772543096u), memberNum, MemberMaxCount);
        yield return CommonApi.GetGuildRecruitStart(delegate(RecruitData in_recruitData)
		{
			minLv = in_recruitData.minLv;
			maxLv = in_recruitData.maxLv;
            message = CommonUtilBase.ReplaceInvalidChars_ExcNewLine(in_recruitData.message);
			policy = in_recruitData.policy;
		});
		GuildInspectionLabel.text = CommonUtil.GetTextOfMoneyAmount(guildInfo.guild_inspection, false);
		// A maxLv of zero or less means no recruitment is running, so defaults are loaded: level 1
		// up to the cap, the first policy, and a default comment.
		if (maxLv <= 0)
		{
			recruitState = false;
			minLv = 1;
			maxLv = (short)ReincarnationUtilBase.GetMaxLevelFromReinCountMax();
			m_limitMaxInput.text = maxLv.ToString();
			policy = 0;
			messageInput.defaultText = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_AsyncRecruitPanel_CommentDefaultText);
		}
		else
		{
			m_limitMinInput.text = minLv.ToString();
			m_limitMaxInput.text = maxLv.ToString();
			int policyIndex = 0;
			if (policy.HasValue)
			{
				policyIndex = policy.Value;
			}
			List<string> elementList = new List<string>(GuildUtil.GetGuildPolicyList());
			// Assumes policy is a valid index into the policy list; a value outside it would throw
			// here.
			m_GuildPolicyPullDownListButton.SelectBar(elementList[policyIndex]);
			messageInput.text = message;
			// While a recruitment is active every input is locked, and the enter button is
			// relabelled to act as cancel.
			m_limitMinInput.GetComponent<Collider>().enabled = false;
			m_limitMaxInput.GetComponent<Collider>().enabled = false;
			m_GuildPolicyPullDownListStartButton.gameObject.GetComponent<Collider>().enabled = false;
			messageInput.enabled = false;
			EnterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_AsyncRecruitPanel_Button02);
			recruitState = true;
		}
		CommonUtilBase.DeleteConnectDialog();
	}

	public IEnumerator RecruitEnter()
	{
		string dialogTitleMessage = string.Empty;
		string dialogContentMessage = string.Empty;
		// Active recruitment: the enter button cancels it on the server.
		if (recruitState)
		{
			CommonUtilBase.CreateConnectDialog();
			ServerApiResult response = ServerApiResult.None;
			yield return CommonApi.CancelGuildRecruitStart(delegate(ServerApiResult apiResult)
			{
				response = apiResult;
			});
			CommonUtilBase.DeleteConnectDialog();
			// Any result other than ApiError counts as success, including None if the callback
			// never set a value.
			if (response != ServerApiResult.ApiError)
			{
				dialogTitleMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitChangeSetting_Title);
				dialogContentMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitChangeSetting_Content);
				// Hides the panel while the dialog is open; confirming reports Close and destroys
				// the panel.
				CommonUtilBase.SetActiveRecursively(base.gameObject, false);
				OkWindowExec.Create(delegate
				{
					result(GuildManager.Result.Close);
					UnityEngine.Object.DestroyImmediate(base.gameObject);
				}, dialogTitleMessage, dialogContentMessage);
				yield break;
			}
			dialogTitleMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitChangeError_Title);
			dialogContentMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitChangeError_Content);
		}
		else if (memberNum < MemberMaxCount)
		{
			// Restores the message as typed (wrap breaks removed, NG words filtered) before it is
			// sent.
			message = GetAdjustedMessageText(messageInput);
			CommonUtilBase.CreateConnectDialog();
			ServerApiResult response2 = ServerApiResult.None;
			// Advertises only the open slots: with 7 members and a cap of 10, the amount sent is
			// 3.
			yield return CommonApi.SetGuildRecruitStart(delegate(ServerApiResult apiResult)
			{
				response2 = apiResult;
			}, (byte)(MemberMaxCount - memberNum), minLv, maxLv, message, policy);
			CommonUtilBase.DeleteConnectDialog();
			if (response2 != ServerApiResult.ApiError)
			{
				dialogTitleMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitStart_Title);
				dialogContentMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitStart_Content) + Module.gwp<string>(1975004718u) + StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitDescription);
				CommonUtilBase.SetActiveRecursively(base.gameObject, false);
				OkWindowExec.Create(delegate
				{
					result(GuildManager.Result.Close);
					UnityEngine.Object.DestroyImmediate(base.gameObject);
				}, dialogTitleMessage, dialogContentMessage);
				yield break;
			}
			dialogTitleMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitError_Title);
			dialogContentMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitError_Content);
		}
		else
		{
			// Guild already at its cap, so nothing is sent and the full-guild error is shown.
			dialogTitleMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitError_Title);
			dialogContentMessage = StringTable.GetStringTable(StringTable.TableData.GuildAsyncUi_DialogWindow_AsyncRecruitMemberFull_Content);
		}
		// Failure paths hide the panel; confirming the dialog shows it again and reloads the data
		// through DisplayUpdate.
		CommonUtilBase.SetActiveRecursively(base.gameObject, false);
		OkWindowExec.Create(delegate
		{
			CommonUtilBase.SetActiveRecursively(base.gameObject, true);
			StartCoroutine(DisplayUpdate());
		}, dialogTitleMessage, dialogContentMessage);
	}
	/// <summary>
	/// Removes the line breaks that label wrapping added to processedText. It walks the wrapped
	/// text and the input side by side, and wherever the wrapped text has '\n' but the input does
	/// not, it drops that break. Example: input "abcdef" wrapped as "abc\ndef": at i=3 the '\n' is
	/// removed, and i and wrappedLength step back so 'd' is compared with 'd' again, giving
	/// "abcdef".
	/// </summary>
	private string GetAdjustedMessageText(InputCheck messageInputCheck)
	{
		if (string.IsNullOrEmpty(messageInputCheck.text.ToString()))
		{
			return string.Empty;
		}
		StringBuilder stringBuilder = new StringBuilder(messageInputCheck.label.processedText);
		StringBuilder inputBuilder = new StringBuilder(messageInputCheck.text.Replace(Module.gwp<string>(1699784245u), Module.gwl<string>(2839202155u)));
		int wrappedLength = stringBuilder.Length;
		int inputLength = inputBuilder.Length;
		for (int i = 0; i < wrappedLength && i < inputLength; i++)
		{
			if (stringBuilder[i] == '\n' && inputBuilder[i] != '\n')
			{
				stringBuilder.Remove(i, 1);
				// When the input character at that spot equals a particular value, a fixed string
				// replaces the removed break and the indexes stay aligned without stepping back.
				if (inputBuilder[i].ToString() == Module.gwm<string>(3966563203u))
				{
					stringBuilder.Insert(i, Module.gwn<string>(3264139389u));
				}
				else
				{
					i--;
					wrappedLength--;
				}
			}
		}
		string adjustedText = stringBuilder.ToString();
		// The realigned text then goes through the NG word filter and invalid-character
		// replacement, keeping newlines.
		adjustedText = CommonUtilBase.ReplaceInvalidChars_ExcNewLine(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(adjustedText));
		return adjustedText;
	}
    /// <summary>
    /// Runs the click as a coroutine so RecruitEnter can wait on server calls.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }
    private IEnumerator OnClickTask(GameObject component)
	{
		string text = component.name;
		if (text == null)
		{
			yield break;
		}
		// One button reports Back and closes the panel; the other runs RecruitEnter.
		if (text == Module.gwo<string>(4276916450u))
		{
			result(GuildManager.Result.Back);
			UnityEngine.Object.DestroyImmediate(base.gameObject);
        }
		else if (text == Module.gwo<string>(380575129u))
		{
            yield return RecruitEnter();
        }
	}

	public override void OnChildSubmit(GameObject component)
    {
		string text = component.name;
		if (text == null)
		{
			return;
		}
		if (text == Module.gwl<string>(4293216040u))
		{
			// Parses the minimum within 1 and the level cap, then keeps it at or below maxLv; with
			// maxLv 50, entering 80 gives 50. The corrected value is written back to the field.
			minLv = (short)CommonUtilBase.StringToInt(1, ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), m_limitMinInput.text);
			if (minLv > maxLv)
			{
				minLv = maxLv;
			}
			m_limitMinInput.text = minLv.ToString();
		}
		else if (text == Module.gwo<string>(1634177417u))
		{
			// Mirrors the minimum case: the parsed maximum is kept at or above minLv and written
			// back.
			maxLv = (short)CommonUtilBase.StringToInt(1, ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), m_limitMaxInput.text);
			if (maxLv < minLv)
			{
				maxLv = minLv;
			}
			m_limitMaxInput.text = maxLv.ToString();
		}
		else if (text == Module.gwm<string>(682339249u))
		{
			// Filters NG words at submit time and shows the filtered text in the input.
			message = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(messageInput.text);
			messageInput.text = message;
		}
	}

	/// <summary>
	/// Same path as the back button: reports Back and destroys the panel.
	/// </summary>
	public override void OnBackKey()
	{
		result(GuildManager.Result.Back);
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	private void SetFocus()
	{
		// Creates gamepad focus navigation over the list built below.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.GamePad, base.gameObject);
	}

	/// <summary>
	/// Gives the gamepad focus order: a child found by name, max level, min level, the pull-down's
	/// items, the message input, then the enter button.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(transform.Find(Module.gwm<string>(1026639725u)).gameObject);
		list.Add(m_limitMaxInput.gameObject);
		list.Add(m_limitMinInput.gameObject);
		list.AddRange(m_GuildPolicyPullDownListButton.GetFocusObjList());
		list.Add(messageInput.gameObject);
		list.Add(EnterButton);
		return list;
	}
}
