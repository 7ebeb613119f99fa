/*
 * Shows a guild breakup panel: it loads the guild and its members, decides whether breakup is
 * allowed, and sends the delete request after a yes/no confirmation. Create builds the UI and
 * stores the result callback. Awake fills the fixed wording and hides the children until Start has
 * fetched guild data behind a connect dialog. A confirmed click starts GuildBreakupTask, which
 * shows the server outcome in an OK window and reports Close when that window is dismissed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildBreakupExec : UiPanelControl
{
	[SerializeField]
	private UILabel Conditions1;

	[SerializeField]
	private GameObject BreakupButton;

	[SerializeField]
	private GameObject BackButton;

	private GuildInfo m_guildInfo;

	private GuildMemberInfo[] memberInfo;

	/// <summary>
	/// Set in Start when the guild has more than one member. It hides the breakup button, so such a
	/// guild cannot start deletion from this panel.
	/// </summary>
	private bool ngFlag;

	/// <summary>
	/// Supplied through Create. Each exit path calls it with Back or Close just before destroying
	/// the panel.
	/// </summary>
	private System.Action<GuildManager.Result> result;

	[SerializeField]
	private UILabel[] WordingLabels;

	public static GuildBreakupExec Create(System.Action<GuildManager.Result> res)
	{
		GuildBreakupExec window = CommonApiBase.CreateUi(Module.gwm<string>(3018954045u), Module.gwn<string>(173948360u)).GetComponent<GuildBreakupExec>();
		window.result = res;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		// Indexes 0 to 5 must exist in the serialized array.
		this.WordingLabels[0].text = StringTable.GetStringTable(StringTable.TableData.abolition_guild_breakup_title);
		this.WordingLabels[1].text = StringTable.GetStringTable(StringTable.TableData.abolition_guild_condition_desc);
		this.WordingLabels[2].text = StringTable.GetStringTable(StringTable.TableData.abolition_guild_condition1);
		this.WordingLabels[3].text = StringTable.GetStringTable(StringTable.TableData.abolition_guild_condition2);
		this.WordingLabels[4].text = StringTable.GetStringTable(StringTable.TableData.abolition_guild_condition3);
		this.WordingLabels[5].text = StringTable.GetStringTable(StringTable.TableData.abolition_guild_condition4);
		// Keeps the content hidden until Start has filled in the condition text.
		CommonUtilBase.SetChildActiveRecursively(base.gameObject, false);
	}

	private IEnumerator Start()
	{
		yield return null;
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.GetGuildInfoStart(delegate(GuildInfo info, GuildMemberInfo[] member)
		{
			this.m_guildInfo = info;
			this.memberInfo = member;
		}, 0, true);
		// With 2 or more members the condition text gets a prefix and ngFlag is set. With exactly
		// 1 member breakup stays allowed.
		if (this.memberInfo.Length > 1)
		{
			this.Conditions1.text = Module.gwm<string>(2720729299u) + StringTable.GetStringTable(StringTable.TableData.abolition_guild_conditions1);
			this.ngFlag = true;
		}
		else
		{
			this.Conditions1.text = StringTable.GetStringTable(StringTable.TableData.abolition_guild_conditions2);
		}
		CommonUtilBase.SetActiveRecursively(base.gameObject, true);
		if (this.ngFlag)
		{
			CommonUtilBase.SetActiveRecursively(this.BreakupButton, false);
			// Sets x to 0 and keeps y and z, so the back button is centred once it is the only
			// visible button.
			this.BackButton.transform.localPosition = new Vector3(0f, this.BackButton.transform.localPosition.y, this.BackButton.transform.localPosition.z);
		}
		CommonUtilBase.DeleteConnectDialog();
		this.SetFocus();
		yield break;
	}

	public IEnumerator GuildBreakupTask()
	{
		CommonUtilBase.CreateConnectDialog();
		// Starts as Error, so any result other than Success, or a callback that never runs, shows
		// the error message.
		ServerApiResult s_result = ServerApiResult.Error;
		yield return CommonApi.DeleteGuildStart(delegate(ServerApiResult obj)
		{
			s_result = obj;
		});
		CommonUtilBase.DeleteConnectDialog();
		string titleText = string.Empty;
		string messageText = string.Empty;
		if (s_result == ServerApiResult.Success)
		{
			titleText = StringTable.GetStringTable(StringTable.TableData.abolition_guild_breakup_title);
			messageText = string.Format(StringTable.GetStringTable(StringTable.TableData.guild_message_breakup), this.m_guildInfo.name);
		}
		else
		{
			titleText = StringTable.GetStringTable(StringTable.TableData.guild_message_breakup_error_title);
			messageText = StringTable.GetStringTable(StringTable.TableData.guild_message_breakup_error_message);
		}
		// Hides the panel while the OK window is open. Close and destruction wait for that
		// window's callback.
		CommonUtilBase.SetActiveRecursively(base.gameObject, false);
		OkWindowExec.Create(delegate(bool res)
		{
			this.result(GuildManager.Result.Close);
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			NetManager.inst.isGuildRoomOpen = false;
		}, titleText, messageText);
		// Runs right after the OK window is created, not when it is closed.
		PlayerController.inst.GuildInfoUpdate();
		yield break;
	}

	public override void OnChildClick(GameObject component)
	{
		base.StartCoroutine(this.OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string text = component.name;
		if (text == Module.gwm<string>(107892755u))
		{
			CommonUtilBase.SetActiveRecursively(base.gameObject, false);
			YesNoExec.Create(delegate(bool res)
			{
				// Declining shows the whole panel again. Accepting reactivates the root but keeps
				// its children hidden, so the panel stays active to run the coroutine while only
				// the task's dialogs are visible.
				if (!res)
				{
					CommonUtilBase.SetActiveRecursively(base.gameObject, true);
					return;
				}
				CommonUtilBase.SetActiveRecursively(base.gameObject, true);
				CommonUtilBase.SetChildActiveRecursively(base.gameObject, false);
				this.StartCoroutine(this.GuildBreakupTask());
			}, StringTable.GetStringTable(StringTable.TableData.abolition_guild_breakup_title), string.Format(StringTable.GetStringTable(StringTable.TableData.guild_breakup_window_message), this.m_guildInfo.name) + Module.gwp<string>(1975004718u) + StringTable.GetStringTable(StringTable.TableData.guild_breakup_window_notemessage));
		}
		else if (text == Module.gwn<string>(1241223410u))
		{
			// Same exit as OnBackKey: report Back, then destroy immediately.
			this.result(GuildManager.Result.Back);
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
		yield break;
	}

	public override void OnBackKey()
	{
		this.result(GuildManager.Result.Back);
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	private void SetFocus()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		// Focus order is Back then Breakup, moving horizontally. Breakup may be inactive when
		// ngFlag is set.
		focusObjList.Add(this.BackButton);
		focusObjList.Add(this.BreakupButton);
		UIFocusableComponent uifocusableComponent = UIFocusableComponent.CreateAndSetFocus(focusObjList.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, base.gameObject);
		uifocusableComponent.SetParts(focusObjList, true);
	}
}
