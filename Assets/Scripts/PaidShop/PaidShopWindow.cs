/*
 * Builds and drives a paid-shop window made of seven horizontally scrolling pages, one per
 * PaidShopCategory, with a matching row of category buttons. SetInfo must run first: it creates
 * the pages on first use, then filters the gacha and product lists per category and hides any
 * category that ends up empty. Category taps and SwitchPage only scroll the SnapScrollRect, and
 * the scroll's page-changed callback is what actually swaps currentCategory and currentPage. Icon
 * taps record lastSelectProductId, which GetPrevProduct and GetNextProduct use to step through the
 * current page's icons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Linq;
using UGUI;

namespace PaidShop
{
    //
    //
    // 有償ショップウィンドウクラス
    //
    //
    //
    public partial class PaidShopWindow : UGUI.UIPanel
    {
        //
        // アイコン選択イベントクラス
        //
        public class IconSelectEvent : UnityEvent<IconType, GachaDetailInfo, ProductData> { }

        //
        // 本体フレームエリア
        //
        [SerializeField]
        private PaidShopFrameArea _frameArea = default;
        public PaidShopFrameArea frameArea => _frameArea;
        //
        // ページ切り替えスクロールビュー
        //
        [SerializeField]
        private SnapScrollRect _pageScroll = default;
        public SnapScrollRect pageScroll => _pageScroll;
        //
        // 詳細エリア
        //
        [SerializeField]
        private GameObject _detailArea = default;
        public GameObject detailArea => _detailArea;
        //
        // カテゴリエリア
        //
        [SerializeField]
        private PaidShopCategoryArea _categoryArea = default;
        public PaidShopCategoryArea categoryArea => _categoryArea;
        //
        // キャンバスグループ
        //
        private CanvasGroup canvasGroup { get; set; }
        //
        // アイコン選択イベントハンドラー
        //
        private IconSelectEvent _onSelect = new IconSelectEvent();
        public virtual IconSelectEvent onSelect => _onSelect;
        //
        // 操作可能かどうか
        //
        private bool _interactable = true;
        /// <summary>
        /// pageList only exists after SetInfo has run, so this setter must not be used before then.
        /// </summary>
        public bool interactable {
            get => _interactable;
            set {
                pageList.ForEach(page =>
                {
                    page.CanvasGroup().blocksRaycasts = value;
                });
                _interactable = value;
                // ページスクロールビューも
                pageScroll.CanvasGroup().blocksRaycasts = value;
            }
        }
        //
        // 表示可能なカテゴリーリスト
        //
        private List<PaidShopCategoryCell> activeCategories { get; set; }
        //
        // ページリスト
        //
        private List<PaidShopPageBase> pageList { get; set; }
        //
        // 現在カテゴリ
        //
        public PaidShopCategory currentCategory { get; private set; }
        //
        // カレントページを取得する
        //
        public PaidShopPageBase currentPage { get; private set; }
        //
        // 最後に選択したプロダクト
        //
        public int? lastSelectProductId { get; private set; } = null;
        //
        // ページ変更中かどうかを取得する
        //
        private bool isPageChanging => pageScroll.animationing;


        /// <summary>
        /// Instantiates the window through UIUtil.CreateUI on the Front UI layer.
        /// </summary>
        public static PaidShopWindow Create()
        {
            return UIUtil.CreateUI<PaidShopWindow>(Module.gwm<string>(1527442595u), UGUI.UIManager.Layer.Front);
        }
        //
        // 初期化
        //
        private void Awake()
        {
            // MAX acts as a "no category yet" marker, so the first page change can never match it
            // and exit early in OnPageChanged.
            currentCategory = PaidShopCategory.MAX;

            canvasGroup = this.CanvasGroup();
            // The window starts invisible and ignores raycasts until Start runs UIUtil.Display on
            // it with a value of 0.4.
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;

            activeCategories = new List<PaidShopCategoryCell>();
        }
        //
        // 開始処理
        //
        private void Start()
        {
            // ぼかし処理
            var blur = BlurView.Create(this.gameObject.transform);
            // Sibling index 0 puts the blur first among the window's children, so UGUI draws it
            // behind everything else.
            blur.transform.SetSiblingIndex(0);
            StartCoroutine(UIUtil.Display(this.gameObject, 0.4f));
        }
        //
        // バックキーハンドラー
        //
        public override bool OnBackKey()
        {
            // The back key takes the same close path as the frame's close button.
            frameArea.onClickClose.Invoke();
            return true;
        }
        //
        // 各ページ生成
        //
        private void CreatePage()
        {
            // Seven pages are built in category order, so pageList[i] belongs to the category
            // whose enum value is i. Index 0 uses the pickup prefab and indexes 1 to 6 use the
            // gacha prefab.
            pageList = new List<PaidShopPageBase>();
            GameObject page = Resources.Load<GameObject>(Module.gwn<string>(2642094891u));
            GameObject page1 = Resources.Load<GameObject>(Module.gwn<string>(3744980088u));
            PaidShopPageBase cell = null;
            Rect rect = pageScroll.RectTransform().rect;
            for (int i = 0; i < 7; i++)
            {
                if (i == 0)
                {
                    cell = UnityEngine.Object.Instantiate(page, pageScroll.content).GetComponent<PaidShopPickupPage>();
                }
                else
                {
                    cell = UnityEngine.Object.Instantiate(page1, pageScroll.content).GetComponent<PaidShopGachaPage>();
                }
                // Each page is sized to the scroll viewport, so one page fills exactly one snap
                // position.
                cell.RectTransform().sizeDelta = rect.size;
                // This assumes categoryArea.categoryList holds at least seven cells, in the same
                // order as the pages.
                categoryArea.categoryList[i].onClick.AddListener(new UnityAction<PaidShopCategoryCell>(OnClickCategory));
                cell.onClickIcon.AddListener(new UnityAction<PaidShopIconBase>(OnClickIcon));
                pageList.Add(cell);
            }
            // The count starts at all seven pages, and SetInfo then lowers or raises it as
            // categories are hidden or shown.
            pageScroll.hPageNum = 7;
            pageScroll.onPageChangedH.AddListener(new UnityAction<int, int>(OnPageChanged));
        }
        //
        // ページ変更通知ハンドラー
        //
        private void OnPageChanged(int prevIndex, int selectIndex)
        {
            // selectIndex counts only visible pages, so it is mapped through the active category
            // cells. For example, if Beginner is hidden, index 1 resolves to EquipGacha.
            var items = Array.FindAll(categoryArea.categoryList, cate => cate.gameObject.activeSelf);
            var selectCategory = items[selectIndex];

            if (selectCategory.type == currentCategory)
            {
                // カテゴリが変わっていない場合はなにもしない
                return;
            }

            // 操作不可の場合はなにもしない
            if (!interactable)
            {
                return;
            }

            for (int i = 0; i < categoryArea.categoryList.Length; i++)
            {
                categoryArea.categoryList[i].SetSelect(categoryArea.categoryList[i] == selectCategory);
            }

            // カレントページがあれば非アクティブ化
            if (currentPage)
            {
                currentPage.InactivePage();
            }

            // プロパティ更新
            currentCategory = selectCategory.type;
            // The page is looked up by enum value, not by scroll index, because pageList always
            // keeps all seven pages, including hidden ones.
            currentPage = pageList[(int)selectCategory.type];
            // Switching category forgets the previous selection, so prev/next navigation cannot
            // refer to an icon on another page.
            lastSelectProductId = null;

            // カレントページをアクティブ化
            currentPage.ActivePage();
        }
        //
        // カテゴリ変更
        //
        public void SwitchPage(PaidShopCategory category, bool immediate)
        {
            // カテゴリで抽出してインデックス取得
            int categoryIndex = activeCategories.FindIndex(cate => cate.type == category);

            // The category must be visible, differ from the current one, and the window must be
            // interactable and not mid-animation. The position passed is the category's index
            // among visible cells, which matches the scroll page index.
            if (0 <= categoryIndex && currentCategory != category && interactable && !isPageChanging)
            {
                if (immediate)
                {
                    // Only the scroll position changes here; currentCategory is updated later,
                    // when the scroll raises onPageChangedH.
                    pageScroll.ScrollToImmediate(categoryIndex, 0);
                }
                else
                {
                    pageScroll.ScrollTo(categoryIndex, 0);
                }
            }
        }
        //
        // 一つ前のプロダクトを取得する
        //
        public int? GetPrevProduct()
        {
            if (!currentPage)
            {
                return null;
            }
            int? selectedId = lastSelectProductId;
            if (!selectedId.HasValue)
            {
                return null;
            }
            int cellIndex = currentPage.iconCells.FindIndex((PaidShopIconBase iconCell) => iconCell.productId == lastSelectProductId.Value);
            // This returns null both when the last selection is not on the current page (-1) and
            // when it is the first icon (0).
            if (cellIndex <= 0)
            {
                return null;
            }
            return new int?(currentPage.iconCells[cellIndex - 1].productId);
        }
        //
        // 次のプロダクトを取得する
        //
        public int? GetNextProduct()
        {
            if (!currentPage)
            {
                return null;
            }
            int? selectedId = lastSelectProductId;
            if (!selectedId.HasValue)
            {
                return null;
            }
            int cellIndex = currentPage.iconCells.FindIndex((PaidShopIconBase iconCell) => iconCell.productId == lastSelectProductId.Value);
            if (cellIndex < 0)
            {
                return null;
            }
            // The last icon has no successor, so this returns null rather than reading past the
            // end.
            if (currentPage.iconCells.Count <= cellIndex + 1)
            {
                return null;
            }
            return new int?(currentPage.iconCells[cellIndex + 1].productId);
        }
        //
        // プロダクトの選択(対象のアイコンをクリックする)
        //
        public void SelectProduct(int productId)
        {
            PaidShopIconBase productIcon = GetProductIcon(productId);
            if (productIcon)
            {
                // Firing the icon's own click event makes a programmatic selection follow the same
                // path as a user tap.
                productIcon.onClick.Invoke(productIcon);
            }
        }
        //
        // プロダクトのアイコンを取得する
        //
        public PaidShopIconBase GetProductIcon(int productId)
        {
            if (!currentPage)
            {
                return null;
            }
            return currentPage.iconCells.Find((PaidShopIconBase iconCell) => iconCell.productId == productId);
        }
        //
        // カテゴリの情報セット
        //
        public void SetInfo(PaidShopImageManager imageManager, List<GachaDetailInfo> gachaDatas, List<ProductData> productDatas, List<GachaDetailInfo> inGameGachaDatas, FreeGachaRemainData freeData)
        {
            // Pages and their listeners are created only on the first call, and later calls reuse
            // them.
            if (pageList == null)
            {
                CreatePage();
            }

            for (int i = 0; i < pageList.Count; i++)
            {
                PaidShopPageBase item = pageList[i];
                List<GachaDetailInfo> gachaDetailInfos = null;
                List<ProductData> productDatas1 = null;
                // Relies on the enum values matching page order, because page i is treated as
                // category i.
                var category = (PaidShopCategory)i;

                switch (category)
                {
                    case PaidShopCategory.Pickup:
                        // Pickup collects gachas flagged as pickup plus every free gacha, and it
                        // is the only page that also receives inGameGachaDatas.
                        gachaDetailInfos = gachaDatas.FindAll(gacha => gacha.pickup_flg || gacha.category_id == GachaCategory.Free);
                        // ゲーム内のガチャ情報があれば追加する
                        if (inGameGachaDatas != null)
                        {
                            gachaDetailInfos.AddRange(inGameGachaDatas);
                        }
                        productDatas1 = productDatas.FindAll(product => product.pickup_flg);
                        item.SetInfo(imageManager, gachaDetailInfos, productDatas1, freeData);
                        break;
                    //
                    // 初心者ガチャ
                    //
                    case PaidShopCategory.Beginner:
                        gachaDetailInfos = gachaDatas.FindAll(gacha => gacha.category_id == GachaCategory.Beginner || gacha.category_id == GachaCategory.BeginnerAvatar || gacha.category_id == GachaCategory.BeginnerItem || gacha.category_id == GachaCategory.BeginnerEquip || gacha.category_id == GachaCategory.BeginnerPet);
                        // Products with an end date go to Beginner, while Shop at 357 takes those
                        // without one. Products flagged as pickup can therefore also appear on one
                        // of those pages.
                        productDatas1 = productDatas.FindAll(product => product.purchase_end_date != null);
                        item.SetInfo(imageManager, gachaDetailInfos, productDatas1, freeData);
                        break;
                    //
                    // 装備ガチャ
                    //
                    case PaidShopCategory.EquipGacha:
                        gachaDetailInfos = gachaDatas.FindAll(gacha => gacha.category_id == GachaCategory.Equip);
                        // Pure gacha categories pass null products, which the visibility count
                        // below treats as zero.
                        item.SetInfo(imageManager, gachaDetailInfos, null, freeData);
                        break;
                    //
                    // アイテムガチャ
                    //
                    case PaidShopCategory.ItemGacha:
                        gachaDetailInfos = gachaDatas.FindAll(gacha => gacha.category_id == GachaCategory.Item);
                        item.SetInfo(imageManager, gachaDetailInfos, null, freeData);
                        break;
                    //
                    // プロフィールガチャ
                    //
                    case PaidShopCategory.AvatarGacha:
                        gachaDetailInfos = gachaDatas.FindAll(gacha => gacha.category_id == GachaCategory.Avatar);
                        item.SetInfo(imageManager, gachaDetailInfos, null, freeData);
                        break;
                    //
                    // その他ガチャ
                    //
                    case PaidShopCategory.Other:
                        gachaDetailInfos = gachaDatas.FindAll(gacha => gacha.category_id == GachaCategory.Other || gacha.category_id == GachaCategory.Emotion || gacha.category_id == GachaCategory.Voice || gacha.category_id == GachaCategory.Pet);
                        item.SetInfo(imageManager, gachaDetailInfos, null, freeData);
                        break;
                    case PaidShopCategory.Shop:
                        productDatas1 = productDatas.FindAll(item1 => item1.purchase_end_date == null); // 永続のアイテムを表示する
                        item.SetInfo(imageManager, null, productDatas1, freeData);
                        break;
                }

                // 表示する項目がないカテゴリは非表示にする
                var categoryCell = Array.Find(categoryArea.categoryList, cate => cate.type == category);
                int gachaCount = gachaDetailInfos != null ? gachaDetailInfos.Count : 0;
                int productCount = productDatas1 != null ? productDatas1.Count : 0;
                // For example, EquipGacha with 0 gachas and a null product list counts 0 and is
                // hidden. Its button and page both go inactive, and hPageNum drops from 7 to 6.
                bool visible = gachaCount + productCount > 0;
                // The page count only changes when visibility actually flips, so repeated calls
                // with the same data leave hPageNum alone.
                if (categoryCell.gameObject.activeSelf != visible)
                {
                    categoryCell.gameObject.SetActive(visible);
                    item.gameObject.SetActive(visible);
                    pageScroll.hPageNum += visible ? 1 : -1;
                }
            }

            // 表示可能なカテゴリを保持する
            activeCategories.Clear();
            // activeCategories is rebuilt in list order, so its indexes line up with scroll page
            // positions for SwitchPage.
            activeCategories.AddRange(Array.FindAll(categoryArea.categoryList, cate => cate.gameObject.activeSelf));

            // ピックアップのバッジ表示を更新する
            var pickupCategory = Array.Find(categoryArea.categoryList, cate => cate.type == PaidShopCategory.Pickup);
            if (pickupCategory)
            {
                // The Pickup badge shows whether free spins remain and then follows
                // freeData.onSpinChanged.
                pickupCategory.SetBadgeEnable(freeData.isRemaining);
                // A listener is added on every SetInfo call.
                freeData.onSpinChanged.AddListener(pickupCategory.SetBadgeEnable);
            }
        }
        //
        // アイコンクリックハンドラー
        //
        private void OnClickIcon(PaidShopIconBase icon)
        {
            // ページ変更中は無視する
            if (isPageChanging)
            {
                // Taps during a page animation are dropped so a selection cannot land on a page
                // that is scrolling away.
                return;
            }
            // Stores the selection that GetPrevProduct and GetNextProduct start from.
            lastSelectProductId = icon.productId;
            onSelect.Invoke(icon.type, icon.gachaDetailInfo, icon.productData);
        }
        //
        // カテゴリクリックハンドラー
        //
        private void OnClickCategory(PaidShopCategoryCell cell)
        {
            // Category buttons always animate the scroll, unlike callers who may pass immediate
            // true.
            SwitchPage(cell.type, false);
        }
        //
        // 価格表示更新
        //
        public void UpdatePrice()
        {
            // Every page is refreshed, including hidden ones, so prices are already current if a
            // category becomes visible again.
            for (int i = 0; i < pageList.Count; i++)
            {
                pageList[i].UpdatePrice();
            }
        }
    }
}
