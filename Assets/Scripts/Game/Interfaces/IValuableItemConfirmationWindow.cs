/// <summary>Confirmation shown before valuable items are used up (NGUI or plain window).</summary>
public interface IValuableItemConfirmationWindow
{
	void SetItemNameText(FullItemInfo[] items);
}
