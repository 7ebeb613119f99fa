/// <summary>Action bound to a button.</summary>
public interface ICommand
{
	void Execute();
}
