/*
 * GuildManager is a MonoBehaviour that registers itself in a static field on Awake. It opens guild
 * screens and general message windows under the UI root, and runs coroutines that ask the server
 * about guild applications and permissions. A pending application number is stored in PlayerPrefs
 * under the player's number; guildApplyCheck reads it, asks the server for the application's
 * state, shows the outcome and clears the stored value. The static *Task coroutines create a
 * window and then yield each frame until its GameObject is destroyed, so callers can yield on them
 * to wait for the user to close it. Many methods read PlayerController.inst, so it must exist
 * first.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class GuildManager : MonoBehaviour
{
	/// <summary>
	/// Success is an alias of SUCCESS with the same underlying value (3), so the two compare equal.
	/// </summary>
	public enum Result
	{
		Close,
		Update,
		Back,
		SUCCESS, Success = SUCCESS,
	}

	/// <summary>
	/// The player number is appended to this prefix, so player 5 gets the key "guild_apply_key_5"
	/// and each local player has its own stored value.
	/// </summary>
	private static readonly string GUILD_APPLY_FLAG_KEY = "guild_apply_key_";

	/// <summary>
	/// Starts at 10 and Awake overwrites it from constant data. Because it is static, the last
	/// GuildManager to wake sets it for every user.
	/// </summary>
	public static int DefaultMemberMax = 10;

	public GuildNpcMenu guildNpcMenu;

	public GuildMenuExec guildMenu;

	public GuildBoardMenu guildBoardMenu;

	/// <summary>
	/// Holds the scout value from the last getGuildPermmision. It keeps its old value when the
	/// player has no guild or the query hasn't run.
	/// </summary>
	public static bool permmisionFlag;

	/// <summary>
	/// Points to the most recently awakened instance.
	/// </summary>
	public static GuildManager m_inst;

	private void Awake()
	{
		GuildManager.m_inst = this;
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.GUILD_DEFAULT_MAX_MEMBER_CONST_NAME);
		if (constElement != null)
		{
			// Only the first value is read. int.Parse throws if it isn't an integer. A missing
			// entry leaves the default of 10.
			GuildManager.DefaultMemberMax = int.Parse(constElement.value[0]);
		}
	}

	public GameObject GuildNpcMenuCreate()
	{
		// Each call creates a new UI and replaces the stored reference; the earlier instance is
		// not destroyed here.
		this.guildNpcMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GuildNpcMenu").GetComponent<GuildNpcMenu>();
		return this.guildNpcMenu.gameObject;
	}

	public GameObject GuildMenuCreate()
	{
		this.guildMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GuildMenu").GetComponent<GuildMenuExec>();
		return this.guildMenu.gameObject;
	}

	public GameObject GuildBoardMenuCreate()
	{
		this.guildBoardMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GuildBoardMenu").GetComponent<GuildBoardMenu>();
		return this.guildBoardMenu.gameObject;
	}

	public static void SaveGuildApplyFlag(int value)
	{
		// A value of 0 means no pending application. This matches LoadGuildApplyFlag, because
		// PlayerPrefs.GetInt returns 0 for a missing key.
		PlayerPrefs.SetInt(GUILD_APPLY_FLAG_KEY + PlayerController.inst.fieldPlayer.playerNo, value);
	}

	public static int LoadGuildApplyFlag()
	{
		return PlayerPrefs.GetInt(GUILD_APPLY_FLAG_KEY + PlayerController.inst.fieldPlayer.playerNo);
	}

	public void JoinMemberGuildNameUpdate(string join_player_name)
	{
		// Finds another player's character by name; if none is found nothing is updated.
		FieldPlayerController fieldPlayerController = OPCManager.inst.GetOPCByPlayerName(join_player_name);
		if (!(fieldPlayerController == null))
		{
			fieldPlayerController.GuildInfoUpdate();
		}
	}

	public void GuildApplyOkTask(string guildName)
	{
		// Clears the pending application so guildApplyCheck won't report it again.
		GuildManager.SaveGuildApplyFlag(0);
		PlayerController.inst.guildName = guildName;
		PlayerController.inst.LifeBarUpdate();
	}

	private IEnumerator guildApplyCheck()
	{
		int guild_apply_no = GuildManager.LoadGuildApplyFlag();
		// Zero or negative means nothing is pending, and the coroutine ends at once.
		if (guild_apply_no > 0)
		{
			// This placeholder exists so the callback can replace it; its fields are read only
			// after the request has been yielded on.
			var result_ = new
			{
				enable = false,
				guildNo = 0,
				result = default(bool?)
			};
			object varResult_guild_apply = CommonApi.GetGuildApplicationStart(delegate(bool in_enable, int in_no, bool? in_result)
			{
				result_ = new
				{
					enable = in_enable,
					guildNo = in_no,
					result = in_result
				};
			});
			yield return varResult_guild_apply;
			// Continues only when the application is no longer enabled and the server gave a
			// result. Otherwise the stored flag stays, and a later check asks again.
			if (!result_.enable && result_.result.HasValue)
			{
				// The cancel request is started but not waited on; its result is ignored.
				CommonApi.CancelGuildApplicationStart(delegate(ServerApiResult in_result)
				{
				});
				var guildName = string.Empty;
				// Looks up the guild by the returned number to get its name. If the callback never
				// runs, guildName stays empty in the message.
				varResult_guild_apply = CommonApi.GetGuildInfoStart(delegate(GuildInfo in_info, GuildMemberInfo[] in_member)
				{
					guildName = in_info.name;
				}, result_.guildNo, false);
				yield return varResult_guild_apply;
				GameObject ok_gameObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "InformationWindow");
				OkWindowExec ok_window = ok_gameObject.GetComponent<OkWindowExec>();
				// HasValue was checked above, so this reads the real result. True shows
				// ERROR_8/ERROR_9 and refreshes the player's guild info; false shows
				// ERROR_10/ERROR_11 only.
				if (result_.result.GetValueOrDefault())
				{
					ok_window.SetLabel(StringTable.GetStringTable(StringTable.TableData.ERROR_8), string.Format(StringTable.GetStringTable(StringTable.TableData.ERROR_9), guildName));
					PlayerController.inst.GuildInfoUpdate();
				}
				else
				{
					ok_window.SetLabel(StringTable.GetStringTable(StringTable.TableData.ERROR_10), string.Format(StringTable.GetStringTable(StringTable.TableData.ERROR_11), guildName));
				}
				// Cleared after showing the window so each outcome is reported once.
				GuildManager.SaveGuildApplyFlag(0);
			}
		}
	}

	public Coroutine GuildApplyCheck()
	{
		return StartCoroutine(guildApplyCheck());
	}

	public Coroutine GetGuildPermmision()
	{
		return StartCoroutine(getGuildPermmision());
	}

	public IEnumerator getGuildPermmision()
	{
		var guild_info_ = new
		{
			guildInfo = default(GuildInfo?),
			memberInfoArray = (GuildMemberInfo[])null
		};
		// Guild number 0 is passed here. A missing callback leaves guildInfo null, and a negative
		// guild_no is also treated as no guild.
		object varResult_guild_info = CommonApi.GetGuildInfoStart(delegate(GuildInfo info, GuildMemberInfo[] memberInfo)
		{
			guild_info_ = new
			{
				guildInfo = (GuildInfo?)info,
				memberInfoArray = memberInfo
			};
		}, 0, false);
		yield return varResult_guild_info;
		if (guild_info_.guildInfo.HasValue && guild_info_.guildInfo.Value.guild_no >= 0)
		{
			PlayerController.inst.guildName = guild_info_.guildInfo.Value.name;
			int my_no = PlayerController.inst.fieldPlayer.playerNo;
			// Only the scout value is kept; g_no and garage are not stored.
			object varResult_GetGuildPermmision = CommonApi.GetGuildPermmisionStart(delegate(int g_no, bool scout, bool garage)
			{
				GuildManager.permmisionFlag = scout;
			}, my_no);
			yield return varResult_GetGuildPermmision;
		}
	}

	public Coroutine createOkWindowTask(string title, string text)
	{
		// Runs on this object, so the coroutine stops if this GameObject is destroyed or
		// deactivated.
		return StartCoroutine(GuildManager.CreateOkWindowTask(title, text));
	}

	public static IEnumerator CreateOkWindowTask(string title, string text)
	{
		GameObject ok_gameObject = GuildManager.CreateOkWindow(title, text);
		// Unity's overloaded == reports a destroyed object as null, so the loop ends on the frame
		// after the window is destroyed.
		while (ok_gameObject != null)
		{
			yield return null;
		}
	}

	public static IEnumerator CreateOkWindowTask(string title, string text, Vector3 pos)
	{
		GameObject window = GuildManager.CreateOkWindow(title, text);
		// Set after creation and relative to the window's parent under the UI root.
		window.transform.localPosition = pos;
		while (window != null)
		{
			yield return null;
		}
	}

	public static GameObject CreateOkWindow(string title, string text)
	{
		OkWindowExec okWindowExec = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "InformationWindow").GetComponent<OkWindowExec>();
		okWindowExec.SetLabel(title, text);
		return okWindowExec.gameObject;
	}

	public static GameObject CreateOkWindow(string title, string text, UIWidget.Pivot pivot, Vector3 messagePos)
	{
		// Uses the InformationWindow2 prefab for the pivot and position variant; the two-argument
		// overload uses InformationWindow.
		OkWindowExec okWindowExec = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "InformationWindow2").GetComponent<OkWindowExec>();
		okWindowExec.SetLabel(title, text, pivot, messagePos);
		return okWindowExec.gameObject;
	}

	public static IEnumerator CreateOkWindow2Task(string title, string text1, string text2)
	{
		GameObject window = GuildManager.CreateOkWindow2(title, text1, text2);
		while (window != null)
		{
			yield return null;
		}
	}

	public static GameObject CreateOkWindow2(string title, string text1, string text2)
	{
		OkWindowExec2 okWindowExec = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "InformationWindow3").GetComponent<OkWindowExec2>();
		okWindowExec.SetLabel(title, text1, text2);
		return okWindowExec.gameObject;
	}

	public static IEnumerator CreateYesNoWindowTask(Action<bool> onAnswer, string title, string text)
	{
		// onAnswer goes to the window; this coroutine only waits and does not see the answer.
		GameObject window = GuildManager.CreateYesNoWindow(onAnswer, title, text);
		while (window != null)
		{
			yield return null;
		}
	}

	public static IEnumerator CreateYesNoWindowTask(Action<bool> onAnswer, string title, string text, string parentPath)
	{
		GameObject window = GuildManager.CreateYesNoWindow(onAnswer, title, text, parentPath);
		while (window != null)
		{
			yield return null;
		}
	}

	public static IEnumerator CreateJoinApplyWindowTask(Action<sbyte> onAnswer, string title, string text)
	{
		GameObject window = GuildManager.CreateJoinApplyWindow(onAnswer, title, text);
		while (window != null)
		{
			yield return null;
		}
	}

	public static GameObject CreateYesNoWindow(Action<bool> onAnswer, string title, string text)
	{
		YesNoExec yesNoExec = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "YESNO_Window").GetComponent<YesNoExec>();
		// yes_noFlag holds the callback that receives the user's choice.
		yesNoExec.yes_noFlag = onAnswer;
		yesNoExec.SetLabel(title, text);
		return yesNoExec.gameObject;
	}

	public static GameObject CreateYesNoWindow(Action<bool> onAnswer, string title, string text, string yesLabel, string noLabel)
	{
		YesNoExec yesNoExec = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "YESNO_Window").GetComponent<YesNoExec>();
		yesNoExec.yes_noFlag = onAnswer;
		yesNoExec.SetLabel(title, text, yesLabel, noLabel);
		return yesNoExec.gameObject;
	}

	public static GameObject CreateYesNoWindow(Action<bool> onAnswer, string title, string text, string yesLabel, string noLabel, UIWidget.Pivot pivot)
	{
		YesNoExec yesNoExec = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "YESNO_Window").GetComponent<YesNoExec>();
		yesNoExec.yes_noFlag = onAnswer;
		yesNoExec.SetLabel(title, text, yesLabel, noLabel, pivot);
		return yesNoExec.gameObject;
	}

	public static GameObject CreateYesNoWindow(Action<bool> onAnswer, string title, string text, string yesLabel, string noLabel, UIWidget.Pivot pivot, Vector3 messagePos)
	{
		// Only this overload, with messagePos, uses the YESNO_Window2 prefab.
		YesNoExec yesNoExec = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "YESNO_Window2").GetComponent<YesNoExec>();
		yesNoExec.yes_noFlag = onAnswer;
		yesNoExec.SetLabel(title, text, yesLabel, noLabel, pivot, messagePos);
		return yesNoExec.gameObject;
	}

	public static GameObject CreateYesNoWindow(Action<bool> onAnswer, string title, string text, string parentPath)
	{
		// Creates the window under the given parentPath instead of the UI root.
		YesNoExec yesNoExec = CommonApiBase.CreateUi(parentPath, "YESNO_Window").GetComponent<YesNoExec>();
		yesNoExec.yes_noFlag = onAnswer;
		yesNoExec.SetLabel(title, text);
		return yesNoExec.gameObject;
	}

	public static GameObject CreateJoinApplyWindow(Action<sbyte> onAnswer, string title, string text)
	{
		// CreateWithButton2 creates the window itself, so no parent path is passed here.
		YesNoWindowWithButton yesNoWindowWithButton = YesNoWindowWithButton.CreateWithButton2(onAnswer);
		yesNoWindowWithButton.SetMsgLabel(title, text);
		// Sets three button labels. The sbyte passed to onAnswer tells which of them was chosen.
		yesNoWindowWithButton.SetButtonLabel(StringTable.GetStringTable(StringTable.TableData.VALUE_12), StringTable.GetStringTable(StringTable.TableData.VALUE_11), StringTable.GetStringTable(StringTable.TableData.VALUE_616));
		return yesNoWindowWithButton.gameObject;
	}
}
