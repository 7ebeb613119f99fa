/*
 * Operations holds the data sources and managers the WvW menu works with: force info, recent logs,
 * simple command lists, field info, simple commands and rescue commands. CreateOperations fills
 * every property from one IOperationFactory, and each property stays null until it runs. After all
 * are created, each simple command list source is initialized.
 */
namespace WvWMenu
{
	/// <summary>
	/// 操作情報集合体.
	/// </summary>
	public class Operations
	{
		/// <summary>
		/// constructor.
		/// </summary>
		public Operations()
		{
		}

		/// <summary>
		/// プロパティ：勢力情報取得先.
		/// </summary>
		public IForceInfoAcquisition force_info_acquisition{get;set;}
		/// <summary>
		/// プロパティ：戦況ログ取得先.
		/// </summary>
		public IRacentLogListAcquisition racent_log_list_acquisition{get;set;}
		/// <summary>
		/// プロパティ：簡易コマンドリスト取得先群.
		/// </summary>
		public ISimpleCommandListAcquisition[] simple_command_list_acquisitions{get;set;}
		/// <summary>
		/// プロパティ：フィールド情報取得先.
		/// </summary>
		public IFieldInfoAcquisition field_info_acquisition{get;set;}
		/// <summary>
		/// プロパティ：簡易コマンドマネージャ.
		/// </summary>
		public ISimpleCommandManager simple_command_manager{get;set;}
		/// <summary>
		/// プロパティ：フィールド救援コマンドマネージャ.
		/// </summary>
		public IRescueCommandManager rescue_command_manager{get;set;}

		/// <summary>
		/// 生成メソッド.
		/// </summary>
		/// <param name="factory">オペレーションファクトリ</param>
		public void CreateOperations(IOperationFactory factory)
		{
			force_info_acquisition = factory.CreateForceInfoAcquisition();
			racent_log_list_acquisition = factory.CreateRacentLogListAcquisition();
			simple_command_list_acquisitions = factory.CreateSimpleCommandListAcquisitions();
			field_info_acquisition = factory.CreateFieldInfoAcquisition();
			simple_command_manager = factory.CreateSimpleCommandManager();
			rescue_command_manager = factory.CreateRescueCommandManager();
			// Initialize runs only after every factory call has finished; a null array from the
			// factory makes this foreach throw.
			foreach (var simple_command_list_acquisition in simple_command_list_acquisitions)
			{
				simple_command_list_acquisition.Initialize();
			}
		}
	}
}
