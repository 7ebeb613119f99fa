/*
 * Opens in-game web views for cash-shop charging and a Facebook reward, fetches item detail
 * packets from the server, and builds a purchase URL from an item's stats. The web-view coroutines
 * put up a touch mask, poll once per frame until the view closes, then destroy the view and remove
 * the mask. Item lookups work the same way each time: they send a request and subscribe a handler
 * that keeps only the reply whose inUniqueNo matches. They wait for that reply, unsubscribe, and
 * pass the packet to a callback. GetPurchseUrl chains one of these lookups, reads stat fields by
 * name through reflection, and sends parallel arrays to GetPurchaseUrl.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;

public partial class CommonUtil : CommonApiBase
{
	public static IEnumerator WebBankCharge(System.Action<bool> dst, System.Action<YesNoWindow.YES_NO> callback)
	{
		WebViewShopWindow currentWebView = null;

		// The mask is created before the view and removed only after the view is destroyed, so the
		// UI underneath cannot be touched while the shop page is open.
		CommonUtil.CreateUITouchMask(-400);

		currentWebView = WebViewShopWindow.LoginWebShop(CommonUrl.HTML_URL + "cashshop/?dlg=1", -500.0f);

		// The loop also ends if LoginWebShop returned null or the view was destroyed, because
		// Unity's overloaded null check is true for destroyed objects.
		while(currentWebView != null && currentWebView.IsOpenWebView == true)
		{
			yield return null;
		}

		// Without this guard, reading gameObject from a null view would throw.
		if(currentWebView != null)
			GameObject.Destroy(currentWebView.gameObject);
		currentWebView = null;

		CommonUtil.RemoveUITouchMask();
	}

	/// <summary>
	/// Same flow as WebBankCharge; only the page and its query flags differ.
	/// </summary>
	public static IEnumerator WebBillingCharge(System.Action<bool> dst, System.Action<YesNoWindow.YES_NO> callback)
	{
		WebViewShopWindow currentWebView = null;

		CommonUtil.CreateUITouchMask(-400);

		currentWebView = WebViewShopWindow.LoginWebShop(CommonUrl.HTML_URL + "cashshop/billing.php?privilix=1&dlg=1", -500.0f);

		while(currentWebView != null && currentWebView.IsOpenWebView == true)
		{
			yield return null;
		}

		if(currentWebView != null)
			GameObject.Destroy(currentWebView.gameObject);
		currentWebView = null;

		CommonUtil.RemoveUITouchMask();
	}

	public static IEnumerator FacebookGain(Action<bool> dst)
	{
		CommonUtil.CreateUITouchMask(-400);

		WebViewShopWindow currentWebView = null;
		// The view is built by hand here rather than through LoginWebShop, so its position, URL
		// and title are set before OpenWebView. The -500 depth is multiplied by the view's world z
		// scale.
		currentWebView = CreateUi("WEBVIEW_PREFAB_PATH").GetComponent<WebViewShopWindow>();
		currentWebView.transform.position = new Vector3(0.0f, 0.0f, -500.0f * currentWebView.transform.lossyScale.z);
		currentWebView.URL = CommonUrl.HTML_URL + "facebook/";

		string title = StringTable.GetStringTable(StringTable.TableData.FACEBOOK_TITLE);
		// When the reward was already taken, a separator literal and the already-gained text are
		// appended to the title.
		if (NetManager.inst.isFacebookGain)
			title = title + "TITLE_SEPARATOR" + StringTable.GetStringTable(StringTable.TableData.FACEBOOK_ALREADY_GAIN);

		currentWebView.TitleName = title;
		currentWebView.OpenWebView();

		// This loop has no null check, so the view must stay alive until IsOpenWebView turns
		// false.
		while(currentWebView.IsOpenWebView == true)
		{
			yield return null;
		}

		if(currentWebView != null && currentWebView.gameObject != null)
			Transform.Destroy(currentWebView.gameObject);
		currentWebView = null;

		// The server is asked only while the flag is false; once it is set, later calls just show
		// the page.
		if (NetManager.inst.isFacebookGain == false)
		{
			CommonUtilBase.CreateConnectDialog();
			// Records whether a session was already open, so that EndAuth below ends only a
			// session this method started.
			bool isLoggia = NetManager.inst.isLogin;
			yield return NetManager.inst.StartAuth();

			bool get = false;
			yield return NetManager.inst.ExchangePacket<FacebookGainResponse>(delegate(FacebookGainResponse response)
			{
				// ALREADY_GIFT_FACEBOOK also sets the flag so the claim is not repeated, but only
				// SUCCESS counts as a new gift and leads to the notice.
				if (response.result == ServerApiResult.SUCCESS || response.result == ServerApiResult.ALREADY_GIFT_FACEBOOK)
				{
					NetManager.inst.isFacebookGain = true;
				}

				if(response.result == ServerApiResult.SUCCESS)
				{
					get = true;
				}
			}, new FacebookGainRequest());

			if(isLoggia == false)
				NetManager.inst.EndAuth();

			CommonUtilBase.DeleteConnectDialog();

			if (get)
			{
				// The money-charge prefab hosts an OKWindow with auto-destroy set, and the
				// coroutine waits until that object is deactivated.
				GameObject obj = CreateUi(CommonUrl.UI_URL + "GameEnergy/Tab_Money_Charge_UI", CommonUrl.UI_PREFAB);

				OKWindow window = obj.AddComponent<OKWindow>();
				window.SetModal();
				window.SetAutoDestroyFlag(true);
				window.SetText(StringTable.GetStringTable(StringTable.TableData.NOTICE), StringTable.GetStringTable(StringTable.TableData.FACEBOOK_GAIN_REWARD));

				while (obj.activeSelf) yield return null;
			}
		}

		// The mask is removed last, after the exchange and any notice, so touches stay blocked
		// throughout.
		CommonUtil.RemoveUITouchMask();
	}

	public static void GetWeaponUniqueInfo(InventoryListResponsePacket.Bag bag, System.Action<CommonUtilBase.WeaponUniqueInfos> dst, bool bExistent = false)
	{
		// Sub types from 100 to 199 are weapons; for example, 150 fetches details by unique_no
		// first, and dst runs later than this method returns. Any other value, such as 200, goes
		// straight to the overload with a null packet. The weapon path always passes true as the
		// last argument.
		if (bag.sub_type >= 100 && bag.sub_type < 200)
		{	// weapon
			// The request runs on the shared coroutine holder; dst is called once the reply arrives.
			CommonUtilBase.StartCoroutine(GetWeaponUniqueInfo(bag.common_info.unique_no, delegate(long item_uid, ItemInfoWeaponResponsePacket response_packet) {
				GetWeaponUniqueInfo(bag, response_packet, dst, true);
			}));
		}
		else
			GetWeaponUniqueInfo(bag, null, dst);
	}

	/// <summary>
	/// Replies of other types, or for other unique numbers, are ignored; if no match ever arrives,
	/// the coroutine keeps waiting and the handler stays subscribed.
	/// </summary>
	public static IEnumerator GetWeaponUniqueInfo(long UniqueNo, System.Action<long, ItemInfoWeaponResponsePacket> dst)
	{
		ItemInfoWeaponResponsePacket weaponRes = null;

		NetManager.inst.SendPacket(new ItemInfoRequestPacket(UniqueNo), true);

        PacketRecieveHandler recieveHandler = delegate(PacketType packetType, ResponsePacket packet)
		{
			if(packet is ItemInfoWeaponResponsePacket)
			{
				if (((ItemInfoWeaponResponsePacket)packet).inUniqueNo == UniqueNo)
				{
					weaponRes = (ItemInfoWeaponResponsePacket)packet;
				}
			}
		};

		NetManager.inst.packetRecieveEvent += recieveHandler;
		while(weaponRes == null) yield return null;
		// Unsubscribing before dst runs stops the handler from seeing later packets.
		NetManager.inst.packetRecieveEvent -= recieveHandler;

		if (dst != null)
			dst(UniqueNo, weaponRes);
	}

	/// <summary>
	/// Same wait pattern as the weapon lookup, but the request is AuctionItemDetailRequest carrying
	/// display_no; the match is still made on inUniqueNo.
	/// </summary>
	public static IEnumerator GetAuctionWeaponUniqueInfo(long UniqueNo, long display_no, System.Action<long, ItemInfoWeaponResponsePacket> dst)
	{
		ItemInfoWeaponResponsePacket weaponRes = null;

		NetManager.inst.SendPacket(new AuctionItemDetailRequest(UniqueNo, display_no), true);
		PacketRecieveHandler recieveHandler = delegate(PacketType packetType, ResponsePacket packet)
		{
			if (packet is ItemInfoWeaponResponsePacket)
			{
				if (((ItemInfoWeaponResponsePacket)packet).inUniqueNo == UniqueNo)
				{
					weaponRes = (ItemInfoWeaponResponsePacket)packet;
				}
			}
		};

		NetManager.inst.packetRecieveEvent += recieveHandler;
		while (weaponRes == null) yield return null;
		NetManager.inst.packetRecieveEvent -= recieveHandler;

		if (dst != null)
			dst(UniqueNo, weaponRes);
	}

	/// <summary>
	/// 상품 구매 url 값 받아오기
	/// </summary>
	/// <param name="isWeapon">장비 상품 구매인지 여부</param>
	/// <param name="item_uid">인게임에서 사용한다고 가정한 상품의 unique_NO</param>
	public static IEnumerator GetPurchseUrl(bool isWeapon, long item_uid, System.Action<string> dst)
	{
		string result = "";

		// All work starts no earlier than the next frame.
		yield return null;

		const string tag_STR = "STR";
		const string tag_CON = "CON";
		const string ACC_DEX = "ACC_DEX";
		const string ACC_INT = "ACC_INT";
		const string ACC_STR = "ACC_STR";
		const string ACC_PER = "ACC_PER";
		const string ACC_WIS = "ACC_WIS";

		// Any mainType in this list maps to category and sub type 3000 below.
		int[] headEquipList = { 5, 6, 7, 8, 9, 12, 13, 17, 18, 19, 20};

		List<string> tagList = new List<string>();

		// These are parallel pairs: each raw value sits at the same index as its GetWeaponStastus
		// result.
		List<int> stat = new List<int>();
		List<int> status = new List<int>();

		List<int> eleStat = new List<int>();
		List<int> elestatus = new List<int>();
		
		List<int> accStat = new List<int>();
		List<int> accElestatus = new List<int>();

		List<int> noteList = new List<int>();
		List<int> optionList = new List<int>();
		List<int> attributeList = new List<int>();

		// Both objects are created up front, so the kind that is not looked up is a default object
		// rather than null.
		NetUserWeaponData netuserWeaponData = new NetUserWeaponData();
		NetUserHeadEquipData netUserHeadEquipData = new NetUserHeadEquipData();

		if (isWeapon)
		{
			yield return GetWeaponUniqueInfo(item_uid,
				delegate(long _unique_no, ItemInfoWeaponResponsePacket response_packet)
				{
					netuserWeaponData = NetUserWeaponData.MakeData(response_packet);
				});
		}
		else
		{
			yield return GetHeadEquipUniqueInfo(item_uid,
				delegate (long _unique_no, ItemInfoHeadEquipResponsePacket response_packet)
				{
					netUserHeadEquipData = NetUserHeadEquipData.MakeData(response_packet);
				}
			);
		}

		int itemCategory;
		int subType;
		long levelUp;

		//머리 부위는 mainType , subType, Category 다름

		if (isWeapon)
		{
			// Integer division gives the hundreds part; for example, weaponType 153 gives category
			// 1 and sub type 153.
			itemCategory = netuserWeaponData.weaponType / 100;
			subType = netuserWeaponData.weaponType;
			levelUp = netuserWeaponData.level_up;
		}
		else
		{
			if (headEquipList.Contains(netUserHeadEquipData.mainType) == true)
			{
				itemCategory = 3000;
				subType = 3000;
			}
			else
			{
				itemCategory = netUserHeadEquipData.mainType;
				subType = netUserHeadEquipData.subType;
			}

			levelUp = netUserHeadEquipData.level_up;
		}

		FieldInfo[] infos;
		object monsterParam;

		if (isWeapon)
		{
			// The list indexes used below depend on the order in which GetFields returns the
			// fields.
			infos = typeof(NetUserWeaponData).GetFields();
			monsterParam = netuserWeaponData;
		}
		else
		{
			infos = typeof(NetUserHeadEquipData).GetFields();
			monsterParam = netUserHeadEquipData;
		}

		foreach (FieldInfo info in infos)
		{
			string fieldname = info.Name;

			// Each check is an independent prefix match. Every matched value is unboxed as Int64
			// before narrowing to int, so matched fields must be long.
			if (fieldname.StartsWith(tag_STR))
			{
				stat.Add((int)(Int64)info.GetValue(monsterParam));
				status.Add(CommonUtil.GetWeaponStastus(stat[stat.Count - 1]));
			}
			if (fieldname.StartsWith(tag_CON))
			{
				eleStat.Add((int)(Int64)info.GetValue(monsterParam));
				elestatus.Add(CommonUtil.GetWeaponStastus(eleStat[eleStat.Count - 1]));
			}
			if (fieldname.StartsWith(ACC_DEX))
			{
				accStat.Add((int)(Int64)info.GetValue(monsterParam));
				accElestatus.Add(CommonUtil.GetWeaponStastus(accStat[accStat.Count - 1]));
			}
			if (fieldname.StartsWith(ACC_INT))
			{
				accStat.Add((int)(Int64)info.GetValue(monsterParam));
				accElestatus.Add(CommonUtil.GetWeaponStastus(accStat[accStat.Count - 1]));
			}
			if (fieldname.StartsWith(ACC_STR))
			{
				accStat.Add((int)(Int64)info.GetValue(monsterParam));
				accElestatus.Add(CommonUtil.GetWeaponStastus(accStat[accStat.Count - 1]));
			}
			if (fieldname.StartsWith(ACC_PER))
			{
				accStat.Add((int)(Int64)info.GetValue(monsterParam));
				accElestatus.Add(CommonUtil.GetWeaponStastus(accStat[accStat.Count - 1]));
			}
			if (fieldname.StartsWith(ACC_WIS))
			{
				accStat.Add((int)(Int64)info.GetValue(monsterParam));
				accElestatus.Add(CommonUtil.GetWeaponStastus(accStat[accStat.Count - 1]));
			}
		}

		// At least one field with the CON prefix must have been read, or indexing throws.
		int CON = eleStat[0];

		int[] tagValueList;

		if (isWeapon)
		{
			// Weapons use the first STR status, the raw CON value and five accessory statuses, so
			// at least five ACC fields are needed.
			tagValueList = new int[]
			{
				status[0],
				CON,
				accElestatus[0], // 명목ci
				accElestatus[1], // 가중ci
				accElestatus[2], // 체력ci
				accElestatus[3], // 명목pci
				accElestatus[4], // 가중ci
			};
		}
		else
		{
			// Head equipment uses raw STR values at indexes 1 to 5, so six STR fields are needed.
			tagValueList = new int[]
			{
				stat[1],
				stat[2],
				stat[3],
				stat[4],
				stat[5],
			};
		}

		int[] noteIndex;

		if (isWeapon)
		{
			noteIndex = new int[]
			{
				netuserWeaponData.create_lot,
				netuserWeaponData.def_ability,
				netuserWeaponData.upgrade_catalyst_index,
				150971002 // 문구
			};
		}
        else
		{
			noteIndex = new int[]
			{
				netUserHeadEquipData.create_lot,
				netUserHeadEquipData.def_ability,
				150971002 // 문구
			};
		}

		// Min and max use the first three accessory values and the average uses the fourth and
		// fifth. For example, 10, 30, 20, 7, 8 give min 10, max 30 and average 7, because integer
		// division drops the .5.
		int accMin = Mathf.Min(accStat[0], accStat[1], accStat[2]);
		int accMax = Mathf.Max(accStat[0], accStat[1], accStat[2]);
		int accAv = (accStat[3] + accStat[4]) / 2;


		int[] optionIndex = new int[]
		{
			GetWeaponLevelUpGrade(levelUp),
			accMax,
			accMin,
			accAv
		};

		UnitWeaponPropertyTable weaponPTable = (UnitWeaponPropertyTable)TableManager.instance.GetTable("UnitWeaponPropertyTable");
		AccessorySavePropertyTable accessoryPTable = (AccessorySavePropertyTable)TableManager.instance.GetTable("AccessorySavePropertyTable");

		int accPropety = -1;
		// With the same example, accSum is 10+30+20 = 60.
		int accSum = accStat[0] + accStat[1] + accStat[2];

		if (isWeapon)
		{
			// The default is 100 plus the weapon property ID for the sub type; a matching range
			// row replaces it.
			accPropety = 100 + weaponPTable.GetID(subType);
			// Rows are tried in DataList order, and the first whose inclusive avr_stat_min to
			// avr_stat_max range holds accSum wins.
			foreach (KeyValuePair<int, Dictionary<string, string>> data in accessoryPTable.DataList)
			{
				int min = int.Parse(data.Value["avr_stat_min"]);
				int max = int.Parse(data.Value["avr_stat_max"]);

				if (accSum >= min && accSum <= max)
				{
					accPropety = int.Parse(data.Value["index"]);

					// 가중치로 인한 악서사리 타입 변경
					if (accPropety == 210)
					{
						// Ties go to the earlier value, so 30, 30, 20 gives 211.
						if(accMax == accStat[0])
						{
							accPropety = 211;
						}
						else if(accMax == accStat[1])
						{
							accPropety = 212;
						}
						else if(accMax == accStat[2])
						{
							accPropety = 213;
						}
					}

					break;
				}
			}
		}

		// accPropety is the last weapon attribute; for head equipment it stays -1 and is not sent.
		int[] attribute_Weapon = new int[]
		{
			100204001,
			100204002,
			100204003,
			100204004,
			100204005,
			100204006,
			100204007,
			100204010,
			accPropety
		};

		int[] attribute_HeadEquip = new int[]
		{
			100204001,
			100204002,
			100204003,
			100204004,
			100204005,
		};

		// tagList holds nine entries for both kinds: six tag names followed by three empty
		// strings.
		tagList.Add(tag_STR);
		tagList.Add(tag_CON);
		tagList.Add(ACC_DEX);
		tagList.Add(ACC_INT);
		tagList.Add(ACC_STR);
		tagList.Add(ACC_PER);

		tagList.Add("");
		tagList.Add("");
		tagList.Add("");

		if (isWeapon == true)
		{
			// Note codes pair by index with noteIndex: four pairs for weapons, three for head
			// equipment.
			noteList.Add(100205044);
			noteList.Add(100202025);
			noteList.Add(100203037);
			noteList.Add(150971002);

			optionList.Add(100201008);
			optionList.Add(100201012);
			optionList.Add(100201013);
			optionList.Add(100201014);

			attributeList.AddRange(attribute_Weapon);
		}
		else
		{
			noteList.Add(100205044);
			noteList.Add(100202025);
			noteList.Add(150971002);

			// The zero entries keep four option slots, so they line up with the four optionIndex
			// values.
			optionList.Add(100201008);
			optionList.Add(0);
			optionList.Add(0);
			optionList.Add(0);

			attributeList.AddRange(attribute_HeadEquip);
		}

		// Arrays are matched by position, so each code list must keep the order of its value
		// array. dst must not be null.
		result = GetPurchaseUrl(tagList.ToArray(), tagValueList, noteList.ToArray(), noteIndex, optionList.ToArray(), optionIndex, attributeList.ToArray(), 1);

		dst(result);
	}

	/// <summary>
	/// Walks the table rows in DataList order and returns next_level_upgrade_theme_index from the
	/// first row whose count exceeds level_up. For example, with counts 3, 6, 9 and level_up 5, it
	/// returns the second row's index. If no row matches, it returns the last row's index when
	/// level_up is at most 10, and 0 when level_up is above 10 or the table is empty.
	/// </summary>
	private static int GetWeaponLevelUpGrade(long level_up)
	{
		WeaponUpCatalystTableScript weaponUpCatalystTable = (WeaponUpCatalystTableScript)TableManager.GetTable<WeaponUpCatalystTableScript>();

		int count = 0;
		foreach (KeyValuePair<int, Dictionary<string, string>> info in weaponUpCatalystTable.DataList)
		{
			int _Level_up = int.Parse(info.Value["count"]);

			if (_Level_up > level_up)
				return int.Parse(info.Value["next_level_upgrade_theme_index"]);

			count = level_up > 10 ? 0 : int.Parse(info.Value["next_level_upgrade_theme_index"]);
		}

		return count;
	}

	public static IEnumerator GetHeadEquipUniqueInfo(long item_uid, System.Action<long, ItemInfoHeadEquipResponsePacket> dst)
	{
		ItemInfoHeadEquipResponsePacket headEquipRes = null;

		// Unlike the weapon lookup, it waits a frame before sending, matches
		// ItemInfoHeadEquipResponsePacket, and calls dst without a null check.
		yield return null;
		NetManager.inst.SendPacket(new ItemInfoRequestPacket(item_uid), true);
		PacketRecieveHandler recieveHandler = delegate (PacketType packetType, ResponsePacket packet)
		{
			if (packet is ItemInfoHeadEquipResponsePacket)
				if (((ItemInfoHeadEquipResponsePacket)packet).inUniqueNo == item_uid)
					headEquipRes = (ItemInfoHeadEquipResponsePacket)packet;
		};

		NetManager.inst.packetRecieveEvent += recieveHandler;
		while (headEquipRes == null)
			yield return null;
		NetManager.inst.packetRecieveEvent -= recieveHandler;

		dst(item_uid, headEquipRes);
	}
}
