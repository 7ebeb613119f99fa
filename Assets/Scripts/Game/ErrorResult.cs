/// <summary>
/// A failed sign-in as handed to the connect callback: the error number (the server's status or
/// sign-in result, or the client's own timeout code).
/// </summary>
public class ErrorResult
{
	public readonly int errorCode;

	public ErrorResult(int errorCode)
	{
		this.errorCode = errorCode;
	}

	public override string ToString()
	{
		return errorCode.ToString();
	}
}
