using System;
using System.Collections.Generic;

/// <summary>
/// Dictionary calls made through one static class (callers name it explicitly, with or without the
/// type arguments). Each forwards to the dictionary itself; GetEnumerable walks the pairs.
/// </summary>
public static class GenericDictionaryExtention
{
	/// <summary>The pairs of a dictionary, for a foreach.</summary>
	public struct Enumerable<TKey, TValue>
	{
		private readonly Dictionary<TKey, TValue> m_Dictionary;

		public Enumerable(Dictionary<TKey, TValue> dictionary)
		{
			m_Dictionary = dictionary;
		}

		public Enumerator<TKey, TValue> GetEnumerator()
		{
			return new Enumerator<TKey, TValue>(m_Dictionary);
		}
	}

	/// <summary>Walks the pairs of a dictionary.</summary>
	public struct Enumerator<TKey, TValue> : IDisposable
	{
		private Dictionary<TKey, TValue>.Enumerator m_Enumerator;

		public Enumerator(Dictionary<TKey, TValue> dictionary)
		{
			m_Enumerator = dictionary.GetEnumerator();
		}

		public KeyValuePair<TKey, TValue> Current
		{
			get { return m_Enumerator.Current; }
		}

		public bool MoveNext()
		{
			return m_Enumerator.MoveNext();
		}

		public void Dispose()
		{
			m_Enumerator.Dispose();
		}
	}

	/// <summary>
	/// The keys of a dictionary of counts (item number to count), to walk with foreach; made from
	/// the dictionary's Keys.
	/// </summary>
	public sealed class MyCollection<T> : IEnumerable<T>
	{
		private readonly IEnumerable<T> m_Items;

		public MyCollection(IEnumerable<T> items)
		{
			m_Items = items;
		}

		public static implicit operator MyCollection<T>(Dictionary<T, int>.KeyCollection keys)
		{
			return new MyCollection<T>(keys);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public static Enumerable<TKey, TValue> GetEnumerable<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
	{
		return new Enumerable<TKey, TValue>(dictionary);
	}

	public static void Add<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
	{
		dictionary.Add(key, value);
	}

	public static bool ContainsKey<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key)
	{
		return dictionary.ContainsKey(key);
	}

	public static bool TryGetValue<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key, out TValue value)
	{
		return dictionary.TryGetValue(key, out value);
	}

	public static bool Remove<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key)
	{
		return dictionary.Remove(key);
	}

	public static void Clear<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
	{
		dictionary.Clear();
	}

	/// <summary>The first pair that matches, or the default pair when none does.</summary>
	public static KeyValuePair<TKey, TValue> FirstOrDefault<TKey, TValue>(Dictionary<TKey, TValue> dictionary, Func<KeyValuePair<TKey, TValue>, bool> predicate)
	{
		foreach (KeyValuePair<TKey, TValue> pair in dictionary)
		{
			if (predicate(pair))
			{
				return pair;
			}
		}
		return default(KeyValuePair<TKey, TValue>);
	}
}
