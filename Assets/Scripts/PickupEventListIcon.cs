/*
 * Loads the pickup icon prefab under the static UI root and sets its label from the string table.
 * When a UIManager exists, it takes the main menu's visibility and position for the icon and
 * scales it by the status bar. Clicks on child objects run the callback assigned through
 * OnCllickFunc.
 */
using System;
using UnityEngine;

/// <summary>
/// ピックアップイベントアイコン
/// </summary>
public class PickupEventListIcon : UiPanelControl {
    static readonly string ICON_PATH = "Prefab/Content/UI/MenuIcon/PickupIconBase";

    [SerializeField]
    private UILabel nameLabel = null;

    private Action onCllickFunc;

    public Action OnCllickFunc {
        set {
            this.onCllickFunc = value;
        }
    }


    /// <summary>
    /// 生成
    /// </summary>
    /// <returns></returns>
    public static PickupEventListIcon Create() {
        PickupEventListIcon bbsIcon = CommonApiBase.CreateUi(GameConstants.STATIC_UI_ROOT_PATH, ICON_PATH).GetComponent<PickupEventListIcon>();

        bbsIcon.GeneratedTask();

        return bbsIcon;
    }

    /// <summary>
    /// アイコンの初期化
    /// </summary>
    private void GeneratedTask() {
        nameLabel.text = StringTable.GetStringTable(StringTable.TableData.Text_5800);
        if(UIManager.inst) {
            this.gameObject.SetActive(UIManager.inst.MainMenuVisible);
            var iconPos = UIManager.inst.main_menu_manager.pickupEventListIconPos;
            this.transform.localPosition = iconPos;
            // The prefab's own scale is multiplied by the status bar's scale, so the icon follows
            // UI scaling.
            Vector3 scale = this.transform.localScale; //シーンに配置したサイズを取る
            Vector3 statusScale = UIManager.inst.mainUi.status_bar.transform.localScale;
            this.transform.localScale = new Vector3(scale.x * statusScale.x, scale.y * statusScale.y, 1f);
        }
    }

    /// <summary>
    /// チャイルドオブジェクトクリックイベントオーバーライド
    /// </summary>
    public override void OnChildClick(GameObject component) {
        // Clicks before a callback is assigned are ignored.
        if(onCllickFunc == null) {
            return;
        }
        onCllickFunc();
    }
}
