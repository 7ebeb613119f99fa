using UnityEngine;

namespace SystemExtension.Array
{
  public static class Extension
  {
    /// <summary>
    /// Shuffles a copy, leaving src unchanged. A null src throws.
    /// </summary>
    public static void Shuffle<T>(out T[] array, T[] src)
    {
      array = src.Clone() as T[];
      if (array.Length <= 1)
        return;
      int length = array.Length;
      // Fisher-Yates: each slot from the end is swapped with a random slot at or below it.
      // Random.Range excludes the int upper bound.
      while (length > 1)
      {
        int index1 = length - 1;
        int index2 = Random.Range(0, length);
        T obj = array[index1];
        array[index1] = array[index2];
        array[index2] = obj;
        --length;
      }
    }
  }
}
