
/*
 * Assembles an occupation detail window through a builder: create the window, attach the rescue
 * command manager and field data, set close, then return it.
 */
namespace WvWMenu
{
    public class OccupationDetailWindowDirector
    {
        public OccupationDetailWindow Create(IOccupationDetailWindowBuilder builder)
        {
            // ゲームオブジェクトの生成
            builder.CreateWindow();

            // エリア詳細情報の取得
            builder.SetRescueCommandManager();
            builder.SetFieldInfo();

            // 閉じるボタン
            builder.SetCloseButtonCommand();
            return builder.GetWindow();
        }
    }
}
