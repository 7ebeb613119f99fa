using UnityEngine;

/// <summary>
/// Access to the one live component of a type in the scene: found on first use and kept until
/// it is destroyed.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	/// <summary>The scene's component of type T; null when there is none.</summary>
	public static T inst
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}

	/// <summary>The same component, used to run coroutines on it.</summary>
	public static T _gm
	{
		get { return inst; }
	}
}
