/*
 * A material select window that forwards a slot lock manager to its embedded lock-release
 * furniture create UI.
 */
using UnityEngine;

namespace GuildRoom
{
	public class LockReleaseMaterialSelectWindow : MaterialSelectWindow
	{
		public static readonly string kResourcePath = CommonApiBase.UI_WIDGET_FIXED_PATH + "GuildRoom/GuildRoomMaterialSelectWindow_remake";

		[SerializeField]
		private LockReleaseFurnitureCreateUI m_lock_release_furniture_create;

		protected override void Awake()
		{
			base.Awake();
		}

		public void SetSlotLockManager(ISlotLockManager slot_lock_manager)
		{
			this.m_lock_release_furniture_create.SetSlotLockManager(slot_lock_manager);
		}
	}
}
