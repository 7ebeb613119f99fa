/*
 * Shows one guild's recruiting details and lets the player apply to it or cancel an application.
 * Create instantiates the prefab and starts setInfo, which loads the guild and its leader's
 * profile under a connect dialog, fills the labels and sets applyKind and the apply button's
 * state. Clicks reach OnClickTask through OnChildClick: the apply button runs ApplyTask, which
 * checks the level range and then either asks for confirmation before ApplyExec sends the
 * application, or sends a cancellation. Each path that closes the panel first invokes result (Back
 * for close and back key, Close after a server call) and then destroys the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildDetailExec : UiPanelControl {
	[SerializeField]
	private UILabel GuildNameLabel;
	[SerializeField]
	private UILabel GuildMasterTextLabel;
	[SerializeField]
	private UILabel GuildMasterLabel;
	[SerializeField]
	private UILabel GuildRankTextLabel;
	[SerializeField]
	private UILabel GuildRankLabel;
	[SerializeField]
	private UILabel MemberNumTextLabel;
	[SerializeField]
	private UILabel MemberNumLabel;
	[SerializeField]
	private UILabel LimitLvTextLabel;
	[SerializeField]
	private UILabel LimitLvMinLabel;
	[SerializeField]
	private UILabel LimitLvMaxLabel;
	[SerializeField]
	private UILabel GuildInspectionTextLabel;
	[SerializeField]
	private UILabel GuildInspectionLabel;
	[SerializeField]
	private UILabel GuildPolicyTextLabel;
	[SerializeField]
	private UILabel GuildPolicyLabel;
	[SerializeField]
	private UILabel CommentTextLabel;
	[SerializeField]
	private UILabel CommentLabel;
	[SerializeField]
	private UILabel ApplyButtonLabel;
	[SerializeField]
	private UILabel CloseButtonLabel;
	[SerializeField]
	private GameObject ApplyButtonObj;
	[SerializeField]
	private UISlicedSprite ApplyButtonBack;
	/// <summary>
	/// Holds the listing entry passed to Create; setInfo reads guild_no, the policy index, the
	/// level range and the message from it.
	/// </summary>
	private GuildRecruitListRespons.GuildRecruitInfo recruitInfo;
	private GuildListExec.ApplyInfo applyInfo;
	private GuildInfo m_guildInfo;
	private Action<GuildManager.Result> result;
	/// <summary>
	/// Set in setInfo and read by ApplyTask; Cancel only when the player already has an application
	/// open to this same guild.
	/// </summary>
	private Kind applyKind;
	/// <summary>
	/// Filled in Awake and indexed by recruitInfo.policy in setInfo.
	/// </summary>
	private string[] guildPolicyList;
	/// <summary>
	/// Grey tint applied to the apply button's label and background when applying is blocked.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32 (141, 141, 141, 255);

	private enum Kind {
		Apply,
		Cancel,
	}

	/// <summary>
	/// The returned panel is not filled in yet; setInfo keeps running as a coroutine on it after
	/// Create returns.
	/// </summary>
	public static GuildDetailExec Create(Action<GuildManager.Result> res, GuildRecruitListRespons.GuildRecruitInfo info, GuildListExec.ApplyInfo apply){
		GuildDetailExec ge = CommonApiBase.CreateUi ("p121_0004_GuildDetailExec", "Prefab/UI/GuildDetailExec").GetComponent<GuildDetailExec>();
		ge.SetInfo (res, info, apply);
		return ge;
	}

	protected override void Awake() {
		base.Awake();
		SetTexts();
		guildPolicyList = GuildUtil.GetGuildPolicyList();
		SetFocus();
	}

	private void SetTexts(){
		GuildMasterTextLabel.text = StringTable.GetStringTable(StringTable.TableData.SYSTEM_GUILD_MASTER);
		GuildRankTextLabel.text = StringTable.GetStringTable(StringTable.TableData.Guild_rank);
		LimitLvTextLabel.text = StringTable.GetStringTable(StringTable.TableData.Recruit_level_message);
		GuildInspectionTextLabel.text = StringTable.GetStringTable(StringTable.TableData.SYSTEM_GUILD_AUTHENTICATION_LV);
		MemberNumTextLabel.text = StringTable.GetStringTable(StringTable.TableData.SYSTEM_GUILD_NUM);
		GuildPolicyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_POLICY);
		CommentTextLabel.text = StringTable.GetStringTable(StringTable.TableData.Recruit_message);
		ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_APPLY);
		CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYSTEM_CLOSE);
	}
		
	private Coroutine SetInfo(Action<GuildManager.Result> res, GuildRecruitListRespons.GuildRecruitInfo info, GuildListExec.ApplyInfo apply){
		return StartCoroutine (setInfo (res, info, apply));
	}

	/// <summary>
	/// The connect dialog opened here stays up until the last line, so the panel is covered for
	/// both server calls.
	/// </summary>
	private IEnumerator setInfo(Action<GuildManager.Result> res, GuildRecruitListRespons.GuildRecruitInfo info, GuildListExec.ApplyInfo apply){
		CommonUtilBase.CreateConnectDialog ();
		result = res;
		recruitInfo = info;
		applyInfo = apply;

		// min is replaced by the member count from the guild info callback and max is recomputed
		// below, so these starting values show only if the callback never runs.
		int min = 1;
		int max = 10;
		yield return CommonApi.GetGuildInfoStart(
			(in_info, memberInfo) => {
				m_guildInfo = in_info;
				min = memberInfo.Length;
			},
			recruitInfo.guild_no,
			true, false, true
		);

		// When a skill entry exists for the guild's extend_member_lv, its effect_value raises the
		// cap; for example a DefaultMemberMax of 20 and an effect_value of 5 give 25.
		GuildSkillElement element = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find (2, (byte)m_guildInfo.extend_member_lv);
		if (element != null) {
			max = GuildManager.DefaultMemberMax + element.effect_value;
		} else {
			max = GuildManager.DefaultMemberMax;
		}

		// A guild that is no longer enabled shows the not-found text as its name, a blank leader,
		// and skips the profile request.
		if (!m_guildInfo.enable) {
			m_guildInfo.name = StringTable.GetStringTable (StringTable.TableData.GUILD_NOT_FOUND);
			GuildMasterLabel.text = string.Empty;
		} else {
			yield return CommonApi.GetCharacterProfileStart (prof => {
				GuildMasterLabel.text = prof.character_name;
			}, m_guildInfo.leader_no);
		}

		GuildNameLabel.text = m_guildInfo.name;

		// Renders the member count and cap through the table's format string, for example 12 and
		// 25 as the two arguments.
		MemberNumLabel.text = string.Format (StringTable.GetStringTable(StringTable.TableData.SYSTEM_PULAL_SLASH_02), min, max);
		GuildRankLabel.text = string.Format (StringTable.GetStringTable(StringTable.TableData.Guild_rank2), m_guildInfo.lv);
		GuildInspectionLabel.text = CommonUtil.GetTextOfMoneyAmount (m_guildInfo.guild_inspection, false);
		// recruitInfo.policy is used directly as an array index, so it must fall within the list
		// from GuildUtil.GetGuildPolicyList.
		GuildPolicyLabel.text = guildPolicyList [recruitInfo.policy];
		LimitLvMinLabel.text = recruitInfo.min_lv.ToString ();
		LimitLvMaxLabel.text = recruitInfo.max_lv.ToString ();
		// With no message, CommentLabel keeps whatever text the prefab gave it.
		if (recruitInfo.message != null) {
			CommentLabel.text = CommonUtilBase.ReplaceInvalidChars_ExcNewLine(recruitInfo.message);
		}

		// An open application to this guild turns the button into cancel; any other open
		// application, or a player who already has a guild name, greys the button out and turns
		// off its collider so it can't be clicked.
		if (applyInfo.enable && m_guildInfo.guild_no == applyInfo.guildNo) {
			ApplyButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.GUILD_CANCEL);
			applyKind = Kind.Cancel;
		} else if (applyInfo.enable || PlayerController.inst.guildName != string.Empty) {
			ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_APPLY);
			ApplyButtonLabel.color = OFF_BUTTON_COLOR;
			ApplyButtonBack.color = OFF_BUTTON_COLOR;
			ApplyButtonObj.GetComponent<Collider> ().enabled = false;
			applyKind = Kind.Apply;
		} else {
			ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_APPLY);
			applyKind = Kind.Apply;
		}

		CommonUtilBase.DeleteConnectDialog ();
	}

	private IEnumerator ApplyTask(){
		string okTitle = string.Empty;
		string okMessage = string.Empty;

		// The level check runs before both applying and cancelling, so a player outside the range
		// can't cancel either.
		if (!LimitLevelCheck ()) {
			// The panel is hidden while the popup is up and shown again from the popup's callback.
			CommonUtilBase.SetActiveRecursively (gameObject, false);
			OkWindowExec.Create (
				res => {
					CommonUtilBase.SetActiveRecursively (gameObject, true);
				},
				StringTable.GetStringTable (StringTable.TableData.APPLY_FAILED),
				StringTable.GetStringTable (StringTable.TableData.APPLY_FAILED_MESSAGE)
			);
			yield break;
		}

		if (applyKind == Kind.Apply) {
			CommonUtilBase.SetActiveRecursively (gameObject, false);
			YesNoExec.Create (
				res => {
					if(res){
						CommonUtilBase.SetActiveRecursively (gameObject, true);
						// The root stays active so this component can still start ApplyExec, while
						// its children stay hidden until the result window closes the panel.
						CommonUtilBase.SetChildActiveRecursively (gameObject, false);
						StartCoroutine(ApplyExec());
					}else{
						CommonUtilBase.SetActiveRecursively (gameObject, true);
					}
				},
				StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_CONFIRM),
				string.Format (StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_WINDOW01), GuildNameLabel.text) + "\n" + StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_WINDOW02)
			);
			// ApplyExec runs on its own coroutine from the dialog callback, so this task ends
			// here.
			yield break;
		}

		// Starts as Error, so if the callback never assigns a value the error texts are shown.
		ServerApiResult s_result = ServerApiResult.Error;
		CommonUtilBase.CreateConnectDialog ();
		yield return CommonApi.CancelGuildApplicationStart (obj => s_result = obj);
		CommonUtilBase.DeleteConnectDialog ();

		if (s_result == ServerApiResult.Success) {
			okTitle = StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_CANCEL_COMPLETE);
			okMessage = StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_CANCEL_COMPLETE_MESSAGE);
		} else {
			okTitle = StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_CANCEL_ERROR_TITLE);
			okMessage = StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_CANCEL_ERROR_MESSAGE);
		}

		// The panel closes with Close whether the cancellation worked or failed.
		OkWindowExec.Create (
			res => {
				result.Invoke (GuildManager.Result.Close);
				DestroyImmediate (gameObject);
			},
			okTitle,
			okMessage
		);
	}

	private IEnumerator ApplyExec(){
		CommonUtilBase.CreateConnectDialog ();
		ServerApiResult s_result = ServerApiResult.Error;
		// As in the cancel path, s_result stays Error unless the callback reports otherwise.
		yield return CommonApi.SetGuildApplicationStart (obj => s_result = obj, m_guildInfo.guild_no);
		CommonUtilBase.DeleteConnectDialog ();

		string title = string.Empty;
		string message = string.Empty;

		if (s_result == ServerApiResult.Success) {
			title = StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_COMPLETE);
			message = StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_COMPLETE_MESSAGE01) + "\n" + StringTable.GetStringTable (StringTable.TableData.GUILD_APPLY_COMPLETE_MESSAGE02);
		} else {
			title = StringTable.GetStringTable (StringTable.TableData.GUILD_INFO_APPLY_ERROR_TITLE);
			message = StringTable.GetStringTable (StringTable.TableData.GUILD_INFO_APPLY_ERROR_MESSAGE);
		}

		CommonUtilBase.SetActiveRecursively (gameObject, false);
		OkWindowExec.Create (
			res => {
				result.Invoke(GuildManager.Result.Close);
				DestroyImmediate (gameObject);
			},
			title,
			message);
	}

	/// <summary>
	/// Both bounds are inclusive: with min_lv 10 and max_lv 30, levels 10 and 30 pass while 9 and
	/// 31 fail.
	/// </summary>
	private bool LimitLevelCheck(){
		int playerLv = PlayerController.inst.playerStatus.level;
		if(playerLv < recruitInfo.min_lv){
			return false;
		}
		if(playerLv > recruitInfo.max_lv){
			return false;
		}
		return true;
	}

	public override void OnChildClick (GameObject component)
	{
		StartCoroutine (OnClickTask (component));
	}

	/// <summary>
	/// Buttons are matched by GameObject name, so the apply and close objects need distinct names;
	/// any other name does nothing.
	/// </summary>
	private IEnumerator OnClickTask(GameObject component){
		string buttonName = component.name;
		if (buttonName == null) {
			yield break;
		}

		if (buttonName == ApplyButtonObj.name) {
			yield return ApplyTask ();
		} else if (buttonName == CloseButtonLabel.transform.parent.gameObject.name) {
			result.Invoke (GuildManager.Result.Back);
			DestroyImmediate (gameObject);
		}
	}

	/// <summary>
	/// Behaves like the close button, reporting Back before the panel is destroyed.
	/// </summary>
	public override void OnBackKey ()
	{
		result.Invoke(GuildManager.Result.Back);
		DestroyImmediate (gameObject);
	}

	private void SetFocus(){
		List<GameObject> focusObjList = new List<GameObject>();
		focusObjList.Add (ApplyButtonObj);
		focusObjList.Add (CloseButtonLabel.transform.parent.gameObject);
		// The apply button comes first in the array, ahead of the close button.
		UIFocusableComponent.CreateAndSetFocus (focusObjList.ToArray(), UIFocusableComponent.OperationMode.ZERO, gameObject);
	}
}
