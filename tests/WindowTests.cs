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
