/*
 * Dialog for buying a character-frame extension item. Create instantiates the prefab under the UI
 * root. Init stores the result callback, reads the item number from constant data, stretches a
 * backing sprite with a collider over the screen, and starts InfoUpdate. On confirm, the product
 * is consumed on the server, and m_IsItemBuy stops ItemAvailableCheck from starting another buy
 * task meanwhile. Success reports EXIT and failure reports RETRY, each after an OK window, and
 * then the dialog is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChrFrameExtensionItemBuyDialog : IndividualWebItemBuyDialog
{
	[SerializeField]
	private UISprite m_BackFrameSprite;

	private bool m_IsItemBuy;



	public static ChrFrameExtensionItemBuyDialog Create(Action<GameConstants.WindowResult> res)
	{
		var dialog = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "ChrFrameExtensionItemBuyDialog").GetComponent<ChrFrameExtensionItemBuyDialog>();
		dialog.Init(res);
		return (dialog);
	}



	protected void Init(Action<GameConstants.WindowResult> res)
	{
		m_Result = res;

		// If the constant is missing, m_ItemNo keeps its previous value; only the first value
		// entry is parsed, and int.Parse throws on non-numeric text.
		var itemNoParm = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CHR_FRAME_EXTENSION_ITEM_NO);
		if (itemNoParm != null)
		{
			m_ItemNo = int.Parse(itemNoParm.value[0]);
		}

		this.transform.localPosition = new Vector3(0, 0, -50);
		// Width and height are each 10 units larger than the UI root, so with the added
		// BoxCollider the sprite covers the whole screen behind the dialog.
		m_BackFrameSprite.transform.localScale = new Vector3(GameSystemBase.UIRootWidth + 10, GameSystemBase.UIRootHeight + 10, 0);
		m_BackFrameSprite.gameObject.AddComponent<BoxCollider>();

		base.StartCoroutine(InfoUpdate());
	}



	protected override IEnumerator ItemAvailableCheck()
	{
		if (!m_IsItemBuy)
		{
			yield return ItemBuyTask();
		}
	}



	protected override void ItemBuyEnterExec()
	{
		m_IsItemBuy = true;

		CommonUtil.CreateConnectDialog();

		CommonApi.ShopProductConsumeAtTitleStartByGameProductId(dst =>
		{
			if (dst == ServerApiResult.SERVER_RESULT_SUCCESS)
			{
				CommonUtil.DeleteConnectDialog();

				OkWindowExec.Create(_ =>
				{
					m_Result(GameConstants.WindowResult.EXIT);
					Destroy(this.gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.CHARSELECT_20),
				StringTable.GetStringTable(StringTable.TableData.CHARSELECT_21), true, false);
			}
			else
			{
				CommonUtil.DeleteConnectDialog();

				OkWindowExec.Create(_ =>
					{
						m_Result(GameConstants.WindowResult.RETRY);
						Destroy(this.gameObject);
					}, StringTable.GetStringTable(StringTable.TableData.API_09),
					StringTable.GetStringTable(StringTable.TableData.CHARSELECT_19), true, false);
			}

			// The flag resets in both branches as soon as the server answers, before the user
			// presses OK.
			m_IsItemBuy = false;
		}, AccountInfo.inst, m_ProductItem.game_product_id, 0);
	}
}
