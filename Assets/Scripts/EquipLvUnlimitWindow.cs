/*
 * Shows a confirmation dialog for one equipment item, from which the user either goes on to pick
 * material for lifting its level limit or backs out. Create instantiates the window under the UI
 * root, and the caller then assigns Ctrl and OnLvUnlimitSuccess and calls Init to fill the item
 * bar and remember the bag. OK hands these on to EquipLvUnlimitItemSelectWindow, while Cancel and
 * the back key return the controller to equip change and destroy the window. Ctrl must be assigned
 * before any cancel, since ClickCancel calls it directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 装備レベル無制限化確認ウィンドウ
/// </summary>
public class EquipLvUnlimitWindow : UiPanelControl
{
    /// <summary>
    /// 成功時のコールバック設定用
    /// </summary>
    public Action OnLvUnlimitSuccess = () => { return;/* NoNeed */ };
    /// <summary>
    /// 装備整備コントローラー設定用
    /// </summary>
    public EquipSetPartsController Ctrl { set { ctrl = value; } }
    /// <summary>
    /// Set only through the write-only Ctrl property; both ClickOK and ClickCancel read it.
    /// </summary>
    private EquipSetPartsController ctrl;

    #region SerializeField

    /// <summary>
    /// タイトル文言
    /// </summary>
    [SerializeField]
    private UILabel m_TitleLabel;
    /// <summary>
    /// OK文言
    /// </summary>
    [SerializeField]
    private UILabel m_OKLabel;
    /// <summary>
    /// Cancel文言
    /// </summary>
    [SerializeField]
    private UILabel m_CancelLabel;
    /// <summary>
    /// Message文言
    /// </summary>
    [SerializeField]
    private UILabel m_MsgLabel;
    /// <summary>
    /// アイテム情報コントローラ
    /// </summary>
    [SerializeField]
    private DispItemBarBase m_DispItemBarBase;

    #endregion

    #region メンバ変数

    /// <summary>
    /// 初期化に必要な情報群
    /// </summary>
    public struct LvUnlimitInitInfo
    {
        /// <summary>
        /// Init reads nameLabel, paramLabel, preWindow and bag by name, and also passes the whole
        /// struct to SetInfoEx.
        /// </summary>
        public string nameLabel;
        public string paramLabel;
        public int itemRank;
        public string iconPath;
        public int[] slotInfo;
        public int slotCap;
        public int slotCnt;
        public GameObject preWindow;
        public InventoryListResponsePacket.Bag bag;
    }

    //前ウィンドウ管理変数
    private GameObject m_PreWindow;

    //選択アイテム
    private InventoryListResponsePacket.Bag m_SelectItem;

    //バックキー操作可能変数
    private bool m_isBackKey = false;

    #endregion

    /// <summary>
    /// Labels and focus are set up here, before Init runs, so the window is navigable as soon as it
    /// is created.
    /// </summary>
    protected override void Awake()
    {
        //スーパークラスの処理呼出
        base.Awake();

        // 各種文言
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MTD_EQUIP_UNLIMIT_WINDOW_TITLE);
        m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.MTD_EQUIP_UNLIMIT_WINDOW_MESSAGE);
        m_OKLabel.text = StringTable.GetStringTable(StringTable.TableData.MTD_EQUIP_UNLIMIT_WINDOW_OK);
        m_CancelLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_CMD_CANCEL);

        // フォーカス初期化処理
        var com = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
        // The cancel key only moves focus onto the Cancel button; closing still needs a click or
        // the back key.
        com.onCancelKeyAction = () => com.SelectObject(m_CancelLabel.transform.parent.gameObject, false);
        // バックキー移動許可
        m_isBackKey = true;
    }

    /// <summary>
    /// フォーカス対象管理リスト
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        // Holds the labels' parent objects, which are the buttons. OK comes before Cancel, which
        // fixes their left-to-right order for horizontal focus.
        var focusObjs = new List<GameObject>();
        focusObjs.Add(m_OKLabel.transform.parent.gameObject);
        focusObjs.Add(m_CancelLabel.transform.parent.gameObject);
        return focusObjs;
    }

    /// <summary>
    /// クリエイト
    /// </summary>
    /// <returns></returns>
    public static EquipLvUnlimitWindow Create()
    {
        // Loads the window prefab by a fixed resource name under the UI root and returns its
        // component.
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwn<string>(2509945308u)).GetComponent<EquipLvUnlimitWindow>();
        return window;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="info"></param>
    public void Init(LvUnlimitInitInfo info)
    {
        // 各種文言
        m_DispItemBarBase.NameLabel.text = info.nameLabel;
        m_DispItemBarBase.ParamLabel.text = info.paramLabel;
        // アイテムアイコンセット
        m_DispItemBarBase.SetItemIcon(info.bag.itemElement);
        // バックキー移動許可
        m_isBackKey = true;
        // 前ウィンドウ保持
        m_PreWindow = info.preWindow;
        // 選択したアイテムを記憶
        m_SelectItem = info.bag;
        // Hands the full info struct to the shared parts display.
        m_DispItemBarBase.CommonParts.SetInfoEx(info);
    }

    /// <summary>
    /// クリック時コールバック
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        //OK時処理
        string name = component.name;
        // Compares the clicked child's name against two fixed names; clicks on any other child are
        // ignored.
        if (name == Module.gwo<string>(1239098009u))
            ClickOK();
        //キャンセル時処理
        else if (name == Module.gwl<string>(38469383u))
            ClickCancel();
    }

    /// <summary>
    /// バックキー時処理
    /// </summary>
    public override void OnBackKey()
    {
        //キャンセル動作と同様に処理する
        if (m_isBackKey)
            ClickCancel();
    }

    /// <summary>
    /// OK
    /// </summary>
    private void ClickOK()
    {
        // This window stays open, and its GameObject is passed along so the selection window can
        // refer back to it.
        EquipLvUnlimitItemSelectWindow.Create(OnLvUnlimitSuccess, this.gameObject, m_SelectItem, ctrl);
    }

    /// <summary>
    /// キャンセル
    /// </summary>
    private void ClickCancel()
    {
        // Returns the controller to the equip change view before this window is removed.
        ctrl.SwitchEquipChange();
        Destroy(this.gameObject);
    }
}
