/// <summary>
/// A value that remembers whether it was changed since it was last read out for sending.
/// </summary>
public struct Dirty<T>
{
	private T value;

	public bool IsDirty { get; private set; }

	public Dirty(T value)
	{
		this.value = value;
		IsDirty = true;
	}

	public T Value
	{
		get { return value; }
		set
		{
			this.value = value;
			IsDirty = true;
		}
	}

	/// <summary>The value, read out for sending: the change is taken as sent.</summary>
	public static T GetValue(ref Dirty<T> dirty)
	{
		dirty.IsDirty = false;
		return dirty.value;
	}
}
