/*
 * Loads the bag inventory from the server through coroutine state machines and small callback
 * holders. fkm makes inventory requests take turns using the shared
 * CommonApi.isRequestedInventoryItemList flag, then yields the coroutine that
 * GetInventryItemListByPageStart returns. fkp requests page 0 and starts one coroutine for each
 * remaining page. It waits for all of them, sorts the pages by splitIdx and merges them into one
 * InventoryListResponsePacket. fks starts detail requests for the weapons and clothing in a bag
 * list, then copies the returned stats into the list entries. fkn does a single unpaged request
 * and passes its bag list to Old_UniqueInfoGet before calling back.
 */
using System.Diagnostics;

public partial class CommonApi : CommonUtil
{
	private sealed partial class fki
	{
		/// <summary>
		/// Forwards only the response's result to dst, so the caller never sees the rest of the
		/// packet; a null dst throws NullReferenceException.
		/// </summary>
		internal void clfm(GuildRecruitSetRespons response)
		{
			dst.Invoke (response.result);
		}
	}

	/// <summary>
	/// Reduces a GarageMovetoBagRespons to its result before forwarding it; fkk below has the same
	/// body.
	/// </summary>
	private sealed class fkj
	{
		internal System.Action<ServerApiResult> dst;
		internal void clfn(GarageMovetoBagRespons response)
		{
			dst.Invoke (response.result);
		}
	}

	private sealed class fkk
	{
		internal System.Action<ServerApiResult> dst;
		internal void clfo(GarageMovetoBagRespons response)
		{
			dst.Invoke (response.result);
		}
	}

	private sealed class fkl
	{
		internal System.Action<InventoryListResponsePacket.Bag[], int> dst;
		internal void clfp(InventoryListResponsePacket res)
		{
			// Hands the caller only the bag array and the frame count; the other fields of the
			// packet are dropped.
			dst (res.inBag, res.inBagFrameCount);
		}
	}

	/// <summary>
	/// Coroutine with states 0 to 2 that stops a second inventory list request from starting while
	/// one is running.
	/// </summary>
	private sealed class fkm : System.Collections.Generic.IEnumerator<object>, System.IDisposable, System.Collections.IEnumerator
	{
		internal System.Action<InventoryListResponsePacket> dst;
		internal object current;
		internal bool disposing;
		internal int state;

		public bool MoveNext()
		{
			uint step = (uint)state;
			// State is reset to -1 before dispatch, so if a step throws, or Dispose has set
			// disposing, the next MoveNext returns false.
			state = -1;
			switch (step) {
			case 0u:
				// Yields a WaitWhile, so this coroutine stays parked for as long as another
				// request holds the flag.
				current = CreateWaitWhile(() => CommonApi.isRequestedInventoryItemList);
				if (!disposing) {
					state = 1;
				}
				return true;
			case 1u:
				// Claims the flag before starting the request, so other fkm instances block in
				// their state 0 until this one finishes.
				CommonApi.isRequestedInventoryItemList = true;
				current = CommonApi.GetInventryItemListByPageStart(dst);
				if (!disposing) {
					state = 2;
				}
				return true;
			case 2u:
				// Runs only after the yielded list coroutine has completed, and releases the flag
				// for the next waiter.
				CommonApi.isRequestedInventoryItemList = false;
				state = -1;
				break;
			}
			return false;
		}

		object System.Collections.Generic.IEnumerator<object>.Current {
			[DebuggerHidden]
			get {
				return current;
			}
		}

		object System.Collections.IEnumerator.Current {
			[DebuggerHidden]
			get {
				return current;
			}
		}
		[DebuggerHidden]
		public void Dispose()
		{
			disposing = true;
			state = -1;
		}
		[DebuggerHidden]
		public void Reset()
		{
			// Coroutine enumerators cannot be rewound; a new instance is needed to run the request
			// again.
			throw CreateNotSupported ();
		}
		internal static UnityEngine.WaitWhile CreateWaitWhile(System.Func<bool> predicate) {
			return new UnityEngine.WaitWhile(predicate);
		}
		internal static System.NotSupportedException CreateNotSupported() {
			return new System.NotSupportedException ();
		}
	}

	private sealed class fkn : System.Collections.Generic.IEnumerator<object>, System.IDisposable, System.Collections.IEnumerator
	{
		internal System.Collections.Generic.List<InventoryListResponsePacket.Bag> bagList;
		internal System.Action<InventoryListResponsePacket> dst;
		internal object current;
		internal bool disposing;
		internal int state;
		private fko locals;

		/// <summary>
		/// Unlike the other machines, state is not cleared to -1 on entry; each case sets the next
		/// state itself.
		/// </summary>
		public bool MoveNext()
		{
			uint step = (uint)state;
			switch (step) {
			case 0u:
				this.locals = new fko();
				// A blank packet is stored first and OnResponse overwrites it when the exchange
				// completes. Step 1 therefore reads whatever packet is stored when the exchange
				// coroutine ends.
				this.locals.packet = CreateResponse();
				this.current = NetManager.inst.ExchangePacket<InventoryListResponsePacket>(new System.Action<InventoryListResponsePacket>(this.locals.OnResponse), CreateRequest());
				if (!disposing) {
					state = 1;
				}
				return true;
			case 1u:
				// Copies inBag into a list so Old_UniqueInfoGet can update entries by index. A
				// null inBag makes the List constructor throw ArgumentNullException.
				this.bagList = new System.Collections.Generic.List<InventoryListResponsePacket.Bag>(this.locals.packet.inBag);
				this.current = CommonApi.Old_UniqueInfoGet(this.bagList);
				if (!disposing) {
					state = 2;
				}
				return true;
			case 2u:
				// Converts the possibly updated list back into the packet before handing it to
				// dst.
				this.locals.packet.inBag = this.bagList.ToArray();
				dst (locals.packet);
				state = -1;
				break;
			}
			return false;
		}

		object System.Collections.Generic.IEnumerator<object>.Current {
			[DebuggerHidden]
			get {
				return current;
			}
		}

		object System.Collections.IEnumerator.Current {
			[DebuggerHidden]
			get {
				return current;
			}
		}
		[DebuggerHidden]
		public void Dispose()
		{
			disposing = true;
			state = -1;
		}
		[DebuggerHidden]
		public void Reset()
		{
			throw CreateNotSupported ();
		}
		internal static InventoryListResponsePacket CreateResponse() {
			return new InventoryListResponsePacket ();
		}
		internal static InventoryListRequestPacket CreateRequest() {
			return new InventoryListRequestPacket ();
		}
		internal static System.NotSupportedException CreateNotSupported() {
			return new System.NotSupportedException ();
		}
		private sealed class fko
		{
			internal InventoryListResponsePacket packet;
			internal void OnResponse(InventoryListResponsePacket response)
			{
				packet = response;
			}
		}
	}

	/// <summary>
	/// Paged loader. Page 0 says how many pages (maxSplit) exist, the remaining pages are fetched
	/// at the same time, and the whole inventory is delivered to dst in one call.
	/// </summary>
	private sealed class fkp : System.Collections.Generic.IEnumerator<object>, System.IDisposable, System.Collections.IEnumerator
	{
		internal System.Collections.Generic.List<InventoryListByPageResponsePacket> pages;
		internal System.Collections.Generic.List<UnityEngine.Coroutine> tasks;
		internal int taskIndex;
		internal System.Collections.Generic.List<InventoryListResponsePacket.Bag> bags;
		internal InventoryListResponsePacket result;
		internal System.Action<InventoryListResponsePacket> dst;
		internal object current;
		internal bool disposing;
		internal int state;
		private fkq locals;

		public bool MoveNext()
		{
			uint step = (uint)state;
			state = -1;
			switch (step) {
			case 0u:
				locals = new fkq();
				locals.owner = this;
				locals.response = null;
				current = NetManager.inst.ExchangePacket<InventoryListByPageResponsePacket>(new System.Action<InventoryListByPageResponsePacket>(locals.OnResponse), CreateRequest(InventoryType.Bag, 0));
				if (!disposing) {
					state = 1;
				}
				return true;
			case 1u:
				// If no response arrived, the caller still gets a callback, with an empty packet,
				// and the coroutine ends.
				if (locals.response == null) {
					if (dst != null) {
						dst (CreateResponse());
					}
					return false;
				}
				// With maxSplit 0 or 1, page 0 holds the whole inventory, so it is turned into a
				// packet directly, with its dataS length as the item count.
				if (locals.response.maxSplit <= 1) {
					InventoryListResponsePacket single = CreateResponse();
					single.inBag = locals.response.dataS;
					single.inBagItemCount = locals.response.dataS.Length;
					single.inBagFrameCount = locals.response.capacity;
					if (dst != null) {
						dst.Invoke(single);
					}
					return false;
				}
				this.pages = new System.Collections.Generic.List<InventoryListByPageResponsePacket>();
				this.tasks = new System.Collections.Generic.List<UnityEngine.Coroutine>();
				// Page 0 is already loaded, so pages 1 through maxSplit-1 are requested. For
				// example, maxSplit 4 starts three tasks, for pages 1, 2 and 3. All of them are
				// started here and run concurrently, each adding its page to pages.
				for (int page = 1; page < locals.response.maxSplit; page++) {
					tasks.Add(CommonApi.ListupBagStartTask(page, pages));
				}
				this.taskIndex = 0;
				break;
			case 2u:
				taskIndex++;
				break;
			default:
				return false;
			}
			// Yields each started coroutine in start order; on resume, case 2 advances taskIndex
			// until every task has finished.
			if (taskIndex < tasks.Count) {
				current = tasks[taskIndex];
				if (!disposing) {
					state = 2;
				}
				return true;
			}
			// Pages are added to the list in completion order, so sorting by splitIdx restores
			// page order. Subtracting the two indexes is enough for small split counts.
			this.pages.Sort((InventoryListByPageResponsePacket a, InventoryListByPageResponsePacket b) => a.splitIdx - b.splitIdx);
			this.bags = new System.Collections.Generic.List<InventoryListResponsePacket.Bag>();
			// Page 0 goes first, then pages 1 and up in order. The capacity used is the one
			// reported by page 0.
			bags.AddRange(locals.response.dataS);
			for (int f = 0; f < pages.Count; f++) {
				bags.AddRange(pages[f].dataS);
			}
			result = CreateResponse();
			this.result.inBag = this.bags.ToArray();
			this.result.inBagItemCount = this.result.inBag.Length;
			this.result.inBagFrameCount = locals.response.capacity;
			if (dst != null) {
				dst (result);
			}
			state = -1;
			return false;
		}

		object System.Collections.Generic.IEnumerator<object>.Current {
			[DebuggerHidden]
			get {
				return current;
			}
		}

		object System.Collections.IEnumerator.Current {
			[DebuggerHidden]
			get {
				return current;
			}
		}
		[DebuggerHidden]
		public void Dispose()
		{
			disposing = true;
			state = -1;
		}
		[DebuggerHidden]
		public void Reset()
		{
			throw CreateNotSupported ();
		}
		internal static InventoryListByPageRequest CreateRequest(InventoryType type, int page) {
			return new InventoryListByPageRequest (type, page);
		}
		internal static InventoryListResponsePacket CreateResponse() {
			return new InventoryListResponsePacket ();
		}
		internal static System.NotSupportedException CreateNotSupported() {
			return new System.NotSupportedException ();
		}
		private sealed class fkq
		{
			internal InventoryListByPageResponsePacket response;
			internal fkp owner;
			internal void OnResponse(InventoryListByPageResponsePacket packet)
			{
				response = packet;
			}
		}
	}

	/// <summary>
	/// Closure for page collection. clgw appends an arrived page to the shared list, and clgx is a
	/// predicate that matches a page whose splitIdx equals idx.
	/// </summary>
	private sealed class fkr
	{
		internal System.Collections.Generic.List<InventoryListByPageResponsePacket> list;
		internal int idx;
		internal void clgw(InventoryListByPageResponsePacket page)
		{
			list.Add (page);
		}
		internal bool clgx(InventoryListByPageResponsePacket check)
		{
			return check.splitIdx == idx;
		}
	}

	private sealed partial class fks : System.Collections.Generic.IEnumerator<object>, System.IDisposable, System.Collections.IEnumerator
	{
		/// <summary>
		/// bagList must be assigned before the first MoveNext; the loop reads it in case 0 and
		/// edits its entries in place at the end.
		/// </summary>
		internal System.Collections.Generic.List<UnityEngine.Coroutine> tasks;
		internal System.Collections.Generic.List<InventoryListResponsePacket.Bag> bagList;
		internal int taskIndex;
		internal object current;
		internal bool disposing;
		internal int state;
		private fkt locals;

		public bool MoveNext()
		{
			uint step = (uint)state;
			state = -1;
			switch (step) {
			case 0u:
				locals = new fkt();
				this.locals.clhm = this;
				this.locals.weaponDic = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
				this.locals.clothDic = new CompactDictionary<long, ItemInfoClothingResponsePacket>();
				this.tasks = new System.Collections.Generic.List<UnityEngine.Coroutine>();
				// Only items whose item data has isEquipUniqueInfo get a request; a weapon takes
				// the weapon path and the other branch is chosen by clhi.
				for (int b = 0; b < this.bagList.Count; b++) {
					ItemElement item = FindItem(GlobalResources.GLOBAL_RESOURCES.itemData, this.bagList[b].itemNo);
					if (!IsEquipUniqueInfo(item)) {
						continue;
					}
					if (IsWeapon(item)) {
						this.tasks.Add(StartTask(CommonUtil.GetWeaponUniqueInfo(this.bagList[b].itemUniqueNo, new System.Action<long, ItemInfoWeaponResponsePacket>(this.locals.clhn))));
					} else if (clhi(item)) {
						this.tasks.Add(StartTask(CommonUtil.GetClothUniqueInfo(this.bagList[b].itemUniqueNo, new System.Action<long, ItemInfoClothingResponsePacket>(this.locals.clho))));
					}
				}
				this.taskIndex = 0;
				break;
			case 1u:
				this.taskIndex = this.taskIndex + 1;
				break;
			default:
				return false;
			}
			// All requests were started in case 0, so this only waits for each one in turn; with
			// no tasks it goes straight to the merge.
			if (this.taskIndex < this.tasks.Count) {
				current = tasks[taskIndex];
				if (!disposing) {
					state = 1;
				}
				return true;
			}
			// Weapon data is checked first, so an item found in both dictionaries gets weapon
			// stats only. Items found in neither keep their original fields.
			for (int g = 0; g < this.bagList.Count; g++) {
				long uniqueNo = this.bagList[g].itemUniqueNo;
				if (GenericDictionaryExtention.ContainsKey<long, ItemInfoWeaponResponsePacket>(this.locals.weaponDic, uniqueNo)) {
					InventoryListResponsePacket.Bag i = this.bagList[g];
					ItemInfoWeaponResponsePacket weapon = this.locals.weaponDic[i.itemUniqueNo];
					i.weapon_type = weapon.weapon_type;
					i.upgrade_count = weapon.inUpgradeCount;
					i.min_atk = weapon.inMinATK;
					i.max_atk = weapon.inMaxATK;
					i.min_magatk = weapon.inMinMATK;
					i.max_magatk = weapon.inMaxMATK;
					i.adjusted_exp = weapon.adjusted_exp;
					i.element = weapon.element_no;
					i.slot_cap = weapon.slot_cap;
					i.slot_cnt = weapon.slot_cnt;
					i.slot_item_no = weapon.slot_item_no;
					// exp is derived from the whole weapon packet by clhj rather than copied from
					// a single field.
					i.exp = clhj(weapon);
					// Stores the edited copy back at index g, so the list holds the updated entry
					// even if Bag is a value type.
					this.bagList[g] = i;
				} else if (GenericDictionaryExtention.ContainsKey<long, ItemInfoClothingResponsePacket>(this.locals.clothDic, uniqueNo)) {
					InventoryListResponsePacket.Bag j = this.bagList[g];
					ItemInfoClothingResponsePacket cloth = this.locals.clothDic[j.itemUniqueNo];
					j.upgrade_count = cloth.inUpgradeCount;
					j.def = cloth.inDEF;
					j.magdef = cloth.inMDEF;
					j.adjusted_exp = cloth.adjusted_exp;
					j.element = cloth.element_no;
					j.slot_cap = cloth.slot_cap;
					j.slot_item_no = cloth.slot_item_no;
					j.slot_cnt = cloth.slot_cnt;
					j.exp = clhk(cloth);
					// Writes back the clothing stats in the same way; only defence-related fields
					// and slots change, and weapon_type and attack values are left as they were.
					this.bagList[g] = j;
				}
			}
			state = -1;
			return false;
		}

		object System.Collections.Generic.IEnumerator<object>.Current {
			[DebuggerHidden]
			get {
				return current;
			}
		}

		object System.Collections.IEnumerator.Current {
			[DebuggerHidden]
			get {
				return current;
			}
		}
		[DebuggerHidden]
		public void Dispose()
		{
			disposing = true;
			state = -1;
		}
		[DebuggerHidden]
		public void Reset()
		{
			throw clhl ();
		}
		/// <summary>
		/// Looks the bag entry's itemNo up in the global item data.
		/// </summary>
		internal static ItemElement FindItem(ItemData data, int itemNo) {
			return data.find (itemNo);
		}
		internal static bool IsEquipUniqueInfo(ItemElementBase item) {
			return item.isEquipUniqueInfo;
		}
		internal static bool IsWeapon(ItemElementBase item) {
			return item.isWeapon;
		}
		/// <summary>
		/// Starts the routine on the shared runner and returns the Coroutine handle, which MoveNext
		/// later yields to wait on it.
		/// </summary>
		internal static UnityEngine.Coroutine StartTask(System.Collections.IEnumerator routine) {
			return CommonUtilBase.StartCoroutine (routine);
		}
	}
}
