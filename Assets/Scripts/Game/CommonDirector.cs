using UnityEngine;

/// <summary>
/// Director component of a game scene, on the object tagged "SceneDirector"; windows look it up
/// to tell whether they run inside a scene that has one.
/// </summary>
public class CommonDirector : MonoBehaviour
{
}
