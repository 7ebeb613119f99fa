/*
 * Builds the paid shop's pickup page and defines the icon cell that fills it. CreatePage loads
 * three prefabs and adds a header grid under the scroll content. It then sorts the gacha list by
 * kind, places web-view and other paid gachas first, and interleaves in-game gachas with products.
 * Every cell goes into iconCells, and its click is forwarded to onClickIcon. Each
 * PaidShopPickupIconCell shows one gacha or one product: RequestResource asks the image manager
 * for its icon and ribbon textures, and ReleaseResource hides them and cancels the same requests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PaidShop
{
    public class PaidShopPickupIconCell : PaidShopIconBase
    {
        [SerializeField] RawImage _iconImage; //파일 아이콘
        [SerializeField] RawImage _saleImage; //세일 아이콘
        [SerializeField] Text _detailText;    //상세 텍스트

        public RawImage iconImage => _iconImage;
        public RawImage saleImage => _saleImage;
        public Text detailText => _detailText;

        public override void SetInfo(GachaDetailInfo info)
        {
            base.SetInfo(info);

            // Gachas and products both get the same "tap for details" caption.
            detailText.text = StringTable.GetStringTable(StringTable.TableData.TapForDetails);
        }

        public override void SetInfo(ProductData info)
        {
            base.SetInfo(info);

            detailText.text = StringTable.GetStringTable(StringTable.TableData.TapForDetails);
        }

        // 관련 이미지 요청
        public override void RequestResource(PaidShopImageManager manager)
        {
            // Both images are hidden before any request, so a stale texture is never shown while
            // loading, and a load that yields null leaves the image hidden.
            iconImage.gameObject.SetActive(false);
            saleImage.gameObject.SetActive(false);

            // Gacha data takes precedence when both gachaDetailInfo and productData are set, and
            // ReleaseResource follows the same precedence.
            if (gachaDetailInfo != null)
            {
                // 파일 아이콘 이미지 요청
                manager.RequestImage(OnIconImageLoaded, PaidShopImageInfo.ImageType.Icon, gachaDetailInfo.icon_img_url);
                
                // 세일딱지 이미지 요청
                manager.RequestImage(OnSaleImageLoaded, PaidShopImageInfo.ImageType.Icon, gachaDetailInfo.ribbon_img_url);
            }
            else if (productData != null)
            {
                manager.RequestImage(OnIconImageLoaded, PaidShopImageInfo.ImageType.Icon, productData.icon_img_url);
                manager.RequestImage(OnSaleImageLoaded, PaidShopImageInfo.ImageType.Icon, productData.ribbon_img_url);
            }
        }

        // 관련 이미지 취소
        public override void ReleaseResource(PaidShopImageManager manager)
        {
            iconImage.gameObject.SetActive(false);

            // Clearing the texture drops the cell's reference to the loaded image as well as
            // hiding it.
            iconImage.texture = null;

            saleImage.gameObject.SetActive(false);
            saleImage.texture = null;

            if (gachaDetailInfo != null)
            {
                // These calls pass the same callback, image type and URL as RequestResource, so
                // each cancel matches the request made for this cell.
                manager.CancelRequestImage(OnIconImageLoaded, PaidShopImageInfo.ImageType.Icon, gachaDetailInfo.icon_img_url);
                manager.CancelRequestImage(OnSaleImageLoaded, PaidShopImageInfo.ImageType.Icon, gachaDetailInfo.ribbon_img_url);
            }
            else if (productData != null)
            {
                manager.CancelRequestImage(OnIconImageLoaded, PaidShopImageInfo.ImageType.Icon, productData.icon_img_url);
                manager.CancelRequestImage(OnSaleImageLoaded, PaidShopImageInfo.ImageType.Icon, productData.ribbon_img_url);
            }
        }

        private void OnIconImageLoaded(Texture2D icon)
        {
            // Only a non-null texture makes the icon visible; a failed or empty load keeps it
            // hidden.
            if (icon != null)
            {
                iconImage.texture = icon;
                iconImage.gameObject.SetActive(true);
            }
        }

        private void OnSaleImageLoaded(Texture2D ribbon)
        {
            if (ribbon != null)
            {
                saleImage.texture = ribbon;
                saleImage.gameObject.SetActive(true);
            }
        }
    }
    
    
    public class PaidShopPickupPage : PaidShopPageBase
    {
        [SerializeField] ScrollRect _contentScroll;
        ScrollRect contentScroll => _contentScroll;

        public override bool scrollEnable
        {
            get
            {
                // The page's scroll toggle simply forwards to the ScrollRect component's enabled
                // flag.
                return contentScroll.enabled;
            }
            set
            {
                contentScroll.enabled = value;
            }
        }

        protected override void CreatePage(PaidShopImageManager imageManager, List<GachaDetailInfo> gachaInfos, List<ProductData> productInfos, FreeGachaRemainData freeData)
        {
            #region 변수
            // The header prefab must carry a PaidShopPickupGridCell, whose gridRoot becomes the
            // parent of every cell created below.
            GameObject headerPrefab = Resources.Load<GameObject>(PaidShopDefaultValues.NORMAL_ICON_GRID_CELL_PREFAB_PATH);  //타이틀용 그리드 셀
            GameObject gridIconPrefab_1 = Resources.Load<GameObject>(PaidShopDefaultValues.PIKCUP_GACHA_CELL_PREFAB_PATH);  //픽업 팝업 그리드 셀
            GameObject gridIconPrefab_2 = Resources.Load<GameObject>(PaidShopDefaultValues.NORMAL_ICON_CELL_PREFAB_PATH);   //픽업 팝업 아이콘 셀


            GameObject headerGrid = Instantiate(headerPrefab, contentScroll.content); //픽업 팝업 그리드
            PaidShopPickupGridCell cell = headerGrid.GetComponent<PaidShopPickupGridCell>(); //픽업 팝업 그리드 셀


            cell.titleText.text = StringTable.GetStringTable(StringTable.TableData.Pickup); //픽업 팝업 셀의 제목 변경

            cell.descriptionText.text = StringTable.GetStringTable(StringTable.TableData.RenewalDescription); //픽업팝업 셀의 설명 변경

            #endregion

            #region 유료 가챠 상점 배치 순서
            // 1. 웹뷰 가챠
            // 2. 인게임 재화 가챠
            // 3. 상품
            #endregion

            #region 리팩토링 이전 코드

            List<GachaDetailInfo> freeGachaInfoList = new List<GachaDetailInfo>();
            List<GachaDetailInfo> inGameGachaList = new List<GachaDetailInfo>();
            List<GachaDetailInfo> webViewList = new List<GachaDetailInfo>();

            // RemoveAll splits the caller's list in place and keeps the survivors in their
            // original order. A gacha with an inGameGachaElement goes to the in-game list whatever
            // its category. Free gachas are removed and get no cell in this method. WebView gachas
            // are moved out, and only other paid gachas stay.
            gachaInfos.RemoveAll((info) =>
            {
                if (info.inGameGachaElement != null)
                {
                    inGameGachaList.Add(info);
                    return true;
                }
                else if (info.category_id != GachaCategory.Free)
                {
                    if(info.category_id == GachaCategory.WebView) //웹뷰 가챠인 경우
                    {
                        webViewList.Add(info);
                        return true;
                    }
                    
                    return false;
                }
                else
                {
                    freeGachaInfoList.Add(info);
                    return true;
                }
            }); 
            #endregion

            #region 페이지 초기화
            // With web-view gachas put back at the front, the first grid shows web-view gachas
            // followed by the remaining paid gachas.
            gachaInfos.InsertRange(0, webViewList); // GachaInfo 리스트의 0번째 위치에 웹뷰 아이템을 추가
            #endregion

            #region 그리드 추가 및 설정
            // 그리드 Web View 가챠
            int i = 0;
            int j = 0;
            int k = 0;

            // i advances once per element, so gachaInfos[i] is the current element and i ends
            // equal to gachaInfos.Count.
            foreach (GachaDetailInfo gachaDataInfo in gachaInfos)
            {
                if (i >= gachaInfos.Count)
                {
                    break;
                }

                
                GameObject gridGo = Instantiate(gridIconPrefab_1, cell.gridRoot.transform); // Gacha Grid
                PaidShopPickupIconCell gridIconCell = gridGo.GetComponent<PaidShopPickupIconCell>();
                gridIconCell.SetInfo(gachaInfos[i]);
                // Every cell's click is routed to the page's onClickIcon, so one handler serves
                // all icons.
                gridIconCell.onClick.AddListener(onClickIcon.Invoke);
                iconCells.Add(gridIconCell);

                i++;
            }

            /*InGame 가챠, 상품 */

            for (int b = 0; ; b++)
            {
                // The loop runs until both the in-game gacha list and the product list are used
                // up.
                if (j >= inGameGachaList.Count && k >= productInfos.Count)
                {
                    break;
                }
                // This branch is taken while iconCells holds more entries than the gacha cells
                // counted by i (a count that includes any cells it held before this page was
                // built), or once the products are used up.
                if (iconCells.Count - i > 0 || k >= productInfos.Count)
                {
                    // Example with iconCells empty before this page, 2 in-game gachas and 3
                    // products. Pass 0 takes the else branch and adds product 0. From then on
                    // iconCells.Count exceeds i, so each pass adds one in-game gacha, then one
                    // product. The result is P0, G0, P1, G1, P2, and the loop breaks on the next
                    // pass.
                    if (j < inGameGachaList.Count)
                    {
                        GameObject gridGo = Instantiate(gridIconPrefab_1, cell.gridRoot.transform); // Gacha Grid
                        PaidShopPickupIconCell gridIconCell = gridGo.GetComponent<PaidShopPickupIconCell>();

                        gridIconCell.SetInfo(inGameGachaList[j]);
                        gridIconCell.onClick.AddListener(onClickIcon.Invoke);
                        iconCells.Add(gridIconCell);

                        j++;
                        if (j >= inGameGachaList.Count)
                        {
                            // After the last in-game gacha, this pass skips the product step; the
                            // next pass places that product instead.
                            continue;
                        }
                    }

                    if (k < productInfos.Count)
                    {
                        // Products placed in the alternating branch use the icon cell prefab.
                        GameObject gridGo = Instantiate(gridIconPrefab_2, cell.gridRoot.transform); // Icon Grid
                        PaidShopPickupIconCell gridIconCell = gridGo.GetComponent<PaidShopPickupIconCell>();

                        gridIconCell.SetInfo(productInfos[k]);
                        gridIconCell.onClick.AddListener(onClickIcon.Invoke);
                        iconCells.Add(gridIconCell);

                        k++;
                        if (k >= productInfos.Count)
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    /* 상품 */

                    GameObject gridGo = Instantiate(gridIconPrefab_1, cell.gridRoot.transform); // Icon Grid
                    // This branch is reached only while products remain and iconCells holds no
                    // more cells than i. It builds the product from the gacha grid prefab.
                    PaidShopPickupIconCell gridIconCell = gridGo.GetComponent<PaidShopPickupIconCell>();

                    gridIconCell.SetInfo(productInfos[k]);
                    gridIconCell.onClick.AddListener(onClickIcon.Invoke);
                    iconCells.Add(gridIconCell);

                    k++;
                    if (k >= productInfos.Count)
                    {
                        continue;
                    }
                }
            }
            #endregion
        }
    }
}
