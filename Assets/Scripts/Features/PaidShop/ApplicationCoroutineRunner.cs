/// <summary>
/// Ends the wait of a communication: the avoided loading set for it is released.
/// </summary>
public class ApplicationCoroutineRunner
{
	private static ApplicationCoroutineRunner instance;

	public static ApplicationCoroutineRunner Inst
	{
		get
		{
			if (instance == null)
			{
				instance = new ApplicationCoroutineRunner();
			}
			return instance;
		}
	}

	public void OnEndCoroutineWaitAll()
	{
		LoadingLayerManager.inst.avoidLoading(false);
	}
}
