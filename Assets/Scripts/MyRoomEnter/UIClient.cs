/*
 * Builds the set of operations and gives it to a UI factory that holds the finish callback. Once
 * the room-open status has been fetched, it shows either the menu window or the open window.
 */
using UnityEngine;



namespace MyRoomEnter
{
	public class UIClient
	{
		public UIClient()
		{
		}

		public void Start ( System.Action dst )
		{
			var operations = new Operations();
			operations.CreateOperations( new OperationFactory() );

			var factory = new UIFactory( dst );
			factory.operations = operations;

			var room_open_status = factory.operations.room_open_status_acquisition;
			room_open_status.UpdateStart( () =>
			{
				// 部屋が開放されていたらメニューを表示、されていなかったらオープンメッセージを表示
				if ( room_open_status.is_opened ) {
					factory.CreateMenuWindow();
				}
				else {
					factory.CreateOpenWindow();
				}
			} );
		}
	}
}
