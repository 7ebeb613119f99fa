/*
 * Drops the z component, keeping x and y as a Vector2.
 */
using UnityEngine;

namespace UnityEngineExtension.Vector3
{
  public static class Extension
  {
    public static UnityEngine.Vector2 ToVector2(this UnityEngine.Vector3 instance) => new UnityEngine.Vector2(instance.x, instance.y);
  }
}
