/*
 * Fills one item row of the UI with an item's name, count, parameter text, element icon and item
 * icon. Most entry points start from Reset and then fill the row from one source: master item
 * data, an inventory bag entry, unique weapon or clothing info delivered through CommonUtil
 * callbacks, a description record, or a fixed coin or gacha-ticket display. Rank, slot and extra
 * details are handed to the shared commonParts helper, which Awake first binds to the rank layout
 * and slash text. Text and icon visibility go through the ParamText and ElementIconPath setters,
 * so showing or hiding the related objects stays in one place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace UGUI
{
    public class DispItemBarBase : MonoBehaviour
    {
        /// <summary> 通常枠 </summary>
        private const string NML_ITEM_WAKU = "waku";
        /// <summary> ユニーク素材枠 </summary>
        private const string BLUE_ITEM_WAKU = "waku_blue";

        private const string FILL_SLOT_ICON = "Jewel_yellow";
        private const string EMPTY_SLOT_ICON = "Jewel_space";

        [SerializeField]
        protected Text m_NameText;

        [SerializeField]
        private Text m_ItemCountText;

        [SerializeField]
        private GridLayoutGroup m_RankRoot;

        [SerializeField]
        private GameObject m_ParamLayoutObj;

        [SerializeField]
        private Text m_ParamText;

        [SerializeField]
        private Text m_SlashText;

        [SerializeField]
        private AtlasImage m_ElementIcon;

        [SerializeField]
        private ItemIcon m_ItemIcon;

        /// <summary>
        /// Shared helper for rank, slot and description visuals; Awake binds it to the rank
        /// widgets, and Reset clears it together with the row's own fields.
        /// </summary>
        private ItemBarCommonParts commonParts;

        /// <summary>
        /// Public sprite-name table indexed by position, with nine entries.
        /// </summary>
        public static string[] RaceIconPash = new string[]
        {
            "",
            "ui_waku_tribe_gokuaku",
            "ui_waku_tribe_honoo",
            "ui_waku_tribe_hyoudou",
            "ui_waku_tribe_inochi",
            "ui_waku_tribe_kou",
            "ui_waku_tribe_kyoufu",
            "ui_waku_tribe_mizu",
            "ui_waku_tribe_meikai",
        };

        public Text NameText
        {
            get { return m_NameText; }
            set { m_NameText = value; }
        }

        public AtlasImage IconSprite
        {
            get { return m_ItemIcon.itemSprite; }
            set { m_ItemIcon.itemSprite = value; }
        }

        public AtlasImage IconWaku
        {
            get { return m_ItemIcon.frameSprite; }
            set { m_ItemIcon.frameSprite = value; }
        }

        public Text ItemCountText
        {
            get { return m_ItemCountText; }
            set { m_ItemCountText = value; }
        }

        public string ParamText
        {
            get { return m_ParamText.text; }
            // Writing empty or null hides the whole parameter layout object. Otherwise the object
            // is shown, and exactly one trailing newline is trimmed, so "ATK 10\n\n" ends up as
            // "ATK 10\n". The emptiness check runs before the trim, so a lone "\n" keeps the
            // layout visible with empty text.
            set
            {
                m_ParamText.text = value;
                if (string.IsNullOrEmpty(m_ParamText.text))
                {
                    m_ParamLayoutObj.SetActive(false);
                }
                else
                {
                    m_ParamLayoutObj.SetActive(true);
                    if (m_ParamText.text.EndsWith("\n"))
                    {
                        m_ParamText.text = m_ParamText.text.Remove(m_ParamText.text.Length - 1);
                    }
                }
            }
        }

        public GridLayoutGroup RankIconRoot
        {
            get { return m_RankRoot; }
            set { m_RankRoot = value; }
        }

        public AtlasImage ElementIcon
        {
            get { return m_ElementIcon; }
            set { m_ElementIcon = value; }
        }

        public string ElementIconPath
        {
            get { return m_ElementIcon.spriteName; }
            // The icon is shown only when the atlas lookup succeeds; an empty path or a failed
            // lookup both hide it.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    m_ElementIcon.gameObject.SetActive(false);
                }
                else
                {
                    if (AtlasResources.inst.SetMainSpriteAtlas(m_ElementIcon, value))
                    {
                        m_ElementIcon.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_ElementIcon.gameObject.SetActive(false);
                    }
                }
            }
        }

        private void Awake()
        {
            // Binds the rank layout and slash text to the helper before any Set call uses
            // commonParts.
            commonParts.GetRankIcon(m_RankRoot, m_SlashText);

            // Unity's object truth test also treats a destroyed or unassigned reference as false.
            if (m_ElementIcon)
            {
                m_ElementIcon.gameObject.SetActive(false);
            }
        }

        public void ItemNone()
        {
            Reset();
            // Shows a placeholder name from the string table on an otherwise blank row.
            m_NameText.text = StringTable.GetStringTable(StringTable.TableData.GifitItemWaiting);
        }

        public void SetItemInfo(
            InventoryListResponsePacket.Bag item)
        {
            // Looks up the master data by the bag's item number and fills the row from it.
            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
            SetItemInfo(ele, item);
            // Must run after the overload, because the overload clears the count text as its last
            // step.
            m_ItemCountText.text = item.itemCount.ToString();
        }

        public void SetItemInfo(
            ItemElement ele,
            InventoryListResponsePacket.Bag? item = null,
            bool enable_pet_special = false)
        {
            string paramText = string.Empty;

            // Clears the previous item first so stale text, rank or element icon data cannot carry
            // over.
            Reset();

            m_ItemIcon.SetItemInfo(ele);
            m_NameText.text = ele.jpName;

            // Bag-specific details go to the helper only when a bag entry is passed; the plain
            // master-data path skips them.
            if (item.HasValue)
            {
                commonParts.SetInfoEx(item.Value);
            }

            commonParts.SetInfo(ele, enable_pet_special);

            // The do/while(false) is a block that break can leave early. Weapons take weapon
            // parameter text. Armor that is not an accessory takes clothing text. Accessories and
            // all other items keep the empty string.
            do
            {
                paramText = string.Empty;

                if (ele.isWeapon)
                {
                    paramText = CommonUtil.GetWeaponParamText(null, ele);
                    break;
                }

                if (ele.isArmor)
                {
                    paramText = ele.isAccessory ? string.Empty : CommonUtil.GetClothParamText(null, ele);
                }
            }
            while (false);

            // Assigned through the property so the parameter layout is shown or hidden to match
            // the text.
            ParamText = paramText;

            m_ItemCountText.text = string.Empty;
        }
        /// <summary>
        /// Fills the row from a weapon response that is already loaded. The callback sets name,
        /// parameter text and element icon, then the slot icons. The meaning of the trailing true
        /// argument is defined in CommonUtil.
        /// </summary>
        public virtual void SetWeaponUniInfo(
            InventoryListResponsePacket.Bag item, ItemInfoWeaponResponsePacket wepPacket)
        {
            CommonUtil.GetWeaponUniqueInfo(
                item, wepPacket,
                (weaponInfo =>
                {
                    SetUniqueInfo(weaponInfo.name, weaponInfo.param, weaponInfo.ElementIconPath);
                    
                    {
                        commonParts.SetSlotIcon(weaponInfo);
                    }
                }),
                true);
        }

        /// <summary>
        /// Coroutine form without a packet. It yields whatever GetWeaponUniqueInfo returns, so the
        /// row updates only when that callback runs.
        /// </summary>
        public IEnumerator SetWeaponUniInfo(
            InventoryListResponsePacket.Bag item)
        {
            yield return CommonUtil.GetWeaponUniqueInfo(
                item,
                (weaponInfo =>
                {
                    SetUniqueInfo(weaponInfo.name, weaponInfo.param, weaponInfo.ElementIconPath);

                    commonParts.SetSlotIcon(weaponInfo);
                }));
        }

        /// <summary>
        /// Clothing counterpart of the packet-based weapon method, with the same callback order.
        /// </summary>
        public virtual void SetClothUniInfo(
            InventoryListResponsePacket.Bag item,
            ItemInfoClothingResponsePacket clothPacket)
        {
            CommonUtil.GetClothUniqueInfo(
                item, clothPacket,
                (clothInfo =>
                {
                    SetUniqueInfo(clothInfo.name, clothInfo.param, clothInfo.ElementIconPath);

                    commonParts.SetSlotIcon(clothInfo);
                }),
                true);
        }

        /// <summary>
        /// Coroutine clothing variant. The caller must run it with StartCoroutine for the callback
        /// to fire.
        /// </summary>
        public IEnumerator SetClothUniInfo(
            InventoryListResponsePacket.Bag item)
        {
            yield return CommonUtil.GetClothUniqueInfo(
                item,
                (clothInfo =>
                {
                    SetUniqueInfo(clothInfo.name, clothInfo.param, clothInfo.ElementIconPath);

                    commonParts.SetSlotIcon(clothInfo);
                }));
        }

        /// <summary>
        /// Routes through the properties so visibility of the parameter layout and element icon
        /// follows the values.
        /// </summary>
        private void SetUniqueInfo(string itemName, string paramText, string iconPath)
        {
            m_NameText.text = itemName;
            ParamText = paramText;
            ElementIconPath = iconPath;
        }

        /// <summary>
        /// Unlike the other fill methods, this one does not call Reset, so fields it leaves
        /// untouched keep their earlier values.
        /// </summary>
        public void SetItemDescInfo(ItemDescription.ItemDescInfo info, ItemElement ele)
        {
            // 上部テキストインフォメーション
            m_NameText.text = info.name;

            // Accessories show no parameter text. info.param itself is cleared before it is
            // displayed.
            if (ele != null && ele.isAccessory)
            {
                info.param = string.Empty;
            }

            ParamText = info.param;

            // With no master data, the item icon is hidden and description details are not sent to
            // commonParts.
            if (ele == null)
            {
                m_ItemIcon.SetIconEnable(false);
            }
            else
            {
                m_ItemIcon.SetIconEnable(true);
                m_ItemIcon.SetItemInfo(ele);

                commonParts.SetDescription(info);
            }

            ElementIconPath = info.attIconName;
        }

        /// <summary>
        /// アイテム基本情報リセット
        /// </summary>
        private void Reset()
        {
            // The parameter text is cleared through the property, which also hides its layout
            // object.
            ParamText = string.Empty;
            m_NameText.text = string.Empty;
            m_ItemCountText.text = string.Empty;

            commonParts.Reset();
            // Swaps the icon to its no-item state before a caller sets a new one.
            m_ItemIcon.SetNonItemIcon();

            if (m_ElementIcon)
            {
                m_ElementIcon.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// ショップ用コインアイテム情報
        /// </summary>
        public void SetShopCoinInfo(int num)
        {
            // Resets, then shows a fixed coin name, the given count and the special coin icon.
            Reset();
            m_NameText.text = StringTable.GetStringTable(StringTable.TableData.ShopCoinName);
            m_ItemCountText.text = num.ToString();
            m_ItemIcon.SetMagicStone();
        }

        /// <summary>
        /// メルクシック用ガチャ券情報
        /// </summary>
        public void SetGachaTicketInfo(int num)
        {
            // Same pattern as the coin display, using the ticket name and ticket icon.
            Reset();
            m_NameText.text = StringTable.GetStringTable(StringTable.TableData.GachaTicketName);
            m_ItemCountText.text = num.ToString();
            m_ItemIcon.SetGachaTicket();
        }

        /// <summary>
        /// Updates only the icon, leaving the name, count and parameter text as they were.
        /// </summary>
        public void SetItemIcon(ItemElement item)
        {
            m_ItemIcon.SetItemInfo(item);
        }

        public void SetItemIconEnable(bool isEnable)
        {
            m_ItemIcon.SetIconEnable(isEnable);
        }

        /// <summary>
        /// Sets the icon directly from a sprite path, with no master-data lookup.
        /// </summary>
        public void SetItemIconPath(string path)
        {
            m_ItemIcon.SetIcon(path);
        }
    }
}
