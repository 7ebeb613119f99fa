
/*
 * Assembles a force status window by running a builder's steps in fixed order: the window is
 * created first because every later step configures it, then points and button commands are set
 * and the finished window is returned.
 */
namespace WvWMenu
{
    public class ForceStatusWindowDirector
    {
        public ForceStatusWindow Create(IForceStatusWindowBuilder builder)
        {
            // ゲームオブジェクトの生成
            builder.CreateWindow();
            
            // 勢力ポイントをウィンドウに設定する
            builder.SetForcePoint();
            
            // ランク情報ボタン
            builder.SetRankInfoButtonCommand();
            // 簡易指示ボタン
            builder.SetSimpleCommandButtonCommand();
            // 占領状況ボタン
            builder.SetOccupationButtonCommand();
            // 最近の活動履歴ボタンのコマンドを設定する
            builder.SetRecentLogButtonCommand();
            
            // 閉じるボタンのコマンドを設定する
            builder.SetCloseButtonCommand();

            return builder.GetWindow();
        }
    }
}
