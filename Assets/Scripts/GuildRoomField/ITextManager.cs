namespace GuildRoomField
{
    /// <summary>
    /// テキスト管理(インターフェイス)
    /// </summary>
    public class ITextManager
    {
        /// <summary>
        /// 必殺技マスタのテーブルから引いた解説文
        /// </summary>
        public virtual string   mightiness_info    { get { return string.Empty; } }

        /// <summary>
        /// 必殺技マスタのテーブルから引いた必殺技名
        /// </summary>
        public virtual string   mightiness_name    { get { return string.Empty; } }

        /// <summary>
        /// フレームの使い方解説
        /// </summary>
        public virtual string   item_select_text    { get { return string.Empty; } }

        /// <summary>
        /// フレームショップのタイトル
        /// </summary>
        public virtual string   item_buy_title    { get { return string.Empty; } }

        /// <summary>
        /// アイテムセットのダイアログ
        /// </summary>
        public virtual string  item_detail   { get { return string.Empty; } }

        /// <summary>
        /// アイテム選択の時に出るOKウィンドウのテキストを作る("XXXを入れますか")
        /// </summary>
        public virtual string  GetItemCheckMessage(int seed_id)    { return string.Empty; }

        /// <summary>
        /// アイテムセットの成功時のメッセージ
        /// </summary>
        public virtual string  GetItemSetSuceesMessage(int seed_id)    { return string.Empty; }

        /// <summary>
        /// アイテムセットの失敗時のメッセージ
        /// </summary>
        public virtual string  item_set_filure_message   { get { return string.Empty; } }

        /// <summary>
        /// フレームショップが空の時のメッセージ
        /// </summary>
        public virtual string   not_item_message      { get { return string.Empty; } }

        /// <summary>
        /// 時間短縮
        /// </summary>
        public virtual string   shortening_title          { get { return string.Empty; } }
    }
}
