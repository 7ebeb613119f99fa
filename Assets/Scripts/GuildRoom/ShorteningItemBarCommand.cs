/*
 * Handles a click on an item bar. It records the item's number in the shorten manager, opens a
 * window through the factory and destroys the window that owns the list. All three setters must be
 * assigned before Execute runs.
 */
using UnityEngine;

namespace GuildRoom
{
	public class ShorteningItemBarCommand : IBarCommand
	{
		private GameObject m_window_object;
		private IWindowFactory m_window_factory;
		private IShortenManager m_shorten_manager;

		public GameObject window_object { set{ this.m_window_object = value; } }
		public IWindowFactory factory { set{ this.m_window_factory = value; } }
		public IShortenManager shorten_manager { set{ this.m_shorten_manager = value; } }

		public void Execute(BarBase bar)
		{
			var meta_data = (ShorteningItemBar.BarMetaData)bar.MetaData;

			this.m_shorten_manager.select_shortening_item = meta_data.item_no;
			// The selection is stored before the new window is created.
			this.m_window_factory.CreateWindow(27);
			// Unity defers Object.Destroy to the end of the frame, so this code finishes running
			// first.
			Object.Destroy(this.m_window_object);
		}
	}
}
