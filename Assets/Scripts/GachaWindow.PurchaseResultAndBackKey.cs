/*
 * Drives part of the gacha window: it fills the line-up detail panel for a chosen item, switches
 * the preview avatar's sex or character, starts web fetches for shop item details, shows a
 * purchase outcome, handles the back key and releases atlases on destroy. Most actions start
 * coroutines on this panel rather than finishing inline. The enabled state of m_NoButtonCollision
 * links the purchase and back-key paths: result dialogs turn it back on when they close, and
 * OnBackKey does nothing while it is enabled.
 */
using System;
using UnityEngine;

public partial class GachaWindow : UiPanelControl
{
	private void LineUpDetailUpdate(ItemElement ele, GachaPrize prize)
	{
		DescPanelInit();
		// Prize text is used only for a pack-type prize that has explain1; otherwise, for example
		// when prize is null, the element's jpName and jpDescription are shown.
		if (prize == null || prize.explain1 == null || prize.product_type == null || prize.product_type != PACK_ITEM_TYPE_CODE)
		{
			SetText(m_LineUpItemNameLabel, ele.jpName);
			SetText(m_LineUpItemDetailLabel, ele.jpDescription);
		}
		else
		{
			SetText(m_LineUpItemNameLabel, prize.product_name);
			SetText(m_LineUpItemDetailLabel, prize.explain1);
		}
		AtlasResources.inst.SetItemSpriteAtlas(m_LineUpItemIconTexture, ele.iconPath);
		SetFrameTexture(m_LineUpItemFrameTexture, m_LineUpItemIconTexture);
		// Item kinds 6 and 7 get the avatar frame; every other kind gets the pack frame.
		if (ele.itemKind == 6 || ele.itemKind == 7)
		{
			SetFrameTextureSpriteName(m_LineUpItemFrameTexture, "frameAvatar");
		}
		else
		{
			SetFrameTextureSpriteName(m_LineUpItemFrameTexture, "framePack");
		}
		// The label's on-screen height is its text height times its screen scale. For example, 50
		// × 2 = 100 against a frame scale of 105 exceeds 105 − 10 = 95, so scrolling is turned on.
		Vector2 textSize = GetTextSize(m_LineUpItemDetailLabel);
		float num = textSize.y * GetScreenScale(m_LineUpItemDetailLabel).y;
		Vector3 screenScale = GetScreenScale(m_LineUpDetailFrameSprite);
		if (num > screenScale.y - 10f)
		{
			SetCollider(m_LineUpDetailFrameSprite.GetComponent<Collider>(), isActive: true);
			SetActive(m_LineUpItemDetailScrollBarObj, is_visible: true);
			SetLabelWidth(m_LineUpItemDetailLabel, DETAIL_LINE_WIDTH);
		}
		else
		{
			SetCollider(m_LineUpDetailFrameSprite.GetComponent<Collider>(), isActive: false);
			SetActive(m_LineUpItemDetailScrollBarObj, is_visible: false);
			// With no scroll bar, the label is widened by SCROLL_BAR_SIZE to fill the space the
			// bar would take.
			SetLabelWidth(m_LineUpItemDetailLabel, DETAIL_LINE_WIDTH + SCROLL_BAR_SIZE);
		}
	}

	private void CallSetMode()
	{
		// Both coroutines start together and run side by side, and the model is shown at once
		// without waiting for either.
		StartCoroutine(WindowModeChange(m_NowWindowMode));
		StartCoroutine(SelectAddCoinCoroutine());
		m_PreviewControl.ModelDisp = true;
	}

	private void SexChangeExec()
	{
		// Any value other than Man switches to Man. The new default avatar is stored in
		// m_AvaDisplay and also set as the preview base before the preview restarts with the
		// current item-set selection.
		if (m_SelectSex == SexType.Man)
		{
			m_SelectSex = SexType.Woman;
			SetText(m_SexChangeButtonLabel, StringTable.GetStringTable(StringTable.TableData.GachaSexWoman));
		}
		else
		{
			m_SelectSex = SexType.Man;
			SetText(m_SexChangeButtonLabel, StringTable.GetStringTable(StringTable.TableData.GachaSexMan));
		}
		m_PreviewControl.BaseAvatar = (m_AvaDisplay = CreateDefaultAvatar((int)m_SelectSex));
		StartCoroutine(PreviewStart(m_AvatarItemSetSelectNo));
	}

	private void Character_Change(int selectNo)
	{
		// A missing array or an out-of-range index leaves the preview unchanged.
		if (m_PlayerInfo == null || selectNo < 0 || m_PlayerInfo.Length <= selectNo)
		{
			return;
		}
		m_PreviewControl.BaseAvatar = GetAvatarDisplayFromCharacterInfo(m_PlayerInfo[selectNo].info);
		SetText(m_CharaChangeButtonLabel, m_PlayerInfo[selectNo].info.CharaName);
		StartCoroutine(PreviewStart(m_AvatarItemSetSelectNo));
	}

	private AvatarDisplay CreateDefaultAvatar(int sex_no)
	{
		return AvatarUtil.CreateDefaultAvatar(sex_no);
	}

	private Coroutine GetShopItemDetailInfo(Action<ItemElement> obj, int product_id)
	{
		// The Coroutine is returned so a caller can yield until the fetch ends.
		return StartCoroutine(webGetTask(product_id, obj));
	}

	private Coroutine GetShopItemDetailInfo(Action<ShopItemDetail> obj, GachaItemBar bar, int product_id)
	{
		return StartCoroutine(webGetTask(product_id, bar, obj));
	}

	private void PurchaseResultExec(GachaPurchaseInfo info)
	{
		string text = string.Empty;
		// The preview model is hidden before any dialog appears.
		m_PreviewControl.ModelDisp = false;
		GachaPurchaseInfo.PurchaseResult purchaseResult = info.GetPurchaseResult();
		bool isCoinBuy = false;
		// Only PurchaseOk leaves text empty and leads to the result window. Every other result,
		// including unlisted values through default, shows a message dialog.
		switch (purchaseResult)
		{
		case GachaPurchaseInfo.PurchaseResult.PurchaseOk:
			SetCollider(m_NoButtonCollision, isActive: true);
			break;
		case GachaPurchaseInfo.PurchaseResult.PointShortage:
			text = StringTable.GetStringTable(StringTable.TableData.GachaPointShortage);
			isCoinBuy = true;
			break;
		case GachaPurchaseInfo.PurchaseResult.PurchaseLimitOver:
			text = StringTable.GetStringTable(StringTable.TableData.GachaPurchaseLimitOver);
			break;
		case GachaPurchaseInfo.PurchaseResult.SaleNot:
		case GachaPurchaseInfo.PurchaseResult.GachaTicketNot:
		case GachaPurchaseInfo.PurchaseResult.GachaTicketShortage:
		case GachaPurchaseInfo.PurchaseResult.FreeGachaNonExecutable:
		case GachaPurchaseInfo.PurchaseResult.GetProductImpossible:
			text = StringTable.GetStringTable(StringTable.TableData.GachaPurchaseError);
			break;
		case GachaPurchaseInfo.PurchaseResult.FreeGachaNot:
		default:
			text = StringTable.GetStringTable(StringTable.TableData.GachaFreeGachaNot);
			break;
		}
		CharacterSelectWindow.LoginCharaInfo? selectPlayerInfo = SelectPlayerInfo;
		// Stays null when no player is selected.
		PlayerInfo? playerInfo = ((!selectPlayerInfo.HasValue) ? ((PlayerInfo?)null) : selectPlayerInfo.Value.info);
		if (text != string.Empty)
		{
			OkWindowExec.Create(delegate
			{
				SetCollider(m_NoButtonCollision, isActive: true);
			}, StringTable.GetStringTable(StringTable.TableData.GachaWindowTitle), text, true, false);
		}
		else
		{
			GachaResultWindow.Create(delegate
			{
				m_NoButtonCollision.enabled = true;
				m_NoButtonCollision.gameObject.SetActive(true);
				// After the result window closes, server time is refreshed unless the window is in
				// gacha top mode.
				if (SceneManager.serverTimeManager != null && m_NowWindowMode != WindowMode.GachaTop)
				{
					SceneManager.serverTimeManager.UpdateSeverTimeChace();
				}
			}, info, GameConstants.UI_ROOT_PATH, playerInfo, 0);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickSelectAvatarCategory(component));
	}

	public override void OnBackKey()
	{
		// Back is ignored while a click is being handled.
		if (m_IsClick)
		{
			return;
		}
		if (m_NoButtonCollision.enabled)
		{
			return;
		}
		// From the avatar top or gacha top mode, back reports OK and closes the window. Other modes
		// step back to the top mode of the selected category.
		if (m_NowWindowMode == WindowMode.AvatarTop || m_NowWindowMode == WindowMode.GachaTop)
		{
			// The OK result is reported before the window object is destroyed.
			m_Result(GameConstants.WindowResult.OK);
			Destroy(gameObject);
		}
		else
		{
			WindowMode mode;
			if (m_SelectGachaCategory == GachaWindowManager.GachaCategory.Avatar)
			{
				mode = WindowMode.AvatarTop;
			}
			else
			{
				mode = WindowMode.GachaTop;
			}
			StartCoroutine(WindowModeChange(mode));
		}
	}

	private void OnDestroy()
	{
		// The atlas of each tracked sprite is unloaded, then each tracked atlas, and both lists
		// are emptied afterwards.
		foreach (UISprite image in m_ImageList)
		{
			UnLoadUiAtlas(image.atlas);
		}
		m_ImageList.Clear();
		foreach (UIAtlas atlas in m_AtlasList)
		{
			UnLoadUiAtlas(atlas);
		}
		m_AtlasList.Clear();
	}
}
