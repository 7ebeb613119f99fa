/*
 * Holds the shared operations and the finish callback. It builds each of its three windows by
 * passing a builder bound to this factory to the matching director. UIClient sets operations right
 * after constructing the factory and before creating any window.
 */
using UnityEngine;



namespace MyRoomEnter
{
	public class UIFactory
	{
		private Operations m_operations;

		private System.Action m_finished;

		public UIFactory( System.Action finished )
		{
			m_finished = finished;
		}

		public Operations operations {
			get { return m_operations; }
			set { m_operations = value; }
		}

		public System.Action finished {
			get { return m_finished; }
		}

		public OpenWindow CreateOpenWindow()
		{
			var director = new OpenWindowDirector();
			return director.Create( new OpenWindowBuilder( this ) );
		}

		public MenuWindow CreateMenuWindow()
		{
			var director = new MenuWindowDirector();
			return director.Create( new MenuWindowBuilder( this ) );
		}

		public RoomSelectWindow CreateRoomSelectWindow()
		{
			var director = new RoomSelectWindowDirector();
			return director.Create( new RoomSelectWindowBuilder( this ) );
		}
	}
}
