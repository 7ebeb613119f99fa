/*
 * Shows a window where the player picks a material item to lift the level limit of one selected
 * piece of equipment, then sends that choice to the server. Create builds the window and Init
 * wires it up: Init hides the calling window, builds one bar per eligible material, refreshes the
 * focus links and hands the focus component the full list of focusable objects. Clicking a bar
 * makes it the selection and fills the description panel. OK may first ask for confirmation, then
 * calls the server and shows the result. The calling window is shown again when the player backs
 * out or the request succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipLvUnlimitItemSelectWindow : UiPanelControl
{
    /// <summary>装備セット管理クラス </summary>
    private EquipSetPartsController ctrl = null;

    //   説明部品へのアクセス
    [SerializeField] private ItemDescPanel m_ItemDescPanel = null;
    /// <summary>
    /// These serialized references are dereferenced without null checks in Awake, SetText and
    /// GetFocusObjList, so each must be assigned in the prefab.
    /// </summary>
    [SerializeField] private DispItemBarBase m_DispItemBar = null;
    [SerializeField] private ScrollBarPanel m_ScrollBarPanel = null;
    [SerializeField] private UILabel m_LeftTitleLabel = null;
    [SerializeField] private UILabel m_RightTitleLabel = null;
    [SerializeField] private UILabel m_BackButtonLabel = null;
    [SerializeField] private UILabel m_MsgLabel = null;
    [SerializeField] private UILabel m_OKButtonLabel = null;

    //   選択された装備アイテム
    InventoryListResponsePacket.Bag m_SelectEQItem = default(InventoryListResponsePacket.Bag);
    //   選択された装備利用可能アイテムのバー
    ItemBarBase m_SelectBar = null;
    //   装備利用可能アイテムのバーリスト
    List<ItemBarBase> m_BarList = null;
    //   戻るボタンから引く時に必要
    GameObject m_PreWindow = null;
    //   戻るキー有効フラグ
    bool m_isBackKey = false;
    /// <summary>
    /// Called only after a successful server request, just before this window is destroyed.
    /// </summary>
    Action m_Func;
    // フォーカスコンポーネント
    UIFocusableComponent m_FocusCom = null;
    #region InitSetting

    /// <summary>
    /// Runs before Init, when m_BarList is still empty, so the first focus set holds only the back
    /// button, description view and OK button; Init replaces it once the bars exist.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_BarList = new List<ItemBarBase>();
        SetText();

        //   フォーカスコンポーネント
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SINGLE, gameObject);
        // The cancel key only moves focus onto the back button and does not close the window;
        // closing goes through OnBackKey or a click on CancelButton.
        m_FocusCom.onCancelKeyAction = () =>
        {
            m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false);
        };
    }

    /// <summary>
    /// フォーカス遷移をさせる対象のオブジェクトリストを取得します.
    /// </summary>
    /// <returns></returns>
    List<GameObject> GetFocusObjList()
    {
        List<GameObject> ret = new List<GameObject>();
        // Bars come first, followed by back, description and OK, so the bars lead the focus order.
        foreach (ItemBarBase item in m_BarList)
        {
            // リストを集める
            ret.Add(item.gameObject);
        }
        // その他のフォーカスリストを集める
        ret.Add(m_BackButtonLabel.transform.parent.gameObject);
        // Found by child name; if that child is missing, Find returns null and reading gameObject
        // throws.
        ret.Add(m_ItemDescPanel.transform.Find("DescriptionScrollView").gameObject);
        ret.Add(m_OKButtonLabel.transform.parent.gameObject);

        // リストを返却
        return ret;
    }

    /// <summary>
    /// テキスト要素を決定するとこです.
    /// </summary>
    void SetText()
    {
        m_LeftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)2239);
        m_BackButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1);
        m_OKButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1362);
        m_MsgLabel.text = StringTable.GetStringTable((StringTable.TableData)1360);
    }

    /// <summary>
    /// アイテム選択widnowクラスを生成初期化してを返還する
    /// </summary>
    /// <param name="dst"></param>
    /// <param name="preWindow"></param>
    /// <param name="selectItem"></param>
    /// <param name="_ctrl"></param>
    /// <returns></returns>
    public static EquipLvUnlimitItemSelectWindow
    Create(Action dst, GameObject preWindow, InventoryListResponsePacket.Bag selectItem, EquipSetPartsController _ctrl)
    {
        // Init runs right after instantiation, so every reference it needs must be passed here;
        // preWindow must not be null because Init deactivates it at once.
        EquipLvUnlimitItemSelectWindow equipLvUnlimitItemSelectWindow =
            CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "EquipLvUnlimitItemSelectWindow").GetComponent<EquipLvUnlimitItemSelectWindow>();
        equipLvUnlimitItemSelectWindow.Init(dst, preWindow, selectItem, _ctrl);
        return equipLvUnlimitItemSelectWindow;
    }

    /// <summary>
    /// オブジェクト初期化
    /// </summary>
    /// <param name="dst">完了時の処理</param>
    /// <param name="preWindow">起動もとWindow</param>
    /// <param name="selectItem">選択アイテム</param>
    /// <param name="_ctrl">装備セット管理クラス</param>
    void Init(Action dst, GameObject preWindow, InventoryListResponsePacket.Bag selectItem, EquipSetPartsController _ctrl)
    {
        m_Func = dst;
        m_isBackKey = true;
        m_PreWindow = preWindow;
        // Hidden while this window is open; ClickBackButton and the success path of ClickOK show
        // it again.
        m_PreWindow.SetActive(false);

        ctrl = _ctrl;
        m_SelectEQItem = selectItem;

        //   バーを作成
        CreateBar();
        //   5.フォーカス遷移リンクの更新
        UpdateFocusLink();
        //   8.フォーカスをm_SelectBar に当てる
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    /// <summary>
    /// 強化可能アイテムのバーを作成
    /// </summary>
    void CreateBar()
    {
        // Clears both the local list and the scroll panel so that calling this again does not
        // stack duplicate bars.
        m_BarList.Clear();
        m_ScrollBarPanel.AllBarDestroy();
        ItemElement selectItemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectEQItem.itemNo);

        CompactDictionary<int, InventoryListResponsePacket.Bag> SamekindEquipItems = new CompactDictionary<int, InventoryListResponsePacket.Bag>();
        foreach (var item in ctrl.Mane.LvUnlimitItemList)
        {
            ItemElement itemElement = null;
            // Uses the element cached on the bag when there is one, and looks it up by item number
            // only otherwise.
            if (item.itemElement != null) itemElement = item.itemElement;
            else
                itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);

            //   自分より解放Lvの小さい強化可能装備
            if (selectItemElement.equipLv > itemElement.generalValue1)
                SamekindEquipItems.Add(item.itemNo, item);
        }

        //   バーとして作成
        foreach (var item in SamekindEquipItems.Values)
        {
            // Each bar is created inactive, filled in and added to the scroll panel, then
            // activated. Its icon and text load in a coroutine, so they may appear a few frames
            // after the bar shows.
            ItemBarBase _itembar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefab/UI/Lobby/ItemBarBase_Normal", true).GetComponent<ItemBarBase>();
            _itembar.gameObject.SetActive(false);
            _itembar.ItemInfo = item;
            StartCoroutine(_itembar.SetItemInfoByItemNo(item, false));
            m_ScrollBarPanel.AddBar(_itembar.gameObject, this);

            m_BarList.Add(_itembar);
            _itembar.gameObject.SetActive(true);
        }

        //   初期のSelectバーを決定
        if (m_BarList.Count > 0)
        {
            // The first bar is selected by default. With no eligible materials m_SelectBar stays
            // null, no description is shown, and OK does nothing because OnChildClick requires a
            // selection.
            m_SelectBar = m_BarList[0];
            m_SelectBar.ChangeSelectColor();
        }

        m_ScrollBarPanel.ScrollReset(false);
        if (m_SelectBar != null)
            SetInfo(m_SelectBar.ItemInfo);
    }

    #endregion

    #region Function

    /// <summary>
    /// ボタンクリックイベント
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        // Clicks are routed by GameObject name, so renaming the bar prefab or the buttons would
        // silently stop that routing.
        string objectName = component.name;
        //   処理分割
        if (objectName == "ItemBarBase_Normal(Clone)")
        {
            ClickBar(component);
        }
        else if (objectName == "OKButton" && m_SelectBar != null)
        {
            StartCoroutine(ClickOK());
        }
        else if (objectName == "CancelButton")
        {
            ClickBackButton();
        }
    }

    //   戻るキー有効
    public override void OnBackKey()
    {
        // Turned off while ClickOK runs so the back key cannot destroy the window in the middle of
        // a dialog or server request.
        if (!m_isBackKey)
            return;
        ClickBackButton();
    }

    /// <summary>
    /// 説明文のセット
    /// </summary>
    void SetInfo(InventoryListResponsePacket.Bag item)
    {
        // The item count is set at once, while the icon, names, description and slot icon are
        // filled in later by the callback once ItemDescription has gathered the info.
        m_DispItemBar.CommonParts.Reset();
        m_DispItemBar.ParamLabel.text = string.Empty;
        m_DispItemBar.ItemCountLabel.text = item.itemCount.ToString();
        StartCoroutine(ItemDescription.SetDescription(item, 0, (ItemDescription.ItemDescInfo info) =>
        {
            AtlasResources.inst.SetItemSpriteAtlas(m_DispItemBar.IconSprite, info.iconPath);
            m_DispItemBar.NameLabel.text = info.name;

            m_RightTitleLabel.text = info.name;
            m_ItemDescPanel.DescText = info.desc;
            m_DispItemBar.CommonParts.SetSlotIcon(info);
        }));
    }

    /// <summary>
    /// バーのタッチイベント
    /// </summary>
    /// <param name="barObject"></param>
    private void ClickBar(GameObject barObject)
    {
        ItemBarBase bar = barObject.GetComponent<ItemBarBase>();
        // m_SelectBar is never null here: bars exist only when the list is non-empty, and
        // CreateBar then selects the first one.
        m_SelectBar.ChangeNormalColor();
        bar.ChangeSelectColor();
        m_SelectBar = bar;
        SetInfo(bar.ItemInfo);
    }

    //   戻るボタンを押した時の処理
    void ClickBackButton()
    {
        m_PreWindow.SetActive(true);
        Destroy(gameObject);
    }

    //   OKボタン押した時の処理
    IEnumerator ClickOK()
    {
        m_isBackKey = false;
        // Confirmation is asked for only when the equipment has a nonzero released_character_no
        // and a character name is found for it; otherwise the request goes straight to the server.
        if (m_SelectEQItem.released_character_no != 0)
        {
            string charaName = CommonUtil.GetUnlockEquipLvItemCharaName(m_SelectEQItem);
            if (charaName != string.Empty)
            {
                YesNoWindow yesOrNoWindow = YesNoWindow.Create();
                yesOrNoWindow.SetText(StringTable.GetStringTable((StringTable.TableData)1353), string.Format(StringTable.GetStringTable((StringTable.TableData)1358), charaName));
                yesOrNoWindow.SetButtonText(StringTable.GetStringTable((StringTable.TableData)11), StringTable.GetStringTable((StringTable.TableData)12));
                yesOrNoWindow.SetModal();

                // Polls once per frame until the yes/no window deactivates itself, then reads its
                // result before destroying it.
                while (yesOrNoWindow.gameObject.activeSelf)
                {
                    yield return null;
                }

                bool isYes = yesOrNoWindow.m_result;
                Destroy(yesOrNoWindow.gameObject);

                if (!isYes)
                {
                    // Declining re-enables the back key and leaves the window open so another
                    // material can be chosen.
                    m_isBackKey = true;
                    yield break;
                }
            }
        }

        CommonUtilBase.CreateConnectDialog();
        //   結果保存変数
        ServerApiResult result = ServerApiResult.OTHER;

        // Sends the selected equipment's unique number and the chosen material's item number. If
        // the callback never runs, result stays OTHER and the flow goes down the failure path.
        yield return CommonApi.ReleaseEquipingLevelStart(new Action<ServerApiResult>((ServerApiResult arg1) => { result = arg1; }), m_SelectEQItem.itemUniqueNo, m_SelectBar.ItemInfo.itemNo);

        CommonUtilBase.DeleteConnectDialog();

        OKWindow okWindow = OKWindow.Create();
        okWindow.SetModal();
        okWindow.SetButtonText(StringTable.GetStringTable((StringTable.TableData)10));

        // Only three error results get their own message. SUCCESS and every other result fall into
        // the final else branch and share its message.
        if (result == ServerApiResult.EQUIP_IS_SET)
        {
            okWindow.SetText(StringTable.GetStringTable((StringTable.TableData)1353), StringTable.GetStringTable((StringTable.TableData)1357));
        }
        else if (result == ServerApiResult.DB)
        {
            okWindow.SetText(StringTable.GetStringTable((StringTable.TableData)1353), StringTable.GetStringTable((StringTable.TableData)307));
        }
        else if (result == ServerApiResult.NO_MATERIAL)
        {
            okWindow.SetText(StringTable.GetStringTable((StringTable.TableData)1353), StringTable.GetStringTable((StringTable.TableData)1356));
        }
        else
        {
            okWindow.SetText(StringTable.GetStringTable((StringTable.TableData)1353), StringTable.GetStringTable((StringTable.TableData)2432));
        }

        while (okWindow.gameObject.activeSelf)
        {
            yield return null;
        }
        Destroy(okWindow.gameObject);

        // On any result other than SUCCESS the back key is re-enabled and the window stays open
        // for another try.
        if (result != ServerApiResult.SUCCESS)
        {
            m_isBackKey = true;
            yield break;
        }

        // On success the caller's window comes back, the completion callback runs, and this window
        // is destroyed.
        m_PreWindow.SetActive(true);
        m_Func();
        Destroy(gameObject);
    }

    #endregion

    #region FocusSetting
    /// <summary>
    /// 各フォーカス要素間のリンク以降を行います.
    /// </summary>
    void UpdateFocusLink()
    {
        // 既存のリンク要素を削除
        m_FocusCom.RemoveOwnerNullLinkElement();

        // Focus links use the buttons' parent objects, the same objects GetFocusObjList registers,
        // so the two must agree.
        GameObject okObj = m_OKButtonLabel.transform.parent.gameObject;
        GameObject backObj = m_BackButtonLabel.transform.parent.gameObject;

        // 説明文のスクロールリストをセット
        GameObject descriptionScrollViewObj = m_ItemDescPanel.GetFocusObjList()[0].gameObject;
        // Each bar links to the description view in the fourth and fifth slots and gets null in
        // the second and third, leaving bar-to-bar movement to the focus component.
        foreach (ItemBarBase barObj in m_BarList)
        {
            // 左右は設定しない
            m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
                barObj.gameObject,
                null,
                null,
                descriptionScrollViewObj,
                descriptionScrollViewObj));
        }

        // With no bars both ends are null, so the back button and description view get no link
        // into the list.
        GameObject firstBarObj = (m_BarList.Count > 0) ? m_BarList[0].gameObject : null;
        GameObject lastBarObj = (m_BarList.Count > 0) ? m_BarList[m_BarList.Count - 1].gameObject : null;

        // 戻るボタンに関するリンク
        if (!m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
            backObj,
            lastBarObj,
            firstBarObj,
            okObj,
            okObj)))
        {
            // AddItemLinkElem returns false when it does not add the link, which this code handles
            // by updating the existing link for the object instead, so repeated calls refresh
            // rather than fail.
            m_FocusCom.UpdateItemLinkElem(backObj, lastBarObj, firstBarObj, okObj, okObj);
        }

        // 説明文に関するリンク
        if (!m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
            descriptionScrollViewObj,
            okObj,
            okObj,
            firstBarObj,
            firstBarObj)))
        {
            // Same add-or-update pattern as the back button, linking the description view to OK
            // and the first bar.
            m_FocusCom.UpdateItemLinkElem(descriptionScrollViewObj, okObj, okObj, firstBarObj, firstBarObj);
        }

        // OKボタンに関するリンク
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
            okObj,
            descriptionScrollViewObj,
            descriptionScrollViewObj,
            backObj,
            backObj));
    }
    #endregion
}
