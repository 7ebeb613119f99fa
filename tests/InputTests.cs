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

	// The uGUI touch detector's four-way direction (UGUI.TouchInfo.CalcDir) of a drag to the right and of a flick upwards,
	// as their listeners get them: the way the finger moved.
	[Fact]
	public void AFourWayDragOrFlickReportsTheWayTheFingerMoved()
	{
		var drag = new UGUI.DragInfo(new Vector3(100f, 100f), new Vector3(150f, 100f), new Vector3(200f, 100f), 0.2f, 0, new Vector3(100f, 100f), 0.2f);
		var flick = new UGUI.FlickInfo(new Vector3(100f, 100f), new Vector3(100f, 150f), new Vector3(100f, 200f), 0.1f, 0, new Vector3(100f, 100f), 1500f, 0.1f);

		Assert.Equal(UGUI.TouchInfo.Dir4.Right, drag.dragDirection4);
		Assert.Equal(UGUI.TouchInfo.Dir4.Up, flick.flickDirection4);
	}
}
