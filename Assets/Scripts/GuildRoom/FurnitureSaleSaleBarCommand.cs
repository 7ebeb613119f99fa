/*
 * A bar command for the sale list that reverses FurnitureSalePossessionBarCommandSelect. It
 * removes the bar's furniture from the ListSelecter's selection, then reassigns the possession and
 * sale BarListManagers from list_datas and select_datas. It then calls an optional callback.
 */
namespace GuildRoom {
	/// <summary>
    /// 設定ボタンセレクト
    /// </summary>
    /// <remarks>婚活77_潜在家具売却機能.md参照</remarks>
	public class FurnitureSaleSaleBarCommand : IBarCommand {

		/// <summary>家具選択のディレクタなど</summary>
		private ListSelecter<FurnitureBar.BarMetaData> m_selecter;

        /// <summary>家具リストを更新するためのリスト</summary>
        private BarListManager m_possession_list;

        /// <summary>家具リストを更新するためのリスト</summary>
        private BarListManager m_sale_list;

        /// <summary>成功コールバック</summary>
        private System.Action m_call_back;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="selecter">家具選択のディレクタ</param>
        /// <param name="possession_list">家具所持リスト</param>
		/// <param name="sale_list">家具予定リスト</param>
		public FurnitureSaleSaleBarCommand(
			ListSelecter<FurnitureBar.BarMetaData> selecter,
            BarListManager possession_list,
			BarListManager sale_list,
			System.Action call_back
		) {
			// These should be the same selecter and lists that the possession-side command uses,
			// so that items move between the two views.
			this.m_selecter = selecter;
            this.m_possession_list = possession_list;
            this.m_sale_list = sale_list;
            this.m_call_back = call_back;
		}

		#region IBarCommandの実装

		/// <summary>
		/// コマンド実行
		/// </summary>
		/// <param name="bar">自分自身（Preview中を示す灰色表示など変更をかける場合に使用）</param>
		/// <remarks>
		/// 対象バーをListSelecterに渡して、該当選択リストアイテムに移動する用のコマンドを実行する
		/// </remarks>
		public void Execute(BarBase bar)
		{
            // The cast throws if the bar's MetaData is not a FurnitureBar.BarMetaData.
            var meta_data = (FurnitureBar.BarMetaData)bar.MetaData;

            // 売却セレクターリストから外すコマンド
            this.m_selecter.RemoveSelect(meta_data);

            // リストを更新
            this.m_possession_list.meta_datas = this.m_selecter.list_datas;
            // Both lists are refreshed, because removing an item from the selection puts it back
            // into list_datas.
            this.m_sale_list.meta_datas = this.m_selecter.select_datas;

            // The callback runs after both lists are updated, so it sees the new state; null is
            // skipped.
            if(this.m_call_back != null){
                this.m_call_back.Invoke();
            }
		}
		#endregion
	}
}
