using System;
using System.Collections;
using System.Collections.Generic;

namespace PaidShop
{
	/// <summary>
	/// Sale state for one lottery: availability, end time, draw sets, prizes already won, prize
	/// stock and free draws left. It is filled from a server JSON reply.
	/// </summary>
	public class GachaSaleStatus
	{
		public int gacha_id;
		public bool is_purchase_available;
		public DateTime? purchase_end_date;
		public GachaSet[] gacha_set;
		public int[] acquired_gacha_prize;
		public int[] gacha_prize;
		public int[] gacha_prize_stock;
		public int free_remaining;
		
		public GachaSaleStatus()
		{
		}

		public void SetData(JSONObject json)
		{
			// A missing or unparseable end date gives null.
			JSONObject field = GetJsonField(json, Module.gwn<string>(3919873600u));
			if (field == null)
			{
				this.purchase_end_date = default(DateTime?);
			}
			else
			{
				string str = field.str;
				DateTime dateTime;
				if (!DateTime.TryParse(str, out dateTime))
				{
					this.purchase_end_date = default(DateTime?);
				}
				else
				{
					// A parsed date is moved to 23:59 of that day so the sale stays open all day,
					// e.g. a midnight value becomes 23:59 on the same date. This assumes the
					// server sends a date with no time; any time part is pushed forward the same
					// way.
					this.purchase_end_date = new DateTime?(dateTime.AddHours(23.0).AddMinutes(59.0));
				}
			}
			field = GetJsonField(json, Module.gwp<string>(3650096095u));
			// Fields absent from the reply keep their earlier values. A reused object can
			// therefore carry values from a previous reply.
			if (field != null)
			{
				this.is_purchase_available = field.b;
			}
			field = GetJsonField(json, Module.gwp<string>(2904994471u));
			// An absent or empty list leaves gacha_set as it was, which is null on a fresh object.
			if (field != null && field.list.Count != 0)
			{
				int count = field.list.Count;
				this.gacha_set = new GachaSet[count];
				int i = 0;
				while (i < count)
				{
					JSONObject jsonobject = field.list[i] as JSONObject;
					this.gacha_set[i] = new GachaSet();
					this.gacha_set[i].SetData(jsonobject);
					i++;
				}
				if (this.gacha_set.Length > 1)
				{
					List<GachaSet> list = new List<GachaSet>(this.gacha_set);
					// Sorts sets by stack, largest first, e.g. stacks 1, 10, 5 become 10, 5, 1.
					// This happens only when there are two or more sets.
					list.Sort((GachaSet set1, GachaSet set2) =>
					{
						return set2.stack - set1.stack;
					});
					this.gacha_set = list.ToArray();
				}
			}
			field = json.GetField(Module.gwn<string>(575264742u));
			if (field != null && field.list.Count != 0)
			{
				int count = field.list.Count;
				this.acquired_gacha_prize = new int[count];
				int j = 0;
				while (j < count)
				{
					JSONObject jsonobject2 = field.list[j] as JSONObject;
					JSONObject field2 = jsonobject2.GetField(Module.gwn<string>(527235727u));
					if (field2 != null)
					{
						// An entry without the id field keeps 0 at its index, so the array length
						// always matches the server list.
						this.acquired_gacha_prize[j] = (int)field2.n;
					}
					j++;
				}
			}
			// Unlike the lists above, an empty prize list is not skipped, so it gives zero-length
			// arrays. gacha_prize and gacha_prize_stock always have the same length, and the same
			// index refers to the same prize.
			field = json.GetField(Module.gwn<string>(3117307384u));
			if (field != null)
			{
				int count = field.list.Count;
				this.gacha_prize = new int[count];
				this.gacha_prize_stock = new int[count];
				int j = 0;
				while (j < count)
				{
					JSONObject jsonobject2 = field.list[j] as JSONObject;
					JSONObject field2 = jsonobject2.GetField(Module.gwl<string>(1168775937u));
					if (field2 != null)
					{
						// As above, a missing field leaves 0 rather than shifting later entries.
						this.gacha_prize[j] = (int)field2.n;
					}
					field2 = jsonobject2.GetField(Module.gwn<string>(2709814842u));
					if (field2 != null)
					{
						this.gacha_prize_stock[j] = (int)field2.n;
					}
					j++;
				}
			}
			field = json.GetField(Module.gwp<string>(585960099u));
			if (field != null)
			{
				this.free_remaining = (int)field.n;
			}
			field = json.GetField(Module.gwm<string>(2112851816u));
			if (field != null)
			{
				this.gacha_id = (int)field.n;
			}
		}

		internal static JSONObject GetJsonField(JSONObject json, string key)
		{
			return json.GetField(key);
		}
	}

	/// <summary>
	/// Result of a lottery draw. It can be filled from a JSON reply or from a draw response packet,
	/// and it maps the server's purchase code to a PurchaseResult.
	/// </summary>
	public class GachaPurchaseInfo
	{
		private static Dictionary<string, int> purchaseCodeMap;

		internal static JSONObject GetJsonField(JSONObject json, string key)
		{
			return json.GetField(key);
		}

		internal static string ReplaceText(string text, string oldValue, string newValue)
		{
			return text.Replace(oldValue, newValue);
		}

		internal static string UnescapeText(string text)
		{
			return Uri.UnescapeDataString(text);
		}

		internal static int GetListCount(ArrayList list)
		{
			return list.Count;
		}

		internal static object GetListItem(ArrayList list, int index)
		{
			return list[index];
		}

		public string purchase_code;
		public int gacha_id;
		public string name;
		public string category;
		public int revolving;
		public int coin_remaining;
		public int gacha_ticket_remaining;
		public int gacha_price;
		public int gacha_ticket_price;
		public int purchase_price;
		public int purchase_gacha_ticket;
		public string purchase_datetime;
		/// <summary>
		/// The list is created up front, so both SetData overloads append to it. Calling SetData
		/// twice on one object gathers prizes from both replies.
		/// </summary>
		public List<GachaProductObtain> gacha_prize = new List<GachaProductObtain>();

		public void SetData(JSONObject json)
		{
			JSONObject field = GetJsonField(json, Module.gwn<string>(3919873600u));
			if (field != null)
			{
				this.purchase_code = field.str;
			}
			field = GetJsonField(json, Module.gwp<string>(2173098535u));
			if (field != null)
			{
				this.gacha_id = (int)field.n;
			}
			field = GetJsonField(json, Module.gwl<string>(3705529793u));
			if (field != null)
			{
				// The name is processed in order: substitution first, then URL-unescaping, then
				// line-break handling. The substitution runs before unescaping so that decoded
				// text is not substituted again.
				this.name = PaidShopUtil.EnterReplace(UnescapeText(ReplaceText(field.str, Module.gwm<string>(1978817684u), Module.gwo<string>(164679920u))));
			}
			field = GetJsonField(json, Module.gwo<string>(1943202681u));
			if (field != null)
			{
				this.category = UnescapeText(ReplaceText(field.str, Module.gwp<string>(509360311u), Module.gwo<string>(164679920u)));
			}
			field = GetJsonField(json, Module.gwl<string>(2005810268u));
			if (field != null)
			{
				this.revolving = (int)field.n;
			}
			field = GetJsonField(json, Module.gwo<string>(3132511261u));
			if (field != null)
			{
				this.coin_remaining = (int)field.n;
			}
			field = GetJsonField(json, Module.gwp<string>(3637153841u));
			if (field != null)
			{
				this.gacha_ticket_remaining = (int)field.n;
			}
			field = GetJsonField(json, Module.gwl<string>(3541407232u));
			if (field != null)
			{
				this.gacha_price = (int)field.n;
			}
			field = GetJsonField(json, Module.gwp<string>(4252569491u));
			if (field != null)
			{
				this.gacha_ticket_price = (int)field.n;
			}
			field = GetJsonField(json, Module.gwp<string>(880725670u));
			if (field != null)
			{
				this.purchase_price = (int)field.n;
			}
			field = GetJsonField(json, Module.gwp<string>(573017845u));
			if (field != null)
			{
				this.purchase_gacha_ticket = (int)field.n;
			}
			field = GetJsonField(json, Module.gwp<string>(3821778536u));
			if (field != null)
			{
				this.purchase_datetime = field.str;
			}
			field = GetJsonField(json, Module.gwp<string>(2788514185u));
			if (field != null)
			{
				int num = 0;
				int num2 = GetListCount(field.list);
				// Each list entry becomes one prize, in server order.
				while (num < num2)
				{
					JSONObject json2 = GetListItem(field.list, num) as JSONObject;
					GachaProductObtain gachaProductObtain = new GachaProductObtain();
					gachaProductObtain.SetData(json2);
					this.gacha_prize.Add(gachaProductObtain);
					num++;
				}
			}
		}

		public void SetData(GameGachaDoResponse packet)
		{
			// A GACHAID_ERROR result maps to one code and every other result maps to a second
			// code. GetPurchaseResult later turns that code back into an outcome.
			this.purchase_code = ((packet.result == ServerApiResult.GACHAID_ERROR) ? Module.gwo<string>(1033859724u) : Module.gwm<string>(72481553u));
			int num = 0;
			while (num < packet.gain_item_infoS.Length)
			{
				GameGachaDoResponse.GainItemInfo gainItemInfo = packet.gain_item_infoS[num];
				// Adds one entry per unit of amount, e.g. amount 3 gives three identical entries.
				// An amount of zero or less adds nothing.
				for (int i = 0; i < gainItemInfo.amount; i++)
				{
					GachaProductObtain gachaProductObtain = new GachaProductObtain();
					gachaProductObtain.SetData(gainItemInfo);
					this.gacha_prize.Add(gachaProductObtain);
				}
				num++;
			}
			num = 0;
			while (num < packet.gain_pet_infoS.Length)
			{
				GameGachaDoResponse.GainPetInfoSData gainPetInfo = packet.gain_pet_infoS[num];
				GachaProductObtain gachaProductObtain2 = new GachaProductObtain();
				gachaProductObtain2.SetData(new GameGachaDoResponse.GainPetInfo { pet_symbol_item_no = gainPetInfo.pet_symbol_item_no });
				this.gacha_prize.Add(gachaProductObtain2);
				num++;
			}
		}

		public GachaPurchaseInfo.PurchaseResult GetPurchaseResult()
		{
			string a = this.purchase_code;
			if (a != null)
			{
				// The code map is built lazily on first use and shared by all instances. There is
				// no locking around its creation.
				if (purchaseCodeMap == null)
				{
					purchaseCodeMap = new Dictionary<string, int>(11)
					{
						{
							Module.gwl<string>(1973769864u),
							0
						},
						{
							Module.gwo<string>(1830141297u),
							1
						},
						{
							Module.gwn<string>(1018367431u),
							10
						},
						{
							Module.gwo<string>(2674555110u),
							2
						},
						{
							Module.gwl<string>(2065106831u),
							3
						},
						{
							Module.gwm<string>(2983542843u),
							4
						},
						{
							Module.gwm<string>(2424329678u),
							5
						},
						{
							Module.gwp<string>(1003808800u),
							6
						},
						{
							Module.gwn<string>(982757284u),
							7
						},
						{
							Module.gwn<string>(3663878457u),
							8
						},
						{
							Module.gwl<string>(3906755100u),
							9
						}
					};
				}
				int num;
				// A null code, or a code that is not in the map, falls through to Non.
				if (purchaseCodeMap.TryGetValue(a, out num))
				{
					switch (num)
					{
					case 0:
						return GachaPurchaseInfo.PurchaseResult.PurchaseOk;
					case 1:
						return GachaPurchaseInfo.PurchaseResult.SaleNot;
					case 2:
						return GachaPurchaseInfo.PurchaseResult.PointShortage;
					case 3:
						return GachaPurchaseInfo.PurchaseResult.GachaTicketNot;
					case 4:
						return GachaPurchaseInfo.PurchaseResult.GachaTicketShortage;
					case 5:
						return GachaPurchaseInfo.PurchaseResult.FreeGachaNonExecutable;
					case 6:
						return GachaPurchaseInfo.PurchaseResult.FreeGachaNot;
					case 7:
						return GachaPurchaseInfo.PurchaseResult.GetProductImpossible;
					case 8:
						return GachaPurchaseInfo.PurchaseResult.PurchaseLimitOver;
					case 9:
						return GachaPurchaseInfo.PurchaseResult.IpAddressBlocked;
					case 10:
						return GachaPurchaseInfo.PurchaseResult.Fail;
					}
				}
			}
			return GachaPurchaseInfo.PurchaseResult.Non;
		}

		public enum PurchaseResult
		{
			/// <summary>
			/// Values start at 1, so a default of 0 matches no named outcome.
			/// </summary>
			PurchaseOk = 1,
			SaleNot,
			PointShortage,
			GachaTicketNot,
			GachaTicketShortage,
			FreeGachaNonExecutable,
			FreeGachaNot,
			GetProductImpossible,
			PurchaseLimitOver,
			IpAddressBlocked,
			Fail,
			Non
		}
	}

	/// <summary>
	/// Result of a direct product purchase. Only the purchase code is read.
	/// </summary>
	public class ProductPurchaseInfo
	{
		public string purchase_code;

		public void SetData(JSONObject json)
		{
			JSONObject field = GetJsonField(json, Module.gwm<string>(906389540u));
			if (field != null)
			{
				this.purchase_code = field.str;
			}
		}

		public ProductPurchaseInfo.PurchaseResult GetPurchaseResult()
		{
			string a = this.purchase_code;
			if (a != null)
			{
				// Codes are compared in order, by exact ordinal string equality, and the first
				// match wins. A null code was already sent to Non above.
				if (IsSame(a, Module.gwn<string>(2758186977u)))
				{
					return ProductPurchaseInfo.PurchaseResult.SaleNot;
				}
				if (IsSame(a, Module.gwo<string>(1830141297u)))
				{
					return ProductPurchaseInfo.PurchaseResult.PointShortage;
				}
				if (IsSame(a, Module.gwn<string>(77065804u)))
				{
					return ProductPurchaseInfo.PurchaseResult.PurchaseLimitOver;
				}
				if (IsSame(a, Module.gwp<string>(621617156u)))
				{
					return ProductPurchaseInfo.PurchaseResult.Fail;
				}
				if (IsSame(a, Module.gwl<string>(1973769864u)))
				{
					return ProductPurchaseInfo.PurchaseResult.PurchaseOk;
				}
			}
			// An unrecognised or missing code yields Non.
			return ProductPurchaseInfo.PurchaseResult.Non;
		}

		internal static JSONObject GetJsonField(JSONObject json, string key)
		{
			return json.GetField(key);
		}

		/// <summary>
		/// Ordinal, case-sensitive equality. Two nulls compare equal.
		/// </summary>
		internal static bool IsSame(string left, string right)
		{
			return left == right;
		}

		public enum PurchaseResult
		{
			PurchaseOk = 1,
			SaleNot,
			PointShortage,
			PurchaseLimitOver,
			Fail,
			Non
		}
	}
}
