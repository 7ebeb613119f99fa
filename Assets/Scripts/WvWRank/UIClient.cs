/*
 * Builds operations, hands them with the finish callback to a UI factory, resets the connect
 * counter, then opens the rank window.
 */
namespace WvWRank
{
	public class UIClient
	{
		public void Start(System.Action dst)
		{
			Operations operations = new Operations();
			operations.CreateOperations(new OperationFactory());
			UIFactory factory = new UIFactory(dst);
			factory.operations = operations;
			ConnectCounter.GetInstance().ResetCount();
			factory.CreateRankGetWindow();
		}
	}
}
