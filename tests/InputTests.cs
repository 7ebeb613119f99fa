using UnityEngine;
using Xunit;

// The back key reaches the panel in front only: of two OK windows open, the newer one answers and closes,
// the one behind stays open and unanswered.
public class InputTests
{
	[Fact]
	public void TheBackKeyClosesOnlyTheWindowInFront()
	{
		if (Object.FindObjectOfType<UIRoot>() == null)
		{
			new GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		bool? behindResult = null, frontResult = null;
		OkWindowExec behind = OkWindowExec.Create(r => behindResult = r, "Title", "Message", true, true);
		OkWindowExec front = OkWindowExec.Create(r => frontResult = r, "Title", "Message", true, true);
		EngineLoop.Frame(0.02f);

		UiPanelControl.DispatchBackKey();
		EngineLoop.Frame(0.02f);

		Assert.True(frontResult);
		Assert.True(front == null);
		Assert.Null(behindResult);
		Assert.False(behind == null);
		Object.Destroy(behind.gameObject);
		EngineLoop.Frame(0.02f);
	}
}
