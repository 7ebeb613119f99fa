/*
 * Runs a three-screen avatar recycle flow: base avatar selection, material avatar selection, then
 * confirmation. On start it waits until the base selection panel is assigned. It then fetches the
 * equipped avatar list, the garage and the inventory, and collects unlocked avatar items into a
 * shared possessed list. The Change* methods switch which of the three panels is active and pass
 * the chosen base item and materials between them. DoRecycle sends the recycle request for the
 * confirmed selection and shows a result window whose OK button closes the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Coroutine = System.Collections.IEnumerator;

/**
 * UIプレハブがどこかに配置されている前提のスクリプトです。
 */
public class AvatarRecycle2Manager : WindowManager
{
    /// <summary>
    /// eEQUIPMENT_FILTER has the same underlying value as eBAG, so the two compare equal and are
    /// interchangeable.
    /// </summary>
    public enum ListBoxFilter
    {
        eALL_ONLY = 0,
        eWAREHOUSE,     // 倉庫限定
        eBAG,           // かばん限定
        eEQUIPMENT_FILTER = eBAG, // 手持ちの装備(かばん)
    }
    /// <summary>
    /// One candidate item, with its unique number, item number and source location; every entry
    /// built by GetItems has id 0.
    /// </summary>
    public class MaterialItemInfo
    {
        public int id = 0;
        public long item_uid = 0;
        public int item_no = 0;
        public ListBoxFilter filter = ListBoxFilter.eALL_ONLY;

        public MaterialItemInfo() { }
        public MaterialItemInfo(int id, long item_uid, int item_no, ListBoxFilter filter)
        {
            this.id = id;
            this.item_uid = item_uid;
            this.item_no = item_no;
            this.filter = filter;
        }
    }

    [SerializeField]
    AvatarRecycle2BaseAvatarSelect m_base_avatar_select = null;
    [SerializeField]
    AvatarRecycle2MaterialAvatarSelect m_material_avatar_select = null;
    [SerializeField]
    AvatarRecycle2MaterialAvatarConfirmation m_material_avatar_confirmation = null;

    //アバター選択後に確認画面へ渡す情報
    MaterialItemInfo m_select_base_item = null;

    /// <summary>
    /// Filled only by GetItems. Entries are appended and never cleared here.
    /// </summary>
    List<MaterialItemInfo> m_possessed_items = new List<MaterialItemInfo>();

    //確認画面で選んだ素材アバター
    MaterialItemInfo[] m_select_material_items = new MaterialItemInfo[] { };

    public AvatarRecycle2BaseAvatarSelect base_avatar_select { get { return m_base_avatar_select; } }
    public AvatarRecycle2MaterialAvatarSelect material_avatar_select { get { return m_material_avatar_select; } }
    /// <summary>
    /// Returns a new array on each call, so changing the array does not change the list, but its
    /// elements are the same shared objects.
    /// </summary>
    public MaterialItemInfo[] possessed_items { get { return m_possessed_items.ToArray(); } }

    public MaterialItemInfo select_base_item { get { return m_select_base_item; } set { m_select_base_item = value; } }
    public MaterialItemInfo[] select_material_items { get { return m_select_material_items; } set { m_select_material_items = value; } }



    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine; the loop waits one frame at a time until the
    /// base selection panel is assigned.
    /// </summary>
    Coroutine Start()
    {
        while (m_base_avatar_select == null)
            yield return null;

        yield return GetItems();

        m_base_avatar_select.gameObject.SetActive(true);

    }

    Coroutine GetItems()
    {
        //所持アバターの最新情報
        var equip_items = new EquipListResponsePacket();
        // The callback replaces the empty packet created above with the server's equipped list;
        // the bag filter below reads avatarItemList from it.
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(
        equipList => {
            equip_items = equipList;
        },
        new EquipListRequestPacket()
        );

        // The connecting dialog covers both the garage and the inventory requests and is removed
        // once both finish.
        CommonUtilBase.CreateConnectDialog();

        yield return CommonApi.ListupGarageStart((garageItems, garageMax) => {
            foreach (var bag in garageItems)
            {
                var itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                // Items that are not avatars are skipped, and so are locked items.
                if (!itemData.isAvatar)
                    continue;

                if (!bag.locked)
                {
                    var item = new AvatarRecycle2Manager.MaterialItemInfo(0, bag.itemUniqueNo, bag.itemNo, ListBoxFilter.eWAREHOUSE);
                    m_possessed_items.Add(item);
                }
            }

        });
        yield return CommonApi.GetInventoryItemListStart(inventory => {
            foreach (var bag in inventory.inBag)
            {
                var itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                if (!itemData.isAvatar)
                    continue;

                if (!bag.locked)
                {
                    //持っていない場合のみ所持かばんのアバター一覧に「所持中」として加える
                    bool found = false; ;
                    // Linear search of the equipped avatar unique numbers: with bag avatars 5 and
                    // 7 and equipped 7, only 5 is added.
                    for (int i = 0; i < equip_items.avatarItemList.Length; i++)
                    {
                        long list_uid = equip_items.avatarItemList[i];
                        if (list_uid == bag.itemUniqueNo)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        var item = new AvatarRecycle2Manager.MaterialItemInfo(0, bag.itemUniqueNo, bag.itemNo, ListBoxFilter.eBAG);
                        m_possessed_items.Add(item);
                    }
                }
            }
        });

        CommonUtilBase.DeleteConnectDialog();

    }

    /// <summary>
    /// Shows the base panel, hides the other two, re-initialises it and reads its current choice,
    /// which may be null.
    /// </summary>
    public void ChangeBaseAvatarSelect()
    {
        m_base_avatar_select.gameObject.SetActive(true);
        m_material_avatar_select.gameObject.SetActive(false);
        m_material_avatar_confirmation.gameObject.SetActive(false);

        m_base_avatar_select.Init();
        m_select_base_item = m_base_avatar_select.GetBaseItem();
    }

    /// <summary>
    /// Stays on the base screen when no base avatar is chosen; otherwise material selection is
    /// initialised with the base item's id.
    /// </summary>
    public void ChangeMaterialAvatarSelect()
    {
        m_select_base_item = m_base_avatar_select.GetBaseItem();
        if (m_select_base_item == null)
            return;

        m_base_avatar_select.gameObject.SetActive(false);
        m_material_avatar_select.gameObject.SetActive(true);
        m_material_avatar_confirmation.gameObject.SetActive(false);

        m_material_avatar_select.Init(m_select_base_item.id);
        m_select_material_items = m_material_avatar_select.GetMaterialItems();
    }

    /// <summary>
    /// Rereads the materials before validating; any failed check returns and leaves the current
    /// screen shown.
    /// </summary>
    public void ChangeMaterialAvatarConfirmation()
    {
        m_select_material_items = m_material_avatar_select.GetMaterialItems();
        if (m_select_base_item == null)
            return;

        var avatar_recycle_item_data = GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.find(m_select_base_item.id, AvatarRecycle2Data.SearchType.BASE_ITEM);

        //素材選択画面へ戻らずにかばんへ行った。
        //確認画面側での選択アイテムに不足が出る為、ここでチェックしておく
        if (m_select_material_items == null ||
            m_select_material_items.Length != avatar_recycle_item_data.cost_amount)
            return;

        //同一基準アイテムは素材に出来ないというチェックをここで行う。
        if (m_select_base_item.item_no == avatar_recycle_item_data.base_item)
            return;


        //ベース選択画面で入れ替わる瞬間、選択素材が変わる可能性がある為素材が変わっていないかチェック
        //アバターは素材に混入できないはずだがそれも考慮してチェックする。
        for (int i = 0; i < m_select_material_items.Length; i++)
        {
            // Null slots skip the check, so only filled entries must match the recipe's kind and
            // sub kind.
            var item = m_select_material_items[i];
            if (item != null)
            {
                var itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.item_no);
                // Kind and sub kind must both equal the recipe's material category and sub
                // category.
                if (itemData.itemKind != avatar_recycle_item_data.material_category)
                    return;

                if (itemData.itemsubKind != avatar_recycle_item_data.material_sub_category)
                    return;
            }
        }

        m_base_avatar_select.gameObject.SetActive(false);
        m_material_avatar_select.gameObject.SetActive(false);
        m_material_avatar_confirmation.gameObject.SetActive(true);

        m_material_avatar_confirmation.Init(m_select_base_item, m_select_material_items);
    }

    /// <summary>
    /// Starts the request as a coroutine and returns at once.
    /// </summary>
    public void DoRecycle()
    {
        StartCoroutine(RecycleTask());
    }


    /// <summary>
    /// 再調整の実行
    /// </summary>
    Coroutine RecycleTask()
    {
        // The recipe is looked up again by base id so the created item can be named in the result
        // message.
        var avatar_recycle_item_data = GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.find(m_select_base_item.id, AvatarRecycle2Data.SearchType.BASE_ITEM);

        // Unique numbers are sent in the same order as the selected materials; every entry must be
        // non-null here.
        long[] use_uid = new long[m_select_material_items.Length];
        for (int i = 0; i < m_select_material_items.Length; i++)
        {
            use_uid[i] = m_select_material_items[i].item_uid;
        }
        CreationResponsePacket res = null;

        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.RecycleSecondStart(dst =>
        {
            res = dst;
        },
        m_select_base_item.id,
        m_select_base_item.item_uid,
        use_uid);
        CommonUtilBase.DeleteConnectDialog();

        string message = string.Empty;
        // OK_MAILBOX shows the mailbox message; every other result shows the created item's name
        // in the result message.
        if (res.result == ServerApiResult.OK_MAILBOX)
        {
            message = StringTable.GetStringTable(StringTable.TableData.ERROR_RICLYCLE_FULL_MAILBOX);

        }
        else
        {
            var product = GlobalResources.GLOBAL_RESOURCES.itemData.find(avatar_recycle_item_data.create_item);

            message = string.Format(StringTable.GetStringTable(StringTable.TableData.SYSTEM_RECYCLE_CREATE_RESULT_MESSAGE), product.jpName);
        }

        // The result window is shown over the confirmation panel, and pressing OK closes the whole
        // UI.
        ShowOKWindow(m_material_avatar_confirmation.gameObject, StringTable.GetStringTable(StringTable.TableData.SYSTEM_RECYCLE_CREATE_RESULT_TITLE), message, () =>
        {
            CloseUI();
        });

    }

}
