using UnityEngine;
using Xunit;

// The field's HUD: a button of a storage-menu tab's sub-menu, clicked as NGUI clicks it, reaches
// MainMenuManager2.CreateUIManager with its kind, which opens that kind's window.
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
}
