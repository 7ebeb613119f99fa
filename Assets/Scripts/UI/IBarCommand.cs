/// <summary>What a bar list does when one of its bars is clicked.</summary>
public interface IBarCommand
{
	void Execute(BarBase bar);
}
