/// <summary>Upgrade selection window: the names of its buttons, which the result window also answers to.</summary>
public class UpgradeSelectWindow
{
	public enum ButtonNo
	{
		LEFT_BUTTON_C,
	}
}
