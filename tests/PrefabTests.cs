using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Windows made from prefabs the engine stand-in knows only by their descriptions (Assets/Resources/*.prefab.txt):
// the title's sub window gets its script from its description and closes by its named button; the kit's yes/no
// dialog reports the button clicked.
public class PrefabTests : ServerFixture
{
	readonly GameObject root = new GameObject("UI Root (2D)", typeof(UIRoot));
	readonly GameObject uiCamera = new GameObject("UI Camera", typeof(Camera), typeof(UICamera));

	public override void Dispose()
	{
		Object.DestroyImmediate(root);
		Object.DestroyImmediate(uiCamera);
		base.Dispose();
	}

	static void Click(string path)
	{
		GameObject.Find(path).SendMessage("OnClick");
		EngineLoop.RunFrames(3, 0.02f);
	}

	[Fact]
	public void TheTitlesSubWindowGetsItsScriptFromItsPrefabAndClosesByItsButton()
	{
		LoggedIn();
		// As the title makes it (TitleWindowExec, TitleSubWindowButton) and waits for it to be gone.
		GameObject window = Object.Instantiate(Resources.Load<GameObject>("WindowResources/Title/SubWindow"));
		EngineLoop.RunFrames(3, 0.02f);
		Assert.NotNull(Object.FindObjectOfType<MyPageWindow>());
		Click("SubWindow(Clone)/BN_Close_Blank");
		Assert.True(window == null);
	}

	[Fact]
	public void TheYesNoDialogReportsTheButtonClicked()
	{
		bool? answer = null;
		CommonApiBase.YesNoDialogStart(yes => answer = yes, "Title", "Message", "Yes", "No", false, root);
		EngineLoop.RunFrames(3, 0.02f);
		Click("YesNoDialog/ButtonNo");
		Assert.False(answer);
		Assert.Null(GameObject.Find("YesNoDialog"));
	}
}
