/*
 * Shows a confirmation panel for the unlock item; pressing Enter or the back key claims that item
 * from accessory mail rather than buying it here. The coroutine loads the accessory mail list and
 * takes the first mail that carries the item. It claims one unit and reports BUY. If no mail
 * carries the item, it shows an OK window and reports CANCEL once that window is closed. Create
 * calls Init immediately after instantiating the prefab, so the callback and item data are set
 * before any click can occur.
 */
using System;
using System.Collections;
using UnityEngine;

public class SecondJobChangeUnlockItemBuyEnterWindow : UiPanelControl
{
	private const string RESOURCE_PATH = "ui/SecondJobChangeMenu/SecondJobChangeUnlockItemBuyEnterWindow";

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_EnterButtonLabel;

	[SerializeField]
	private UILabel m_TextLabel;

	[SerializeField]
	private UILabel m_BuyItemNameLabel;

	[SerializeField]
	private UISprite m_BuyItemIconTexture;

	[SerializeField]
	private UISprite m_BuyItemFrameTexture;

	protected ItemElement m_Element;

	protected int m_ProductId;

	private bool m_IsItemBuy;

	private bool m_isDestroy;

	protected Action<GameConstants.WindowResult> m_Result;

	private ACShopProductData m_ItemProductData;

	public static SecondJobChangeUnlockItemBuyEnterWindow Create(Action<GameConstants.WindowResult> res, int product_id, int product_item_id, ACShopProductData productData)
	{
		SecondJobChangeUnlockItemBuyEnterWindow component = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui/SecondJobChangeMenu/SecondJobChangeUnlockItemBuyEnterWindow").GetComponent<SecondJobChangeUnlockItemBuyEnterWindow>();
		component.Init(res, product_id, product_item_id, productData);
		return component;
	}

	protected override void Awake()
	{
		base.Awake();
		// Focus is set in Awake, so the collider has focus before Init fills in the labels.
		SetFocus();
	}

	private void Init(Action<GameConstants.WindowResult> res, int product_id, int product_item_id, ACShopProductData productData)
	{
		m_Result = res;
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Id_1662);
		m_EnterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BTN_ENTER);
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.ID_3166);
		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(product_item_id);
		// Builds the name label from the item name, an opening bracket, and the table string
		// formatted with the value 1.
		m_BuyItemNameLabel.text = m_Element.jpName + "｢" + string.Format(StringTable.GetStringTable(StringTable.TableData.ID_2624), 1);
		AtlasResources.inst.SetItemSpriteAtlas(m_BuyItemIconTexture, m_Element.iconPath);
		m_BuyItemFrameTexture.atlas = m_BuyItemIconTexture.atlas;
		// Item kinds 6 and 7 use the "select_B" frame, and every other kind uses "select_A". The
		// frame shares the icon's atlas, which is assigned just above.
		if (m_Element.itemKind == 6 || m_Element.itemKind == 7)
		{
			m_BuyItemFrameTexture.spriteName = "select_B";
		}
		else
		{
			m_BuyItemFrameTexture.spriteName = "select_A";
		}
		base.transform.localPosition = new Vector3(0f, 0f, -5f);
		m_ProductId = product_id;
		m_ItemProductData = productData;
	}

	private IEnumerator ClickEnterButtonTask()
	{
		// The flag is raised before the first yield, so a back-key press while the mail request is
		// pending does not start a second claim.
		m_IsItemBuy = true;
		CommonUtilBase.CreateConnectDialog();
		MailInfo? mailInfo = null;
		yield return CommonApi.MailLoadListStart(delegate(MailInfo[] dst)
		{
			foreach (MailInfo mail in dst)
			{
				// Only the first mail with a positive attachment count and a matching item number
				// is used; any later matches are ignored.
				if (mail.appended_item_count > 0 && mail.appended_item_no == m_Element.itemNo)
				{
					mailInfo = mail;
					break;
				}
			}
		}, MailGroup.ACCESSORY);
		// mailInfo stays null when the list is empty or no mail matches.
		if (!mailInfo.HasValue)
		{
			CommonUtilBase.DeleteConnectDialog();
			OkWindowExec.Create(delegate
			{
				m_Result.Invoke(GameConstants.WindowResult.CANCEL);
				m_isDestroy = true;
				m_IsItemBuy = false;
				UnityEngine.Object.Destroy(base.gameObject);
			}, StringTable.GetStringTable(StringTable.TableData.ID_1167), StringTable.GetStringTable(StringTable.TableData.ID_3167), true, false);
			yield break;
		}
		// Claims a quantity of 1 from the found mail. The callback ignores its data, and BUY is
		// reported once the request yields back.
		yield return CommonApi.MailGainItemStart(delegate
		{
		}, MailGroup.ACCESSORY, mailInfo.Value.mail_no, 1);
		CommonUtilBase.DeleteConnectDialog();
		m_isDestroy = true;
		m_Result.Invoke(GameConstants.WindowResult.BUY);
		m_IsItemBuy = false;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		string value = component.name;
		// Only a child named "EnterButton" starts the claim; clicks on other children do nothing.
		if (value != null && value == "EnterButton")
		{
			StartCoroutine(ClickEnterButtonTask());
		}
	}

	public override void OnBackKey()
	{
		// The back key acts like Enter, but it is ignored while a claim is running.
		if (m_IsItemBuy)
		{
			return;
		}
		StartCoroutine(ClickEnterButtonTask());
	}

	private void SetFocus()
	{
		// Only the "BtnCollider" child is made focusable, in normal operation mode.
		UIFocusableComponent.CreateAndSetFocus(new GameObject[1]
		{
			base.transform.Find("BtnCollider").gameObject
		}, UIFocusableComponent.OperationMode.NORMAL, base.gameObject);
	}
}
