/*
 * Shows a crafting confirmation window: one bar per material, the product names with amount ranges
 * and probabilities, and a separate detail window for the selected material. Create instantiates
 * the prefab and Awake fills the fixed labels and makes the detail window. Create then stores the
 * callback and calls SetInfo, which builds the bars, selects material 0 and sets focus. Pressing
 * yes asks for confirmation and then runs ItemCreateExec, which sends the recipe and the chosen
 * material IDs to the server and reports the outcome. Every exit path calls result and destroys
 * both this window and the detail window. isBackKey blocks OnBackKey while a creation request is
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameConstants;

public class CreateSkillCheckWindow : UiPanelControl
{
    // ラベル
    [SerializeField]
    private UILabel TitleLabel;
    [SerializeField]
    private UILabel YesLabel;
    [SerializeField]
    private UILabel NoLabel;

    // 制作に必要な素材のText
    [SerializeField]
    private UILabel NeedMaterialTextLabel;
    [SerializeField]
    private UIGrid Grid;
    //DraggablePanel
    [SerializeField]
    private UIDraggablePanel parentDraggablePanel;
    [SerializeField]
    private UILabel ProductItemLabel;
    [SerializeField]
    private UILabel ProbabilityLabel;
    [SerializeField]
    private UILabel ProductItemTextLabel;
    [SerializeField]
    private UILabel ProbabilityTextLabel;
    [SerializeField]
    private UnityEngine.GameObject ProductDetailWindow;

    /// <summary>
    /// One bar per successfully created material bar, filled in SetInfo order; DeleteBar destroys
    /// and clears them.
    /// </summary>
    private List<CreateMaterialBar> barList;
    private GameObject MaterialBarPrefab;
    /// <summary>
    /// Its createMaterialInfos is indexed in parallel with MaterialItemizeList, and its
    /// createProductInfos in parallel with productItemElements.
    /// </summary>
    private ClientRecipesElement m_recipe;
    private ItemElement[] productItemElements;

    /// <summary>
    /// True from the start of ItemCreateExec until its result dialog closes; while true, OnBackKey
    /// does nothing.
    /// </summary>
    private bool isBackKey = false;

    // base no methodname
    private readonly string SELECT_METHOD_NAME = "SelectExec";
    private readonly float WINDOW_HALF_SIZE = 200.0f;

    private UIFocusableComponent m_FocusCom;
    private List<CreateItemDetailWindow.MaterialItemize> MaterialItemizeList;

    /// <summary>
    /// 素材選択ウィンドウインスタンス
    /// </summary>
    private CreateSelectedItemDetailWindow detailWindow;

    /// <summary>
    /// Called once when the window closes, with UI_BUTTON_YES after a creation attempt or
    /// UI_BACKKEY otherwise.
    /// </summary>
    private System.Action<WindowResult> result;

    /// <summary>
    /// result is assigned before SetInfo runs, because SetInfo does nothing that closes the window
    /// and later clicks rely on result being set.
    /// </summary>
    public static CreateSkillCheckWindow Create( System.Action<WindowResult> res, List<CreateItemDetailWindow.MaterialItemize> materialItemize, ClientRecipesElement in_recipeEle, ItemElement[] productItems)
    {
        var component = CommonApiBase.CreateUi
            ( "Prefab/UI/Window/CreateeSkillCheckWindow"
            , "CreateeSkillCheckWindow" ).GetComponent<CreateSkillCheckWindow>();
        component.result = res;
        component.SetInfo(materialItemize, in_recipeEle, productItems);
        return component;
    }

    /// <summary>
    /// SetInfo depends on barList, MaterialBarPrefab and detailWindow, so this setup has to happen
    /// before SetInfo is called.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_SKILL_CHECK_TITLE);        
        YesLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_FIX);
        barList = new List<CreateMaterialBar>();
        NoLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_RETURN);
        NeedMaterialTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_NEED_INFO);
        MaterialBarPrefab = Resources.Load("Prefab/UI/List/CreateMaterialBar") as GameObject;

        ProbabilityTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_CREATE_PROBABILITY);
        ProductItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_CREATE_PRODUCT);

        detailWindow = CreateSelectedItemDetailWindow.Create();
    }

    /// <summary>
    /// SkillCheckWindowの情報をセットしているメソッド
    /// </summary>
    /// <param name="materialItemize"></param>
    public void SetInfo(List<CreateItemDetailWindow.MaterialItemize> materialItemize, ClientRecipesElement in_recipe, ItemElement[] in_productItems)
    {
        // Clearing the old bars and emptying both product labels lets SetInfo be called again
        // without old entries piling up, because SetProductLabels appends with +=.
        DeleteBar();
        ProductItemLabel.text = string.Empty;
        ProbabilityLabel.text = string.Empty;
        m_recipe = in_recipe;
        MaterialItemizeList = materialItemize;
        productItemElements = in_productItems;
        for (int i = 0; i < materialItemize.Count; ++i)
        {
            // The index is passed along so a clicked bar reports it back through SelectExec
            // and need counts line up with createMaterialInfos.
            CreateMaterialBar(MaterialItemizeList[i].materialItemElement, MaterialItemizeList[i].allNum, i);
        }
        SetProductLabels();
        Grid.Reposition();
        // Selecting material 0 fills the detail window and highlights the first bar, so
        // materialItemize must hold at least one entry or MaterialItemizeList[0] throws.
        SelectExec(0);
        // Runs after the bars exist so that GetFocusObjList includes them.
        SetFocus();
    }

    /// <summary>
    /// For each product, adds a "name：amount" line and a probability line, then pads the
    /// probability label to match wrapped names. Example: if relativeSize.y goes from 2 to 4,
    /// galcSizeY is 2 and one extra newline is added, because the appended "\n" already accounts
    /// for one line. m_recipe.createProductInfos must have at least as many entries as
    /// productItemElements.
    /// </summary>
    private void SetProductLabels()
    {
        for (int i = 0; i < productItemElements.Length; ++i)
        {
            int startUpY = Mathf.FloorToInt(ProductItemLabel.relativeSize.y);
            ClientRecipesElement.CreateProductInfo info = m_recipe.createProductInfos[i];

            string str;
            // 最小数が最大数に等しいか…
            if (info.min_num == info.max_num) str = info.min_num.ToString();
            else str = info.min_num + "～" + info.max_num;
            ProductItemLabel.text += productItemElements[i].jpName + "：" + str + "\n";
            ProbabilityLabel.text += info.probability + "％" + "\n";

            // 生産物名が改行された分だけ確率の行をそろえる
            int relativeSizeY = Mathf.FloorToInt(ProductItemLabel.relativeSize.y);
            int galcSizeY = relativeSizeY - startUpY;
            for (int j = 0; j < galcSizeY - 1; ++j)
            {
                ProbabilityLabel.text += "\n";
            }
        }

        //ここが改行されているかどうかの数値になります.
        float currentPosY = (ProductItemLabel.transform.localScale.y * ProductItemLabel.relativeSize.y);
        ProductDetailWindow.GetComponent<Collider>().enabled = currentPosY > ProductDetailWindow.transform.localScale.y - 10;
    }

    /// <summary>
    /// If CreatePreUI returns null, no bar is added, so barList can be shorter than
    /// MaterialItemizeList. The material's first materialInfos entry supplies the unique ID used to
    /// look up item, weapon and armor info.
    /// </summary>
    private void CreateMaterialBar(ItemElement ele, int haveItemNum, int index)
    {
        GameObject bar = ChatWindowExec.CreatePreUI(MaterialBarPrefab, Grid.transform);
        //              Clickしたさいの情報
        UIDragPanelContents contents;

        if (bar != null)
        {
            //              Clickしたさいの情報
            contents = bar.AddComponent<UIDragPanelContents>();
            // NGUI forwards drags that start on the bar to the scrolling panel, so the list can
            // still be scrolled over the bars.
            contents.draggablePanel = parentDraggablePanel;

            CreateMaterialBar bar_script = bar.GetComponent<CreateMaterialBar>();
            int needCount = GetMaterialNeedCount(index);

            var item_info = CreateWindowManager.m_inst.GetItemInfo(MaterialItemizeList[index].materialInfos[0].uniqueID);
            // Marked as enhanced when the item info exists and either an unlock character name is
            // returned or the item type is reported as enhanced.
            bool is_enhanced = item_info != null
                && (CommonUtil.GetUnlockEquipLvItemCharaName(item_info.Value) != "" || CommonUtil.GetItemTypeEnhanced(item_info.Value));

            bar_script.SetInfo(this.gameObject, SELECT_METHOD_NAME, ele, index, needCount, haveItemNum, WINDOW_HALF_SIZE, is_enhanced);

            // 武器かどうか
            if (ele.itemKind == (int)GlobalDefine.ItemKind.WEAPON)
            {
                CreateMaterialSelectWindow.WeaponItemInfo itemInfo = new CreateMaterialSelectWindow.WeaponItemInfo();
                itemInfo.bag = item_info.Value;
                // 武器の強化箇所.
                itemInfo.effect = CreateWindowManager.m_inst.GetWeaponUniqueInfo(MaterialItemizeList[index].materialInfos[0].uniqueID);

                bar_script.SetWeaponInfo(itemInfo, ele, MaterialItemizeList[index].materialInfos.Count);
            }
            // 防具かどうか
            else if (ele.itemKind == (int)GlobalDefine.ItemKind.ARMOR)
            {
                CreateMaterialSelectWindow.ArmorItemInfo itemInfo = new CreateMaterialSelectWindow.ArmorItemInfo();
                // 装備の強化箇所.
                itemInfo.effect = CreateWindowManager.m_inst.GetArmorUniqueInfo(MaterialItemizeList[index].materialInfos[0].uniqueID);

                itemInfo.bag = item_info.Value;

                bar_script.SetArmorInfo(itemInfo, ele, MaterialItemizeList[index].materialInfos.Count);
            }

            barList.Add(bar_script);
        }
    }

    /// <summary>
    /// リストにあるCreateBarのオブジェクトを削除
    /// </summary>
    private void DeleteBar()
    {
        if(barList != null) { 
            for (int i = 0; i < barList.Count; ++i)
            {
                UnityEngine.Object.DestroyImmediate(barList[i].gameObject);
            }
            barList.Clear();
        }
    }

    /// <summary>
    /// 制作に必要な素材の個数
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private int GetMaterialNeedCount(int index)
    {
        return m_recipe.createMaterialInfos[index].need_count;
    }

    /// <summary>
    /// BarからClickされた時の処理の最初に使われるメソッド
    /// </summary>
    /// <param name="in_no">Barから送られる元々の番号</param>
    public void SelectExec(int in_no)
    {
        ItemElement ele = MaterialItemizeList[in_no].materialItemElement;
        // 装備品ならunique_idをセットする
        if (ele.itemKind == (int)GlobalDefine.ItemKind.WEAPON || ele.itemKind == (int)GlobalDefine.ItemKind.ARMOR)
        {
            detailWindow.SetInfo(ele, MaterialItemizeList[in_no].materialInfos[0].uniqueID);
        }
        else
        {
            detailWindow.SetInfo(ele);
        }

        foreach (var bar in barList)
        {
            // CreateBarのシリアライズBackGroundColor更新処理呼ぶ
            bar.BackColorCheck(in_no);
        }
    }

    /// <summary>
    /// 使用している素材の一意IDリストの取得
    /// </summary>
    /// <returns></returns>
    private long[] UsedMaterialID()
    {
        var usedMaterialIDList = new List<long>();

        for (int j = 0; j < MaterialItemizeList.Count; ++j)
        {
            // usedCount counts quantities, not entries: each entry's whole stack counts toward
            // need_count, so the ID list can overshoot. Example: need_count 5 with stacks of 3 and
            // 4 sends both IDs (3 < 5, then 7 ≥ 5 stops before a third).
            for (int i = 0, usedCount = 0; i < MaterialItemizeList[j].materialInfos.Count; ++i)
            {
                var material = MaterialItemizeList[j].materialInfos[i];
                // 必要分は消費済みならIDへの追加終了
                if (usedCount >= m_recipe.createMaterialInfos[j].need_count)
                {
                    break;
                }
                usedMaterialIDList.Add(material.uniqueID);
                usedCount += material.num;
            }
        }

        return usedMaterialIDList.ToArray();
    }

    // 作成している最中の挙動…
    private IEnumerator ItemCreateExec()
    {
        ServerApiResult res;
        isBackKey = true;
        CreationResponsePacket resPacket = null;
        long[] usedUniqID = UsedMaterialID();
        object task_obj = null;

        object task = CommonApi.CreationStart((CreationResponsePacket packet) => resPacket = packet, false, m_recipe.recipe_no, usedUniqID);

        yield return task;
        // resPacket has to be assigned by the callback by the time the task finishes; otherwise
        // reading result here throws.
        res = resPacket.result;

        switch (res)
        {
            case ServerApiResult.CREATE_SUCCESS:
                ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(resPacket.item_no);

                if (ele != null)
                {
                    Chat.AddMessage(ChatWindowExec.SYSTEM_BOT_NAME, string.Format(StringTable.GetStringTable(StringTable.TableData.ST_CREATE_COMP), ele.jpName), ChatType.SYSTEM);
                }
                else
                {
                    Chat.AddMessage(ChatWindowExec.SYSTEM_BOT_NAME, StringTable.GetStringTable(StringTable.TableData.ST_CREATE_FAULED), ChatType.SYSTEM);
                }

                // The shortcut update includes every stack of each material flagged isShortCut ==
                // 1, not only the IDs sent in usedUniqID.
                List<long> itemIDList = new List<long>();
                foreach (var material in MaterialItemizeList)
                {
                    if (material.materialItemElement.isShortCut != 1) continue;
                    foreach (var item in material.materialInfos)
                    {
                        itemIDList.Add(item.uniqueID);
                    }
                }

                if (itemIDList.Count > 0)
                {
                    task_obj = ShortCutManager.m_inst.ItemShortCutUpdate(itemIDList.ToArray());
                    yield return task_obj;
                }
                break;
            // Both invalid-point results show the same stop message, and the window waits until
            // that dialog closes.
            case ServerApiResult.CREATE_INVALID_POINT:
                // 失敗
                task_obj = GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.ST_CREATE_SKILLCHECK_WINDOWTITLE), StringTable.GetStringTable(StringTable.TableData.ST_CREATING_STOP));
                yield return task_obj;
                break;
            case ServerApiResult.CREATE_INVALID_CHARAPOINT:
                // 失敗
                task_obj = GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.ST_CREATE_SKILLCHECK_WINDOWTITLE), StringTable.GetStringTable(StringTable.TableData.ST_CREATING_STOP));
                yield return task_obj;
                break;
            case ServerApiResult.CREATE_LOST:
                // 失敗
                CommonUtilBase.DeleteConnectDialog();
                task_obj = GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.ST_CREATE_SKILLCHECK_WINDOWTITLE), StringTable.GetStringTable(StringTable.TableData.ST_CREATE_LOST));
                yield return task_obj;
                break;
            default:
                // 失敗
                task_obj = GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.ST_CREATE_SKILLCHECK_WINDOWTITLE), StringTable.GetStringTable(StringTable.TableData.ST_CREATE_FAULED));
                yield return task_obj;
                break;
        }

        // Reached after every switch branch, so the back key works again once any result dialog
        // has closed.
        isBackKey = false;
    }

    /// <summary>
    /// Sets every direct child, and its whole subtree, active or inactive; this object itself is
    /// not changed.
    /// </summary>
    private void WindowOnOff(bool enable)
    {
        GameObject child;
        for (int i = 0; i < transform.childCount; ++i)
        {
            child = transform.GetChild(i).gameObject;
            CommonUtilBase.SetActiveRecursively(child, enable);
        }
    }

    /// <summary>
    /// Runs the click as a coroutine so the confirmation dialog and the server request can be
    /// waited on without blocking.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        if (component.name == "yes_btn")
        {
            string title = StringTable.GetStringTable(StringTable.TableData.ST_SKILL_CHECK_TITLE);
            string message = StringTable.GetStringTable(StringTable.TableData.ST_SKILL_CHECK_MESSAGE);
            bool yes_no_Flag = false;

            // 生産物が装備品なら装備品用の確認メッセージにする
            if (m_recipe.createProductInfos.Length > 0)
            {
                ItemElement product = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_recipe.createProductInfos[0].item_no);
                if (product != null && product.isEquipItem)
                {
                    message = StringTable.GetStringTable(StringTable.TableData.ST_SKILL_CHECK_EQUIP_MESSAGE);
                }
            }

            //OnClickTask後に止めることでyeno_noが出てくるまで止める
            yield return GuildManager.CreateYesNoWindowTask((flag) => yes_no_Flag = flag, title, message);

            // If the dialog is answered no, nothing is closed and the window stays open for
            // another choice.
            if (yes_no_Flag == true)
            {
                //この処理を一回待って、処理が完了してから進むようにする.
                yield return ItemCreateExec();

                // UI_BUTTON_YES is reported after any server outcome, including failures, once the
                // result dialog has closed.
                result(WindowResult.UI_BUTTON_YES);
                // 素材選択ウィンドウのインスタンスを消す
                Object.Destroy(detailWindow.gameObject);
                Destroy(gameObject);
            }
        }
        else if (component.name == "no_btn")
        {
            result(WindowResult.UI_BACKKEY);
            // 素材選択ウィンドウのインスタンスを消す
            Object.Destroy(detailWindow.gameObject);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 制作解除ボタンまたはバックキー押した時に作成画面へ戻る
    /// </summary>
    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists or a creation request is running.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }
        if (isBackKey == false) 
        {
            // 素材選択ウィンドウのインスタンスを消す
            Object.Destroy(detailWindow.gameObject);
            result(WindowResult.UI_BACKKEY);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// フォーカス設定処理
    /// </summary>
    private void SetFocus()
    {
        // フォーカスをあてるオブジェクト
        List<GameObject> objects = new List<GameObject>();

        // 素材選択ウィンドウのフォーカスに必要なオブジェクトを取得
        objects.AddRange(GetFocusObjList());
        objects.AddRange(detailWindow.GetFocusObjList());

        // フォーカス設定(最後に作成したウィンドウにフォーカスを当てる)
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
            objects.ToArray(), UIFocusableComponent.OperationMode.STICK, gameObject);

        // 右キーでフォーカスがはずれなくするためにキャンセルの上書きを行う
        m_FocusCom.onCancelKeyAction = () =>
        {
            // NOに強制的にフォーカス設定(ある意味バックキー)
            m_FocusCom.SelectObject(NoLabel.gameObject.transform.parent.gameObject, false);
        };
    }

    /// <summary>
    /// フォーカスするgameObject群取得処理
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> objList = new List<GameObject>();

        objList.Add(ProductDetailWindow);
        // 素材バー
        foreach (CreateMaterialBar bar in barList)
        {
            objList.Add(bar.gameObject);
        }

        // YES
        objList.Add(YesLabel.gameObject.transform.parent.gameObject);
        // NO
        objList.Add(NoLabel.gameObject.transform.parent.gameObject);
        return objList;
    }
}
