/// <summary>
/// GameObject names of the buttons of the room pass input window; a click is told apart by the
/// name of the object clicked.
/// </summary>
public static class FudaConst
{
	public const string BTN_OK = "OkButton";
	public const string BTN_CANCEL = "CancelButton";
}
