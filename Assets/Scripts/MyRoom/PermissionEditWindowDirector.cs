/*
 * Drives a builder through fixed steps: create the window, set the permission manager, approved
 * list, max count and back command, then return the window.
 */
namespace MyRoom
{
	/// <summary>
	/// 権限編集ウィンドウのディレクター　
	/// </summary>
	public class PermissionEditWindowDirector
	{
		/// <summary>
		/// ウィンドウを生成する
		/// </summary>
		/// <param name="builder">ウィンドウのビルダー</param>
		/// <returns>権限編集ウィンドウ</returns>
		public PermissionEditWindow Create(IPermissionEditWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetPermissionManager();
			builder.SetApprovedListAcquisition();
			builder.SetMaxCount();
			builder.SetBackButtonCommand();
			return builder.GetWindow();
		}
	}
}
