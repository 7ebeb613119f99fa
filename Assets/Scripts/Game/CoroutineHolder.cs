using UnityEngine;

/// <summary>
/// A component kept alive for the whole run that hosts coroutines no window owns.
/// </summary>
public class CoroutineHolder : MonoBehaviour
{
	private static CoroutineHolder instance;

	public static CoroutineHolder inst
	{
		get
		{
			if (instance == null)
			{
				GameObject holder = new GameObject("CoroutineHolder");
				Object.DontDestroyOnLoad(holder);
				instance = holder.AddComponent<CoroutineHolder>();
			}
			return instance;
		}
	}
}
