using System.Collections.Generic;

/// <summary>The project's dictionary: a Dictionary with the few extras callers use.</summary>
public class CompactDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
	public CompactDictionary()
	{
	}

	public CompactDictionary(int capacity) : base(capacity)
	{
	}

	public CompactDictionary(IDictionary<TKey, TValue> source) : base(source)
	{
	}

	/// <summary>The pairs, for a foreach that may not change the dictionary.</summary>
	public IEnumerable<KeyValuePair<TKey, TValue>> GetEnumerable()
	{
		return this;
	}
}
