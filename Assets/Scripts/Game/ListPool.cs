using System.Collections.Generic;

/// <summary>
/// A block of items gathered up to a planned size, handed on as an array.
/// </summary>
public class ListPool<T>
{
	private readonly List<T> items;

	public ListPool(int capacity)
	{
		items = new List<T>(capacity);
	}

	public int Count
	{
		get { return items.Count; }
	}

	public void Add(T item)
	{
		items.Add(item);
	}

	/// <summary>The items added so far, in order.</summary>
	public T[] array
	{
		get { return items.ToArray(); }
	}
}
