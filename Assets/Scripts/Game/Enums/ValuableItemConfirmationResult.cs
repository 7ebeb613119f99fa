/// <summary>Answer of the valuable-item confirmation window.</summary>
public enum ValuableItemConfirmationResult
{
	kConfirmationCancel = 0,
	kConfirmationOK = 1,
	OK = kConfirmationOK,
	yes = kConfirmationOK,
	Yes = kConfirmationOK,
	OKButtonClicked = kConfirmationOK,
	kConfirmationFix = 2,
	Transaction = 3,
}
