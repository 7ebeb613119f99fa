/*
 * Replaces the window-switching component on the create and close buttons with a lock-release
 * variant, and passes it the slot lock manager.
 */
namespace GuildRoom
{
	public class LockReleaseFurnitureCreateUI : FurnitureCreateUI
	{
		protected override void Awake()
		{
			base.Awake();
			this.furniture_create_button.AddComponent<LockReleaseChangeWindowComponent>().window_object = this.gameObject;
			this.close_button.AddComponent<LockReleaseChangeWindowComponent>().window_object = this.gameObject;
			// DestroyImmediate removes the base component right away, so each button keeps only
			// the lock-release component.
			DestroyImmediate(this.furniture_create_button.GetComponent<ChangeWindowComponent>());
			DestroyImmediate(this.close_button.GetComponent<ChangeWindowComponent>());
		}

		/// <summary>
		/// This must run after Awake has added the components, or GetComponent returns null and the
		/// assignment throws.
		/// </summary>
		public void SetSlotLockManager(ISlotLockManager slot_lock_manager)
		{
			this.furniture_create_button.GetComponent<LockReleaseChangeWindowComponent>().slot_lock_manager = slot_lock_manager;
			this.close_button.GetComponent<LockReleaseChangeWindowComponent>().slot_lock_manager = slot_lock_manager;
		}
	}
}
