/*
 * Convenience extensions on Dictionary: array snapshots of keys and values, a lookup that falls
 * back to default, get-or-create, and insert-or-overwrite.
 */
using System.Collections.Generic;

namespace SystemExtension.Collections.Generic.Dictionary
{
  public static class Extension
  {
    /// <summary>
    /// Returns a new array, so later changes to the dictionary do not show in it.
    /// </summary>
    public static ValueT[] GetValues<KeyT, ValueT>(
      this System.Collections.Generic.Dictionary<KeyT, ValueT> instance)
    {
      System.Collections.Generic.Dictionary<KeyT, ValueT>.ValueCollection values = instance.Values;
      List<ValueT> valueTList = new List<ValueT>();
      foreach (ValueT valueT in values)
        valueTList.Add(valueT);
      return valueTList.ToArray();
    }

    public static KeyT[] GetKeys<KeyT, ValueT>(
      this System.Collections.Generic.Dictionary<KeyT, ValueT> instance)
    {
      System.Collections.Generic.Dictionary<KeyT, ValueT>.KeyCollection keys = instance.Keys;
      List<KeyT> keyTList = new List<KeyT>();
      foreach (KeyT keyT in keys)
        keyTList.Add(keyT);
      return keyTList.ToArray();
    }

    /// <summary>
    /// A missing key gives default(ValueT), null or zero, which cannot be told apart from a stored
    /// default value.
    /// </summary>
    public static ValueT TryGetValue<KeyT, ValueT>(
      this System.Collections.Generic.Dictionary<KeyT, ValueT> instance,
      KeyT key)
    {
      ValueT obj;
      return instance.TryGetValue(key, out obj) ? obj : default (ValueT);
    }

    /// <summary>
    /// Adds new ValueT() only when the key is absent and returns what is stored, so for reference
    /// types repeated calls with one key return the same object.
    /// </summary>
    public static ValueT TryCreateKey<KeyT, ValueT>(
      this System.Collections.Generic.Dictionary<KeyT, ValueT> instance,
      KeyT key)
      where ValueT : new()
    {
      if (!instance.ContainsKey(key))
        instance.Add(key, new ValueT());
      return instance[key];
    }

    public static void TryAddValue<KeyT, ValueT>(
      this System.Collections.Generic.Dictionary<KeyT, ValueT> instance,
      KeyT key,
      ValueT @add)
    {
      // Same outcome as the indexer setter; a null key throws ArgumentNullException.
      if (instance.ContainsKey(key))
        instance[key] = @add;
      else
        instance.Add(key, @add);
    }
  }
}
