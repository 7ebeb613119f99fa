/// <summary>What the resource load counter is asked to do (passed to its hidden call).</summary>
public enum EnumResourceLoadExecute
{
	/// <summary>Count one more load run.</summary>
	Increment,
	/// <summary>Ask whether the loads have run.</summary>
	GetExecuteFlag
}
