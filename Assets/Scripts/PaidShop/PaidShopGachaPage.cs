/*
 * Builds the paid shop's gacha page, where gacha entries and product entries are grouped by
 * sub-category into one scrolling list of grid rows, with a parallel list of index headings.
 * CreatePage groups and sorts the entries, then creates one grid row and one index cell per group
 * in the same order. Because the order matches, position i in gridCells, indexCells and
 * contentScroll.children all refer to the same group. Clicking a heading scrolls the content to
 * that position. The content scroll's index-changed event then highlights the matching heading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UGUI;

namespace PaidShop
{
    public class PaidShopGachaPage : PaidShopPageBase
    {
        //スクロールバー
        [SerializeField]
        private ScrollRect _indexScroll;

        //スクロールをコントロールするもの
        [SerializeField]
        private IndexScrollRect _contentScroll;

        private ScrollRect indexScroll
        {
            get
            {
                return _indexScroll;
            }
        }

        private IndexScrollRect contentScroll
        {
            get
            {
                return _contentScroll;
            }
        }

        private List<PaidShopGachaGridCell> gridCells { get; set; }

        private List<PaidShopGachaIndexCell> indexCells { get; set; }

        /// <summary>
        /// Reading returns only the content scroll's state. Writing sets both scroll views, so they
        /// are always enabled or disabled together.
        /// </summary>
        public override bool scrollEnable
        {
            get
            {
                return contentScroll.enabled;
            }
            set
            {
                contentScroll.enabled = value;
                indexScroll.enabled = value;
            }
        }

        /// <summary>
        /// One sub-category group. The first entry seen with a given name sets its title,
        /// description, icon and order, and later entries only add to the lists. Either list stays
        /// null when no entry of that kind falls in the group.
        /// </summary>
        private class SortPack
        {
            public string subCategoryName;
            public string subCategoryExplain;
            public string iconUrl;

            public int order;

            public List<GachaDetailInfo> gachaList;

            public List<ProductData> itemList;
        }
        /// <summary>
        /// The cell lists are created here because CreatePage adds to them and does not create them
        /// itself.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            gridCells = new List<PaidShopGachaGridCell>();
            indexCells = new List<PaidShopGachaIndexCell>();

            contentScroll.onIndexChanged.AddListener(OnIndexChanged);
        }

        /// <summary>
        /// Gachas are grouped before items, so a group holding both shows its gachas first. A null
        /// or empty input list is skipped.
        /// </summary>
        protected override void CreatePage(PaidShopImageManager manager, List<GachaDetailInfo> gachaInfos,
                                            List<ProductData> itemInfos, FreeGachaRemainData freeData)
        {
            List<SortPack> sortPacks = new List<SortPack>();

            //ガチャパックのソートパック
            if (gachaInfos != null)
            {
                for (int i = 0; i < gachaInfos.Count; i++)
                {
                    var info = gachaInfos[i];
                    // The names are compared with ==, so a null name and an empty name make two
                    // separate groups. Both groups still get int.MaxValue as their order.
                    SortPack cate = sortPacks.Find(pack => pack.subCategoryName == info.sub_category);
                    if (cate == null)
                    {
                        cate = new SortPack();
                        cate.subCategoryName = info.sub_category;
                        cate.subCategoryExplain = info.sub_category_explain;
                        cate.iconUrl = info.sub_category_img_url;
                        //カテゴリー名がないものは設定が上手くできていなかったので最後尾に飛ばす
                        cate.order = string.IsNullOrEmpty(info.sub_category) ? int.MaxValue : info.sub_category_view_num;
                        sortPacks.Add(cate);
                    }

                    if (cate.gachaList == null)
                    {
                        cate.gachaList = new List<GachaDetailInfo>();
                    }

                    cate.gachaList.Add(info);
                }
            }

            //アイテムのソートパック
            if (itemInfos != null)
            {
                for (int i = 0; i < itemInfos.Count; i++)
                {
                    var info = itemInfos[i];
                    SortPack cate = sortPacks.Find(pack => pack.subCategoryName == info.sub_category);
                    if (cate == null)
                    {
                        cate = new SortPack();
                        cate.subCategoryName = info.sub_category;
                        cate.subCategoryExplain = info.sub_category_explain;
                        cate.iconUrl = info.sub_category_img_url;
                        //カテゴリー名がないものは設定が上手くできていなかったので最後尾に飛ばす
                        cate.order = string.IsNullOrEmpty(info.sub_category) ? int.MaxValue : info.sub_category_view_num;
                        sortPacks.Add(cate);
                    }

                    if (cate.itemList == null)
                    {
                        cate.itemList = new List<ProductData>();
                    }

                    cate.itemList.Add(info);
                }
            }

            // Groups are sorted ascending by their order values. List.Sort is not stable, so
            // groups with equal order values may not keep the order in which they were found.
            sortPacks.Sort((cateA, cateB) =>
            {
                return cateA.order - cateB.order;
            });

            //PaidShopGachaGridCell cloneを取得する
            var cellSource = Resources.Load<GameObject>("__Prefabs/UI/PaidShop/PaidShopGachaGridCell");
            //PaidShopGachaIndexCell cloneを取得する
            var indexSource = Resources.Load<GameObject>("__Prefabs/UI/PaidShop/PaidShopGachaIndexCell");
            //PaidShopGachaIconCell cloneを取得する
            var iconSource = Resources.Load<GameObject>("__Prefabs/UI/PaidShop/PaidShopGachaIconCell");

            for (int i = 0; i < sortPacks.Count; i++)
            {
                var cateInfo = sortPacks[i];

                //Gridの行を作る
                PaidShopGachaGridCell cell = GameObject.Instantiate(cellSource, contentScroll.content).GetComponent<PaidShopGachaGridCell>();
                cell.titleText.text = cateInfo.subCategoryName;
                cell.descriptionText.text = cateInfo.subCategoryExplain;
                gridCells.Add(cell);

                //ガチャを並べる
                if (cateInfo.gachaList != null)
                {
                    for (int j = 0; j < cateInfo.gachaList.Count; j++)
                    {
                        PaidShopGachaIconCell gacha = GameObject.Instantiate(iconSource, cell.gridRoot.transform).GetComponent<PaidShopGachaIconCell>();
                        gacha.SetInfo(cateInfo.gachaList[j]);
                        // A click on an icon is passed straight on to the page's shared
                        // onClickIcon event.
                        gacha.onClick.AddListener(onClickIcon.Invoke);
                        iconCells.Add(gacha);
                    }
                }
                //アイテムを並べる
                if(cateInfo.itemList != null)
                {
                    for (int j = 0; j < cateInfo.itemList.Count; j++)
                    {
                        PaidShopGachaIconCell gacha = GameObject.Instantiate(iconSource, cell.gridRoot.transform).GetComponent<PaidShopGachaIconCell>();
                        gacha.SetInfo(cateInfo.itemList[j]);
                        gacha.onClick.AddListener(onClickIcon.Invoke);
                        iconCells.Add(gacha);
                    }
                }

                //IndexCell作成
                var index = GameObject.Instantiate(indexSource, indexScroll.content).GetComponent<PaidShopGachaIndexCell>();
                index.SetInfo(manager, cateInfo.subCategoryName, cateInfo.iconUrl);
                index.gridCell = cell;
                indexCells.Add(index);

                index.onClick.AddListener(OnClickIndex);
                index.SetSelect(false);
            }

            // This hands the content scroll the row transforms in group order, so that scroll
            // position i is the row for indexCells[i].
            contentScroll.children = gridCells.ConvertAll(gridCell => gridCell.RectTransform());

            SelectFirstContent();

            // The fit is put off by one frame.
            StartCoroutine(FitLastContentTask());
        }

        private void SelectFirstContent()
        {
            contentScroll.ScrollTo(0);
            if (indexCells.Count > 0)
            {
                indexCells[0].SetSelect(true);
            }
        }

        /// <summary>
        /// Waiting one frame lets the layout system size the rows before FitLastContent reads their
        /// heights.
        /// </summary>
        private IEnumerator FitLastContentTask()
        {
            yield return null;
            FitLastContent();
        }
        /// <summary>
        /// When the last row is shorter than the viewport, its bottom padding is raised by the gap.
        /// For example, with a viewport of 800, a row of 500 and a bottom padding of 20, the
        /// padding becomes 20 + 300 = 320, so the last row can scroll to the top like the others.
        /// Nothing happens if there are no rows, if the row has no LayoutGroup, or if the row is at
        /// least as tall as the viewport.
        /// </summary>
        private void FitLastContent()
        {
            if (gridCells.Count <= 0)
                return;

            PaidShopGachaGridCell gridCell = gridCells[gridCells.Count - 1];

            var layoutGroup = gridCell.GetComponent<LayoutGroup>();
            if (layoutGroup)
            {
                var paddingInfo = layoutGroup.padding;
                var paddingBottom = paddingInfo.bottom;
                RectTransform contentRTF = gridCell.RectTransform();
                Rect contentRect = contentRTF.rect;
                Rect viewportRect = contentScroll.viewport.rect;
                //最後のセルが画面の中に収まりきっている時だけ空白を足して無理やり画面に収める
                if(contentRect.height < viewportRect.height)
                {
                    // The padding is a RectOffset object, so setting bottom on it changes the
                    // layout group's own padding.
                    paddingInfo.bottom = paddingBottom + Mathf.FloorToInt(viewportRect.height - contentRect.height);
                }
            }
        }

        private void OnClickIndex(PaidShopGachaIndexCell indexCell)
        {
            // The heading's position in indexCells is the scroll target, because it matches the
            // row's position in contentScroll.children.
            contentScroll.ScrollTo(indexCells.FindIndex(cell => cell == indexCell));
        }

        /// <summary>
        /// When selectIndex is a valid position, exactly one heading is highlighted. When it is out
        /// of range, none are.
        /// </summary>
        private void OnIndexChanged(int selectIndex)
        {
            //カテゴリー見出しの選択状況を同期する
            for (int i = 0; i < indexCells.Count; i++)
            {
                var cell = indexCells[i];
                cell.SetSelect(selectIndex == i);
            }
        }
    }
}
