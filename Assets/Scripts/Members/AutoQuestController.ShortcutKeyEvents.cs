public partial class AutoQuestController
{
	// The six shortcut buttons answer to the pad keys BTN2..BTN7 (PlayerControlPad).
	private static readonly PadInput.Axes[] shortCutKeys =
	{
		PadInput.Axes.BTN2, PadInput.Axes.BTN3, PadInput.Axes.BTN4,
		PadInput.Axes.BTN5, PadInput.Axes.BTN6, PadInput.Axes.BTN7,
	};

	/// <summary>Builds the per-shortcut events: the pad key or a push made by the auto control.</summary>
	private void PreparationRegistEvent()
	{
		for (int i = 0; i < keyDownEventArray.Length; i++)
		{
			keyDownEventArray[i] = CreateButtonDownEvent(shortCutKeys[i], i);
			keyUpEventArray[i] = CreateButtonUpEvent(shortCutKeys[i], i);
			keyPressEventArray[i] = CreateButtonPressEvent(shortCutKeys[i], i);
		}
	}
}
