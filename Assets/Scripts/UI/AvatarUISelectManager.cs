using UnityEngine;

/// <summary>
/// Marks the object of the bag UI that holds the avatar selection (ItemBagUIManager sits on it too and
/// destroys it when the bag closes).
/// </summary>
public class AvatarUISelectManager : MonoBehaviour
{
}
