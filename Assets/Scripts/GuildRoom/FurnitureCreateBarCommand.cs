/*
 * Button command attached to a FurnitureCreateBar. Set must be called before Execute to supply the
 * current window, the window factory, the authority flag and the selection manager. Execute copies
 * the bar's situation into the manager and picks a window type from the slot state and the
 * authority flag. It then replaces the current window with that type.
 */
using UnityEngine;
namespace GuildRoom
{
	public class FurnitureCreateBarCommand : ButtonCommandComponent
	{
		private IWindowFactory m_window_factory = null;	// ウインドウ生成クラス
		private GameObject m_window_object = null;
		private	bool m_authority = false;					// ウインドウの操作権限

		private ISelectProductionSituationManager m_select_situation_manager		= null;		// 選択された家具

		public void Set( GameObject window_object, IWindowFactory window_factory, bool authority, ISelectProductionSituationManager select_situation_manager )
		{
			this.m_window_object	= window_object;
			this.m_window_factory	= window_factory;
			this.m_authority		= authority;
			this.m_select_situation_manager = select_situation_manager;
		}
		

		public override void Execute()
		{
			FurnitureCreateBar.BarMetaData meta_data = this.GetComponent<FurnitureCreateBar>().MetaData as FurnitureCreateBar.BarMetaData;

			// 作成情報を設定する
			this.m_select_situation_manager.situation = meta_data.situation;

			// Zero means no window: an unopened or finished slot clicked without authority leaves
			// it at 0 and nothing happens.
			int window_type = 0;

			if (!meta_data.situation.is_open)	// 未開放の時
			{
				if (this.m_authority)
				{
					window_type = 32;
				}
			}
			else if (meta_data.situation.recipe_id == 0)	// 拡張部品の時
			{
				window_type = 21;
			}
			else if (meta_data.situation.finish_time > System.DateTime.Now)	// 作成中
			{
				window_type = 26;
			}
			else if (this.m_authority)	// 作成済み
			{
				window_type = 31;
			}

			if (window_type != 0)
			{
				// The current window is destroyed immediately, before the factory builds the next
				// one.
				Object.DestroyImmediate( this.m_window_object );

				this.m_window_factory.CreateWindow(window_type);
			}
		}
	}
}
