using System.Collections.Generic;

/// <summary>
/// A dictionary that keeps its entries in the order they were first added (the dump list of
/// CommonApi.MakeDumpList); enumerates key/value pairs in that order.
/// </summary>
public class ListDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
{
	private readonly List<TKey> keys = new List<TKey>();
	private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

	public int Count
	{
		get { return keys.Count; }
	}

	public TValue this[TKey key]
	{
		get { return values[key]; }
		set
		{
			if (!values.ContainsKey(key))
			{
				keys.Add(key);
			}
			values[key] = value;
		}
	}

	public bool TryGetValue(TKey key, out TValue value)
	{
		return values.TryGetValue(key, out value);
	}

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		foreach (TKey key in keys)
		{
			yield return new KeyValuePair<TKey, TValue>(key, values[key]);
		}
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
