/// <summary>Constants shared by the result windows.</summary>
public static class GConst
{
	/// <summary>Kind of CommonUtil.CreateResultGainConfirmationWindow that lists gained items.</summary>
	public const int RESULT_GAIN_CONFIRMATION_TYPE_ITEM = 0;
}
