/*
 * Builds an OccupationWindow by calling the builder's steps in a fixed order: create the window,
 * set the rescue manager, set field infos, set the three button commands, then return the window.
 */
namespace WvWMenu
{
	/// <summary>
	/// フィールド占拠ウインドウのディレクタ。
	/// </summary>
	public class OccupationWindowDirector
	{
		/// <summary>
		/// constructor。
		/// </summary>
		public OccupationWindowDirector()
		{
		}

		/// <summary>
		/// 生成。
		/// </summary>
		/// <param name="builder">フィールド占拠ウインドウビルダー。</param>
		/// <returns>フィールド占拠ウインドウ。</returns>
		public OccupationWindow Create(IOccupationWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetRescueCommandManager();
			builder.SetFieldInfos();
			builder.SetForceStatusButtonCommand();
			builder.SetSimpleCommandButtonCommand();
			builder.SetCloseButtonCommand();
			return builder.GetWindow();
		}
	}
}
