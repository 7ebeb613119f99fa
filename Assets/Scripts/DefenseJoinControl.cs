/*
 * Drives the join dialog for a defense room. SetInfo copies the room details, inventory and
 * character status into a RoomSetting, then creates and fills the window. The join button starts a
 * coroutine that checks whether the room can be joined, asks for the password if the room has one,
 * and asks for confirmation. Only after all three does it report JoinRoom through the callback
 * given to Init; any refusal shows the window again and clears the busy flag. Init must run before
 * either button is pressed, since both handlers call resultAction directly.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefenseJoinControl : MonoBehaviour
{
	protected virtual DefenseJoinWindow window { get; set; }
	private System.Action<ResultType, PvpRoomDetailInfo?> resultAction { get; set; }

	/// <summary>
	/// Set while the join coroutine runs, so repeated close or join clicks are ignored. Each
	/// refusal path clears it, and so does Continue, but a JoinRoom result leaves it set.
	/// </summary>
	private bool isExecuting { get; set; }

	private DefenseAcceptanceMode.RoomSetting roomSetting { get; set; }
	private PvpRoomDetailInfo detailInfo { get; set; }
	private List<InventoryListResponsePacket.Bag> itemList { get; set; }
	private ChrStatResponsePacket charaStatusPacket { get; set; }

	void OnDestroy()
	{
		DestroyWindow();
	}

	public void Init(System.Action<ResultType, PvpRoomDetailInfo?> resultAction)
	{
		this.resultAction = resultAction;
	}

	public void SetInfo(
		PvpRoomInfo roomInfo, PvpRoomDetailInfo detailInfo,
		List<InventoryListResponsePacket.Bag> itemList,
		ChrStatResponsePacket charaStatus
	)
	{
		this.itemList = itemList;
        var defenseData = GlobalResources.GLOBAL_RESOURCES.defenseData;
        var defenseElement = defenseData.find(roomInfo.mission_no);
		this.detailInfo = detailInfo;
		charaStatusPacket = charaStatus;

		roomSetting = new DefenseAcceptanceMode.RoomSetting();
		roomSetting.element = defenseElement;
		roomSetting.hasPassword = !string.IsNullOrEmpty(detailInfo.password);
		roomSetting.password = detailInfo.password;
		roomSetting.levelMin = detailInfo.limit_lv_min;
		roomSetting.levelMax = detailInfo.limit_lv_max;
		roomSetting.reincarnationMin = detailInfo.limit_reincarnation_count_min;
		roomSetting.reincarnationMax = detailInfo.limit_reincarnation_count_max;
		// One slot is excluded from recruiting, so for example a maximum_join of 4 gives a
		// recruitMemberNum of 3.
		roomSetting.recruitMemberNum = detailInfo.maximum_join - 1;

		// Must run before the two window calls below, because CreateWindow is what assigns window.
		CreateWindow();

		window.SetRoomInfo(roomSetting);
		window.SetRoomMember(detailInfo.playerInfoS);
	}

	/// <summary>
	/// Clears the busy flag and shows the window again, undoing the state a JoinRoom result leaves
	/// behind.
	/// </summary>
	public void Continue()
	{
		isExecuting = false;
		window.gameObject.SetActive(true);
	}

	protected virtual void CreateWindow()
	{
		var windowObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "DefenseJoin", true);
		window = windowObject.GetComponent<DefenseJoinWindow>();
		window.onClickClose.AddListener(OnClickCloseButton);
		window.onClickJoin.AddListener(OnClickJoinButton);
	}

	public virtual void DestroyWindow()
	{
		// Unity's object truth test also fails for a destroyed window, and window is nulled below,
		// so a second call, such as from OnDestroy, does nothing.
		if (!window) return;
		window.onClickClose.RemoveListener(OnClickCloseButton);
		window.onClickJoin.RemoveListener(OnClickJoinButton);
		Object.Destroy(window.gameObject);
		window = null;
	}

	private void OnClickCloseButton()
	{
		if (isExecuting) return;
		resultAction(ResultType.Cancel, null);
	}

	private void OnClickJoinButton()
	{
		if (isExecuting) return;
		StartCoroutine(this.JoinRoomConfirmTask());
	}

	private IEnumerator JoinRoomConfirmTask()
	{
		if (isExecuting) yield break;
		isExecuting = true;
		// The window stays hidden while the dialogs below are open; every early exit shows it
		// again.
		window.gameObject.SetActive(false);
		string errorStr = null;
		// CheckRoomJoinable passes its reason to the lambda, and that text is put before the
		// generic error message.
		if (!DefenseAcceptanceMode.CheckRoomJoinable((str) => errorStr = str, this.roomSetting, this.itemList, this.charaStatusPacket, true)) {
			var okw = OkWindowExec.Create(null, StringTable.GetStringTable(StringTable.TableData.ERROR_TITLE), errorStr + StringTable.GetStringTable(StringTable.TableData.ERROR_OCCURRED_2084));
			// A destroyed Unity object compares as false, so this waits until the dialog is
			// closed.
			yield return new WaitWhile(() => okw);
			isExecuting = false;
			window.gameObject.SetActive(true);
			yield break;
		}
		bool isPassOk = false;
		// Yielding the nested IEnumerator makes Unity finish JoinRoomPassCheck before this line
		// continues.
		yield return JoinRoomPassCheck((res) => isPassOk = res);
		if (!isPassOk) {
			isExecuting = false;
			window.gameObject.SetActive(true);
			yield break;
		}
		bool isOkay = false;
		var okCancel = YesNoExec.Create((res) => isOkay = res, StringTable.GetStringTable(StringTable.TableData.ROOM_JOIN_TITLE), StringTable.GetStringTable(StringTable.TableData.ROOM_JOIN_ENTER_gf0yiyv4k4));
		yield return new WaitWhile(() => okCancel);
		if (!isOkay) {
			window.gameObject.SetActive(true);
			isExecuting = false;
			yield break;
		}
		resultAction(ResultType.JoinRoom, this.detailInfo);
	}

	/// <summary>
	/// Passes true to isOkDest when the room has no password or the typed text equals the stored
	/// one exactly. Passes false on cancel, or after an error dialog on a mismatch.
	/// </summary>
	private IEnumerator JoinRoomPassCheck(System.Action<bool> isOkDest)
	{
		if (this.roomSetting.hasPassword) {
			bool isOkay = false;
			string inputPass = string.Empty;
			yield return CommonApiBase.InputDialogStart((result, text) => {
				isOkay = result;
				inputPass = text;
			}, StringTable.GetStringTable(StringTable.TableData.GUILD_PASSWORD_INPUT_WINDOOW1_3mtmkeokc), StringTable.GetStringTable(StringTable.TableData.GUILD_PASSWORD_INPUT_WINDOW2_ntfkotjgk),
			StringTable.GetStringTable(StringTable.TableData.YES), StringTable.GetStringTable(StringTable.TableData.NO), 10, string.Empty,
			UIInput.KeyboardType.Default, null, null);
			if (!isOkay) {
				isOkDest(false);
				yield break;
			}

			if (inputPass == this.roomSetting.password) {
				isOkDest(true);
			} else {
				var okDialog = OkWindowExec.Create(null, StringTable.GetStringTable(StringTable.TableData.GUILD_PASSWORD_PROMPT), StringTable.GetStringTable(StringTable.TableData.GUILD_PASSWORD_INPUT_WNDWCL1__4dj4n));
				yield return new WaitWhile(() => okDialog);
				isOkDest(false);
			}
		} else {
			isOkDest(true);
		}
	}

	public enum ResultType {
		None,
		JoinRoom,
		Cancel,
	}
}
