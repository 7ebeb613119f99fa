using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using Scene = System.Int32;

/// <summary>
/// 武器防具強化アイテム選択画面
/// </summary>
public class EQUpgradeCheckWindow : UiPanelControl
{
    private const int DISP_NOTICE_ITEM_RANK = 6;
    private const string FILL_SLOT_ICON = "Jewel_yellow";
    private const string EMPTY_SLOT_ICON = "Jewel_space";
	
    private readonly string RED_COLOR = "FF\">4c";
    private readonly string WHITE_COLOR = "[FFFFFF]";
	
    #region Editor
    [SerializeField]
    private UILabel m_CostLabel;
    [SerializeField]
    private UILabel m_UpgItemLabel;
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_UpgEquipLabel;
    [SerializeField]
    private UILabel m_UpgItemNameLabel;
    [SerializeField]
    private UILabel m_UpgCostNameLabel;
    [SerializeField]
    private UILabel m_upgradeExpNameLabel;
    [SerializeField]
    private UILabel m_upgradeExpLabel;
    [SerializeField]
    private UILabel m_MsgLabel;
    [SerializeField]
    private UILabel m_OKButtonLabel;
    [SerializeField]
    private UILabel m_CancelButtonLabel;
    [SerializeField]
    private UILabel m_WarningLabel;
    [SerializeField]
    private UILabel m_MyMoneyLabel;
    [SerializeField]
    private UILabel m_MyMoneyNameLabel;
    [SerializeField]
    private UIScrollBar m_scrollBar;
	[SerializeField]
    private UIDragPanelContents m_DragPanelObj;
    [SerializeField]
    private EQUpgradeDispItemBar m_DispBar;
    #endregion Editor
    private bool m_isBackKey = false;
	
    /// <summary>
    /// 強化素材情報.
    /// </summary>
    public struct EQItemInfo
    {

        public string name;
        public int itemNo;
        public long itemUID;
        public int minATK;
        public int maxATK;
        public int minMATK;
        public int maxMATK;
        public int DEF;
        public int MDEF;
        public int upgCnt;
        public int exp;
        public int slotCap;
        public int slotCnt;
        public int[] slotItemNo;
        public int attr;
        public byte? arousal_count;
        public InventoryListResponsePacket.AdditionalStatus_New[] additional_status_array;
        public byte raceType;
        public string elementIconPath;


        public FullItemInfo ToFullItem()
        {
            var item = new FullItemInfo()
            {
                extend_item_noS = slotItemNo,
                item_amount = 1,
                element_item_no = 0,
                item_no = this.itemNo,
                item_uid = this.itemUID,
                slot_capcity = this.slotCap,
                slot_amount = this.slotCnt,
                arousal_count = this.arousal_count,
                uneven_reduce = 0,
                released_character_no = 0,
                build_exp = 0,
                additional_status_array = this.additional_status_array,
                build_lv = 1,
                locked = false
            };
            return item;
        }
    };

    protected ItemBarCommonParts CommonParts;

    private enum CheckUpgradeResult
    {
        OK = 1,
        NO_MONEY = 2,
        NO_COUNT = 3,
    }

    protected override void Awake()
    {
        base.Awake();
		
        m_isBackKey = true;
        SetFocus();
    }
	
    /// <summary>
    /// ラベルにテキストの設定
    /// </summary>
    private void SetText()
    {
        // マネージャーにキャッシュ
        EQUpgradeWindowManager emanager = EQUpgradeWindowManager.inst;
		
        // ラベルの設定
        m_TitleLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.CONF_TITLE);
        m_UpgEquipLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.CONF_UPG_EQ);
        m_MsgLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.CONF_MSG);
        m_UpgItemNameLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.CONF_UPG_ITEM);
        m_UpgCostNameLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.CONF_UPG_COST);
        m_MyMoneyNameLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_HAVE_MONEY);
        m_upgradeExpNameLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.MAT_EXP_NAME);
        m_OKButtonLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.CONF_UPGRADE);
        m_CancelButtonLabel.text = emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.CONF_CANCEL);
        m_WarningLabel.text = StringTable.GetStringTable(StringTable.TableData.WRN_UPGRADE);
    }
    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        SetText();
    }
	
    /// <summary>
    /// 強化ウインドウを初期化する
    /// </summary>
    /// <param name="price">料金</param>
    /// <param name="exp">経験値</param>
    public void Init(int price ,int exp)
    {
        // マネージャーにキャッシュ
        EQUpgradeWindowManager emanager = EQUpgradeWindowManager.inst;

        // 強化素材の表示
        SetUpgItem();

        // 所持金
        int HaveMoney = emanager.HaveMoney;
        int FinalCost = price;

        m_MyMoneyLabel.text = WHITE_COLOR + CommonUtil.GetTextOfMoneyAmount(HaveMoney, false) + "";

        // 処理続行可能かチェック
        if (HaveMoney < FinalCost)
        {
            // 不可能の場合はお金を赤く表示
            m_MyMoneyLabel.text = RED_COLOR + CommonUtil.GetTextOfMoneyAmount(HaveMoney, false) + "";
        }

        // 強化に必要なお金
        m_CostLabel.text = WHITE_COLOR + CommonUtil.GetTextOfMoneyAmount(FinalCost, false) + "";

        // 獲得経験値
        m_upgradeExpLabel.text = CommonUtil.GetTextOfMoneyAmount(exp, false) + "";

        // バーの描画・経験効率の計算
        SetDispBar(exp);
    }
    /// <summary>
    /// 下部のUpgradeItemInfoDispBar
    /// </summary>
    /// <param name="upGradeExp">Upgrade exp.</param>
    private void SetDispBar(int upGradeExp)
    {
        EQUpgradeWindowManager emanager = EQUpgradeWindowManager.inst;

        //初期化
        emanager.SetUpgradeItemInfoDispBar(m_DispBar, upGradeExp, null);
    }


    /// <summary>
    /// Sets the upg item.
    /// </summary>
    private void SetUpgItem()
    {
        EQUpgradeWindowManager emanager = EQUpgradeWindowManager.inst;

        // 強化素材を表示
        m_UpgItemLabel.text = "";
        foreach(InventoryListResponsePacket.Bag material in emanager.ItemSelectWindow.MaterialList)
        {
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(material.itemNo);
            m_UpgItemLabel.text += string.Format("{0} x{1}\n", element.jpName, material.itemCount);
        }

        // スクロールバーをリセット
        m_scrollBar.scrollValue =0f;
    }
    /// <summary>
    /// Raises the click event.
    /// </summary>
    /// <param name="component">Component.</param>
    public override void OnChildClick(GameObject component)
    {
        switch(component.name)
        {
            case "OKButton":            //決定
                StartCoroutine(ClickOK());
                break;

            case "CancelButton":    //戻る
                BackWindow();
                break;
        }
    }
    /// <summary>
    /// Raises the back key event.
    /// </summary>
    public override void OnBackKey()
    {
        if (m_isBackKey)
        {
            BackWindow();
        }
    }

    /// <summary>
    /// Backs the window.
    /// </summary>
    private void BackWindow()
    {
        var emanager = EQUpgradeWindowManager.inst;
        // 店舗で素材選択を行った場合は、遷移元は素材の選択
        if (emanager.isBulkUpgrade)
        {
            emanager.ChangeUpgradeSelectWindow(true, true);
        }
        else
        {
            emanager.ChangeItemSelectWindow(false);
        }
    }

    /// <summary>
    /// OKボタンを押下時の処理
    /// </summary>
    /// <returns></returns>
    IEnumerator ClickOK()
    {
        // マネージャーにキャッシュ
        EQUpgradeWindowManager emanager = EQUpgradeWindowManager.inst;
        List<long> matID = new List<long>();
        List<int> matCnt = new List<int>();
        //価値のあるアイテム(神装&限定)が含まれているかどうか
        bool valuable = false;
		
        foreach (var item in emanager.ItemSelectWindow.MaterialList)
        {
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
            if (!valuable && element != null)
            {
                valuable = element.isEquipItem && DISP_NOTICE_ITEM_RANK <= element.itemLv;
            }
			
            matID.Add(item.itemUniqueNo);
            matCnt.Add(item.itemCount);
        }

        var items = new FullItemInfo[0];
        if (valuable)
        {
            yield return CommonUtil.ConvertUniqueIdsToFullItemInfos(matID.ToArray(), InventoryType.BAG,
                result =>
                {
                    for (int i = result.Length - 1; i >= 0; i--)
                    {
                        result[i].item_amount = matCnt[i];
                    }
                    var director = new ItemFinderDirector();
                    ItemFinder finder = director.Create(new ValuableItemFinderBuilder());
                    items = finder.FindItems(result);
                });
        }

        if (items.Length > 0)
        {
            CommonUtil.CreateValuableItemConfirmationWindow(
                result=> {
                if (result == ValuableItemConfirmationResult.OK)
                {
                    StartCoroutine(BuildupItem2Start(matID, matCnt));
                }else
                {
                    EQUpgradeWindowManager.inst.ChangeItemSelectWindow(false);
                }

            },
                StringTable.GetStringTable(StringTable.TableData.VALUABLE_ITEM_CONFIRM_TITLE),
                StringTable.GetStringTable(StringTable.TableData.VALUABLE_ITEM_CONFIRM_MSG),
                StringTable.GetStringTable(StringTable.TableData.VALUABLE_ITEM_CONFIRM_CHECK),
                StringTable.GetStringTable(StringTable.TableData.UPGRADE_EXEC), items, this.gameObject);
        }
        else
        {
            bool? isOK = null;

            YesNoExec.Create(
                (res) =>
                {
                    isOK = res;
                },
                StringTable.GetStringTable(StringTable.TableData.UPGRADE_CONFIRM_TITLE),
                StringTable.GetStringTable(StringTable.TableData.UPGRADE_CONFIRM_MSG)
            );

            // はい・いいえの結果を待つ
            while (isOK.HasValue == false)
                yield return null;

            // 終了
            if (!isOK.Value)
                yield break;

            // 通信開始
            CommonUtilBase.CreateConnectDialog();
            yield return StartCoroutine(
                BuildupItem2Start(matID, matCnt)
                );
            CommonUtilBase.DeleteConnectDialog();
        }

    }
    /// <summary>
    /// Buildups the item2 start.
    /// </summary>
    /// <returns>The item2 start.</returns>
    /// <param name="matID">Mat I.</param>
    /// <param name="matCnt">Mat cnt.</param>
    IEnumerator BuildupItem2Start(List<long> matID, List<int> matCnt)
    {
        var emanager = EQUpgradeWindowManager.inst;
        ServerApiResult result = default(ServerApiResult);
        ItemBuildup2Respons.SUCCESS_CODE successCode = default(ItemBuildup2Respons.SUCCESS_CODE);
            yield return CommonApi.BuildupItem2Start(
                (ServerApiResult apiResult, int buildValue, ItemBuildup2Respons.SUCCESS_CODE code) =>
                {
                    result = apiResult;
                    successCode = code;
                }, emanager.EquipID, matID.ToArray(), matCnt.ToArray()
            );

        GlobalResources.GLOBAL_RESOURCES.PlayingData.exbAccessFlag = ExbAccessFlag.ITEM_FACTORY;
        emanager.OnOk(result, successCode);

        yield break;
    }

    /// <summary>
    /// OKウインドウに飛ぶ
    /// </summary>
    /// <param name="message">表示内容</param>
    IEnumerator CreateOKWindow(string message)
    {
        // キャッシュ
        UnityEngine.GameObject windowObject = CommonApiBase.CreateUi("ShopModalWindow", "OKWindow");

        // オブジェクトにコンポーネント生成
        OKWindow comp = windowObject.AddComponent<OKWindow>();

        // マネージャーにキャッシュ
        EQUpgradeWindowManager emanager = EQUpgradeWindowManager.inst;

        // 文章設定
        comp.SetText(emanager.GetText(EQUpgradeWindowManager.TEXT_KEY.FAIL_TITLE), message);

        // モーダル化
        comp.SetModal();

        while (true)
        {
            // 存在し続ける限り待つ
            if (windowObject.activeSelf==false)
                break;

            yield return null;
        }

        // このオブジェクトの削除
        Object.DestroyImmediate(windowObject);

        yield break;
    }

    /// <summary>
    /// ウインドウのフォーカス設定
    /// </summary>
    private void SetFocus()
    {
        List<GameObject> focuslist = new List<GameObject>();
        focuslist.Add(m_CancelButtonLabel.transform.parent.parent.gameObject);
        focuslist.Add(m_OKButtonLabel.transform.parent.parent.gameObject);
        focuslist.Add(m_DragPanelObj.gameObject);
        UIFocusableComponent.CreateAndSetFocus(focuslist.ToArray(), UIFocusableComponent.OperationMode.UD, gameObject);
    }
	

}
