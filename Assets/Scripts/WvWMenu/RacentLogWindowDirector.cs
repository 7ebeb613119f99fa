namespace WvWMenu
{
	/// <summary>
	/// 戦況ログディレクター.
	/// </summary>
	public class RacentLogWindowDirector
	{
		/// <summary>
		/// constructor.
		/// </summary>
		public RacentLogWindowDirector()
		{
		}

		/// <summary>
		/// 生成.
		/// </summary>
		/// <param name="builder">戦況ウィンドウビルダー</param>
		/// <return>戦況ウィンドウ</return>
		public RacentLogWindow Create(IRacentLogWindowBuilder builder)
		{
			// Logs are set after the window exists and before the close command is bound; the
			// built window is returned last.
			builder.CreateWindow();
			builder.SetLogs();
			builder.SetCloseButtonCommand();
			return builder.GetWindow();
		}
	}
}
