/*
 * Supplies the parts that BulkPurchaseDialogDirector asks for. The product id is resolved from the
 * field number at construction. The room enter manager targets the current field player's number.
 * The close command deletes the window and then calls the finished callback.
 */
namespace ModelRoom
{
	using MyRoomEnter;
	using System;

	public class BulkPurchaseDialogBuilder : IBulkPurchaseDialogBuilder
	{
		private Action m_finished;

		private int m_product_id;

		private BulkPurchaseDialog m_window;

		public BulkPurchaseDialogBuilder(Action finished, int field_no)
		{
			this.m_finished = finished;
			this.m_product_id = GlobalResources.GLOBAL_RESOURCES.myRoomModelRoomData.GetACShopProductID(field_no);
		}

		public void CreateWindow()
		{
			this.m_window = BulkPurchaseDialog.Create();
		}

		public void SetRoomEnterManager()
		{
			IRoomEnterManager room_enter_manager = new RoomEnterManager();
			room_enter_manager.character_id = PlayerController.inst.fieldPlayer.playerNo;
			this.m_window.SetRoomEnterManager(room_enter_manager);
		}

		public void SetProductID()
		{
			this.m_window.SetProductID(this.m_product_id);
		}

		public void SetCloseButtonCommand()
		{
			this.m_window.SetCloseButtonCommand(delegate
			{
				// Unity's overloaded comparison treats an already destroyed window as null, so
				// only a live window is deleted, and finished runs either way.
				if (this.m_window != null)
				{
					this.m_window.Delete();
				}
				this.m_finished();
			});
		}

		public void SetHelpBookElement()
        {
			this.m_window.SetHelpBookElement();
        }

		public BulkPurchaseDialog GetWindow()
		{
			return this.m_window;
		}
	}
}
