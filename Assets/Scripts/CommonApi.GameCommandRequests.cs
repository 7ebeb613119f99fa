/*
 * Wraps game-server requests as Unity coroutines for item dumping, the item case, reincarnation
 * bonus skills, sacrifice, recycling, the bank, party bonus and relief lists, world-vs-world
 * ranking, PvP rooms, leaving a field and the defense mode with its rankings. Most request methods
 * follow one sequence: store a response handler in a static field, send a named protocol through
 * GameCommandApi.RequestCommand, yield frame by frame until SystemUI.InputLock(false) returns
 * true, then set the field back to null. Those handler fields are the only state shared between
 * calls. The dump helpers chain these requests and read each result through a captured local
 * before deciding whether to continue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System;
using DateUtil = KeyData.Serializable.DateUtil;
using time_bonus_map_data = MasterData.time_bonus_map_data;

public partial class CommonApi : CommonUtil {
	#region private

	/// <summary>
	/// One static handler slot per response type. A slot holds at most one handler, so requests of
	/// one kind must not overlap: a second call overwrites the first caller's handler, and
	/// whichever coroutine finishes its wait first sets the slot to null for both.
	/// </summary>
	private static  Action<ElementCaseGetAddStatusResponse> onElementCaseGetAddStatus; private static  Action<ElementCaseListResponse> onElementCaseList; private static  Action<ElementCaseOutResponse> onElementCaseOut; private static  Action<ElementCaseInResponse> onElementCaseIn; private static  Action<DefenseRankingDetailResponsePacket> onDefenseRankingDetail; private static  Action<DefenseRankingResponsePacket> onDefenseStageRanking; private static  Action<DefenseRankingResponsePacket> onDefenseTotalRankingFriend; private static  Action<DefenseRankingResponsePacket> onDefenseTotalRanking; private static  Action<DefenseResultResponsePacket> onDefenseResult; private static  Action<DefenseStatusGetResponse> onDefenseStatusGet; private static  Action<DefenseDataInitResponse> onDefenseDataInit; private static  Action<PvpListRoomResponsePacket> onPvpListRoom; private static  Action<PvpMakeRoomResponsePacket> onPvpMakeRoom;  private static  Action<WvWRegisterRankResponsePacket> onWvWRegisterRank; private static  Action<ReliefListResponsePacket> onReliefList; private static  Action<ReliefSetingsResponsePacket> onReliefSetings; private static  Action<PartyGetBonusInfoResponse> onPartyGetBonusInfo; private static  Action<BankStatusResponse> onBankStatus; private static  Action<BankWithdrawResponse> onBankWithdraw; private static  Action<BankDepositResponse> onBankDeposit; private static  Action<Recycle.RecycleExchagePointForItemResponsePacket> onRecyclePointForItem; private static  Action<Recycle.RecycleExchageItemForPointResponsePacket> onRecycleItemForPoint; private static  Action<Recycle.RecycleGetInfoResponsePacket> onRecycleGetInfo; private static  Action<BoxMoveSacriResponse> onBoxMoveSacri; private static  Action<SacriResponse> onSacri; private static  Action<ReinCarnationLearningBonusSkillResponsePacket> onReinCarnationLearningBonusSkill; private static  Action<ReinCarnationChangeCheckBonusSkillResponsePacket> onReinCarnationChangeCheckBonusSkill; private static  Action<ReinCarnationChangeBonusSkillResponsePacket> onReinCarnationChangeBonusSkill; private static  Action<ReinCarnationHistoryResponsePacket> onReinCarnationHistory; private static  Action<ReinCarnationExecResponsePacket> onReinCarnationExec;

	/// <summary>
	/// A concrete non-generic subclass of UnityEvent&lt;int&gt;, marked Serializable, so Unity can
	/// serialize it as a field; the generic type alone would not show up that way.
	/// </summary>
	[System.Serializable]
	private class ErrorController : UnityEvent<int>
	{
		public ErrorController() : base() { }
	}

	#endregion
	#region Class/Struct/Enum
	#endregion

	#region public
	public delegate void RequestButtonEvent(int eventTag);

	/// <summary>
	/// Holds a single entry, whose string is read from Module.gwl by a fixed key when the class is
	/// initialized.
	/// </summary>
	static readonly Dictionary<KeyData.FileType, string> mappingTable = new Dictionary<KeyData.FileType, string>() {
		{ KeyData.FileType.FILETYPE_MASTER_DATA , Module.gwl<string>(2587471421u) },
	};

	/// <summary>
	/// Fixed list of four file types. Readonly only fixes the array reference; its elements could
	/// still be reassigned.
	/// </summary>
	static readonly KeyData.FileType[] exclude_hash_checks = new KeyData.FileType[]{
		KeyData.FileType.FILETYPE_SYSTEM_FIRMWARE,
		KeyData.FileType.FILETYPE_ANOUNSE_MESSAGE,
		KeyData.FileType.FILETYPE_UPDATE_INFORMATION,
		KeyData.FileType.FILETYPE_UPDATE_INFORMATION2,
	};
	#endregion

	#region Unity Method
	#endregion

	#region Public Method

	#region
	/// <summary>
	/// Creates the input UI and takes its InputMessageExec component. The text callback is assigned
	/// before the first yield, so it is in place from the first frame. If the created object had no
	/// InputMessageExec, GetComponent would return null and the assignment would throw.
	/// </summary>
	static public IEnumerator<object> CreateInputText(Action<string> text) {
		var input_msg = CommonApiBase.CreateUi(Module.gwl<string>(2852783885u), Module.gwn<string>(1094048285u)).GetComponent<InputMessageExec>();
		input_msg.inputText = text;
		yield return null;
		// Unity's bool check on the component is false if the object was destroyed during the
		// yielded frame, so the position is only changed on a live object. Only z becomes -30; x
		// and y are kept.
		if(input_msg) {
			var po = input_msg.transform.localPosition; input_msg.transform.localPosition = new Vector3(po.x, po.y, -30);         // 입력칸 위치 조정. 메시지 박스에서의 애니메이션이 끝난 후에 위치를 지정하기 위해 코루틴을 사용
		}
	}
	#endregion

	#region dump
	/// <summary>
	/// Dumps each entry of subbag_ary from InventoryType.INVENTORY, one request at a time and in
	/// array order, stopping at the first result that is not SUCCESS. An empty array sends nothing.
	/// </summary>
	static public IEnumerator<object> MemoryDataDumpList(DumpSubBag[] subbag_ary) {
		for(int subbag_idx = 0; subbag_idx < subbag_ary.Length; ++subbag_idx) {
			// A nullable local captured by the callback lambda. InventoryItemDump must have called
			// the callback by the time its coroutine finishes; otherwise response.Value throws
			// InvalidOperationException.
			var response = default(InventoryItemDumpResponsePacket.Result?);
            yield return InventoryItemDump((res) => response = res, subbag_ary[subbag_idx].itemUniqueNo, subbag_ary[subbag_idx].itemCount, InventoryType.INVENTORY);
			switch(response.Value) {
			case InventoryItemDumpResponsePacket.Result.SUCCESS:
				break;
			// NOT_EXIST and LOCKED show the server error message and abandon the remaining
			// entries.
			case InventoryItemDumpResponsePacket.Result.NOT_EXIST:
			case InventoryItemDumpResponsePacket.Result.LOCKED:
				UiTask.CreateMessageErrorResponseCode(response.Value);
				yield break;
			// Any other result, BUSY included, also abandons the remaining entries, but shows no
			// message.
			default:
				yield break;
			}
		}
	}

	/// <summary>
	/// Same per-entry sequence as MemoryDataDumpList, but goes through FavoriteItemDump, which
	/// takes no inventory type. NOT_EXIST and LOCKED show a message; any other non-success result
	/// stops silently.
	/// </summary>
	static public IEnumerator<object> FavoriteDataDumpList(DumpSubBag[] subbag_ary) {
		for(int subbag_idx = 0; subbag_idx < subbag_ary.Length; ++subbag_idx) {
            var response = default(FavoriteDumpItemResponsePacket.Result?);
            yield return FavoriteItemDump((res) => response = res, subbag_ary[subbag_idx].itemUniqueNo, subbag_ary[subbag_idx].itemCount);
			switch(response.Value) {
			case FavoriteDumpItemResponsePacket.Result.SUCCESS:
				break;
			case FavoriteDumpItemResponsePacket.Result.NOT_EXIST:
			case FavoriteDumpItemResponsePacket.Result.LOCKED:
				UiTask.CreateMessageErrorResponseCode(response.Value);
				yield break;
			default:
				yield break;
			}
		}
	}

	/// <summary>
	/// Same as MemoryDataDumpList, but every request targets InventoryType.MATERIAL.
	/// </summary>
	static public IEnumerator<object> MaterialDataDumpList(DumpSubBag[] subbag_ary) {
		for(int subbag_idx = 0; subbag_idx < subbag_ary.Length; ++subbag_idx) {
            var response = default(InventoryItemDumpResponsePacket.Result?);
            yield return InventoryItemDump((res) => response = res, subbag_ary[subbag_idx].itemUniqueNo, subbag_ary[subbag_idx].itemCount, InventoryType.MATERIAL);
			switch(response.Value) {
			case InventoryItemDumpResponsePacket.Result.SUCCESS:
				break;
			case InventoryItemDumpResponsePacket.Result.NOT_EXIST:
			case InventoryItemDumpResponsePacket.Result.LOCKED:
				UiTask.CreateMessageErrorResponseCode(response.Value);
				yield break;
			default:
				yield break;
			}
		}
	}

	/// <summary>
	/// Lists the inventory and turns the result into a dump list through MakeDumpList, passing
	/// exclude_lock_item through unchanged. The list is then cut into blocks of up to 40 DumpSubBag
	/// entries, and each block's array goes to dump_item_list, one block per frame. The whole cycle
	/// then starts again from a fresh listing.
	/// </summary>
	static public IEnumerator<object> InventoryItemAutoDump(bool exclude_lock_item, Action<DumpSubBag[]> dump_item_list) { // 인벤토리의 아이템 덤프
		for(;;){
			var dump_get = default(InventoryItemListResponsePacket.Bag[]);
			yield return ListupInventoryStart((in_bags) => dump_get = in_bags, InventoryType.INVENTORY);
			// A null bag array from the listing is the only way out of the outer loop.
			if(dump_get == null)
				break;

			var dump_list = default(ListDictionary<KeyData.ID, int>);
			yield return MakeDumpList(dump_get, exclude_lock_item, (lists) => dump_list = lists);
			const int block_count = 40;

			// Blocks are kept in a linked list. Each new block is appended as soon as it is
			// created, so filling the current block needs no further bookkeeping.
			var dump_item_sub_bag_list = new LinkedList<ListPool<DumpSubBag>>();
			var dump_item_sub_bag = new ListPool<DumpSubBag>(block_count);
			dump_item_sub_bag_list.AddLast(dump_item_sub_bag);
			foreach(var dump_info in dump_list) {
				int current_count = dump_info.Value;
				int item_no = dump_info.Key;

				// Adds one DumpSubBag per unit, each carrying the remaining count. For an item
				// with value 3 the entries are (item, 3), (item, 2), (item, 1). A value of 0 or
				// less still adds one entry, because the condition is checked only after the first
				// add.
				do {
					dump_item_sub_bag.Add(new DumpSubBag(item_no, current_count));
					// A block that reaches 40 entries is closed and a new one started, so 45
					// entries make blocks of 40 and 5. If the last entry exactly fills a block,
					// the empty block that follows is also passed to dump_item_list.
					if(dump_item_sub_bag.Count >= block_count) {
						dump_item_sub_bag = new ListPool<DumpSubBag>(block_count);
						dump_item_sub_bag_list.AddLast(dump_item_sub_bag);
					}
				} while(dump_item_sub_bag != null && --current_count > 0);
			}

			// Yielding after each block hands the caller one block per frame, as bags.array.
			foreach(var bags in dump_item_sub_bag_list) {
				dump_item_list(bags.array);
				yield return null;
			}
		}
	}

	/// <summary>
	/// Dumps every stack in the sub bag, in list order, with InventoryType.SUB_BAG.
	/// </summary>
	static public IEnumerator<object> SubBagItemAllDump() {
		var subbag = default(InventoryListResponsePacket.Bag[]);
		yield return ListupSubBagStart((in_bags, cap) => subbag = in_bags, InventoryType.SUB_BAG);
		// A null listing ends the coroutine before any dump request is sent.
		if(subbag == null)
			yield break;

		for(int subbag_idx = 0; subbag_idx < subbag.Length; ++subbag_idx) {
			var result = default(InventoryItemDumpResponsePacket.Result);
			// BUSY results resend the same request for the same stack until the server returns
			// something else.
			do {
				yield return InventoryItemDump((res) => result = res, subbag[subbag_idx].itemUniqueNo, subbag[subbag_idx].itemCount, InventoryType.SUB_BAG);
			} while(result == InventoryItemDumpResponsePacket.Result.BUSY);
			// NOT_EXIST and LOCKED are treated as done and the next stack is tried. Any other
			// non-success result abandons the rest.
			switch(result) {
			case InventoryItemDumpResponsePacket.Result.SUCCESS:
			case InventoryItemDumpResponsePacket.Result.NOT_EXIST:
			case InventoryItemDumpResponsePacket.Result.LOCKED:
				break;
			default:
				yield break;
			}
		}
	}
	#endregion

	#region case
	/// <summary>
	/// Requests the case contents and passes the response's dataS array and capacity to dst.
	/// </summary>
	static public IEnumerator<object> GetCaseInformation(Action<InventoryListResponsePacket.Bag[], int> dst) {
		const string protocol = "pkt_svr_inventory1_c_case_list_packet";
		var src = default(Action<ElementCaseListResponse>);
		src = (response) => dst(response.dataS, response.capacity);
		onElementCaseList = src;
		GameCommandApi.RequestCommand(protocol);
		// The handler must stay registered through this wait. The loop yields one frame each time
		// SystemUI.InputLock(false) returns false and ends on the first true.
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		// Clearing the slot after the wait leaves nothing registered for a later response of this
		// type.
		onElementCaseList = null;
	}

	/// <summary>
	/// Wraps the single inventory number in a one-element array for the controller. Only
	/// response.result reaches dst.
	/// </summary>
	static public IEnumerator<object> InCase(int inventory_no, Action<ServerApiResult> dst) { //인벤토리에서 케이스로 보내기
		const string protocol = "pkt_svr_inventory1_e_case_in_packet";
		var src = default(Action<ElementCaseInResponse>);
		src = (response) => dst(response.result);
		onElementCaseIn = src;
		var itemNos = new int[] { inventory_no };
		var packet = new ElementCaseInController(itemNos);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onElementCaseIn = null;
	}


	/// <summary>
	/// Mirror of InCase: same one-element array and wait, but sends the case-out packet and uses
	/// the onElementCaseOut slot.
	/// </summary>
	static public IEnumerator<object> OutCase(int inventory_no, Action<ServerApiResult> dst) { //케이스에서 인벤토리 보내기
		const string protocol = "pkt_svr_inventory1_e_case_out_packet";
		var src = default(Action<ElementCaseOutResponse>);
		src = (response) => dst(response.result);
		onElementCaseOut = src;
		var itemNos = new int[] { inventory_no };
		var packet = new ElementCaseOutController(itemNos);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onElementCaseOut = null;
	}

	/// <summary>
	/// Registers the handler, then runs InCaseUnder as a nested coroutine. It sends nothing itself
	/// and does not clear onElementCaseGetAddStatus afterwards.
	/// </summary>
	static public IEnumerator<object> GetCaseInformationState(Action<ElementCaseGetAddStatusResponse> dst) {
		Action<ElementCaseGetAddStatusResponse> src = (response) => dst(response);
		onElementCaseGetAddStatus = src;
		yield return InCaseUnder();
	}
	#endregion

	#region reincarnation
	/// <summary>
	/// Sends the whole attr_change_send array in one controller packet and passes the full response
	/// to dst.
	/// </summary>
	static public IEnumerator<object> ModifyToSelectedHasSkillV2(ExecSelectedBonus[] attr_change_send, Action<ReinCarnationExecResponsePacket> dst) {
		const string protocol = "pkt_svr_reincarnation1_e_exec_v2_packet";
		var src = default(Action<ReinCarnationExecResponsePacket>);
		src = (response) => dst(response);
		onReinCarnationExec = src;
		var packet = new ReinCarnationExecController(attr_change_send);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onReinCarnationExec = null;
	}

	/// <summary>
	/// Requests history for rebirth_no and passes the full response to dst after the usual
	/// register, wait and clear sequence.
	/// </summary>
	static public IEnumerator<object> GetReinCarnationHistory(int rebirth_no, Action<ReinCarnationHistoryResponsePacket> dst) {
		const string protocol = "pkt_svr_reincarnation1_c_get_history_packet";
		var src = default(Action<ReinCarnationHistoryResponsePacket>);
		src = (response) => dst(response);
		onReinCarnationHistory = src;
		var packet = new ReinCarnationHistoryController(rebirth_no);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onReinCarnationHistory = null;
	}

	/// <summary>
	/// Takes no request arguments; the response goes to dst through the
	/// onReinCarnationChangeBonusSkill slot.
	/// </summary>
	static public IEnumerator<object> GetBonusSkillSwapInfo(Action<ReinCarnationChangeBonusSkillResponsePacket> dst) {
		const string protocol = "pkt_svr_reincarnation1_c_get_bonus_skill_swap_info_packet";
		var src = default(Action<ReinCarnationChangeBonusSkillResponsePacket>);
		src = (response) => dst(response);
		onReinCarnationChangeBonusSkill = src;
		GameCommandApi.RequestCommand(protocol);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onReinCarnationChangeBonusSkill = null;
	}

	/// <summary>
	/// No request arguments; same register, wait and clear sequence as the other reincarnation
	/// queries.
	/// </summary>
	static public IEnumerator<object> GetBonusSkillLearningInfo(Action<ReinCarnationLearningBonusSkillResponsePacket> dst) {
		const string protocol = "pkt_svr_reincarnation1_c_get_bonus_skill_learning_info_packet";
		var src = default(Action<ReinCarnationLearningBonusSkillResponsePacket>);
		src = (response) => dst(response);
		onReinCarnationLearningBonusSkill = src;
		GameCommandApi.RequestCommand(protocol);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onReinCarnationLearningBonusSkill = null;
	}

	/// <summary>
	/// Sends target_buff, change_buff and point in one controller. It yields a single frame and
	/// returns without the input-lock wait, so the handler stays registered after the coroutine
	/// ends, until the next call replaces it.
	/// </summary>
	static public IEnumerator<object> GetBonusSkillSwapCheckInfo(Action<ReinCarnationChangeCheckBonusSkillResponsePacket> dst, uint target_buff, uint change_buff, int point) {
		const string protocol = "pkt_svr_reincarnation1_c_get_bonus_skill_check_info_packet";
		var src = default(Action<ReinCarnationChangeCheckBonusSkillResponsePacket>);
		src = (response) => dst(response);
		onReinCarnationChangeCheckBonusSkill = src;
		var packet = new ReinCarnationChangeCheckBonusSkillController(target_buff, change_buff, point);
		var args = new object[]{ packet };
		GameCommandApi.RequestCommand(protocol, args);
		yield return null;
	}
	#endregion

	#region combat power
	/// <summary>
	/// Sends without arguments and yields one frame. The handler is not cleared, so it remains set
	/// after the coroutine returns.
	/// </summary>
	static public IEnumerator<object> OpenBoxSacri(Action<BoxMoveSacriResponse> dst) {
		const string protocol = "pkt_svr_move2_c_box_sacri_packet";
		var src = default(Action<BoxMoveSacriResponse>);
		src = (response) => dst(response);
		onBoxMoveSacri = src;
		GameCommandApi.RequestCommand(protocol);
		yield return null;
	}

	/// <summary>
	/// Same one-frame pattern as OpenBoxSacri, using the onSacri slot.
	/// </summary>
	static public IEnumerator<object> ExecSacri(Action<SacriResponse> dst) {
		const string protocol = "pkt_svr_move2_c_sacri_packet";
		var src = default(Action<SacriResponse>);
		src = (response) => dst(response);
		onSacri = src;
		GameCommandApi.RequestCommand(protocol);
		yield return null;
	}
	#endregion

	#region recycle
	/// <summary>
	/// Requests recycle information and passes the full response to dst once the input-lock wait
	/// ends.
	/// </summary>
	static public IEnumerator<object> GetRecycleInfo(Action<Recycle.RecycleGetInfoResponsePacket> dst) {
		const string protocol = "pkt_svr_gacha1_c_recycle_get_info_packet";
		var src = default(Action<Recycle.RecycleGetInfoResponsePacket>);
		src = (response) => dst(response);
		onRecycleGetInfo = src;
		GameCommandApi.RequestCommand(protocol);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onRecycleGetInfo = null;
	}

	/// <summary>
	/// Sends itemUniqueNos in a single controller, as given.
	/// </summary>
	static public IEnumerator<object> RecycleItemForPoint(Action<Recycle.RecycleExchageItemForPointResponsePacket> dst, int[] itemUniqueNos) {
		const string protocol = "pkt_svr_gacha1_e_recycle_exchage_item_for_point_packet";
		var src = default(Action<Recycle.RecycleExchageItemForPointResponsePacket>);
		src = (response) => dst(response);
		onRecycleItemForPoint = src;
		var packet = new Recycle.RecycleExchageItemForPointController(itemUniqueNos);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);

		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onRecycleItemForPoint = null;
	}

	/// <summary>
	/// Sends draw_count and kind_no together in one controller and waits for the input lock before
	/// clearing the slot.
	/// </summary>
	static public IEnumerator<object> RecyclePointForItem(Action<Recycle.RecycleExchagePointForItemResponsePacket> dst, int draw_count, int kind_no) {
		const string protocol = "pkt_svr_gacha1_c_recycle_exchage_point_for_item_packet";
		var src = default(Action<Recycle.RecycleExchagePointForItemResponsePacket>);
		src = (response) => dst(response);
		onRecyclePointForItem = src;
		var packet = new Recycle.RecycleExchagePointForItemController(draw_count, kind_no);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);

		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onRecyclePointForItem = null;
	}
	#endregion

	#region BankMenu
	/// <summary>
	/// Queries bank status without arguments and passes the full response to dst.
	/// </summary>
	static public IEnumerator<object> GetBankStatus(Action<BankStatusResponse> dst) {
		const string protocol = "pkt_svr_present1_c_multi_bank_bank_status_packet";
		var src = default(Action<BankStatusResponse>);
		src = (response) => dst(response);
		onBankStatus = src;
		GameCommandApi.RequestCommand(protocol);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onBankStatus = null;
	}

	/// <summary>
	/// Sends item_count in a withdraw controller; the full response reaches dst.
	/// </summary>
	static public IEnumerator<object> BankWithdraw(Action<BankWithdrawResponse> dst, int item_count) {
		const string protocol = "pkt_svr_present1_e_multi_bank_withdraw_packet";
		var src = default(Action<BankWithdrawResponse>);
		src = (response) => dst(response);
		onBankWithdraw = src;
		var packet = new BankWithdrawController(item_count);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onBankWithdraw = null;
	}

	/// <summary>
	/// Deposit counterpart of BankWithdraw, with item_count in a deposit controller.
	/// </summary>
	static public IEnumerator<object> BankDeposit(Action<BankDepositResponse> dst, int item_count) {
		const string protocol = "pkt_svr_present1_e_multi_bank_deposit_packet";
		var src = default(Action<BankDepositResponse>);
		src = (response) => dst(response);
		onBankDeposit = src;
		var packet = new BankDepositController(item_count);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onBankDeposit = null;
	}
	#endregion

	#region battle
	/// <summary>
	/// Requests party bonus information without arguments; the usual register, wait and clear
	/// sequence.
	/// </summary>
	static public IEnumerator<object> GetPartyGetBonusInfo(Action<PartyGetBonusInfoResponse> dst) {

		const string protocol = "pkt_svr_battle1_c_party_get_bonus_info_packet";
		var src = default(Action<PartyGetBonusInfoResponse>);
		src = (response) => dst(response);
		onPartyGetBonusInfo = src;
		GameCommandApi.RequestCommand(protocol);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onPartyGetBonusInfo = null;
	}
	/// <summary>
	/// Requests the relief list without arguments and passes the full response to dst.
	/// </summary>
	static public IEnumerator<object> GetReliefList(Action<ReliefListResponsePacket> dst) {
		const string protocol = "pkt_svr_ui_report_a_post_list_request_packet";
		var src = default(Action<ReliefListResponsePacket>);
		src = (response) => dst(response);
		onReliefList = src;
		GameCommandApi.RequestCommand(protocol);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onReliefList = null;
	}

	/// <summary>
	/// Wraps the single long seq_ary in a ReliefSetingsController and sends it as the only
	/// argument.
	/// </summary>
	static public IEnumerator<object> ReliefSetings(Action<ReliefSetingsResponsePacket> dst, long seq_ary) {
		const string protocol = "pkt_svr_ui_report_e_post_mark_request_packet";
		var src = default(Action<ReliefSetingsResponsePacket>);
		src = (response) => dst(response);
		onReliefSetings = src;
		var packet = new ReliefSetingsController(seq_ary);
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onReliefSetings = null;
	}
	#endregion

	#region Point
	/// <summary>
	/// Sends the claim protocol without arguments and ends at once.
	/// </summary>
	public static IEnumerator<object> CostPlratinumtocken(Action<bool> dst) {
		const string protocol = "pkt_svr_purchase_e_claim_packet";
		var src = default(Action<bool>);
		// On a true result, dst runs first and logout starts afterwards. A false result only
		// reaches dst.
		src = (result) => {
			dst(result);
			if(result)
				NetManager.inst.LogoutStart();
		};
		GameCommandApi.RequestCommand(protocol);
		yield break;
	}
	#endregion

	#region World vs World
	/// <summary>
	/// Passes only response.Result to dst. It returns right after sending, with no wait, so
	/// onWvWRegisterRank stays set after the coroutine ends.
	/// </summary>
	static public IEnumerator<object> WorldVSWorldRegisterRank(Action<ServerApiResult> dst) {
		const string protocol = "pkt_svr_wvw_e_register_rank_packet";
		var src = default(Action<WvWRegisterRankResponsePacket>);
		src = (response) => dst(response.Result);
		onWvWRegisterRank = src;
		GameCommandApi.RequestCommand(protocol);
		yield break;
	}
	#endregion

	#region PvP
	/// <summary>
	/// Asks the player to confirm leaving the current channel field and, on yes, moves them out and
	/// removes the exit button.
	/// </summary>
	static public IEnumerator<object> ExitFieldConfirm() {
		var message = string.Empty;
		// Looks up the field for NetManager.inst.channelFieldNo; the result may be null.
		var field = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);
		if(field == null) {
			// An unknown field gets the generic exit message.
			message = StringTable.GetStringTable(StringTable.TableData.FIELD_EXIT_MESSAGE);
		} else {
			var is_non_rule = field.is_non_rule_map;
			// The random-dungeon check comes first, so a random dungeon that is also non-rule gets
			// the generic message. A field that is neither keeps the empty message.
			if(field.is_random_dungeon)
				message = StringTable.GetStringTable(StringTable.TableData.FIELD_EXIT_MESSAGE);
			else if(is_non_rule)
				message = StringTable.GetStringTable(StringTable.TableData.FIELD_EXIT_NON_RULE_MESSAGE);
		}

		// Main UI is hidden while the yes/no window is open and shown again below, whichever
		// answer is given.
		UIManager.MainUIVisible = false;
		var result = false;
		yield return GuildManager.CreateYesNoWindowTask((isYes) => result = isYes, StringTable.GetStringTable(StringTable.TableData.FIELD_EXIT_TITLE), message);
		if(result) {
			// An unknown field (null) is treated as a field that is not PVP.
			if(field != null && field.field_rule == FieldVsRule.PVP) {
				// Leaving a PVP field goes to the PVP reception field at
				// PvController.PV_RETURN_CENTER_POS.
				MapchangeRandomPos(FieldSpecialInfo.SystemFieldPvpReception.fieldId, PvController.PV_RETURN_CENTER_POS);
			} else {
				var entrance_no = field != null && field.field_rule == FieldVsRule.PVP ? GameConstants.GetPvPEntranceNo() : GameConstants.GetDungeonEntranceNo();
				// Looks up an entrance by the last entered field number and the chosen entrance
				// number.
				var entrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(NetManager.inst.LastEnteredFieldNo, entrance_no);
				// With a matching entrance, sends its field number, x, y, z and angle. Without
				// one, sends only LastEnteredFieldNo.
				if(entrance != null)
					GameCommandApi.RequestCommand(Module.gwl<string>(105668084u), new object[]{ entrance.field_no, entrance.position_x, entrance.position_y, entrance.position_z, entrance.angle });
				else
					GameCommandApi.RequestCommand(Module.gwl<string>(105668084u), new object[]{ NetManager.inst.LastEnteredFieldNo });
			}
			// The exit button is removed only after a yes answer.
			UIManager.inst.DestroyExitButton();
		}
		UIManager.MainUIVisible = true;
	}

	/// <summary>
	/// Passes both result forms from the make-room response, ServerApiResult and MapApiResult, to
	/// dst.
	/// </summary>
	static public IEnumerator<object> PvpMakeRoom(Action<ServerApiResult, MapApiResult> dst) {
		const string protocol = "pkt_svr_pvp_c_make_room_packet";
		var src = default(Action<PvpMakeRoomResponsePacket>);
		src = (response) => dst(response.result, response.result_as_mapapi);
		onPvpMakeRoom = src;
		GameCommandApi.RequestCommand(protocol);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onPvpMakeRoom = null;
	}

	/// <summary>
	/// Passes reserve_map_uid and the room info array from the response to dst.
	/// </summary>
	static public IEnumerator<object> PvpListRoom(Action<long, PvpRoomInfo[]> dst) {
		const string protocol = "pkt_svr_pvp_c_list_room_packet";
		var src = default(Action<PvpListRoomResponsePacket>);
		src = (response) => dst(response.reserve_map_uid, response.infoS);
		onPvpListRoom = src;
		GameCommandApi.RequestCommand(protocol);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onPvpListRoom = null;
	}
	#endregion

	#region Defaults
	/// <summary>
	/// Sends an argument-less DefenseDataInitController and passes the full response to dst after
	/// the wait.
	/// </summary>
	static public IEnumerator<object> DefenceDataInit(Action<DefenseDataInitResponse> dst) {
		const string protocol = "pkt_svr_grow_defense_c_init_packet";
		var src = default(Action<DefenseDataInitResponse>);
		src = (response) => dst(response);
		onDefenseDataInit = src;
		var packet = new DefenseDataInitController();
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onDefenseDataInit = null;
	}
	#endregion

	#region 방어전
	/// <summary>
	/// Same sequence as DefenceDataInit, but with a DefenseStatusGetController and the
	/// onDefenseStatusGet slot.
	/// </summary>
	static public IEnumerator<object> DefenceStatusGet(Action<DefenseStatusGetResponse> dst) {
		const string protocol = "pkt_svr_grow_defense_c_status_get_packet";
		var src = default(Action<DefenseStatusGetResponse>);
		src = (response) => dst(response);
		onDefenseStatusGet = src;
		var packet = new DefenseStatusGetController();
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onDefenseStatusGet = null;
	}

	/// <summary>
	/// Sends an empty DefenseResultController and passes the full result response to dst.
	/// </summary>
	static public IEnumerator<object> DefenceResult(Action<DefenseResultResponsePacket> dst) {
		const string protocol = "pkt_svr_grow_defense_c_result_packet";
		var src = default(Action<DefenseResultResponsePacket>);
		src = (response) => dst(response);
		onDefenseResult = src;
		var packet = new DefenseResultController();
		var args = new object[] { packet };
		GameCommandApi.RequestCommand(protocol, args);
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onDefenseResult = null;
	}
	#endregion

	#region 방어전 랭킹
	/// <summary>
	/// The protocol name is read from Module.gwl by a fixed key instead of a literal. The
	/// controller carries only mode.
	/// </summary>
	static public IEnumerator<object> DefenceTotalRanking(int mode, Action<DefenseRankingResponsePacket> dst) {
		var src = default(Action<DefenseRankingResponsePacket>);
		src = (response) => dst(response);
		onDefenseTotalRanking = src;
        GameCommandApi.RequestCommand(Module.gwl<string>(3999394139u), new object[]{ new DefenseRankingController(mode) });
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onDefenseTotalRanking = null;
	}

	/// <summary>
	/// Carries mode and stage_number. It uses its own slot, separate from total ranking, though the
	/// response type is the same.
	/// </summary>
	static public IEnumerator<object> DefenceStageRanking(int mode, int stage_number, Action<DefenseRankingResponsePacket> dst) {
		var src = default(Action<DefenseRankingResponsePacket>);
		src = (response) => dst(response);
		onDefenseStageRanking = src;
		GameCommandApi.RequestCommand(Module.gwl<string>(2767267086u), new object[]{ new DefenseRankingController(mode, stage_number) });
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onDefenseStageRanking = null;
	}
	/// <summary>
	/// Same request shape as DefenceTotalRanking, but with a different protocol key and the
	/// onDefenseTotalRankingFriend slot.
	/// </summary>
	static public IEnumerator<object> DefenceTotalRankingFriend(int mode, Action<DefenseRankingResponsePacket> dst) {
		var src = default(Action<DefenseRankingResponsePacket>);
		src = (response) => dst(response);
		onDefenseTotalRankingFriend = src;
        GameCommandApi.RequestCommand(Module.gwl<string>(3522283293u), new object[]{ new DefenseRankingController(mode) });
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onDefenseTotalRankingFriend = null;
	}

	/// <summary>
	/// Sends defence_log_id in a detail controller and passes the detail response to dst after the
	/// usual wait.
	/// </summary>
	static public IEnumerator<object> DefenceDetailRanking(long defence_log_id, Action<DefenseRankingDetailResponsePacket> dst) {
		var src = default(Action<DefenseRankingDetailResponsePacket>);
		src = (response) => dst(response);
		onDefenseRankingDetail = src;
		GameCommandApi.RequestCommand(Module.gwl<string>(2372676164u), new object[]{ new DefenseRankingDetailController(defence_log_id) });
		while (!SystemUI.InputLock(false)) {
			yield return null;
		}
		onDefenseRankingDetail = null;
	}
	#endregion
	#endregion
}
