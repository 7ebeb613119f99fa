using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
    
    /// <summary>
    /// ACSHOP 初期画面
    /// </summary>
    public class AcShopTopWindow : UiPanelControl
    {
        public enum AcShopCategory : int
        {
            NON = 0,
            AVA_GACHA_ID,
            ITEM_GACHA_ID,
            SALE_ID,
            RECOMMEND_ID,
            FREE_GACHA_ID,
            BEGINNER_ID,
            PET_ID,
            EQUIP_GACHA_ID,
            TICKET_GACHA_ID,
            EVENT_ID,
            VOICE_GACHA_ID,
            EMOTION_GACHA_ID,
            FURNITURE_GACHA_ID,
        }
        private readonly string BANNER_IMG_CACHE_PATH = "/res/img/shop/atlas_banner_{0}";
        private readonly string ICON_IMG_CACHE_PATH   = "/res/img/shop/atlas_icon_{0}";
        private readonly string CATEGORY_IMG_CACHE_PATH = "/res/img/shop/atlas_category_{0}";
        private readonly byte   MAX_PROGRESS_CNT      = 5;
        private readonly string BACK_BUTTON_RETURN_NAME = "acshop_del_btn";
        private readonly string BACK_BUTTON_CLOSE_NAME = "cmn_com_btn00";
        [SerializeField] private UILabel m_CoinBuyButtonLabel = null;
        [SerializeField] private UILabel m_GemLabel = null;
        [SerializeField] private UILabel m_TicketLabel = null;
        [SerializeField] private UILabel m_ScrollTextLabel = null;
        [SerializeField] private ScrollBarPanel_lambda m_ScrollBarPanel = null;
        [SerializeField] private AcShopScrollText m_AcShopScrollText = null;
        [SerializeField] private GameObject m_BackButtonObj = null;
        [SerializeField] private UISprite m_BackButtonSprite = null;
        [SerializeField] private UISprite m_TicketSprite = null;
        [SerializeField] private UISprite m_TicketFrameSprite = null;
        private List<AcShopCategoryBar> m_CategoryBarList = null;
        private AcShopCategoryBar m_SelectCategoryBar = null;
        private int m_NumGem;
        private int m_NumTicket;

        private AcShopContentWindow m_ContentWIndow = null;
        private AcShopGachaWindow m_GachaWindow = null;
        private AcShopItemBuyWindow m_ItemBuyWindow = null;

        private List<UIAtlas> m_BannerAtlasList = null;
        private List<UIAtlas> m_IconAtlasList = null;

        private List<AcShopImgClass> m_ImgInfoQueueList = null;
        private string m_NowLoadingPath = null;
        private AcShopCategory m_DefaultCategory = AcShopCategory.NON;
        private int? m_DefaultProductID = null;
        private bool m_isLodingShopImg = false;
        private UIFocusableComponent m_FocusCom = null;
        
        private enum WindowMode
        {
            Content = 0,
            Gacha,
            Item,
        };
        
        private WindowMode m_WindowMode = WindowMode.Content;
        
        /// <summary>
        /// 戻るボタンのオブジェクト
        /// </summary>
        public GameObject BackButtonObj { get { return m_BackButtonObj; } }
        /// <summary>
        /// ジェム購入のボタンオブジェクト
        /// </summary>
        public GameObject CoinBuyButtonObj { get { return m_CoinBuyButtonLabel.transform.parent.parent.gameObject; } }

        /// <summary>
        /// ウィンドウ生成処理
        /// </summary>
        /// <param name="def_category"></param>
        /// <param name="def_pro_id"></param>
        /// <returns></returns>
        public static AcShopTopWindow Create(AcShopCategory def_category, int? def_pro_id)
        {
            var window = CommonApiBase.CreateUi(WindowResourceName.AcShopTopWindow,
                WindowResourceName.AddCommonCanvasDir).GetComponent<AcShopTopWindow>();

            window.m_DefaultCategory = def_category;
            window.m_DefaultProductID = def_pro_id;
            CommonApiBase.AddDeleteUIObject(window.gameObject);

            return window;
        }
        
        protected override void Awake()
        {
            base.Awake();
            
            AcShopManager.Inst.SetClickOnOff(true);

            m_CategoryBarList = new List<AcShopCategoryBar>();
            m_ImgInfoQueueList = new List<AcShopImgClass>();
            m_CoinBuyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ACSHOP_COIN_BUY_BUTTON);

            m_IconAtlasList = new List<UIAtlas>();
            m_BannerAtlasList = new List<UIAtlas>();
            
            m_ScrollBarPanel.BarClickFunc = bar =>
            {
                this.ClickCategoryBar(bar);
            };

            this.SetFocus();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <returns></returns>
        IEnumerator Start()
        {
            AcShopManager.Inst.SetClickOnOff(false);

            // コンテンツ初期化
            m_ContentWIndow = AcShopContentWindow.Create(this);
            m_ContentWIndow.transform.parent = this.transform;
            m_ContentWIndow.transform.SetLocalPosZ(0.0f);

            yield return this.Init();

            // 所持コイン取得
            this.StartCoroutine(this.UpdateCoinInfo());
            AcShopManager.Inst.SetClickOnOff(true);
        }

        /// <summary>
        /// 全カテゴリ表示可能かチェックする
        /// </summary>
        /// <param name="cat"></param>
        /// <returns></returns>
        private bool IsValidCategory(AcShopCategory cat)
        {
            bool is_ret = true;
            GachaInfoDatas gacha_data = AcShopManager.Inst._GachaInfoDatas;

            switch (cat)
            {
                case AcShopCategory.FREE_GACHA_ID:
                    is_ret = true;
                    break;

                case AcShopCategory.AVA_GACHA_ID:
                    is_ret = (gacha_data.AvatarDetails.Count > 0);
                    break;

                case AcShopCategory.ITEM_GACHA_ID:
                    is_ret = (gacha_data.ItemDetails.Count > 0);
                    break;

                case AcShopCategory.PET_ID:
                    is_ret = (gacha_data.PetDetails.Count > 0);
                    break;

                case AcShopCategory.EQUIP_GACHA_ID:
                    is_ret = (gacha_data.EquipDetails.Count > 0);
                    break;

                case AcShopCategory.TICKET_GACHA_ID:
                    is_ret = gacha_data.GetTicketDetails().Length > 0;
                    break;

                case AcShopCategory.EVENT_ID:
                    is_ret = (gacha_data.EventDetails.Count > 0);
                    break;

                case AcShopCategory.RECOMMEND_ID:
                {
                    int rec_prod = AcShopManager.Inst._RecommendProductData.Length;
                    int pro_prod = AcShopManager.Inst._ProductData.Length;

                    is_ret = ((rec_prod + pro_prod) > 0);
                }
                    break;

                case AcShopCategory.BEGINNER_ID:
                {
                    int begin_cnt = gacha_data.BeginnerDetails.Count;
                    int begin_prod = AcShopManager.Inst._BeginnerProductData.Length;
                    is_ret = ((begin_cnt + begin_prod) > 0);
                }
                    break;

                case AcShopCategory.SALE_ID:
                {
                    int camp_cnt = gacha_data.GetCampaignDetails().Length;
                    int camp_prod = AcShopManager.Inst._CampaignProductData.Length;

                    is_ret = ((camp_cnt + camp_prod) > 0);
                }
                    break;

                case AcShopCategory.VOICE_GACHA_ID:
                    is_ret = (gacha_data.VoiceDetails.Count > 0);
                    break;

                case AcShopCategory.EMOTION_GACHA_ID:
                    is_ret = (gacha_data.EmotionDetails.Count > 0);
                    break;

                case AcShopCategory.FURNITURE_GACHA_ID:
                    is_ret = gacha_data.GetFurnitureDetails().Length > 0;
                    break;
            }

            return is_ret;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <returns></returns>
        IEnumerator Init()
        {
            AcShopSetting  set = AcShopManager.Inst._AcShopSetting;

            var category_list = new List<AcShopTopCategory>();

            foreach (var category in set.categories)
            {
                var category_id = (AcShopCategory)category.id;

                // 定義されていないカテゴリは除外
                if (false == Enum.IsDefined(typeof(AcShopCategory), category_id))
                {
                    continue;
                }

                if (this.IsValidCategory(category_id))
                {
                    category_list.Add(category);
                }
            }

            // 表示順でソート
            category_list.Sort((arg1, arg2) =>
            {
                return arg1.disp_order - arg2.disp_order;
            });

            var bar = Resources.Load(ResourcePath.UiPrefabPath + "acshop_category_bar") as GameObject;

            for (var i = 0; i < category_list.Count;)
            {
                var category = category_list[i];
                bool is_loaded;
                var cat = CommonApiBase.CreateUi(bar, m_ScrollBarPanel.BarRoot.gameObject, true).GetComponent<AcShopCategoryBar>();
                m_ScrollBarPanel.AddBar(cat.gameObject);
                m_CategoryBarList.Add(cat);

                var cache = AcShopManager.Inst.GetCacheTopCategory(category_list[i].id);
                if (null != cache)
                {
                    is_loaded = true;
                }
                else
                {
                    is_loaded = false;
                }

                cat.Category = (AcShopCategory)category.id;
                cat.transform.SetLocalPosZ(0.0f);
                cat.SetLoadingMode();

                int rev;
                if (is_loaded)
                {
                    rev = cache.icon_rev;
                }
                else
                {
                    rev = -1;
                }

                var img_info = new AcShopImgClass(null, 
                    category_list[i].icon_path,
                    category_list[i].icon_path 
                    + "icon_bar_"
                    + AcShopImgClass.ImgType.Category.ToString(),
                    AcShopImgClass.ImgType.Category, i, false, category_list[i].icon_rev, rev,
                    (AcShopImgClass img_class) =>
                    {
                        if (null != img_class 
                         && null != m_CategoryBarList[img_class.value])
                        {
                            m_CategoryBarList[img_class.value].SetImg(img_class.atlas, img_class.path);
                        }
                    });

                this.AddTexImgInfo(img_info);
                
                ++i;
            }

            m_ScrollBarPanel.ScrollReset();
            m_AcShopScrollText.ScrollStart(set.notice);
            if (null != AtlasResources.inst.item_atlas2)
            {
                m_TicketSprite.atlas = AtlasResources.inst.item_atlas2;
                m_TicketSprite.spriteName = "common_ticket";
                m_TicketFrameSprite.atlas = AtlasResources.inst.item_atlas2;
                m_TicketFrameSprite.spriteName = "frame_shop_ticket";
            }
            foreach (var bar_panel in m_CategoryBarList)
            {
                if (m_DefaultCategory == bar_panel.Category)
                {
                    this.ClickCategoryBar(bar_panel.gameObject);
                }
            }

            if (m_DefaultProductID.HasValue)
            {
                while (m_ContentWIndow.IsBarCreating)
                {
                    yield return null;
                }

                if (m_DefaultCategory == AcShopCategory.AVA_GACHA_ID
                 || m_DefaultCategory == AcShopCategory.ITEM_GACHA_ID
                 || m_DefaultCategory == AcShopCategory.EQUIP_GACHA_ID)
                {
                    var gacha_data = AcShopManager.Inst._GachaInfoDatas.GetInfo(m_DefaultProductID.Value);
                    if (null != gacha_data)
                    {
                        this.ContentToGacha(gacha_data);
                    }
                }
                else if (m_DefaultCategory == AcShopCategory.RECOMMEND_ID)
                {
                    ACShopProductData pro_data = AcShopManager.Inst.GetProductDataByGameID(m_DefaultProductID.Value);
                    if (null != pro_data)
                    {
                        this.ContentToItemBuy(AcShopManager.Inst._ProductData, pro_data);
                    }
                }
            }
        }

        /// <summary>
        /// バーカテゴリがクリックされたことを通知
        /// </summary>
        /// <param name="barObject"></param>
        private void ClickCategoryBar(GameObject barObject)
        {
            if (null == barObject)
            {
                return;
            }

            AcShopCategoryBar cat = barObject.GetComponent<AcShopCategoryBar>();

            if (null == cat)
            {
                return;
            }

            // 選択中のカテゴリの場合は何もしない
            if (cat.Category == m_ContentWIndow.SelectCategory)
            {
                return;
            }

            if (null != m_SelectCategoryBar)
            {
                m_SelectCategoryBar.ChangeSelect(false);
            }

            cat.ChangeSelect(true);
            m_SelectCategoryBar = cat;

            if (m_WindowMode != WindowMode.Content)
            {
                this.BackContent();
            }

            m_ContentWIndow.Init(cat.Category);
        }

        /// <summary>
        /// 「ACへ」ボタンがクリックされた時の処理
        /// </summary>
        public IEnumerator ClickACBuyButton()
        {
            AcShopManager.Inst.SetClickOnOff(false);

            // WebView起動
            WebViewShopWindow webview = WebViewShopWindow.LoginWebShop("", -500.0f);
            gameObject.SetActive(false);

            while (webview)
            {
                yield return null;
            }

            gameObject.SetActive(true);

            // コイン情報取得
            this.StartCoroutine(UpdateCoinInfo());
            AcShopManager.Inst.SetClickOnOff(true);
        }

        /// <summary>
        /// 「購入」ボタンがクリックされた時の処理
        /// </summary>
        public IEnumerator ClickCource()
        {
            AcShopManager.Inst.SetClickOnOff(false);

            // WebView起動
            var course = GameSystem.inst.StartCoroutine(ACShopWindowManager.OpenCoursePage(
                (bool res)=>
                {
                }));
            gameObject.SetActive(false);

            yield return course;

            gameObject.SetActive(true);
            AcShopManager.Inst.SetClickOnOff(true);
        }

        /// <summary>
        /// 「もっと見る」ボタンがクリックされた時の処理
        /// </summary>
        public IEnumerator ClickDispWebViewButton(string uri)
        {
            AcShopManager.Inst.SetClickOnOff(false);

            // WebView起動
            WebViewShopWindow webview = WebViewShopWindow.LoginWebShop(uri, -500.0f);
            gameObject.SetActive(false);

            while (webview)
            {
                yield return null;
            }
            
            gameObject.SetActive(true);

            // コイン情報取得
            this.StartCoroutine(UpdateCoinInfo());
            AcShopManager.Inst.SetClickOnOff(true);
        }

        /// <summary>
        /// 戻るボタンがクリックされた時の処理
        /// </summary>
        IEnumerator ClickBack()
        {
            AcShopManager.Inst.SetClickOnOff(false);

            if (this.m_WindowMode != WindowMode.Content)
            {
                this.BackContent();
                yield break;
            }

            // 終了確認ダイアログ表示
            bool isClose = false;
            ACShopMoneyLessWindow dialog = ACShopMoneyLessWindow.Create((bool res) => { isClose = res; });
            dialog.SetText(StringTable.GetStringTable(StringTable.TableData.ACSHOP_CLOSE_CONFIRM_TITLE),
                StringTable.GetStringTable(StringTable.TableData.ACSHOP_CLOSE_CONFIRM_MESSAGE),
                StringTable.GetStringTable(StringTable.TableData.YES),
                StringTable.GetStringTable(StringTable.TableData.NO));
            dialog.ModalBack.transform.SetLocalScaleY(760.0f);

            while (dialog)
            {
                yield return null;
            }

            if (false == isClose)
            {
                AcShopManager.Inst.SetClickOnOff(true);
                yield break;
            }

            // 無料ガチャを引いた場合はメニューアイコンを削除
            if (AcShopManager.Inst.IsTarnedFreeGacha
             && null != MenuIconManagerBase.inst
             && MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.FreeGacha))
            {
                MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.FreeGacha);
            }

            BillingUtil.FireUpdateTransactions();
            yield return null;

            yield return AcShopManager.Inst.ConsumeReceiptCheckAndStart();

            AcShopManager.Inst.Close();
        }

        public override void OnChildClick(GameObject component)
        {
            if (true == AcShopManager.Inst.IsClick)
            {
                return;
            }

            // 通信中ダイアログが表示されているとき
            if (ConnectingDialogBase.Inst != null)
            {
                return;
            }

            AcShopManager.Inst.IsClick = true;

            string element = component.name;
                
            if (element == null)
            {
                AcShopManager.Inst.IsClick = false;
                return;
            }

            // 戻るボタンが押された場合
            if (element == "Button_Close")
            {
                this.StartCoroutine(ClickBack());
                return;
            }

            // 購入ボタンが押された場合
            if (element == "Button_Shopping")
            {
                GameSystem.inst.StartCoroutine(ClickACBuyButton());
                return;
            }

            AcShopManager.Inst.IsClick = false;
        }

        public override void OnBackKey()
        {
            if (true == AcShopManager.Inst.IsBackKeyEnable)
            {
                this.StartCoroutine(ClickBack());
            }
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public void Close()
        {
            // ロードしたアトラスの破棄
            ClearAtlasList(AcShopImgClass.ImgType.Banner);
            ClearAtlasList(AcShopImgClass.ImgType.Icon);

            // ウィンドウの破棄
            if (m_ContentWIndow != null)
            {
                DestroyImmediate(m_ContentWIndow.gameObject);
            }

            if (m_GachaWindow != null)
            {
                DestroyImmediate(m_GachaWindow.gameObject);
            }

            DestroyImmediate(this.gameObject);
        }

        /// <summary>
        /// 所持コイン更新
        /// </summary>
        public IEnumerator UpdateCoinInfo()
        {
            yield return AcShopManager.Inst.UpdateCoinInfo(
                (int gem, int ticket) =>
                {
                    m_GemLabel.text = gem.ToString();
                    m_TicketLabel.text = ticket.ToString();
                });
        }

        /// <summary>
        /// コンテンツ画面に戻る時の処理
        /// </summary>
        public void BackContent()
        {
            AcShopManager.Inst.SetClickOnOff(false);
            
            // 各ウィンドウ終了処理
            if (m_ItemBuyWindow != null)
            {
                DestroyImmediate(m_ItemBuyWindow.gameObject);
            }

            if (m_GachaWindow != null)
            {
                DestroyImmediate(m_GachaWindow.gameObject);
            }

            m_ContentWIndow.gameObject.SetActive(true);

            // ボタン行置き換え
            m_BackButtonSprite.spriteName = BACK_BUTTON_CLOSE_NAME;
            m_WindowMode = WindowMode.Content;

            this.UpdateFocus(false);
            AcShopManager.Inst.SetClickOnOff(true);
        }

        /// <summary>
        /// コンテンツ画面からガチャ画面に遷移する時の処理
        /// </summary>
        /// <param name="info"></param>
        public void ContentToGacha(GachaDetailInfo info)
        {
            AcShopManager.Inst.SetClickOnOff(false);

            // コンテンツウィンドウ終了
            m_ContentWIndow.gameObject.SetActive(false);

            // ウィンドウ生成
            m_GachaWindow = AcShopGachaWindow.Create(info);
            m_GachaWindow.transform.parent = this.transform;
            m_GachaWindow.transform.SetLocalPosZ(0.0f);

            // ボタン行置き換え
            m_BackButtonSprite.spriteName = BACK_BUTTON_RETURN_NAME;

            AcShopManager.Inst.SetClickOnOff(true);

            m_WindowMode = WindowMode.Gacha;
        }

        /// <summary>
        /// コンテンツ画面から商品購入画面に遷移する時の処理
        /// </summary>
        /// <param name="items"></param>
        /// <param name="select_data"></param>
        public void ContentToItemBuy(ACShopProductData[] items, ACShopProductData select_data)
        {
            AcShopManager.Inst.SetClickOnOff(false);

            // コンテンツウィンドウ終了
            m_ContentWIndow.gameObject.SetActive(false);

            // ウィンドウ生成
            m_ItemBuyWindow = AcShopItemBuyWindow.Create(items, select_data);
            m_ItemBuyWindow.transform.parent = this.transform;
            m_ItemBuyWindow.transform.SetLocalPosZ(0.0f);

            // ボタン行置き換え
            m_BackButtonSprite.spriteName = BACK_BUTTON_RETURN_NAME;

            AcShopManager.Inst.SetClickOnOff(true);

            m_WindowMode = WindowMode.Item;
        }
        
        private void Update()
        {
            if (m_ImgInfoQueueList.Count <= 0)
            {
                return;
            }

            if (m_isLodingShopImg)
            {
                return;
            }

            CommonUtilBase.StartCoroutine(LoadAcShopImg());
        }

        IEnumerator LoadAcShopImg()
        {
            m_isLodingShopImg = true;

            if (m_ImgInfoQueueList.Count > 0)
            {
                var img_info = m_ImgInfoQueueList[0];

                if (null != img_info)
                {
                    yield return this.GetAcShopImg(img_info);

                    if (false == AcShopManager.Inst)
                    {
                        yield break;
                    }
                }

                m_ImgInfoQueueList.RemoveAt(0);
            }

            m_isLodingShopImg = false;
        }

        /// <summary>
        /// 画像取得キューに登録
        /// </summary>
        /// <param name="info"></param>
        public void AddTexImgInfo(AcShopImgClass info)
        {
            if (null == info)
            {
                return;
            }

            // パスが無い場合は登録しない
            if (null == info.path || info.path.Length <= 0)
            {
                return;
            }

            // 登録済みの場合は何もしない
            if (true == this.IsQueueRegist(info))
            {
                return;
            }

            // アイコンは最後に追加
            if (info.img_type == AcShopImgClass.ImgType.Icon)
            {
                m_ImgInfoQueueList.Add(info);
                return;
            }

            if (info.img_type == AcShopImgClass.ImgType.Category)
            {
                // カテゴリ画像以外の先頭位置を検索
                int other_idx = -1;

                for (int cnt = 0; cnt < m_ImgInfoQueueList.Count; ++cnt)
                {
                    if (m_ImgInfoQueueList[cnt] == null)
                    {
                        continue;
                    }

                    if (m_ImgInfoQueueList[cnt].img_type != AcShopImgClass.ImgType.Category)
                    {
                        other_idx = cnt;
                        break;
                    }
                }

                // カテゴリ画像以外が一つもない場合は最後に追加
                if (other_idx < 0)
                {
                    m_ImgInfoQueueList.Add(info);
                }
                else
                {
                    m_ImgInfoQueueList.Insert(other_idx, info);
                }
            }
            else if (info.img_type == AcShopImgClass.ImgType.Banner)
            {
                // アイコンの先頭位置を検索
                int icon_idx = -1;

                for (int cnt = 0; cnt < m_ImgInfoQueueList.Count; ++cnt)
                {
                    if (m_ImgInfoQueueList[cnt] == null)
                    {
                        continue;
                    }

                    if (m_ImgInfoQueueList[cnt].img_type == AcShopImgClass.ImgType.Icon)
                    {
                        icon_idx = cnt;
                        break;
                    }
                }

                // アイコンが一つもない場合は最後に追加
                if (icon_idx < 0)
                {
                    m_ImgInfoQueueList.Add(info);
                }
                else
                {
                    m_ImgInfoQueueList.Insert(icon_idx, info);
                }
            }
        }

        /// <summary>
        /// 画像情報がキューに登録されているかどうか
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool IsQueueRegist(AcShopImgClass info)
        {
            foreach (AcShopImgClass img_info in m_ImgInfoQueueList)
            {
                if (null == img_info)
                {
                    continue;
                }
                if (false == string.Equals(img_info.atlas_name, info.atlas_name))
                {
                    continue;
                }

                if (false == string.Equals(img_info.path, info.path))
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// キューにあるAcShopImgClassを返す
        /// </summary>
        /// <param name="path"></param>
        /// <param name="at_name"></param>
        /// <returns></returns>
        public AcShopImgClass GetImgByQueue(string path, string at_name)
        {
            foreach (AcShopImgClass img_info in m_ImgInfoQueueList)
            {
                if (null == img_info)
                {
                    continue;
                }

                if (false == string.Equals(img_info.path, path))
                {
                    continue;
                }

                if (false == string.Equals(img_info.atlas_name, at_name))
                {
                    continue;
                }

                return img_info;
            }

            return null;
        }

        /// <summary>
        /// ACSHOP画像を出力する
        /// </summary>
        /// <param name="info"></param>
        private IEnumerator GetAcShopImg(AcShopImgClass info)
        {
            UIAtlas uia;
            string img_cache_path = string.Empty;
            string uri = string.Empty;
            string img_dir;
            Texture2D texture = null;
            string wwwError = null;

            if (null == info)
            {
                yield break;
            }

            m_NowLoadingPath = info.path;

            uia = this.GetAtlas(info.atlas_name, info.img_type);
            if (null != uia)
            {
                // 作成済みのアトラスを使用
                m_NowLoadingPath = null;
                info.atlas = uia;
                info.is_loading = false;
                info.EventRun();
                yield break;
            }

#if (!((UNITY_ANDROID && UNITY_EDITOR) || UNITY_EDITOR))
            switch (info.img_type)
            {
                case AcShopImgClass.ImgType.Banner:
                    img_dir = "banner/iPhone_sp";
                    break;

                case AcShopImgClass.ImgType.Icon:
                    img_dir = "acshop_icon/iPhone_sp";
                    break;

                default:
                    img_dir = "acshop_category/iPhone_sp";
                    break;
            }
#else   // ((UNITY_ANDROID && UNITY_EDITOR) || UNITY_EDITOR)
            switch (info.img_type)
            {
                case AcShopImgClass.ImgType.Banner:
                    img_dir = "banner/android_sp";
                    break;

                case AcShopImgClass.ImgType.Icon:
                    img_dir = "acshop_icon/android_sp";
                    break;

                default:
                    img_dir = "acshop_category/android_sp";
                    break;
            }
#endif  // ((UNITY_ANDROID && UNITY_EDITOR) || UNITY_EDITOR)

            switch (info.img_type)
            {
                case AcShopImgClass.ImgType.Banner:
                    img_cache_path = string.Format(Application.temporaryCachePath + BANNER_IMG_CACHE_PATH, ACShopWindowManager.LanguageEndCode);
                    break;

                case AcShopImgClass.ImgType.Icon:
                    img_cache_path = string.Format(Application.temporaryCachePath + ICON_IMG_CACHE_PATH, ACShopWindowManager.LanguageEndCode);
                    break;
                
                default:
                    img_cache_path = string.Format(Application.temporaryCachePath + CATEGORY_IMG_CACHE_PATH, ACShopWindowManager.LanguageEndCode);
                    break;
            }

            uri = string.Format("{0}/res/img/shop/DL/{1}/{2}{3}_2x.png",
                GameConstants.WebResURL, AcShopManager.Inst.LanguageEndCode, img_dir, info.path);

            texture = this.LoadChacheImage(img_cache_path + info.path);
            bool is_latest = info.rev <= info.chache_rev;

            if (null != texture && true == is_latest)
            {
                // キャッシュからアトラスを作成
                uia = this.CreateAtlas(texture, info.path, info.atlas_name, info.img_type);
            }
            else
            {
                yield return WWWUtil.LoadWWW((error, tex) =>
                    {
                        wwwError = error;
                        texture = tex;
                    }, uri, new byte[1]
                    , new Dictionary<string, string>
                    {
                        {
                            "Content-Type", "application/x-www-form-urlencoded"
                        },
                    }, 5f, 6);

                m_NowLoadingPath = null;

                if (null != texture)
                {
                    uia = this.CreateAtlas(texture, info.path, info.atlas_name, info.img_type);
                    AcShopManager.SaveImage(texture, img_cache_path + info.path);
                }
            }

            texture = null;

            if (false == AcShopManager.Inst)
            {
                yield break;
            }

            m_NowLoadingPath = null;
            info.atlas = uia;
            info.is_loading = false;
            info.EventRun();
        }

        /// <summary>
        /// パスと種類でUIAtlasを取得する
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private UIAtlas GetAtlas(string name, AcShopImgClass.ImgType type)
        {
            UIAtlas ret = null;

            var atlasList = (type == AcShopImgClass.ImgType.Banner) ? m_BannerAtlasList : m_IconAtlasList;
            foreach (var cur_atlas in atlasList)
            {
                if (null == cur_atlas)
                {
                    continue;
                }

                if (name != cur_atlas.name)
                {
                    continue;
                }

                ret = cur_atlas;
                break;
            }

            return ret;
        }

        /// <summary>
        /// 登録されているアトラスを破棄する
        /// </summary>
        /// <param name="type"></param>
        public void ClearAtlasList(AcShopImgClass.ImgType type)
        {
            var atlasList = (type == AcShopImgClass.ImgType.Banner) ? m_BannerAtlasList : m_IconAtlasList;

            foreach (var atlas in atlasList)
            {
                if (null != atlas.spriteMaterial)
                {
                    UnityEngine.Object.Destroy(atlas.spriteMaterial);
                }

                if (null != atlas.texture)
                {
                    UnityEngine.Object.Destroy(atlas.texture);
                }

                atlas.spriteMaterial = null;
                atlas.spriteList.Clear();
                atlas.spriteList = null;

                if (null != atlas)
                {
                    UnityEngine.Object.DestroyImmediate(atlas.gameObject);
                }
            }

            atlasList.Clear();
        }

        /// <summary>
        /// キャッシュされた画像を読み込む
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private Texture2D LoadChacheImage(string path)
        {
            Texture2D  texture2D = null;

            if (false == System.IO.File.Exists(path))
            {
                return null;
            }

            var dat = System.IO.File.ReadAllBytes(path);
            texture2D = new Texture2D(256, 256, TextureFormat.RGB24, false);
            bool is_ret = texture2D.LoadImage(dat);

            if (!is_ret)
            {
                return null;
            }

            return texture2D;
        }

        /// <summary>
        /// UIAtlasを作成する
        /// </summary>
        /// <param name="tex"></param>
        /// <param name="tex_name"></param>
        /// <param name="atlas_name"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private UIAtlas CreateAtlas(Texture2D tex, string tex_name, string atlas_name, AcShopImgClass.ImgType type)
        {
            Shader shader = Shader.Find("Unlit/Transparent Colored");
            Material material = new Material(shader);
            material.mainTexture = tex;

            UIAtlas.Sprite sprite = new UIAtlas.Sprite();
            sprite.name = tex_name;
            sprite.outer.xMin = 0.0f;
            sprite.outer.yMin = 0.0f;
            sprite.outer.xMax = 1.0f;
            sprite.outer.yMax = 1.0f;

            GameObject atlas_obj = new GameObject();
            atlas_obj.transform.parent = this.transform;
            UIAtlas atlas = atlas_obj.AddComponent<UIAtlas>();
            atlas.name = atlas_name;

            atlas.spriteMaterial = material;
            atlas.coordinates = UIAtlas.Coordinates.TexCoords;
            atlas.spriteList.Add(sprite);

            var del_atlas = GetAtlas(atlas.name, type);

            if (null != del_atlas)
            {
                if (null != del_atlas.spriteMaterial)
                {
                    UnityEngine.Object.Destroy(del_atlas.spriteMaterial);
                }

                if (del_atlas.texture != null)
                {
                    UnityEngine.Object.Destroy(del_atlas.texture);
                }

                m_BannerAtlasList.Remove(del_atlas);
                UnityEngine.Object.Destroy(del_atlas.gameObject);
                del_atlas = null;
            }

            if (type == AcShopImgClass.ImgType.Banner)
            {
                m_BannerAtlasList.Add(atlas);
            }
            else
            {
                m_IconAtlasList.Add(atlas);
            }

            material = null;
            sprite = null;

            return atlas;
        }

        private void SetFocus()
        {
            m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
                this.GetFocusObjList().ToArray()
                , UIFocusableComponent.OperationMode.DIRECTION
                , gameObject);

            m_FocusCom.onCancelKeyAction = () =>
            {
                this.m_FocusCom.SelectObject(m_BackButtonObj, false);
            };
        }

        /// <summary>
        /// フォーカスの再設定
        /// </summary>
        /// <param name="is_reset"></param>
        public void UpdateFocus(bool is_reset)
        {
            m_FocusCom.SetParts(GetFocusObjList(), is_reset);

            if (m_ContentWIndow != null)
            {
                m_ContentWIndow.SetOnScrollAction(m_FocusCom);
            }
        }

        /// <summary>
        /// フォーカス移動可能な部品リスト作成
        /// </summary>
        /// <returns></returns>
        private List<GameObject> GetFocusObjList()
        {
            List<GameObject> ret = new List<GameObject>();

            ret.Add(this.m_CoinBuyButtonLabel.transform.parent.parent.gameObject);
            ret.Add(m_BackButtonObj);

            foreach (var bar in m_CategoryBarList)
            {
                ret.Add(bar.gameObject);
            }

            if (m_ContentWIndow != null)
            {
                ret.AddRange(m_ContentWIndow.GetFocusObjList());
            }

            return ret;
        }
    }
