namespace FurnitureControl
{
	/// <summary>
	/// Fills a furniture-control UIClient with the managers of one room edit; UIClientDirector calls
	/// the steps in order, CreateUIClient first and GetUIClient last.
	/// </summary>
	public interface UIClientBuilder
	{
		void CreateUIClient();
		void SetSelectFurnitureManager();
		void SetRemovalManager();
		void SetEditManager();
		void SetMoveManager();
		void SetWarehouseManager();
		void SetPlacementAccessoryManager();
		void SetStatusManager();
		void SetRotateAccessoryManager();
		UIClient GetUIClient();
	}
}
