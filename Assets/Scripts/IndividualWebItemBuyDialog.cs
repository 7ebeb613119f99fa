/*
 * Drives a purchase dialog for one shop item that is bought with coins through a web payment API.
 * Awake fills the labels and sets up focus. The InfoUpdate coroutine then checks shop maintenance,
 * fetches the coin balance, finds the product whose game_id equals m_ItemNo, and shows its icon,
 * price, stack and paid-type text. A Buy click runs ItemAvailableCheck, which checks bag slots,
 * weight and coins, then either calls ItemBuyTask or offers the coin purchase page. Every path
 * that closes the dialog calls m_Result first and then destroys the GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Subclasses set m_ItemNo and may set the situation before starting InfoUpdate. They can override
/// the virtual coroutines and result handlers to change the flow.
/// </summary>
public class IndividualWebItemBuyDialog : UiPanelControl {
	[SerializeField] private UILabel m_BuyButtonLabel;
	[SerializeField] private UILabel m_BackButtonLabel;
	[SerializeField] private UILabel m_CoinBuyButtonLabel;
	[SerializeField] private UILabel m_CoinLabel;
	[SerializeField] private UILabel m_CoinTextLabel;
	[SerializeField] private UILabel m_ItemCountLabel;
	[SerializeField] private UILabel m_ItemCostLabel;
	[SerializeField] protected UILabel m_BuyItemNameLabel;
	[SerializeField] protected UILabel m_BuyItemDetailLabel;
	[SerializeField] protected UILabel paidTypeDiscLabel;
	[SerializeField] protected GameObject m_CoinBuyButtonObject;
	[SerializeField] private Transform m_ItemIconRoot;

	private readonly string URL_BUYCOIN_PAGE = "<a href=\"" + GameConstants.COIN_BUY_WEB_PAGE + "\">" + "\n" + StringTable.GetStringTable(StringTable.TableData.COIN_BUY_PAGE_LINK_TEXT) + "<color=#AAAAFF> " + StringTable.GetStringTable(StringTable.TableData.COIN_BUY_PAGE_LINK_HERE) + "</color></a>";

	/// <summary>
	/// GetSituationCode turns each value into the same-named string. NOT_SITUATION, and any value
	/// it does not list, such as ADD_FRIEND and ENUM_COUNT, become an empty string.
	/// </summary>
	public enum ProductSituationCodeType {
		NOT_SITUATION,
		character_death,
		confirm_treasure,
		character_select,
		warehouse_normal,
		warehouse_premium,
		model_room,
		second_job_change,
		hair_salon,
		quest_open,
		dp_repair,
		inventory_expand,
		furniture_create,
		farm,
		ADD_FRIEND,
		ENUM_COUNT,
	};

	/// <summary>
	/// Setter-only wrappers that write straight into the bound labels. Nothing is cached, so the
	/// labels must already be assigned in the inspector.
	/// </summary>
	protected string item_count_text {
		set { m_ItemCountLabel.text = value; }
	}
	protected string item_cost_text {
		set { m_ItemCostLabel.text = value; }
	}
	protected string coin_text {
		set { m_CoinLabel.text = value; }
	}
	protected int num_coin {
		get { return m_NumCoin; }
		set { m_NumCoin = value; }
	}
	protected ProductSituationCodeType product_situation{
		get { return m_ProductSituation; }
		set { m_ProductSituation = value; }
	}
	protected int item_weight {
		get { return m_ItemWeight; }
		set { m_ItemWeight = value; }
	}
	/// <summary>
	/// Coin balance from the last GetCoinInfo call. It is compared with the product price both in
	/// InfoUpdate and before buying.
	/// </summary>
	private int m_NumCoin;
	/// <summary>
	/// Weight of one unit of the product, copied from item data in InfoUpdate. ItemAvailableCheck
	/// adds it to the bag weight.
	/// </summary>
	private int m_ItemWeight;
	/// <summary>
	/// Game item id used as the key. It must be set before InfoUpdate, because products and bag
	/// entries are matched against it.
	/// </summary>
	protected int m_ItemNo;
	/// <summary>
	/// Stays null until a product with a matching game_id is found. ItemAvailableCheck and
	/// ItemBuyTask read it without a null check, so they rely on InfoUpdate having succeeded.
	/// </summary>
	protected ACShopProductData m_ProductItem;
	/// <summary>
	/// Called without a null check on every close path, so the opener must assign it before any
	/// close can happen.
	/// </summary>
	public System.Action<GameConstants.WindowResult> m_Result;
	/// <summary>
	/// Gates BackTask. OnClickTask clears it when Buy starts, and each branch of the buy flow sets
	/// it again so Back works after the flow ends.
	/// </summary>
	private bool m_canClose;
	protected ItemIcon itemIcon;
	private ProductSituationCodeType m_ProductSituation = ProductSituationCodeType.NOT_SITUATION;

	/// <summary>
	/// Only prepares static UI. Product data is loaded later, when InfoUpdate is run as a
	/// coroutine. When the shop is flagged as ignored, the coin-buy button is hidden.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		m_BuyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BUY_ITEM);
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BACK);
		m_CoinBuyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SHOP_COIN_BUY);
		if (AcShopManager.ignore_ac_shop || AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop) {
			m_CoinBuyButtonObject.SetActive(false);
		}
		m_CoinLabel.text = StringTable.GetStringTable(StringTable.TableData.THE_NUMBER_OF_COIN);
		m_CoinTextLabel.text = StringTable.GetStringTable(StringTable.TableData.THE_NUMBER_OF_COIN);
		itemIcon = ItemIcon.Create(m_ItemIconRoot);
		paidTypeDiscLabel.text = string.Empty;
		m_canClose = true;
		SetFocus();
	}
	/// <summary>
	/// Shared failure exit. It removes the connecting overlay and shows a generic error window.
	/// Closing that window reports OK, not Cancel, and then destroys the dialog.
	/// </summary>
	protected void FaildExec() {
		CommonUtilBase.DeleteConnectDialog();
		OkWindowExec.Create(
		res => {
			m_Result(GameConstants.WindowResult.OK);
			Destroy(gameObject);;
		},
		StringTable.SystemUI38,
		StringTable.SystemUI1, true, false);
	}
	protected void SetStuetion(ProductSituationCodeType situationCodeType) {
		m_ProductSituation = situationCodeType;
	}

	/// <summary>
	/// Each network step writes its outcome into get_res through a callback. The coroutine checks
	/// get_res after each yield and exits through FaildExec on the first failure, so later steps
	/// never run with stale data.
	/// </summary>
	protected virtual IEnumerator InfoUpdate() {
		CommonUtilBase.CreateConnectDialog();
		bool get_res = false;
		int paidType = 0;
		var isMaintenance = false;
		//メンテナンスチェックを行う
		yield return GetIsACShopMaintenance((isMainte, errorMsg) => {
			isMaintenance = isMainte;
			get_res = (errorMsg == null);
		});
		//エラー
		if (!get_res) {
			FaildExec();
			yield break;
		}
		//メンテナンス中
		if (isMaintenance) {
			CommonUtilBase.DeleteConnectDialog();
			OkWindowExec.Create(
				res => {
					m_Result(GameConstants.WindowResult.OK);
					Destroy(gameObject);
				},
				StringTable.GetStringTable(StringTable.TableData.AC_SHOP_MAINTENANCE_TITLE),
				StringTable.GetStringTable(StringTable.TableData.AC_SHOP_MAINTENANCE_MESSAGE), true, false);
			yield break;
		}
		//現在の所持コインを取得する
		yield return GachaWindowManager.GetCoinInfo((coin, res) => {
			m_NumCoin = coin;
			m_CoinLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SHOP_NUMBER_FORMAT), m_NumCoin);
			get_res = res;
		}, this);
		//エラー
		if (!get_res) {
			FaildExec();
			yield break;
		}

		//商品情報
		m_ProductItem = null;
		// A situation code queries the situations endpoint once. Otherwise the paged product list
		// is searched page by page until a match is found.
		if (m_ProductSituation != ProductSituationCodeType.NOT_SITUATION) {
			JSONObject situation_obj = null;
			yield return GetSituationProduct(GetSituationCode(m_ProductSituation), (arg1, isOK) => {
				situation_obj = arg1;
				get_res = isOK;
			});
			if (situation_obj == null || !get_res) {
				FaildExec();
				yield break;
			}
			foreach (JSONObject f in situation_obj.list) {
				CompactDictionary<string, string> g = f.ToCompactDictionary();
				if (g == null) {
					continue;
				}
				// int.Parse throws if game_id or any later numeric field is missing or not a
				// number. Entries that fail ToCompactDictionary are skipped instead.
				int h = int.Parse(g["game_id"]);
				if (m_ItemNo != h) {
					continue;
				}
				m_ProductItem = new ACShopProductData();
				m_ProductItem.product_id = int.Parse(g["product_id"]);
				m_ProductItem.game_id = int.Parse(g["game_id"]);
				// Turns each "0x" into "%" so that Uri.UnescapeDataString decodes the next two hex
				// digits as an escaped byte.
				m_ProductItem.category = Uri.UnescapeDataString(g["category"].Replace("0x", "%"));
				m_ProductItem.price = int.Parse(g["price"]);
				m_ProductItem.stack = int.Parse(g["stack"]);
				if (g.ContainsKey("game_product_id")) {
					m_ProductItem.game_product_id = int.Parse(g["game_product_id"]);
				}
				// The paid type comes from the numPerPage field of the entry. The switch near the
				// end of this method reads it.
				paidType = int.Parse(g["numPerPage"]);
				break;
			}
		} else {
			JSONObject response_obj = null;
			int pagenum = 0;
			yield return GetProductNum((arg1, arg2) => {
				pagenum = arg1;
				get_res = arg2;
			});
			if (get_res == false) {
				FaildExec();
				yield break;
			}
			// Pages are 1-based. A page count of 0 skips the loop, leaves m_ProductItem null, and
			// ends in FaildExec below.
			for (int page = 1; page <= pagenum; page++) {
				yield return GetProduct(page, (arg1,arg2) => {
					response_obj = arg1;
					get_res = arg2;
				});
				if(response_obj == null || !get_res){
					FaildExec();
					yield break;
				}
				ArrayList list = response_obj.list;

				foreach(JSONObject f in list) {
					CompactDictionary<string, string> g = f.ToCompactDictionary();
					if(g == null){
						continue;
					}
					int h = int.Parse(g["game_id"]);
					if (m_ItemNo != h) {
						continue;
					}
					m_ProductItem = new ACShopProductData();
					m_ProductItem.product_id = int.Parse(g["product_id"]);
					m_ProductItem.game_id = int.Parse(g["game_id"]);
					m_ProductItem.category = Uri.UnescapeDataString(g["category"].Replace("0x", "%"));
					m_ProductItem.price = int.Parse(g["price"]);
					m_ProductItem.stack = int.Parse(g["stack"]);
					if (g.ContainsKey("game_product_id")) {
						m_ProductItem.game_product_id = int.Parse(g["game_product_id"]);
					}
					paidType = int.Parse(g["numPerPage"]);
					break;
				}
				// Stops paging once the inner loop has found the product, so no further requests
				// are sent.
				if (m_ProductItem != null) {
					break;
				}
			}
		}
		if (m_ProductItem == null) {
			FaildExec();
			yield break;
		}

		//設置
		ItemElement itemObj = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ProductItem.game_id);
		// A product whose game_id is not in local item data cannot be shown, so it is treated as a
		// failure.
		if (itemObj == null) {
			FaildExec();
			yield break;
		}
		m_ItemWeight = itemObj.weight;

		itemIcon.SetItemInfo(itemObj);
		m_ItemCountLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SHOP_NUMBER_FORMAT), m_ProductItem.stack);
		m_ItemCostLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SHOP_PRICE_FORMAT), m_ProductItem.price);
		m_BuyItemNameLabel.text = itemObj.jpName;
		m_BuyItemDetailLabel.text = itemObj.jpDescription;

		// Only when the shop is ignored does a shortfall in coins close the dialog here. Otherwise
		// the shortfall is handled at Buy time by offering to buy coins.
		if (AcShopManager.ignore_ac_shop || AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop) {
			//所持コインが足りているか？
			if (m_NumCoin < m_ProductItem.price) {
				//足りていない
				CommonUtilBase.DeleteConnectDialog();
				OkWindowExec.Create(
				res => {
					m_Result(GameConstants.WindowResult.OK);
					Destroy(gameObject);
				},
				StringTable.GetStringTable(StringTable.TableData.SHOP_ERROR_TITLE),
				StringTable.GetStringTable(StringTable.TableData.SHOP_NOT_ENOUGH_COIN), true, false);
				yield break;
			}
		}
		// Example: 2 shows the free label and 3 the paid label. Any other value, including 0 when
		// nothing set it, shows the discount label.
		switch (paidType) {
			case 2: {
				paidTypeDiscLabel.text = StringTable.GetStringTable(StringTable.TableData.SHOP_PAID_TYPE_FREE);
				break;
			}
			case 3: {
				paidTypeDiscLabel.text = StringTable.GetStringTable(StringTable.TableData.SHOP_PAID_TYPE_PAID);
				break;
			}
			default: {
				paidTypeDiscLabel.text = StringTable.GetStringTable(StringTable.TableData.SHOP_PAID_TYPE_DISCOUNT);
				break;
			}
		}//switch
		CommonUtilBase.DeleteConnectDialog();
	}
	//コイン購入ページ作成
	private IEnumerator CreateCoinBuyPage() {
		bool get_res = false;
		CommonUtilBase.SetChildActiveRecursively(gameObject, false);
		yield return ACShopWindowManager.OpenBuyCoinPageWithBilling();
		CommonUtilBase.SetChildActiveRecursively(gameObject, true);
		CommonUtilBase.CreateConnectDialog();
		//現在の所持コインを取得する
		yield return GachaWindowManager.GetCoinInfo((coin, res) => {
			m_NumCoin = coin;
			m_CoinLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SHOP_NUMBER_FORMAT), m_NumCoin);
			get_res = res;
		}, this);
		if (get_res) {
			CommonUtilBase.DeleteConnectDialog();
		} else {
			FaildExec();
		}
	}

	//商品選択可能確認
	protected virtual IEnumerator ItemAvailableCheck() {
		// isSafeInventory is set only inside the inventory callback. If the callback never runs,
		// the item counts as not fitting.
		bool isSafeInventory = false;
		CommonUtilBase.CreateConnectDialog();
		//在庫サーチする
		yield return CommonApi.GetInventoryItemListStart(response => {
			int weight = 0;
			int useIndex = 0;
			InventoryListResponsePacket.Bag[] bags = response.inBag;
			// useIndex counts bags holding other items, and weight sums item weight times count.
			// Example: three bags, one already holding m_ItemNo, with 3 frames gives 2 < 3.
			// Weights 5×2 + 3×1 = 13, plus 4 for the item, gives 17, which passes a max of 20.
			for (var i = 0; i < bags.Length; ++i) {
				var bag = bags[i];
				if (m_ItemNo != bag.itemNo) {
					useIndex++;
				}
				ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
				if (item == null) {
					continue;
				}
				weight += item.weight * bag.itemCount;
			}
			// Bag entries with no item data are still counted in useIndex but add no weight.
			if (useIndex < response.inBagFrameCount && weight + m_ItemWeight <= PlayerController.inst.playerStatus.maxWeight) {
				isSafeInventory = true;
			}
		});
		CommonUtilBase.DeleteConnectDialog();
		// When the item does not fit, the dialog is hidden while the bag-discard window is open.
		// When that window closes, the dialog is shown again and Back is allowed, but the purchase
		// is not retried.
		if (!isSafeInventory) {
			yield return GuildManager.CreateOkWindowTask(
				StringTable.GetStringTable(StringTable.TableData.INVENTORY_FULL_TITLE),
				StringTable.GetStringTable(StringTable.TableData.INVENTORY_FULL_MESSAGE)
			);
			gameObject.SetActive(false);
			IndividualItemDestroyBagWindow.Create(res => {
				m_canClose = true;
				gameObject.SetActive(true);
			});
			yield break;
		}

		//所持コインが足りているか？
		if (m_NumCoin >= m_ProductItem.price) {
			// 商品購入
			yield return ItemBuyTask();
			m_canClose = true;
		} else {
			//足りていない
			bool isBuyCoin = false;
			YesNoExec window = YesNoExec.Create(
				res => {
					isBuyCoin = res;
				},
				StringTable.GetStringTable(StringTable.TableData.SHOP_COIN_BUY_CONFIRM_TITLE),
				StringTable.GetStringTable(StringTable.TableData.SHOP_COIN_BUY_CONFIRM_MESSAGE)
			);
			// Waits until the YesNo window is destroyed, because a destroyed Unity object converts
			// to false.
			yield return new WaitWhile(() => window);
			if (isBuyCoin) {
				yield return CreateCoinBuyPage();
			}
			m_canClose = true;
		}
	}

	/// <summary>
	/// Always buys a quantity of 1 of the loaded product_id. A transport error or an empty body
	/// goes to FaildExec. Otherwise the response's code field decides the outcome.
	/// </summary>
	protected virtual IEnumerator ItemBuyTask() {
		CommonUtilBase.CreateConnectDialog();
		// 商品購入
		var url = WWWUtil.GetWebAPIRequestParamBase();
		url += string.Format("&product_id={0}&quantity={1}", m_ProductItem.product_id, 1);
		string _wwwText = null;
		string _wwwError = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) => {
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, "/payment/api/v1/products/items/purchase", url, this);
		CommonUtilBase.DeleteConnectDialog();
		if (_wwwText == null || _wwwError != null) {
			FaildExec();
			yield break;
		}
		JSONObject json = new JSONObject(_wwwText);
		CompactDictionary<string, string> dic = json.ToCompactDictionary();
		ItemBuyResult(dic["code"]);
	}

	/// <summary>
	/// "0x0002" hands off to ItemBuyEnterExec. The other listed codes and null show an error and
	/// report Cancel. Any other code shows nothing, and the dialog stays open.
	/// </summary>
	protected virtual void ItemBuyResult(string code) {
		if (code == null) {
			OkWindowExec.Create(
			res => {
				m_Result(GameConstants.WindowResult.Cancel);
				Destroy(gameObject); ;
			},
			StringTable.GetStringTable(StringTable.TableData.SHOP_ERROR_TITLE),
			StringTable.GetStringTable(StringTable.TableData.SHOP_BUY_FAILED));
		}else if (code.Equals("0x0002")) {
			ItemBuyEnterExec();
		} else if (code.Equals("0x0003")) {
			OkWindowExec.Create(
				res => {
					m_Result(GameConstants.WindowResult.Cancel);
					Destroy(gameObject); ;
				},
				StringTable.GetStringTable(StringTable.TableData.SHOP_ERROR_TITLE),
				StringTable.GetStringTable(StringTable.TableData.SHOP_BUY_REJECTED));
		} else if (code.Equals("0x0004")) {
			OkWindowExec.Create(
				res => {
					m_Result(GameConstants.WindowResult.Cancel);
					Destroy(gameObject);; 
				},
				StringTable.GetStringTable(StringTable.TableData.SHOP_ERROR_TITLE),
				StringTable.GetStringTable(StringTable.TableData.SHOP_NOT_ENOUGH_COIN));
		} else if (code.Equals("0x0006")) {
			OkWindowExec.Create(
				res => {
					m_Result(GameConstants.WindowResult.Cancel);
					Destroy(gameObject);; 
				},
				StringTable.GetStringTable(StringTable.TableData.SHOP_ERROR_TITLE),
				StringTable.GetStringTable(StringTable.TableData.SHOP_BUY_FAILED));
		}
	}
	/// <summary>
	/// Reports Buy and closes. Subclasses can override it to do more after a successful purchase.
	/// </summary>
	protected virtual void ItemBuyEnterExec() {
		m_Result(GameConstants.WindowResult.Buy);
		Destroy(gameObject);
	}

	/// <summary>
	/// Each click starts a new coroutine. A second Buy click during the flow is not blocked here.
	/// </summary>
	public override void OnChildClick(GameObject component) {
		StartCoroutine(OnClickTask(component));
	}
	/// <summary>
	/// Dispatches on the clicked object's name, so these names must match the prefab. Any other
	/// name does nothing.
	/// </summary>
	protected virtual IEnumerator OnClickTask(GameObject component) {
		string component_name = component.gameObject.name;
		if (component_name == "Button_Buy") {
			m_canClose = false;
			yield return ItemAvailableCheck();
		} else if (component_name == "Button_back") {
			BackTask();
		} else if (component_name == "Button_CoinBuy") {
			//通常は、表示しないんだが・・・
			yield return CreateCoinBuyPage();
		}
	}
	public override void OnBackKey() {
		BackTask();
	}
	/// <summary>
	/// Ignored while m_canClose is false, so Back and the back key cannot close the dialog during a
	/// purchase.
	/// </summary>
	private void BackTask() {
		if (!m_canClose)
			return;

		m_Result(GameConstants.WindowResult.Cancel);
		Destroy(gameObject);
	}
	protected void SetFocus() {
		List<GameObject> list = GetFocusObjList();
		UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
	}
	/// <summary>
	/// The coin-buy button is always added first, even when Awake has hidden it. The back button is
	/// added whenever its label exists.
	/// </summary>
	protected List<GameObject> GetFocusObjList() {
		List<GameObject> focusObj = new List<GameObject>();
		focusObj.Add(m_CoinBuyButtonObject);
		if (m_BuyButtonLabel != null) {
			focusObj.Add(m_BuyButtonLabel.transform.parent.gameObject);
			focusObj.Add(m_BackButtonLabel.transform.parent.gameObject);
		} else if (m_BackButtonLabel != null) {
			focusObj.Add(m_BackButtonLabel.transform.parent.gameObject);
		}
		return focusObj;
	}

	/// <summary>
	/// Page count is read as the numeric value of the "meta" field. A missing field or a failed
	/// request reports (0, false).
	/// </summary>
	protected IEnumerator GetProductNum(Action<int, bool> dst) {
		var url = WWWUtil.GetWebAPIRequestParamBase();
		string _wwwText = null;
		string _wwwError = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) => {
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, "/payment/api/v1/products/items", url, this);
		if (_wwwText == null || _wwwError != null) {
			dst(0, false);
		} else {
			JSONObject json = new JSONObject(_wwwText);
			JSONObject pageObj = json.GetField("meta");
			if (pageObj == null) {
				dst(0, false);
			} else {
				int pagenum = (int)pageObj.n;
				dst(pagenum, true);
			}
		}
	}
	/// <summary>
	/// Appends the 1-based page number to the request. It returns the raw JSON, and the caller
	/// reads its list.
	/// </summary>
	protected IEnumerator GetProduct(int page, Action<JSONObject, bool> dst) {
		var url = WWWUtil.GetWebAPIRequestParamBase();
		url += "&page=" + page.ToString();
		string _wwwText = null;
		string _wwwError = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) => {
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, "/payment/api/v1/products/items", url, this);
		if (_wwwText == null || _wwwError != null) {
			dst(null, false);
		} else {
			JSONObject json = new JSONObject(_wwwText);
			dst(json, true);
		}
	}
	/// <summary>
	/// Same request and result pattern as GetProduct, but keyed by situation code on the situations
	/// endpoint.
	/// </summary>
	protected IEnumerator GetSituationProduct(string situationCode, Action<JSONObject, bool> dst) {
		var url = WWWUtil.GetWebAPIRequestParamBase();
		url += "&situation_code=" + situationCode;
		string _wwwText = null;
		string _wwwError = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) => {
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, "/payment/api/v1/products/items/situations", url, this);
		if (_wwwText == null || _wwwError != null) {
			dst(null, false);
		} else {
			JSONObject json = new JSONObject(_wwwText);
			dst(json, true);
		}
	}
	/// <summary>
	/// Reports (false, error) when the request fails, and (false, exception text) when
	/// under_maintenance cannot be parsed as a bool. The caller treats any non-null message as
	/// failure, not as "not in maintenance".
	/// </summary>
	protected IEnumerator GetIsACShopMaintenance(Action<bool, string> result) {
		string _wwwText = null;
		string _wwwError = null;
		var url = WWWUtil.GetWebAPIRequestParamBase();
		yield return WWWUtil.WebAPIRequestTask((text, error, status) => {
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, "/payment/api/v1/maintenance", url, this);
		if (_wwwText == null || _wwwError != null) {
			result(false, _wwwError);
		} else {
			JSONObject json = new JSONObject(_wwwText);
			CompactDictionary<string, string> dic = json.ToCompactDictionary();
			bool isMaintenance = false;
			try {
				isMaintenance = bool.Parse(dic["under_maintenance"]);
			} catch (Exception ex) {
				result(false, ex.ToString());
				yield break;
			}
			result(isMaintenance, null);
		}
	}
	/// <summary>
	/// Gives the query value for the situations endpoint. Each listed value returns its own name,
	/// and the fallback return covers unlisted values.
	/// </summary>
	public string GetSituationCode(ProductSituationCodeType situationCodeType) {
		switch (situationCodeType) {
			case ProductSituationCodeType.NOT_SITUATION:{
				return string.Empty;
			}
			case ProductSituationCodeType.character_death: {
				return "character_death";
			}
			case ProductSituationCodeType.confirm_treasure: {
				return "confirm_treasure";
			}
			case ProductSituationCodeType.character_select: {
				return "character_select";
			}
			case ProductSituationCodeType.quest_open: {
				return "quest_open";
			}
			case ProductSituationCodeType.inventory_expand: {
				return "inventory_expand";
			}
			case ProductSituationCodeType.furniture_create: {
				return "furniture_create";
			}
			case ProductSituationCodeType.second_job_change: {
				return "second_job_change";
			}
			case ProductSituationCodeType.farm: {
				return "farm";
			}
			case ProductSituationCodeType.hair_salon: {
				return "hair_salon";
			}
			case ProductSituationCodeType.dp_repair: {
				return "dp_repair";
			}
			case ProductSituationCodeType.warehouse_normal: {
				return "warehouse_normal";
			}
			case ProductSituationCodeType.warehouse_premium: {
				return "warehouse_premium";
			}
			case ProductSituationCodeType.model_room: {
				return "model_room";
			}
		}
		return string.Empty;
	}
}
