using UnityEngine;

/// <summary>
/// A bare component that hosts coroutines on a GameObject of their own, so they stop when that
/// object is destroyed.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
}
