using UnityEngine;
using Xunit;

// A window made through CommonApiBase.CreateUi takes NGUI's click on its child through UiComponentControl
// to its OnChildClick, and the back key reaches the active panel.
public class WindowTests
{
	static OkWindowExec Open(System.Action<bool> result)
	{
		if (Object.FindObjectOfType<UIRoot>() == null)
		{
			new GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		OkWindowExec window = OkWindowExec.Create(result, "Title", "Message");
		EngineLoop.Frame(0.02f);
		return window;
	}

	[Fact]
	public void ClickingOkCallsBackAndClosesTheWindow()
	{
		bool? result = null;
		OkWindowExec window = Open(r => result = r);
		GameObject ok = window.transform.Find("Background/Button_OK").gameObject;
		ok.AddComponent<BoxCollider>();
		ok.AddComponent<UiComponentControl>().panelControll = window;
		ok.SendMessage("OnClick");
		EngineLoop.Frame(0.02f);
		Assert.True(result);
		Assert.True(window == null);
	}

	[Fact]
	public void TheBackKeyReachesTheActiveWindow()
	{
		bool? result = null;
		OkWindowExec window = Open(r => result = r);
		UiPanelControl.DispatchBackKey();
		EngineLoop.Frame(0.02f);
		Assert.True(result);
		Assert.True(window == null);
	}
}

// The bars of these windows call back by the name their window hands them (SELECT_METHOD_NAME, sent with
// SendMessage): each names a method its window holds, or a touched bar does nothing.
public class BarCallbackTests
{
	[Fact]
	public void EachWindowsBarCallbackNamesOneOfItsMethods()
	{
		System.Type[] windows = {
			typeof(ShortCutRegistExec), typeof(TradeApplyingCheckWindow), typeof(TradeReplyWindow),
			typeof(TradeEstablishedWindow), typeof(GuildStyleListDetail), typeof(GuildMemberInfoExec),
			typeof(GuildPointGetBag), typeof(CreateMaterialSelectWindow), typeof(CreateSkillCheckWindow),
			typeof(CreateSkillMaterialSelectWindow), typeof(SkillProductItemDetailWindow),
			typeof(EvolutionRewardWindow), typeof(QuestTargetItemSelectMenu), typeof(OfficialPvTeamInfoWindow),
		};
		const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance
			| System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		foreach (System.Type window in windows)
		{
			// The field's initializer runs in the constructor; the window's Awake is not needed for it.
			object instance = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(window);
			window.GetConstructor(all, null, System.Type.EmptyTypes, null).Invoke(instance, null);
			string name = (string)window.GetField("SELECT_METHOD_NAME", all).GetValue(instance);
			Assert.True(window.GetMethod(name, all) != null, window.Name + " hands its bars " + name);
		}
	}
}
