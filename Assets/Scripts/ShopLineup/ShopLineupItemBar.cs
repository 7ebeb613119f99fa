/*
 * Drives one row of the shop lineup list. It shows an item icon, a name text and a number text. It
 * stores which product the row stands for (type, ID, gacha prize and item element) and reports
 * taps through TapFunc, passing itself as the argument. Assigning ItemElement stores the element
 * and, if an icon exists, shows the icon and fills it from that element. The colour methods switch
 * the texts between UIUtil's select, non-select and unavailable colours and the icon between
 * normal and dark. A bar without an itemIcon is treated as a dummy in Awake: it gets no tap
 * listener and no colour reset.
 */
using System;
using UGUI;
using UnityEngine;
using UnityEngine.UI;

namespace ShopLineup
{
    public class ShopLineupItemBar : MonoBehaviour
    {
        #region 列挙型

        /// <summary>
        /// Kind of product the row represents, held in productType through the ProductType
        /// property.
        /// </summary>
        public enum PRODUCT_TYPE
        {
            GACHA,      // ガチャ
            ITEM,       // アイテム
            COURSE,     // 課題
            PET,        // ペット
            WEBVIEW,    // WEBビュー対応商品(ヒカリへの手紙表示対象商品)
        }

        #endregion

        #region メンバ変数

        [SerializeField]
        private ItemIcon itemIcon;

        [SerializeField]
        private Text itemNameText;

        [SerializeField]
        private Text numberText;

        [SerializeField]
        private Button button;

        // 商品ごとのデータ
        private PRODUCT_TYPE productType;
        private int productID;
        private PaidShop.GachaPrize prizeData;
        private ItemElement itemElement;

        #endregion

        #region プロパティ

        /// <summary>
        /// アイテムアイコン
        /// </summary>
        public ItemIcon ItemIcon
        {
            get { return itemIcon; }
            set { this.itemIcon = value; }
        }

        /// <summary>
        /// アイテム名テキスト
        /// </summary>
        public Text ItemNameText
        {
            get { return itemNameText; }
            set { this.itemNameText = value; }
        }

        /// <summary>
        /// 数値テキスト
        /// </summary>
        public Text NumberText
        {
            get { return numberText; }
            set { this.numberText = value; }
        }

        /// <summary>
        /// 商品タイプ
        /// </summary>
        public PRODUCT_TYPE ProductType
        {
            get { return this.productType; }
            set { this.productType = value; }
        }

        /// <summary>
        /// 商品ID
        /// item, course, petに対応
        /// </summary>
        public int ProductID
        {
            get { return this.productID; }
            set { this.productID = value; }
        }

        /// <summary>
        /// ガチャ情報
        /// </summary>
        public PaidShop.GachaPrize PrizeData
        {
            get { return this.prizeData; }
            set { this.prizeData = value; }
        }

        /// <summary>
        /// アイテム要素
        /// </summary>
        public ItemElement ItemElement
        {
            get { return this.itemElement; }
            set
            {
                this.itemElement = value;

                // Unity's bool test on itemIcon also treats a destroyed icon as absent. Assigning
                // null skips this block, so clearing the element does not hide an icon that is
                // already showing.
                if (this.itemElement != null && this.itemIcon)
                {
                    this.itemIcon.gameObject.SetActive(true);
                    this.itemIcon.SetItemInfo(this.itemElement);
                }
            }
        }

        /// <summary>
        /// タップ時のファンクション
        /// </summary>
        public System.Action<ShopLineupItemBar> TapFunc { private get; set; }

        #endregion

        #region モノビヘイビア関数

        /// <summary>
        /// The icon starts hidden, so a row shows no icon until ItemElement is assigned a non-null
        /// value.
        /// </summary>
        private void Awake()
        {
            if (this.itemIcon)
            {
                // 初期化時は初めから表示しないでおく
                this.itemIcon.gameObject.SetActive(false);

                // 初期化
                this.ResetSelectColor();
                // The listener is added only on bars that have an icon. Dummy bars never raise
                // TapFunc, and ResetSelectColor, which touches itemIcon, runs only here where the
                // icon exists.
                this.button.onClick.AddListener(this.OnTap);
            }
            else
            {
                // ダミー用
                this.prizeData = null;
            }
        }

        #endregion

        #region 関数

        /// <summary>
        /// 色対応
        /// </summary>
        public void ChangeColor(bool isSelect)
        {
            // Changes only the two texts. An icon darkened by SetCloseItem stays dark until
            // ResetSelectColor runs.
            if (isSelect)
            {
                this.itemNameText.color = UIUtil.DefaultSelectColor;
                this.numberText.color = UIUtil.DefaultSelectColor;
            }
            else
            {
                this.itemNameText.color = UIUtil.DefaultNonSelectColor;
                this.numberText.color = UIUtil.DefaultNonSelectColor;
            }
        }

        /// <summary>
        /// ドロップしていたり、所持数が0以下の場合
        /// </summary>
        public void SetCloseItem()
        {
            // Unlike ChangeColor, this also darkens the icon. ResetSelectColor is the method that
            // restores the normal icon colour.
            this.itemIcon.SetDarkColor();
            this.itemNameText.color = UIUtil.DefaultUnavailableColor;
            this.numberText.color = UIUtil.DefaultUnavailableColor;
        }

        /// <summary>
        /// 選択解除状態に戻す
        /// </summary>
        public void ResetSelectColor()
        {
            // Restores both the icon and the texts, undoing either ChangeColor or SetCloseItem.
            this.itemIcon.SetNormalColor();
            this.itemNameText.color = UIUtil.DefaultNonSelectColor;
            this.numberText.color = UIUtil.DefaultNonSelectColor;
        }

        /// <summary>
        /// タップ時処理
        /// </summary>
        private void OnTap()
        {
            if (TapFunc != null)
            {
                // Passing the bar itself lets one handler shared by many rows tell which row was
                // tapped.
                this.TapFunc(this);
            }
        }

        #endregion
    }
}
