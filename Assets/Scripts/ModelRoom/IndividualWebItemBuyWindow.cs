/*
 * Loads one shop product and fills the buy window with it. Init stores the result callback,
 * product id and situation code, then starts InfoUpdate. InfoUpdate shows a connect dialog and
 * runs its steps in order: maintenance check, coin balance, product lookup, item-data lookup, an
 * optional coin check, and label filling. A failed request or lookup goes to FaildExec and stops.
 * Maintenance or too few coins instead shows an OK window that reports OK and destroys this
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ModelRoom
{


public class IndividualWebItemBuyWindow : IndividualWebItemBuyDialog
{
	/// <summary>
	/// Id to search for; each returned entry's "id" field is compared to it.
	/// </summary>
	int m_product_id = 0;

	public IndividualWebItemBuyWindow() : base()
	{
	}

	/// <summary>
	/// Instantiates the dialog prefab under the UI root and returns its IndividualWebItemBuyWindow
	/// component.
	/// </summary>
	public static IndividualWebItemBuyWindow Create()
	{
		return CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, GameConstants.UI_ROOT_PATH, "ModelRoom/UI/IndividualWebItemBuyDialog", false).GetComponent<IndividualWebItemBuyWindow>();
	}

	/// <summary>
	/// Holds the product name only after InfoUpdate has filled the label.
	/// </summary>
	public string product_name { get { return m_BuyItemNameLabel.text; } }

	public void Init(System.Action<GameConstants.WindowResult> result, int product_id, IndividualWebItemBuyDialog.ProductSituationCodeType code)
	{
		m_Result = result;
		m_product_id = product_id;
		SetStuetion(code);
		StartCoroutine(InfoUpdate());
	}

	protected override IEnumerator InfoUpdate()
	{
		CommonUtilBase.CreateConnectDialog();
		m_ProductItem = null;
		// get_res is shared by every callback below and checked right after each yield.
		bool get_res = false;
		bool isMaintenance = false;

		yield return GetIsACShopMaintenance((isMainte, errorMsg) =>
		{
			isMaintenance = isMainte;
			// A null error message counts as success.
			get_res = errorMsg == null;
		});
		if (!get_res)
		{
			FaildExec();
			yield break;
		}
		if (isMaintenance)
		{
			CommonUtilBase.DeleteConnectDialog();
			OkWindowExec.Create((res) =>
			{
				m_Result(GameConstants.WindowResult.OK);
				Destroy(this.gameObject);
			}, StringTable.GetStringTable(StringTable.TableData.計画メンテナンス通知タイトル), StringTable.GetStringTable(StringTable.TableData.計画メンテナンス通知メッセージ), true, false);
			yield break;
		}

		yield return GachaWindowManager.GetCoinInfo((coin, res) =>
		{
			num_coin = coin;
			coin_text = string.Format(StringTable.GetStringTable(StringTable.TableData.個数), num_coin);
			get_res = res;
		}, this);
		if (!get_res)
		{
			FaildExec();
			yield break;
		}

		// The default situation code pages through the whole product list; any other code queries
		// that situation's list.
		if (product_situation == default(IndividualWebItemBuyDialog.ProductSituationCodeType))
		{
			int pagenum = 0;
			yield return GetProductNum((arg1, arg2) => { pagenum = arg1; get_res = arg2; });
			if (!get_res)
			{
				FaildExec();
				yield break;
			}

			JSONObject obj = null;
			// Pages start at 1, and the loop stops once a page holds the id: with pagenum 3 and
			// the id on page 2, page 3 is never fetched.
			for (int k = 1; k <= pagenum && m_ProductItem == null; k++)
			{
				yield return GetProduct(k, (arg1, arg2) => { obj = arg1; get_res = arg2; });
				if (obj == null || !get_res)
				{
					FaildExec();
					yield break;
				}

				foreach (JSONObject item in obj.list)
				{
					CompactDictionary<string, string> info = item.ToCompactDictionary();
					if (info == null)
					{
						continue;
					}
					// int.Parse throws on a non-numeric id.
					int product_id = int.Parse(info["id"]);
					if (m_product_id == product_id)
					{
						m_ProductItem = new ACShopProductData(info);
						m_ItemNo = m_ProductItem.game_id;
						break;
					}
				}
			}
		}
		else
		{
			JSONObject info = null;
			//情勢に合わせた商品

			yield return GetSituationProduct(GetSituationCode(product_situation), (JSONObject val, bool isOK) =>
			{
				info = val;
				get_res = isOK;
			});

			if (info == null || !get_res)
			{
				FaildExec();
				yield break;
			}

			foreach (JSONObject item in info.list)
			{
				CompactDictionary<string, string> productInfo = item.ToCompactDictionary();
				if (productInfo == null)
				{
					continue;
				}
				int product_id = int.Parse(productInfo[ "id" ]);
				if (m_product_id == product_id)
				{
					m_ProductItem = new ACShopProductData(productInfo);
					m_ItemNo = m_ProductItem.game_id;
					break;
				}
			}
		}

		// Reached when no page or situation entry carried the id.
		if (m_ProductItem == null)
		{
			FaildExec();
			yield break;
		}

		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ProductItem.game_id);
		if (element == null)
		{
			FaildExec();
			yield break;
		}

		// The coin balance is checked against the price only when the platform setting or
		// AcShopManager.ignore_ac_shop says to ignore the AC shop.
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			if (num_coin < m_ProductItem.price)
			{
				CommonUtilBase.DeleteConnectDialog();
				OkWindowExec.Create((res) =>
				{
					m_Result(GameConstants.WindowResult.OK);
					Destroy(this.gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.通貨不足注意タイトル), StringTable.GetStringTable(StringTable.TableData.通貨不足注意メッセージ), true, false);
				yield break;
			}
		}

		// Labels are set only after every check has passed, and the connect dialog is removed
		// last.
		m_BuyItemNameLabel.text = m_ProductItem.name;
		m_BuyItemDetailLabel.text = m_ProductItem.explain1;
		item_weight = ((ItemElementBase)element).weight;
		itemIcon.SetItemInfo(element);
		item_count_text = string.Format(StringTable.GetStringTable(StringTable.TableData.個数), m_ProductItem.stack );
		item_cost_text = string.Format(StringTable.GetStringTable(StringTable.TableData.価格), m_ProductItem.price);

		CommonUtilBase.DeleteConnectDialog();
	}
}



}
