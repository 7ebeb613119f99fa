/*
 * Fills the out array with a shuffled copy of src using a Fisher–Yates pass, leaving src
 * untouched; Random.Range(0, length) excludes length, so a slot may keep its value.
 */
using UnityEngine;

namespace SystemExtension.Array
{
  public static class Extension
  {
    public static void Shuffle<T>(out T[] array, T[] src)
    {
      array = src.Clone() as T[];
      if (array.Length <= 1)
        return;
      int length = array.Length;
      while (length > 1)
      {
        int lastIndex = length - 1;
        int randomIndex = Random.Range(0, length);
        T lastValue = array[lastIndex];
        array[lastIndex] = array[randomIndex];
        array[randomIndex] = lastValue;
        --length;
      }
    }
  }
}
