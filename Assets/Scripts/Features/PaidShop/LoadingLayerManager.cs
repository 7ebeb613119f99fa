/// <summary>
/// Whether a long loading may be broken off: while avoidLoading is set, the loading layer is kept
/// shown until the running communication ends.
/// </summary>
public class LoadingLayerManager
{
	private static LoadingLayerManager instance;

	public static LoadingLayerManager inst
	{
		get
		{
			if (instance == null)
			{
				instance = new LoadingLayerManager();
			}
			return instance;
		}
	}

	public bool isAvoidLoading { get; private set; }

	public void avoidLoading(bool avoid)
	{
		isAvoidLoading = avoid;
	}
}
