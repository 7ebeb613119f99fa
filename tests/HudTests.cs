using UnityEngine;
using Xunit;

// The field's HUD: a button of a storage-menu tab's sub-menu, clicked as NGUI clicks it, reaches
// MainMenuManager2.CreateUIManager with its kind, which opens that kind's window. The paid shop (WEB_SHOP, AcShopManager.Create): its web
// calls carry the account the sign-in service signed in; for an account it never signed in the coins' request is
// refused, said so, and the shop closes, giving the HUD back.
[Collection(StartField.Name)]
public class HudTests
{
	public HudTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void AHudMenuButtonOpensItsWindow()
	{
		GameObject.Find("_mainMenuManager/m_default_menu/m_community_button").SendMessage("OnClick");
		StartField.RunUntil(() => GameObject.Find("m_community_sub_menu/m_tween/m_tween/MAIL") != null);
		GameObject.Find("m_community_sub_menu/m_tween/m_tween/MAIL").SendMessage("OnClick");
		StartField.RunUntil(() => Object.FindObjectOfType<MailMenuWindow>() != null);

		Assert.NotNull(Object.FindObjectOfType<MailMenuWindow>());
	}

	[Fact]
	public void ThePaidShopRefusesAnAccountNotSignedInAndGivesTheHudBack()
	{
		AcShopManager.Create(r => { }, AcShopTopWindow.AcShopCategory.SALE_ID);
		StartField.RunUntil(() => GameObject.Find("OkErrorWindow") != null);
		Assert.False(UIManager.inst.MainMenuVisible);
		GameObject.Find("OkErrorWindow/Background/Button_OK").SendMessage("OnClick");
		StartField.RunUntil(() => Object.FindObjectOfType<PaidShop.PaidShopManager>() == null);

		Assert.Null(Object.FindObjectOfType<PaidShop.PaidShopManager>());
		Assert.True(UIManager.inst.MainMenuVisible);
	}
}
