/*
 * Runs an equipment or avatar set editing session on its own game object. Create adds the
 * component with a UI type, Awake builds one EquipSet per configured slot, and Start chooses the
 * set accessor, UI builder and refresh routine for that type before running Init. Init loads every
 * saved set from the server and fetches character status, the equipment list and per-item details.
 * It then restores the last chosen set numbers from PlayerPrefs and copies the server's current
 * equipment into the chosen sets before building the UI. The controllers read this manager's
 * public lists and dictionaries. Close, wired to their OnClose, saves every set, refreshes
 * dependent systems and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Set numbers are 1-based throughout: set N lives at equipsetArray[N - 1], so CurrentEquipSetNo
/// and CurrentAvatarSetNo must stay within 1..equipSetNumMax.
/// </summary>
public class EquipSetManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by Create before Start runs, and decides which set accessor, window and refresh
    /// routine Start installs.
    /// </summary>
    public enum UI_TYPE
    {
        /// <summary> 装備 </summary>
        EQUIP,
        /// <summary> アバター </summary>
        AVATAR
    }

    #region Equip Set(内部にそれぞれのセットで保持している装備ID情報)
    /// <summary>
    /// 装備、アバター情報を保持するクラス
    /// </summary>
    public class EquipSet
    {
        /// <summary>
        /// Equipment arrays hold 10 slots and avatar arrays 9; Set(int, ...) fills them by index,
        /// so the slot order in that method is the mapping other code relies on.
        /// </summary>
        public EquipSet()
        {
            equipItemList = new long[10];
            avatarItemList = new long[9];
        }

        /// <summary>
        /// 1-based number given by Set(int, ...); it is 0 until that method runs.
        /// </summary>
        public int setNo { get; private set; }                   // このセットの番号

        /// <summary> 装備リスト配列 </summary>
        public long[] equipItemList { get; set; }

        /// <summary> アバターリスト配列 </summary>
        public long[] avatarItemList { get; set; }

        /// <summary>
        /// Keeps the existing array objects and only overwrites their elements with the unique item
        /// IDs from one loaded set.
        /// </summary>
        public void Set(int _setNo, EquipSetLoadResponse response)
        {
            setNo = _setNo;

            equipItemList[0] = response.Weapon1UID;
            equipItemList[1] = response.Weapon2UID;
            equipItemList[2] = response.CapsUID;
            equipItemList[3] = response.TopsUID;
            equipItemList[4] = response.BottomsUID;
            equipItemList[5] = response.Accessory1UID;
            equipItemList[6] = response.Accessory2UID;
            equipItemList[8] = response.Accessory3UID;
            equipItemList[9] = response.Accessory4UID;

            // Avatar slots use a different order from equipment slots: tops, bottoms and caps come
            // before the weapons.
            avatarItemList[0] = response.avatarTopsUID;
            avatarItemList[1] = response.avatarBottomsUID;
            avatarItemList[2] = response.avatarCapsUID;
            avatarItemList[3] = response.avatarWeapon1UID;
            avatarItemList[4] = response.avatarWeapon2UID;
            avatarItemList[5] = response.avatarAccessory1UID;
            avatarItemList[6] = response.avatarAccessory2UID;
            avatarItemList[7] = response.avatarAccessory3UID;
            avatarItemList[8] = response.avatarAccessory4UID;
        }

        /// <summary>
        /// Stores the arrays the response returns instead of copying their elements into the
        /// existing arrays.
        /// </summary>
        public void Set(EquipListResponsePacket response)
        {
            equipItemList = response.inEquipItemList;
            avatarItemList = response.avatarItemList;
        }
    }
    #endregion

    /// <summary> 現在選択中の装備セットのNo. </summary>
    public int CurrentEquipSetNo { get; private set; }

    /// <summary> 現在選択中の装備のリスト. </summary>
    public long[] CurrentSelectedEquipmentList
    {
        get
        {
            // Set 3 reads equipsetArray[2]; a number outside 1..equipSetNumMax throws
            // IndexOutOfRangeException.
            return equipsetArray[CurrentEquipSetNo - 1].equipItemList;
        }
    }

    /// <summary> 現在選択中のアバター装備セットのNo. </summary>
    public int CurrentAvatarSetNo { get; private set; }

    /// <summary> 現在選択中のアバター装備のリスト. </summary>
    public long[] CurrentSelectedAvatarList
    {
        get
        {
            // Uses the avatar set number, which moves independently of CurrentEquipSetNo, so
            // equipment and avatar selections can point at different sets.
            return equipsetArray[CurrentAvatarSetNo - 1].avatarItemList;
        }
    }

    /// <summary>
    /// Number of sets, and the bound at which the change-set methods wrap back to 1.
    /// </summary>
    private int equipSetNumMax;               // セット数の最大(既定値3)

    /// <summary> 装備セット情報配列 </summary>
    private EquipSet[] equipsetArray;

    /// <summary>
    /// 現在選択中の装備セットの情報を返す.
    /// </summary>
    /// <returns></returns>
    private EquipSet CurrentEquipSet()
    {
        // Installed as CurrentEquipAvatarSetInfo in equipment mode; uses the same 1-based indexing
        // as CurrentSelectedEquipmentList.
        return equipsetArray[CurrentEquipSetNo - 1];
    }

    /// <summary>
    /// 現在選択中のアバター装備セットの情報を返す.
    /// </summary>
    /// <returns></returns>
    private EquipSet CurrentAvatarSet()
    {
        // Installed as CurrentEquipAvatarSetInfo in avatar mode.
        return equipsetArray[CurrentAvatarSetNo - 1];
    }

    /// <summary> 装備リストのレスポンス </summary>
    private EquipListResponsePacket equipListRes;

    /// <summary> レスポンスで取得した装備リスト </summary>
    public EquipListResponsePacket EquipListRes { get { return equipListRes; } }


    /// <summary> レベルアップ素材として使えるアイテムのリスト </summary>
    private List<InventoryListResponsePacket.Bag> lvUnlimitItemList = new List<InventoryListResponsePacket.Bag>();
    /// <summary> レベルアップ素材として使えるアイテムのリスト </summary>
    public List<InventoryListResponsePacket.Bag> LvUnlimitItemList { get { return lvUnlimitItemList; } }

    /// <summary> バッグ内のアイテムのリスト </summary>
    private List<InventoryListResponsePacket.Bag> bagItemList = new List<InventoryListResponsePacket.Bag>();
    /// <summary> バッグ内のアイテムのリスト </summary>
    public List<InventoryListResponsePacket.Bag> BagItemList { get { return bagItemList; } }

    /// <summary>
    /// Keyed by item unique number. GetBagItemList clears and refills it, and its wait loop counts
    /// the entries here together with those in m_ClothUniqueInfoDic.
    /// </summary>
    private CompactDictionary<long, ItemInfoWeaponResponsePacket> m_WeaponUniqueInfoDic = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
    /// <summary>装備情報一覧（武器） </summary>
    public CompactDictionary<long, ItemInfoWeaponResponsePacket> WeaponUniqueInfoDic { get { return m_WeaponUniqueInfoDic; } }

    private CompactDictionary<long, ItemInfoClothingResponsePacket> m_ClothUniqueInfoDic = new CompactDictionary<long, ItemInfoClothingResponsePacket>();
    /// <summary>装備情報一覧（衣装） </summary>
    public CompactDictionary<long, ItemInfoClothingResponsePacket> ClothUniqueInfoDic { get { return m_ClothUniqueInfoDic; } }

    /// <summary>有効な特殊効果保持アイテムの取得.</summary>
    private EnableItemSpecialBuffResponsePacket m_EnableItemSpecialBuffRes;
    /// <summary>有効な特殊効果保持アイテムの取得.</summary>
    public EnableItemSpecialBuffResponsePacket EnableItemSpecialBuffRes { get { return m_EnableItemSpecialBuffRes; } }
    //取得時間
    private DateTime m_InitEnableItemSpecialBufftime;
    /// <summary>取得時間</summary>
    public DateTime InitEnableItemSpecialBufftime { get { return m_InitEnableItemSpecialBufftime; } }

    /// <summary>バフ一覧</summary>
    private BuffExInfo[] m_BuffInfos;
    /// <summary>バフ一覧</summary>
    public BuffExInfo[] BuffInfos { get { return m_BuffInfos; } }

    /// <summary>
    /// Assigned only once, in Init, from the character status request.
    /// </summary>
    private ChrStatResponsePacket charaStatus;
    public ChrStatResponsePacket CharaStatus { get { return charaStatus; } }

    public UI_TYPE currentUiType { get; private set; }      // 装備UIかアバターUIか.

    /// <summary>
    /// Created by InitEquipSet or InitAvatarSet, and destroyed first in Close.
    /// </summary>
    private EquipSetWindow equipSetWindow;                  // 装備セットUI
    private EquipSetAvatarPartsController avatarCtrl;      // アバター関係のコントローラ
    private EquipSetPartsController equipCtrl;              // 装備関係のコントローラ

    /// <summary>
    /// Both are assigned in Start by UI type, so Start must run before Init and
    /// UpdateInfoRequiredEquipAvatarSet call them.
    /// </summary>
    private Func<System.Collections.IEnumerator> InitUiTypeUniqueProces;            // 各UITypeに応じた各種初期化処理
    private Func<System.Collections.IEnumerator> UpdateInfoUniqueProcess;           // 各UITypeから呼ばれる情報更新処理

    // UITypeに応じた現在のセット情報の取得
    public Func<EquipSetManager.EquipSet> CurrentEquipAvatarSetInfo;

    /// <summary>
    /// 装備セットの生成.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static GameObject Create(UI_TYPE type)
    {
        var rootObj = new GameObject("EquipSetManager");
        EquipSetManager script = rootObj.AddComponent<EquipSetManager>();
        // AddComponent runs Awake immediately, but Start runs later, so the type set here is in
        // place when Start chooses the delegates.
        script.currentUiType = type;

        return rootObj;
    }

    void Awake()
    {
        //UIを非表示
        UIManager.MainUIVisible = false;

        // Both selections start at set 1 until Init restores the saved numbers.
        CurrentEquipSetNo = CurrentAvatarSetNo = 1;

        // GetIntValueTry yields a nullable int; when the constant is absent, the set count falls
        // back to 3.
        equipSetNumMax = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.EQUIP_SET_DEFAULT_SET_NO_MAX) ?? 3;

        // Every slot gets an empty EquipSet now, so indexing by set number works before the server
        // loads arrive.
        equipsetArray = new EquipSet[equipSetNumMax];
        for (int i = 0; i < equipsetArray.Length; ++i)
        {
            equipsetArray[i] = new EquipSet();
        }
    }

    /// <summary>
    /// Running Start as a coroutine lets Init's network waits span several frames.
    /// </summary>
    IEnumerator Start()
    {
        if (currentUiType == UI_TYPE.EQUIP)
        {
            CurrentEquipAvatarSetInfo = CurrentEquipSet;
            InitUiTypeUniqueProces = InitEquipSet;
            UpdateInfoUniqueProcess = GetInfoRequiredEquip;
        }
        else
        {
            CurrentEquipAvatarSetInfo = CurrentAvatarSet;
            InitUiTypeUniqueProces = InitAvatarSet;
            UpdateInfoUniqueProcess = GetInfoRequiredAvatar;
        }

        yield return Init();
    }

    /// <summary>
    /// 装備セットの読み込み, キャラ情報・装備情報の取得, UITypeに応じた初期化を行う
    /// </summary>
    IEnumerator Init()
    {
        // The connect dialog stays up for the whole load sequence and is removed only after the
        // UI-specific initialisation finishes.
        CommonUtilBase.CreateConnectDialog();

        // 全装備セットの読み込み
        for (int i = 0; i < equipsetArray.Length; i++)
        {
            // Sets load one at a time. Each callback stores its response in slot i with set number
            // i + 1; for example, the first request asks for set 1 and fills equipsetArray[0].
            yield return CommonApi.EquipSetLoadStart((EquipSetLoadResponse dst) => equipsetArray[i].Set(i + 1, dst), i + 1);
        }

        // キャラステータスの取得
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((ChrStatResponsePacket status) =>
        {
            charaStatus = status;
        },
        new ChrStatRequestPacket());

        // Fetches equipListRes plus the mode-specific data (buffs, materials, bag and item
        // details) before anything reads them.
        yield return UpdateInfoRequiredEquipAvatarSet();

        // Saved selections are restored before SetEquipmentList, because that method writes into
        // whichever sets are current.
        SettingEquipSetCurrentEquip();
        SettingAvatarSetCurrentAvatar();

        // Overwrites the chosen sets' lists with what the server reports as currently worn, so the
        // UI opens on the actual equipment rather than the stored set.
        SetEquipmentList(this.equipListRes);

        // The window is built last, after all the data it reads is in place.
        yield return InitUiTypeUniqueProces();

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// 装備UIの生成と装備コントローラの初期化を行う
    /// </summary>
    IEnumerator InitEquipSet()
    {
        // 装備UIの生成
        equipSetWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.UI_EQUIP_WINDOW).GetComponent<EquipSetWindow>();

        // Waits one frame after creating the window before the controller attaches to it.
        yield return null;

        // The controller is added to this same object, so Destroy(gameObject) in Close removes it
        // too.
        equipCtrl = gameObject.AddComponent<EquipSetPartsController>();
        equipCtrl.Mane = this;
        equipCtrl.CreateWindow(equipSetWindow);
        equipCtrl.OnChangeUiCategory();
        // Close runs as a coroutine on this manager, so it carries on after the window is
        // destroyed.
        equipCtrl.OnClose = () => StartCoroutine(Close());
        equipCtrl.DisableWindow();
    }

    /// <summary>
    /// アバターUIの生成とアバターコントローラの初期化を行う
    /// </summary>
    IEnumerator InitAvatarSet()
    {
        // アバターUIの生成
        equipSetWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.UI_EQUIP_AVATAR_WINDOW).GetComponent<EquipSetWindow>();

        yield return null;

        avatarCtrl = gameObject.AddComponent<EquipSetAvatarPartsController>();
        avatarCtrl.Mane = this;
        avatarCtrl.CreateWindow(equipSetWindow);
        avatarCtrl.SettingUiWords();
        avatarCtrl.OnClose = () => StartCoroutine(Close());
        avatarCtrl.DisableWindow();

        // Another frame passes between disabling the window and selecting the first category.
        yield return null;

        avatarCtrl.OnChangeUiCategory();
    }

    /// <summary>
    /// 装備リストを取得し、UITypeに合わせた情報更新取得処理を行う
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateInfoRequiredEquipAvatarSet()
    {
        // The latest list replaces equipListRes, which Init, Save and Close pass on to other
        // systems.
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((EquipListResponsePacket equipList) =>
        {
            equipListRes = equipList;
        },
        new EquipListRequestPacket());

        // Both lists are emptied here because GetLvUpLimitItemGarage and GetBagItemList only
        // append or merge; without this, a second call would add the counts again.
        bagItemList.Clear();
        lvUnlimitItemList.Clear();

        // UITypeに応じた処理
        yield return UpdateInfoUniqueProcess();
    }

    /// <summary>
    /// 装備UIで必要な情報(バフ, 特殊効果保持アイテム, 素材, バッグ)を取得する
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetInfoRequiredEquip()
    {
        // The buff list, special-buff items and their fetch time are gathered only in equipment
        // mode.
        yield return CommonApi.GetEquipBuffListStart((BuffExInfo[] buffInfos) =>
        {
            this.m_BuffInfos = buffInfos;
        });

        yield return NetManager.inst.ExchangePacket<EnableItemSpecialBuffResponsePacket>((EnableItemSpecialBuffResponsePacket res) =>
        {
            m_EnableItemSpecialBuffRes = res;
        },
        new EnableItemSpecialBuffRequestPacket());

        // Records the local time when the special-buff data arrived, exposed as
        // InitEnableItemSpecialBufftime alongside the response.
        m_InitEnableItemSpecialBufftime = DateTime.Now;

        // Garage items are merged first, so GetBagItemList adds bag counts onto the same entries.
        yield return GetLvUpLimitItemGarage();
        yield return GetBagItemList();

        // Orders materials by generalValue1 ascending, then by jpName. For example, values 5 and 2
        // give 3, so the item with 2 sorts first; equal values fall back to comparing names.
        lvUnlimitItemList.Sort((a, b) =>
        {
            int order = a.itemElement.generalValue1 - b.itemElement.generalValue1;

            if (order == 0)
            {
                order = a.itemElement.jpName.CompareTo(b.itemElement.jpName);
            }
            return order;
        });
    }

    /// <summary>
    /// アバターUIで必要な情報(バッグ)を取得する
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetInfoRequiredAvatar()
    {
        // Avatar mode skips the garage and buff requests, so the material list holds only bag
        // items.
        yield return GetBagItemList();
    }

    /// <summary>
    /// 装備セットの変更情報を保存する
    /// </summary>
    /// <returns></returns>
    public IEnumerator Save()
    {
        // Writes equipListRes into the current sets first, so the saved set carries the last
        // fetched server equipment.
        SetEquipmentList(this.equipListRes);

        // Saves only the set chosen for the current UI type, sending both its equipment and avatar
        // arrays; the response is ignored.
        yield return CommonApi.EquipSetSaveStart((dst) => { },
            CurrentEquipAvatarSetInfo().setNo,
            CurrentEquipAvatarSetInfo().equipItemList,
            CurrentEquipAvatarSetInfo().avatarItemList);
    }

    /// <summary>
    /// Assigns the response's arrays to the current equipment set's equipment list and the current
    /// avatar set's avatar list. When both numbers point at the same set, that one set receives
    /// both.
    /// </summary>
    private void SetEquipmentList(EquipListResponsePacket _equipList)
    {
        CurrentEquipSet().equipItemList = _equipList.inEquipItemList;
        CurrentAvatarSet().avatarItemList = _equipList.avatarItemList;
    }

    /// <summary>
    /// 倉庫からレベルアップさせることができるアイテム一覧を取得する
    /// </summary>
    /// <returns></returns>
    IEnumerator GetLvUpLimitItemGarage()
    {
        // For each garage bag, an entry with the same itemNo gets its count increased. Otherwise
        // the item is added with its master data attached, unless it has no master entry, has the
        // excluded subkind, or is a collection item.
        yield return CommonApi.ListupGarageStart((garageBags, garageMax) =>
        {
            foreach (var bag in garageBags)
            {
                var idx = lvUnlimitItemList.FindIndex(it => it.itemNo == bag.itemNo);
                if (idx >= 0)
                {
                    var itemData = lvUnlimitItemList[idx];
                    // For example, an entry with count 3 and a garage bag of 2 becomes 5, and the
                    // updated entry is written back to its index.
                    itemData.itemCount += bag.itemCount;

                    lvUnlimitItemList[idx] = itemData;
                }
                else
                {
                    var itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                    // 有効か
                    if (itemElement == null) continue;

                    // コレクションとしてであって、レベルアップ素材ではないので無視
                    if (itemElement.itemsubKind == 41) continue;
                    if (itemElement.isCollectItem) continue;

                    var addItem = bag;
                    addItem.itemElement = itemElement;
                    lvUnlimitItemList.Add(addItem);
                }
            }
        });
    }

    /// <summary>
    /// バッグの中に入っているアイテムを取得し、装備情報の取得完了を待つ
    /// </summary>
    /// <returns></returns>
    IEnumerator GetBagItemList()
    {
        // The dictionaries are cleared because the wait below compares their total against the
        // count made in this call.
        GenericDictionaryExtention.Clear(m_WeaponUniqueInfoDic);
        GenericDictionaryExtention.Clear(m_ClothUniqueInfoDic);
        // Counts the weapon and armor detail requests started in this pass.
        int equipCount = 0;

        yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket inventory) =>
        {
            foreach (var bag in inventory.inBag)
            {
                var itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                // Bag counts merge onto entries already in the list. New bag items are added
                // unless they are collection items; the subkind filter is not applied here.
                var idx = lvUnlimitItemList.FindIndex(it => it.itemNo == bag.itemNo);
                if (idx >= 0)
                {
                    var itemData = lvUnlimitItemList[idx];
                    itemData.itemCount += bag.itemCount;

                    lvUnlimitItemList[idx] = itemData;
                }
                else if (itemElement != null)
                {
                    // コレクションアイテム
                    if (itemElement.isCollectItem) continue;

                    var lvItem = bag;
                    lvItem.itemElement = itemElement;
                    lvUnlimitItemList.Add(lvItem);
                }

                // Items without master data are skipped for both the detail requests and the bag
                // list.
                if (itemElement == null) continue;

                // 装備情報を取得する対象
                this.GetEquipUniqueInfo(() =>
                {
                    ++equipCount;
                }, bag, itemElement);

                // コレクションとしてであって、レベルアップ素材ではないので無視
                if (itemElement.itemsubKind == 41) continue;

                // Items that pass the subkind check go into bagItemList, which Close hands to the
                // shortcut and avatar updates.
                var bagItem = bag;
                bagItem.itemElement = itemElement;
                bagItemList.Add(bagItem);
            }
        });

        // 装備情報の取得完了を待つ
        while (m_WeaponUniqueInfoDic.Count + m_ClothUniqueInfoDic.Count < equipCount)
        {
            // Polls once per frame. For example, with 4 equipment bags it resumes when the two
            // dictionaries hold 4 entries between them.
            yield return null;
        }
    }


    /// <summary>
    /// 装備情報を取得
    /// </summary>
    void GetEquipUniqueInfo(Action OnAdd, InventoryListResponsePacket.Bag in_Bag, ItemElement itemEle)
    {
        // OnAdd fires only when a request is actually started, so equipCount matches the number of
        // dictionary additions to expect; other item kinds start nothing.
        if (itemEle.isWeapon)
        {
            StartCoroutine(AddDicWeaponInfo(in_Bag.itemUniqueNo));
            OnAdd();
        }
        else if (itemEle.isArmor)
        {
            StartCoroutine(AddDicArmorInfo(in_Bag.itemUniqueNo));
            OnAdd();
        }
    }
    /// <summary>
    /// 装備情報(武器)取得リクエスト
    /// </summary>
    /// <returns></returns>
    IEnumerator AddDicWeaponInfo(long itemUID)
    {
        ItemInfoWeaponResponsePacket weaponRes = null;

        // Only an ItemInfoWeaponResponsePacket whose unique number matches is kept, so several
        // requests in flight can share the event without taking each other's replies.
        PacketRecieveHandler handler = (PacketType packetType, ResponsePacket packet) =>
        {
            var res = packet as ItemInfoWeaponResponsePacket;
            if (res != null)
            {
                if (res.inUniqueNo == itemUID)
                {
                    weaponRes = res;
                }
            }
        };
        // The handler is attached before the request is sent, so a reply cannot arrive while
        // nothing is listening.
        NetManager.inst.packetRecieveEvent += handler;

        NetManager.inst.SendPacket(new ItemInfoRequestPacket(itemUID), true);

        yield return new WaitWhile(() => weaponRes == null);

        // Detaching after the wait stops the handler from running for later packets, and the
        // result is added only after it has been received.
        NetManager.inst.packetRecieveEvent -= handler;
        GenericDictionaryExtention.Add(m_WeaponUniqueInfoDic, itemUID, weaponRes);
    }

    /// <summary>
    /// 装備情報(防具)取得リクエスト
    /// </summary>
    /// <returns></returns>
    IEnumerator AddDicArmorInfo(long itemUID)
    {
        // Mirrors AddDicWeaponInfo for clothing replies, storing the result in
        // m_ClothUniqueInfoDic.
        ItemInfoClothingResponsePacket clothRes = null;
        ItemInfoRequestPacket clothReqPacket = new ItemInfoRequestPacket(itemUID);

        NetManager.inst.SendPacket(clothReqPacket, true);

        PacketRecieveHandler handler = (PacketType packetType, ResponsePacket packet) =>
        {
            var res = packet as ItemInfoClothingResponsePacket;
            if (res != null)
            {
                if (res.inUniqueNo == itemUID)
                {
                    clothRes = res;
                }
            }
        };
        NetManager.inst.packetRecieveEvent += handler;

        yield return new WaitWhile(() => clothRes == null);

        NetManager.inst.packetRecieveEvent -= handler;
        GenericDictionaryExtention.Add(m_ClothUniqueInfoDic, itemUID, clothRes);
    }

    /// <summary>
    /// 特殊効果保持アイテムの残り時間を返す
    /// </summary>
    /// <param name="itemUid"></param>
    /// <returns></returns>
    public long GetItemSpecialBuffRemainingTime(long itemUid)
    {
        // Returns 0 when no special-buff data was fetched, which is always the case in avatar
        // mode, and also when no entry matches the item.
        if (m_EnableItemSpecialBuffRes == null)
        {
            return 0;
        }

        int index = m_EnableItemSpecialBuffRes.InfoList.FindIndex(info => info.ItemUid == itemUid);
        if (index >= 0)
        {
            var info = m_EnableItemSpecialBuffRes.InfoList[index];
            // The value comes from the fetch recorded in InitEnableItemSpecialBufftime and is not
            // adjusted here for time passed since.
            return info.RemainingTime;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 保存されている装備セットNoを現在選択中の装備セット(CurrentEquipSetNo)に設定する.
    /// </summary>
    private void SettingEquipSetCurrentEquip()
    {
        // The PlayerPrefs key ends with the player's number, so each player keeps its own choice;
        // 1 is used when nothing is stored.
        int setNo = PlayerPrefs.GetInt("_currentSetNo" + PlayerController.inst.fieldPlayer.playerNo, 1);
        // A stored number is accepted only if some loaded set carries it; for example, a stored 5
        // with three sets leaves CurrentEquipSetNo at 1.
        int index = System.Array.FindIndex(equipsetArray, equipset => equipset.setNo == setNo);
        if (index < 0)
        {
            return;  //みつからなかったらデフォルトのままで
        }
        CurrentEquipSetNo = equipsetArray[index].setNo;
    }

    /// <summary>
    /// 次の装備セットNoを現在の装備セットNoに設定し、それを保存する.
    /// </summary>
    private void ChangeNextEquipSetNo()
    {
        // Cycles through 1..equipSetNumMax: with 3 sets, 3 becomes 4, which exceeds the maximum
        // and wraps to 1.
        CurrentEquipSetNo += 1;

        if (CurrentEquipSetNo > equipSetNumMax)
        {
            CurrentEquipSetNo = 1;
        }

        // Persisted immediately, under the same key that SettingEquipSetCurrentEquip and Close
        // use.
        PlayerPrefs.SetInt("_currentSetNo" + PlayerController.inst.fieldPlayer.playerNo, CurrentEquipSetNo);
    }

    /// <summary>
    /// 次の装備セットに切り替えてサーバーに反映させ、装備リストを取得し直す.
    /// </summary>
    /// <returns></returns> 
    public IEnumerator ChangeEquipList()
    {
        // The number advances and is stored before the server call, and it stays advanced even if
        // the server rejects the change.
        ChangeNextEquipSetNo();

        EquipSetEquipResponse res = null;
        // The two flags are true, false here and false, true in ChangeNextAvatarSet.
        yield return CommonApi.EquipSetEquipStart((EquipSetEquipResponse arg) => { res = arg; },
            CurrentEquipSetNo, true, false);

        if (res.result != ServerApiResult.Success)
        {
            yield break;
        }

        // Saves the set chosen by the UI type's accessor with the arrays of the current equipment
        // and avatar sets, then asks the server to equip the new set again.
        yield return CommonApi.EquipSetSaveStart((dst) => { },
            CurrentEquipAvatarSetInfo().setNo,
            this.CurrentSelectedEquipmentList,
            this.CurrentSelectedAvatarList);

        // 装備変更
        yield return CommonApi.EquipSetEquipStart((EquipSetEquipResponse arg) => { res = arg; },
            CurrentEquipSetNo, true, false);

        // The refreshed server list is copied into the newly current sets, so the UI shows what is
        // now worn.
        yield return CommonApi.GetEquipInfoListStart(dst => { equipListRes = dst; });

        SetEquipmentList(equipListRes);
    }

    /// <summary>
    /// 保存されているアバター装備セットNoを現在選択中のアバター装備セット(CurrentAvatarSetNo)に設定する.
    /// </summary>
    private void SettingAvatarSetCurrentAvatar()
    {
        int setNo = PlayerPrefs.GetInt("_currentAvatarSetNo" + PlayerController.inst.fieldPlayer.playerNo, 1);
        int index = System.Array.FindIndex(equipsetArray, equipset => equipset.setNo == setNo);
        if (index < 0)
        {
            return;  //みつからなかったらデフォルトのままで
        }
        CurrentAvatarSetNo = equipsetArray[index].setNo;
    }

    /// <summary>
    /// 次のアバター装備セットNoを現在のアバター装備セットNoに設定し、それを保存する.
    /// </summary>
    private void ChangeNextAvatarSetNo()
    {
        CurrentAvatarSetNo += 1;

        if (CurrentAvatarSetNo > equipSetNumMax)
        {
            CurrentAvatarSetNo = 1;
        }

        PlayerPrefs.SetInt("_currentAvatarSetNo" + PlayerController.inst.fieldPlayer.playerNo, CurrentAvatarSetNo);
    }

    /// <summary>
    /// 次のアバター装備セットに切り替えてサーバーに反映させ、装備リストを取得し直す.
    /// </summary>
    /// <returns></returns>
    public IEnumerator ChangeNextAvatarSet()
    {
        // Same sequence as ChangeEquipList, but driven by CurrentAvatarSetNo and its own
        // PlayerPrefs key.
        ChangeNextAvatarSetNo();

        EquipSetEquipResponse res = null;
        yield return CommonApi.EquipSetEquipStart((EquipSetEquipResponse arg) => { res = arg; },
                  CurrentAvatarSetNo, false, true);

        if (res.result != ServerApiResult.Success)
        {
            yield break;
        }

        yield return CommonApi.EquipSetSaveStart((dst) => { },
            CurrentEquipAvatarSetInfo().setNo,
            this.CurrentSelectedEquipmentList,
            this.CurrentSelectedAvatarList);

        // 装備変更
        yield return CommonApi.EquipSetEquipStart((EquipSetEquipResponse arg) => { res = arg; },
            CurrentAvatarSetNo, false, true);

        yield return CommonApi.GetEquipInfoListStart(dst => equipListRes = dst);

        SetEquipmentList(this.equipListRes);
    }

    /// <summary>
    /// 終了処理
    /// UIの削除, 各コントローラのリソース削除, 装備セットの保存
    /// </summary>
    IEnumerator Close()
    {
        // 装備UIの削除
        Destroy(equipSetWindow.gameObject);

        // コントローラのリソース削除
        if (equipCtrl)
        {
            // Either controller may be absent depending on the UI type; Unity's bool conversion
            // also treats a destroyed component as false.
            equipCtrl.ResourcesDestroy();
        }

        // The tutorial flow is notified only when the equipment controller reports that its
        // tutorial reached the close state.
        if (equipCtrl && equipCtrl.tutorialState == EquipSetPartsController.TUTORIAL_STATE.CLOSE)
        {
            if (TutorialFlowManager.instance)
            {
                TutorialFlowManager.instance.Call(null, TutorialFlow.FlowType.AudioUpdate);
            }
        }

        if (avatarCtrl)
        {
            avatarCtrl.ResourcesDestroy();
        }

        // 選択中のセットNoを保存
        PlayerPrefs.SetInt("_currentSetNo" + PlayerController.inst.fieldPlayer.playerNo, CurrentEquipSetNo);
        // Both numbers are stored, even though only one of them can change in a given UI type.
        PlayerPrefs.SetInt("_currentAvatarSetNo" + PlayerController.inst.fieldPlayer.playerNo, CurrentAvatarSetNo);

        CommonUtilBase.CreateConnectDialog();

        // Every set is saved in sequence, not only the current one, so edits to any set during the
        // session reach the server.
        for (var i = 0; i < equipsetArray.Length; ++i)
        {
            EquipSet set = equipsetArray[i];

            yield return CommonApi.EquipSetSaveStart((dst) => { },
               set.setNo,
               set.equipItemList,
               set.avatarItemList);
        }

        // The list is fetched again after saving, so the follow-up updates work on the server's
        // final state.
        yield return CommonApi.GetEquipInfoListStart(dst => { equipListRes = dst; });

        var bagItems = this.bagItemList.ToArray();

        // This check is awaited; the avatar and quest panel updates below are started without
        // waiting.
        yield return GameSystem.inst.StartCoroutine(ShortCutManager.m_inst.ShortcutSkillLearningCheck(
                bagItems, this.equipListRes, 10.0f, false));

        // 現在の装備で見た目を更新
        CommonUtilBase.StartCoroutine(AvatarUtil.SetAvatarTask((FieldPlayerController)PlayerController.inst, this.equipListRes, bagItems));

        // 現在の装備に合わせて表示を更新
        CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(this.equipListRes, false));

        CommonUtilBase.DeleteConnectDialog();

        CommonApi.ActionInspectionNotifyStart();

        // UIを表示に戻す
        UIManager.MainUIVisible = true;

        // Destroying the manager's object also removes the controllers that were added to it.
        Destroy(gameObject);
    }

}
