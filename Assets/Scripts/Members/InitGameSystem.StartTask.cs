public partial class InitGameSystem
{
	/// <summary>Lets the start-up task run: the engine runs Start once the component is enabled (CommonApi.InitGameSystemTask).</summary>
	public void StartTask()
	{
		enabled = true;
	}
}
