/*
 * A bar command that opens a StatusPreviewWindow for the bar's furniture, using a caller-chosen
 * Yes label and a Cancel label, and hides the owning window while the preview is up. When the
 * preview reports back, the window is shown again, and only a true result passes the same bar on
 * to the wrapped select command. Execute is virtual, and the protected getters let a subclass
 * reach the same window, command and label.
 */
namespace GuildRoom {
    /// <summary>
    /// 設定ボタンPreview
    /// </summary>
    /// <remarks>婚活77_潜在家具売却機能.md参照</remarks>
    public class FurnitureSaleBarCommandPreview : IBarCommand {

        #region フィールド

        /// <summary>ウインドウのGameObject</summary>
        private UnityEngine.GameObject m_window_object;

        /// <summary>ForSaleIDを予定リストに移動させるとかのコマンド</summary>
        private IBarCommand m_select_command;

        /// <summary>Yesボタンの文言</summary>
        private string m_yes_button_text;

        #endregion

        #region プロパティ

        /// <summary>ウインドウのGameObject</summary>
        protected UnityEngine.GameObject window_object {
            get { return this.m_window_object; }
        }

        /// <summary>リス予定リストへ移動させるかのコマンド</summary>
        protected IBarCommand select_command {
            get { return this.m_select_command; }
        }

        /// <summary>Yesボタンの文言</summary>
        protected string yes_button_text {
            get { return this.m_yes_button_text; }
        }

        #endregion

        #region publicメソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="window_object">家具売却をするウィンドウ</param>
        /// <param name="select_command">開始面リストへのコマンド</param>
        /// <param name="yes_button_text">Yesボタンに表示する文字列</param>
        public FurnitureSaleBarCommandPreview(UnityEngine.GameObject window_object,
            IBarCommand select_command, string yes_button_text) {
            // window_object is hidden and later shown again around every preview, so it must stay
            // valid for as long as this command can run.
            this.m_window_object = window_object;
            this.m_select_command = select_command;
            this.m_yes_button_text = yes_button_text;
        }

        #endregion

        #region IBarCommandの実装

        /// <summary>
        /// コマンド実行
        /// </summary>
        /// <param name="bar">自分自身（Preview中を示す灰色表示など変更をかける場合に使用）</param>
        /// <remarks>
        /// Preview確認→OK→売却予約リストに移動のコマンド
        /// </remarks>
        public virtual void Execute(BarBase bar) {
            // The cast throws if the bar's MetaData is not a FurnitureBar.BarMetaData; only
            // furniture.id is passed on to the preview.
            var meta_data = (FurnitureBar.BarMetaData)bar.MetaData;

            // The owning window is hidden only after Create returns. The callback shows it again
            // whatever the result, then runs the select command only when result is true, so
            // Cancel leaves the lists untouched.
            StatusPreviewWindow.Create(result => {
                // ウインドウを再表示
                this.m_window_object.SetActive(true);
                if(result) {
                    this.m_select_command.Execute(bar);
                }
            },
            new FurnitureStatusPreveiwInfo(meta_data.furniture.id),
            m_yes_button_text,
            StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL));

            // PreviewWindowを開いているので、FurnitureListWindowを一旦非表示に
            this.m_window_object.SetActive(false);
        }
        #endregion
    }
}
