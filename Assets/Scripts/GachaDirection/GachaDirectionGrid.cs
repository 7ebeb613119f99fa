/*
 * A Unity UI panel that shows gacha prizes as face-down cards, split into pages in a horizontal
 * snap scroll view, and lets the player open them one at a time or all at once with flash, sound
 * and card effects. Create builds the panel from its prefab and stores the prefab table, preview
 * pack, gem display and continue-button visibility; SetInfo must follow to build the pages and
 * cards. Each open path ends in CardsOpenTask, which marks cards Opening, spawns effects from the
 * prefab table, waits out the flash timing (skippable) and then flips the cards to Opened. Every
 * input handler checks the same shared state before acting: whether the scroll view is animating,
 * whether any card is Opening, whether the scroll view's CanvasGroup accepts raycasts, and whether
 * the result window is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using PaidShop;
using UGUI;
using GachaResult;

namespace GachaDirection
{
    /// <summary>
    /// ガチャ演出でカードを並べて開封するパネル
    /// </summary>
    public class GachaDirectionGrid : UGUI.UIPanel
    {
        /// <summary>スキップでシークできる残り時間</summary>
        private const float SeekEnableRemainTime = 0.15f;

        #region - シリアライズ変数 -
        /// <summary>
        /// Inspector references; Awake, Start, SetInfo and the effect setters use them without null
        /// checks.
        /// </summary>
        [SerializeField] private GameObject _fadePanel;
        [SerializeField] private PaidShopFrameArea _frameArea;
        [SerializeField] private GameObject _pageRootTemplate;
        [SerializeField] private GameObject _effectRoot;
        [SerializeField] private Text _skipText;
        [SerializeField] private Text _continueText;
        [SerializeField] private Text _closeText;
        [SerializeField] private Button _allOpenButton;
        [SerializeField] private Button _continueButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _nextButton;
        [SerializeField] private Button _prevButton;
        [SerializeField] private Button _openSkipButton;
        [SerializeField] private GameObject _skipRoot;
        [SerializeField] private GameObject _closeRoot;
        [SerializeField] private SnapScrollRect _scrollView;
        [SerializeField] private RawImage _backgroundRawImage;
        #endregion

        #region - パブリック変数 -
        /// <summary>1ページあたりのカード数</summary>
        [SerializeField] private int _cardMaxPerPage = 10;

        /// <summary>
        /// Created in Awake, so listeners can only be added after the panel exists; OnCloseClick
        /// raises it only when every card is Opened, none is Opening and no result window is
        /// showing.
        /// </summary>
        public Button.ButtonClickedEvent onClickClose { get; private set; }
        public Button.ButtonClickedEvent onClickContinue { get; private set; }

        /// <summary>フラッシュエフェクト</summary>
        public GameObject flashEffect
        {
            // The previous flash is reparented under effectRoot before Destroy, and is destroyed
            // before the new value is stored. A new value is not reparented here; only its sorting
            // order is set.
            get { return _flashEffect; }
            set
            {
                if (_flashEffect)
                {
                    _flashEffect.transform.SetParent(effectRoot.transform, false);
                    Destroy(_flashEffect);
                }
                _flashEffect = value;
                if (_flashEffect)
                {
                    // Sorting order is applied through GachaDirection so renderers other than
                    // sprites are layered too.
                    GachaDirection.SetSortingOrder(_flashEffect, GachaDirection.OrderLayer.FlashEffect); // Sprite以外も対応
                }
            }
        }

        /// <summary>背景オブジェクト</summary>
        public GameObject backgroundObject
        {
            get
            {
                return _backgroundObject;
            }
            set
            {
                // Unlike the other setters, a previous background is not destroyed here.
                _backgroundObject = value;
                if (_backgroundObject)
                {
                    _backgroundObject.transform.SetParent(effectRoot.transform, false);

                    // Only a camera inside the background object turns it into a render-to-texture
                    // backdrop; without one the object is just parented under effectRoot.
                    Camera cam = _backgroundObject.GetComponentInChildren<Camera>();
                    if (cam)
                    {
                        int width, height;

                        // Low-quality mode renders at half screen size, rounded up: a 1920x1081
                        // screen gives 960x541. Otherwise the full screen size is used.
                        width = Mathf.CeilToInt(Screen.width * 0.5f);
                        height = Mathf.CeilToInt(Screen.height * 0.5f);
                        if (!SceneManager.inst.UseImageLowQuality) {
                            width = Screen.width;
                            height = Screen.height;
                        }

                        // The camera draws into this 24-bit-depth texture, which the RawImage
                        // (sorted to the BackgroundMap layer in Awake) displays. OnDestroy
                        // releases the stored texture.
                        backgroundRawImage.texture = backgroundRenderTex = new RenderTexture(width, height, 24, RenderTextureFormat.Default);
                        cam.targetTexture = backgroundRenderTex;
                        // Removing the listener keeps this camera from adding an AudioListener to
                        // the scene.
                        AudioListener audioListener = cam.GetComponent<AudioListener>();
                        if (audioListener)
                            Destroy(audioListener);
                    }
                }
            }
        }

        /// <summary>雲エフェクト</summary>
        public GameObject cloudEffect
        {
            get
            {
                return _cloudEffect;
            }
            set
            {
                _cloudEffect = value;
                if (_cloudEffect)
                {
                    // Parented under effectRoot and sorted to the CloudEffect layer; a previous
                    // cloud effect is not destroyed.
                    _cloudEffect.transform.SetParent(effectRoot.transform, false);
                    GachaDirection.SetSortingOrder(_cloudEffect, GachaDirection.OrderLayer.CloudEffect); // Sprite以外も対応
                }
            }
        }

        /// <summary>開封SE</summary>
        public GameObject openSE
        {
            get
            {
                return _openSE;
            }
            set
            {
                // As with flashEffect, the previous sound object is moved under effectRoot and
                // destroyed before the new one is stored.
                if (_openSE)
                {
                    _openSE.transform.SetParent(effectRoot.transform, false);
                    Destroy(_openSE);
                }
                _openSE = value;
                if (_openSE)
                {
                    // The new object must carry an AudioSource; it takes the UI mute flag and UI
                    // volume from the sound config so opening sounds follow the UI audio settings.
                    AudioSource source = _openSE.GetComponent<AudioSource>();
                    source.mute = GameSystem.inst.uiSoundConfig.isMuteUi;
                    source.volume = GameSystem.inst.uiSoundConfig.uiVolume;
                }
            }
        }
        
        /// <summary>
        /// Backed by the continue button's own active state, so setting it shows or hides that
        /// button directly.
        /// </summary>
        private bool enableOneMore
        {
            get { return continueButton.gameObject.activeSelf; }
            set { continueButton.gameObject.SetActive(value); }
        }

        /// <summary>
        /// Prefab table keyed by the paths GachaDirection returns; set in Create and read by
        /// InstantiateFromResourceTable. OnDestroy clears the reference.
        /// </summary>
        private CompactDictionary<string, GameObject> resourceTable { get; set; }
        private AvatarPreviewPack previewPack { get; set; }

        /// <summary>全カードが開いているかどうか</summary>
        public bool isAllOpened
        {
            // True when no card on any page is in a state other than Opened. With no pages it is
            // also true.
            get
            {
                foreach (List<GachaDirectionCard> cardList in cardPageDic.Values)
                    if (cardList.Find(card => card.openState != GachaDirectionCard.State.Opened) != null)
                        return false;

                return true;
            }
        }

        /// <summary>開いている途中のカードがあるかどうか</summary>
        public bool isAnyOpening
        {
            // True as soon as one card on any page is Opening. CardsOpenTask sets that state for
            // its whole run, so this works as a lock against page turns, closing and new opens.
            get
            {
                foreach (List<GachaDirectionCard> cardList in cardPageDic.Values)
                    if (cardList.Find(card => card.openState == GachaDirectionCard.State.Opening) != null)
                        return true;

                return false;
            }
        }

        /// <summary>スキップしているかどうか</summary>
        private bool isOpenSkip { get; set; }

        /// <summary>
        /// Invoked without a null check when a card is clicked after all cards are open, so it must
        /// be assigned before then.
        /// </summary>
        public Func<bool> isManagerBusy { private get; set; }
        #endregion

        #region - プロパティ -
        #region serialize property
        /// <summary>フェードパネルのゲームオブジェクト</summary>
        private GameObject fadePanel { get { return _fadePanel; } }

        /// <summary>ジェム表示エリア</summary>
        public PaidShopFrameArea frameArea { get { return _frameArea; } }

        /// <summary>カードの親ページ要素（テンプレート）</summary>
        private GameObject pageRootTemplate { get { return _pageRootTemplate; } }

        /// <summary>エフェクトの親要素</summary>
        private GameObject effectRoot { get { return _effectRoot; } }

        /// <summary>1ページあたりのカード数</summary>
        private int cardMaxPerPage { get { return _cardMaxPerPage; } }

        /// <summary>スキップのテキスト</summary>
        private Text skipText { get { return _skipText; } }

        /// <summary>続けて遊ぶのテキスト</summary>
        private Text continueText { get { return _continueText; } }

        /// <summary>終了のテキスト</summary>
        private Text closeText { get { return _closeText; } }

        /// <summary>全て開けるボタン</summary>
        private Button allOpenButton { get { return _allOpenButton; } }

        /// <summary>続けて遊ぶボタン</summary>
        private Button continueButton { get { return _continueButton; } }

        /// <summary>終了ボタン</summary>
        private Button closeButton { get { return _closeButton; } }

        /// <summary>次のページボタン</summary>
        private Button nextButton { get { return _nextButton; } }

        /// <summary>前のページボタン</summary>
        private Button prevButton { get { return _prevButton; } }

        /// <summary>カード開封スキップボタン</summary>
        private Button openSkipButton { get { return _openSkipButton; } }

        /// <summary>スキップボタン群の親オブジェクト</summary>
        private GameObject skipRoot { get { return _skipRoot; } }

        /// <summary>続けて遊ぶ、終了ボタン群の親オブジェクト</summary>
        private GameObject closeRoot { get { return _closeRoot; } }

        /// <summary>カードのページを並べるスクロールビュー</summary>
        private SnapScrollRect scrollView { get { return _scrollView; } }

        /// <summary>背景RawImage</summary>
        private RawImage backgroundRawImage { get { return _backgroundRawImage; } }
        #endregion

        /// <summary>
        /// Texture created by the backgroundObject setter; OnDestroy detaches it from the RawImage
        /// and destroys it.
        /// </summary>
        private RenderTexture backgroundRenderTex { get; set; }

        // Page-CardList
        private CompactDictionary<GridLayoutGroup, List<GachaDirectionCard>> cardPageDic { get; set; }

        private GachaResult.GachaResultWindow resultWindow { get; set; }
        /// <summary>
        /// True only while the result window exists and is active in the hierarchy. While true,
        /// card, page, close and continue input are ignored.
        /// </summary>
        private bool isResultWindowOpend { get { return resultWindow && resultWindow.gameObject.activeInHierarchy; } }
        #endregion

        #region - プライベート変数 -
        /// <summary>フラッシュエフェクト</summary>
        private GameObject _flashEffect;

        /// <summary>背景オブジェクト</summary>
        private GameObject _backgroundObject;

        /// <summary>雲エフェクト</summary>
        private GameObject _cloudEffect;

        /// <summary>開封SE</summary>
        private GameObject _openSE;
        #endregion

        #region - MonoBehaviour -
        /// <summary>
        /// 初期化
        /// </summary>
        void Awake()
        {
            // The RawImage and fade panel get their own canvas sorting orders so they layer
            // against the sorted effects.
            GachaDirection.SetCanvasSortingOrder(backgroundRawImage.gameObject, GachaDirection.OrderLayer.BackgroundMap); // Rawimageだから
            GachaDirection.SetCanvasSortingOrder(fadePanel, GachaDirection.OrderLayer.Canvas); // Imageだから
            // Fade panel and gem frame start invisible and let input through; SetInfo and the open
            // tasks fade them in later.
            CanvasGroup anim = fadePanel.CanvasGroup();
            anim.alpha = 0f;
            anim.blocksRaycasts = false;
            anim = frameArea.CanvasGroup();
            anim.alpha = 0f;
            anim.blocksRaycasts = false;
            // Card input stays off until SetInfo has built the pages and switches it on.
            scrollView.CanvasGroup().blocksRaycasts = false;

            cardPageDic = new CompactDictionary<GridLayoutGroup, List<GachaDirectionCard>>();
            onClickClose = new Button.ButtonClickedEvent();
            onClickContinue = new Button.ButtonClickedEvent();

            RegistEvent();

            continueText.text = StringTable.GetStringTable(StringTable.TableData.WindowGachaDirection_Continue);
            skipText.text = StringTable.GetStringTable(StringTable.TableData.WindowGachaDirection_SkipText);
            closeText.text = StringTable.GetStringTable(StringTable.TableData.WindowCommon_Close);

            // The open-skip button is only shown during the flash wait inside CardsOpenTask.
            openSkipButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// 画面サイズに合わせてレイアウトを調整する
        /// </summary>
        void Start()
        {
            // Extra canvas size beyond the minimum layout size. A third of any extra height is
            // added to the grid's vertical spacing, rounded up: spacing 10 with 198 extra gives 10
            // + 66 = 76. Horizontal spacing is left as is.
            Vector2 size = UGUI.UIManager.instance.canvas.RectTransform().sizeDelta - UIUtil.minCanvasSize;
            GridLayoutGroup gridLayoutGrp = pageRootTemplate.GetComponentInChildren<GridLayoutGroup>();
            Vector2 spacing = gridLayoutGrp.spacing;

            if (size.y > 0)
            {
                spacing.y = Mathf.CeilToInt(spacing.y + size.y / 3f);
            }

            gridLayoutGrp.spacing = spacing;

            // The page template takes the scroll view's width and keeps its own height, so one
            // page fills one snap position.
            RectTransform bgTransform = pageRootTemplate.RectTransform();
            Vector2 bgSize = bgTransform.sizeDelta;
            Rect scroolRect = scrollView.RectTransform().rect;
            Vector2 scroolSize = new Vector2(scroolRect.width, bgSize.y);
            bgTransform.sizeDelta = scroolSize;
        }

        /// <summary>
        /// 破棄時
        /// </summary>
        void OnDestroy()
        {
            // The texture is detached from the RawImage before being destroyed.
            if (backgroundRawImage)
                backgroundRawImage.texture = null;

            if (backgroundRenderTex)
            {
                Destroy(backgroundRenderTex);
                backgroundRenderTex = null;
            }

            resourceTable = null;

            // The result window is created as a separate UI, so it is destroyed together with this
            // panel.
            if (resultWindow)
            {
                Destroy(resultWindow.gameObject);
            }
        }
        #endregion

        #region - パブリック関数 -
        /// <summary>
        /// ポチ後、結果反映の前に呼び出す
        /// </summary>
        /// <param name="resources"></param>
        /// <param name="previewPack"></param>
        /// <param name="gemData"></param>
        /// <param name="dispData"></param>
        public static GachaDirectionGrid Create(CompactDictionary<string, GameObject> resources, AvatarPreviewPack previewPack, GemData gemData, GachaDirection.DispData dispData)
        {
            // Instantiates the prefab on the Overlay layer; Awake has run by the time the fields
            // below are set.
            GachaDirectionGrid grid = UIUtil.CreateUI<GachaDirectionGrid>("UIPanel/Prefab/GachaDirectionGrid", UGUI.UIManager.Layer.Overlay);
            grid.resourceTable = resources;
            grid.previewPack = previewPack;
            grid.frameArea.SetGem(gemData.gem, gemData.ticket);
            grid.frameArea.SetGemEnable(dispData.gemOk, dispData.ticketOk);
            // Shows or hides the continue button according to dispData.continueOk.
            grid.enableOneMore = dispData.continueOk;
            return grid;
        }
        #endregion

        #region - プライベート関数 -

        /// <summary>
        /// ボタンとページ切り替えのイベントを登録する
        /// </summary>
        private void RegistEvent()
        {
            allOpenButton.onClick.AddListener(OnAllOpenClick);
            openSkipButton.onClick.AddListener(OnOpenSkipClick);
            continueButton.onClick.AddListener(OnContinueClick);
            closeButton.onClick.AddListener(OnCloseClick);
            nextButton.onClick.AddListener(OnNextClick);
            prevButton.onClick.AddListener(OnPrevClick);
            scrollView.onPageChangedH.AddListener(OnPageChanged);
        }

        /// <summary>
        /// ボタンとページ切り替えのイベント登録を解除する
        /// </summary>
        private void UnregistEvent()
        {
            // Mirrors RegistEvent: each removal pairs with a listener added there.
            allOpenButton.onClick.RemoveListener(OnAllOpenClick);
            openSkipButton.onClick.RemoveListener(OnOpenSkipClick);
            continueButton.onClick.RemoveListener(OnContinueClick);
            closeButton.onClick.RemoveListener(OnCloseClick);
            nextButton.onClick.RemoveListener(OnNextClick);
            prevButton.onClick.RemoveListener(OnPrevClick);
            scrollView.onPageChangedH.RemoveListener(OnPageChanged);
        }

        /// <summary>
        /// Returns null when the table entry is null or a destroyed object, so effect fields can
        /// receive null; the setters and card fields are handed that value as is.
        /// </summary>
        private GameObject InstantiateFromResourceTable(string resourceTableKey)
        {
            GameObject prefab = resourceTable[resourceTableKey];
            if (!prefab)
                return null;

            return Instantiate(prefab);
        }

        /// <summary>
        /// カードの生成と初期化を行う
        /// </summary>
        /// <param name="purchaseInfo"></param>
        /// <param name="skipOpen">リザルトの中で演出を飛ばすか</param>
        public void SetInfo(PaidShop.GachaPurchaseInfo purchaseInfo, bool skipOpen)
        {
            // Page count is the prize count divided by cards per page, rounded up: 23 prizes with
            // 10 per page give 2 + 1 = 3 pages, 20 give 2, and 0 give none.
            int i = purchaseInfo.gacha_prize.Count / cardMaxPerPage + (((purchaseInfo.gacha_prize.Count % cardMaxPerPage) > 0) ? 1 : 0);

            // 1ページあたりの枚数毎に1シートにして可変数ページを生成する
            for (int j = 0; j < i; j++)
            {
                // PageRootを生成
                GameObject pageRoot = Instantiate(pageRootTemplate, scrollView.content);
                // The template stays inactive; each clone is switched on.
                pageRoot.SetActive(true);

                // PageRootからGridLayoutGroupを取得する
                GridLayoutGroup gridLayoutGrp = pageRoot.GetComponentInChildren<GridLayoutGroup>();

                // Dictionaryに追加
                List<GachaDirectionCard> cardList = new List<GachaDirectionCard>();
                // Each page's grid is the key for its card list. The isAllOpened, isAnyOpening and
                // CardAllOpenTask checks walk this dictionary.
                cardPageDic.Add(gridLayoutGrp, cardList);

                // カードを生成してシートにぶち込む
                for (int i2 = 0; i2 < cardMaxPerPage; i2++)
                {
                    // Flat prize index: page 2 slot 3 with 10 per page is 2 * 10 + 3 = 23. The
                    // last page stops at the final prize.
                    int index = j * cardMaxPerPage + i2;
                    if (index >= purchaseInfo.gacha_prize.Count)
                        break;

                    PaidShop.GachaProductObtain prize = purchaseInfo.gacha_prize[index];
                    ItemData dataSource = GlobalResources.GLOBAL_RESOURCES.itemData;
                    // The item entry is looked up by game_id and used later when the result window
                    // is opened for this card.
                    ItemElement itemElement = dataSource.find(prize.game_id);

                    GachaDirectionCard card = GachaDirectionCard.Create(gridLayoutGrp.transform);
                    card.itemElement = itemElement;
                    card.prizeElement = prize;
                    card.onClick.AddListener(OnCardClick);

                    // 裏面
                    card.backEffect = InstantiateFromResourceTable(GachaDirection.GetBacksideEffectPath(skipOpen ? prize.rare : prize.dispRare));

                    // With skipOpen the back face uses the real rare and the card starts Opened,
                    // so no open sequence runs. Otherwise the back face uses dispRare and the card
                    // waits Closed.
                    card.openState = skipOpen ? GachaDirectionCard.State.Opened : GachaDirectionCard.State.Closed;
                    cardList.Add(card);
                }
            }

            // Fades in the dark panel and turns card input on once the pages exist.
            StartCoroutine(UIUtil.Display(fadePanel, 0.4f));
            scrollView.CanvasGroup().blocksRaycasts = true;
            if (skipOpen)
            {
                // In skip mode the skip controls hide at once and close/continue fade in, since
                // nothing is left to open.
                StartCoroutine(UIUtil.Hide(skipRoot, 0f));
                StartCoroutine(UIUtil.Display(closeRoot, 0.4f));
            }

            // Tells the scroll view how many horizontal snap pages exist; OnPageChanged and the
            // page tasks rely on it.
            scrollView.hPageNum = i;

            // 複数ページあるときだけ次へボタンを表示する
            if (i > 1)
            {
                // Starts on page 0, so only next can be useful, and only when there are at least
                // two pages.
                StartCoroutine(UIUtil.Display(nextButton.gameObject, 0.4f));
                StartCoroutine(UIUtil.Hide(prevButton.gameObject, 0f));
            }
            else
            {
                StartCoroutine(UIUtil.Hide(nextButton.gameObject, 0f));
                StartCoroutine(UIUtil.Hide(prevButton.gameObject, 0f));
            }
        }

        /// <summary>
        /// 演出スキップを押したとき
        /// </summary>
        private void OnOpenSkipClick()
        {
            // Only sets a flag; the wait loop in CardsOpenTask reads it and clears it on its next
            // frame.
            isOpenSkip = true;
        }

        /// <summary>
        /// リザルトか演出から戻るか
        /// </summary>
        /// <returns></returns>
        public override bool OnBackKey()
        {
            // Always returns true. Back acts as skip during a flash wait, does nothing while the
            // result window shows, and otherwise closes only when input is enabled and every card
            // is Opened.
            if (openSkipButton.gameObject.activeSelf)
            {
                OnOpenSkipClick();
                return true;
            }
            if (isResultWindowOpend)
            {
                return true;
            }

            if (this.CanvasGroup().blocksRaycasts && scrollView.CanvasGroup().blocksRaycasts)
            {
                if (isAllOpened)
                {
                    OnCloseClick();
                }
            }
            return true;
        }
        #endregion

        #region - プライベート関数(イベント) -
        /// <summary>
        /// カードをタッチしたら
        /// </summary>
        /// <param name="card"></param>
        private void OnCardClick(GachaDirectionCard card)
        {
            // Taps during a page scroll are ignored so a swipe does not open a card.
            if (scrollView.animationing)
                return;

            // リザルト表示中は何もしない
            if (isResultWindowOpend)
                return;

            // 全部開いていたらリザルトを開く
            if (isAllOpened)
            {
                // Once all cards are open, a tap shows that card's details instead of opening
                // anything.
                if (isManagerBusy())
                    return;

                if (!resultWindow)
                {
                    // Created on the first tap and reused for later taps with the tapped card's
                    // item.
                    resultWindow = GachaResult.GachaResultWindow.Create(() => { });
                }
                resultWindow.SetItemInfo(card.itemElement, previewPack);
                StartCoroutine(resultWindow.OpenTask());
                return;
            }

            // タッチされたのは開いていないカード？
            if (card.openState == GachaDirectionCard.State.Closed)
            {
                // Only one open sequence at a time; a tap on a Closed card while another is
                // Opening is dropped.
                if (!isAnyOpening)
                    StartCoroutine(CardOpenTask(card));
            }
        }

        /// <summary>
        /// 全開けるを押した場合
        /// </summary>
        private void OnAllOpenClick()
        {
            // 既にスキップして開いてるか
            if (isAllOpened)
                return;
            // アニメーションしてないか
            if (scrollView.animationing)
                return;
            // 開いてるカードはないか
            if (isAnyOpening)
                return;
            // カードリストが操作できるか
            if (!scrollView.CanvasGroup().blocksRaycasts)
                return;
            // リザルト表示中か
            if (isResultWindowOpend)
                return;
            // Runs only when cards remain closed, nothing is animating or opening, input is
            // enabled and no result window is showing.
            StartCoroutine(CardAllOpenTask());
        }

        /// <summary>
        /// 次へを押された場合
        /// </summary>
        private void OnNextClick()
        {
            // Page buttons are ignored during a scroll, while a card is opening, while results
            // show, or while card input is off.
            if (scrollView.animationing)
                return;
            if (isAnyOpening)
                return;
            if (isResultWindowOpend)
                return;
            if (!scrollView.CanvasGroup().blocksRaycasts)
                return;
            StartCoroutine(NextPageTask());
        }

        /// <summary>
        /// 前へに押された場合
        /// </summary>
        private void OnPrevClick()
        {
            if (scrollView.animationing)
                return;
            if (isAnyOpening)
                return;
            if (isResultWindowOpend)
                return;
            if (!scrollView.CanvasGroup().blocksRaycasts)
                return;
            StartCoroutine(PrevPageTask());
        }

        /// <summary>
        /// 終了を押した場合
        /// </summary>
        private void OnCloseClick()
        {
            // Close and continue need every card Opened, none Opening, and no result window.
            if (isAnyOpening)
                return;
            if (!isAllOpened)
                return;
            if (isResultWindowOpend)
                return;
            onClickClose.Invoke();
        }

        /// <summary>
        /// 続けて遊ぶ
        /// </summary>
        private void OnContinueClick()
        {
            // Same guards as OnCloseClick, raising onClickContinue instead.
            if (isAnyOpening)
                return;
            if (!isAllOpened)
                return;
            if (isResultWindowOpend)
                return;
            onClickContinue.Invoke();
        }
        
        /// <summary>
        /// ページが切り替わったら前後ボタンの表示を切り替える
        /// </summary>
        /// <param name="prevIndex"></param>
        /// <param name="currentIndex"></param>
        private void OnPageChanged(int prevIndex, int currentIndex)
        {
            // Shows next when leaving the last page and hides it when arriving there. With 3
            // pages: 2→1 gives 3 >= 3 and 1 < 3, so next appears; 1→2 gives 1 < 3 and 3 >= 3, so
            // next hides.
            if ((prevIndex + 1) >= scrollView.hPageNum && currentIndex < scrollView.hPageNum)
                StartCoroutine(UIUtil.Display(nextButton.gameObject, 0.4f));

            if (prevIndex < scrollView.hPageNum && (currentIndex + 1) >= scrollView.hPageNum)
                StartCoroutine(UIUtil.Hide(nextButton.gameObject, 0.4f));

            // Prev appears when leaving page 0 for a later page and hides when returning to page 0
            // from any later page.
            if (prevIndex == 0)
            {
                if (currentIndex > 0)
                    StartCoroutine(UIUtil.Display(prevButton.gameObject, 0.4f));
            }
            else if (prevIndex > 0)
            {
                if (currentIndex < 1)
                    StartCoroutine(UIUtil.Hide(prevButton.gameObject, 0.4f));
            }
        }

        /// <summary>
        /// 次のページへ送るコルーチン
        /// </summary>
        /// <returns></returns>
        private IEnumerator NextPageTask()
        {
            // Clamped to the last page; on the last page no scroll starts and the coroutine ends
            // at once.
            int nextIndex = Mathf.Min(scrollView.hIndex + 1, scrollView.hPageNum - 1);
            if (scrollView.hIndex != nextIndex)
            {
                scrollView.ScrollTo(nextIndex, scrollView.vIndex);
                yield return new WaitWhile(() => scrollView.animationing);
            }
        }

        /// <summary>
        /// 前のページに戻すコルーチン
        /// </summary>
        /// <returns></returns>
        private IEnumerator PrevPageTask()
        {
            // Clamped to page 0, matching NextPageTask.
            int nextIndex = Mathf.Max(scrollView.hIndex - 1, 0);
            if (scrollView.hIndex != nextIndex)
            {
                scrollView.ScrollTo(nextIndex, scrollView.vIndex);
                yield return new WaitWhile(() => scrollView.animationing);
            }
        }

        /// <summary>
        /// カードを開くコルーチン
        /// </summary>
        /// <returns></returns>
        private IEnumerator CardOpenTask(GachaDirectionCard card)
        {
            // カードリスト非アクティブ
            scrollView.CanvasGroup().blocksRaycasts = false;

            // A single tapped card goes through the same path as a batch.
            List<GachaDirectionCard> tempCardList = new List<GachaDirectionCard>();
            tempCardList.Add(card);

            yield return CardsOpenTask(tempCardList);

            // 全カードが開いてたらスキップボタンを隠してジェム表示と終了ボタンを表示
            if (isAllOpened)
            {
                // Skip controls hide at once; close/continue and the gem frame fade in after 0.1
                // s, but only once this open leaves no Closed card.
                StartCoroutine(UIUtil.Hide(skipRoot, 0f));
                yield return new WaitForSeconds(0.1f);

                StartCoroutine(UIUtil.Display(closeRoot, 0.4f));
                StartCoroutine(UIUtil.Display(frameArea.gameObject, 0.4f));
            }

            // カードリスト再び有効化
            scrollView.CanvasGroup().blocksRaycasts = true;
        }

        /// <summary>
        /// 全てのカードを開く
        /// </summary>
        /// <returns></returns>
        private IEnumerator CardAllOpenTask()
        {
            // 全開き中はスキップボタンを非表示
            skipRoot.SetActive(false);
            // Skip controls and card input are off for the whole run, and a skip left over from an
            // earlier press is cleared so it cannot cut the first flash short.
            scrollView.CanvasGroup().blocksRaycasts = false;

            isOpenSkip = false;

            // Pages are opened one after another; each page's closed cards open together as one
            // batch with a single flash and sound.
            foreach (KeyValuePair<GridLayoutGroup, List<GachaDirectionCard>> kvp in cardPageDic)
            {
                // スワイプ移動中だったら待機
                yield return new WaitWhile(() => scrollView.animationing);

                // 開封されていないカードリスト
                List<GachaDirectionCard> cardList = kvp.Value.FindAll((card) => card.openState == GachaDirectionCard.State.Closed);

                // 順にカードを開く
                yield return StartCoroutine(CardsOpenTask(cardList));
            }

            // 全カードが開いてたらジェム表示と終了ボタンを表示
            StartCoroutine(UIUtil.Display(closeRoot, 0.4f));
            // Runs after the loop without checking isAllOpened, since every page's Closed cards
            // were just handed to CardsOpenTask.
            StartCoroutine(UIUtil.Display(frameArea.gameObject, 0.4f));

            scrollView.CanvasGroup().blocksRaycasts = true;
        }

        /// <summary>
        /// 複数枚のカードをまとめて開く
        /// </summary>
        /// <param name="cardList">複数枚のカード</param>
        private IEnumerator CardsOpenTask(List<GachaDirectionCard> cardList)
        {
            // 開封されていないカードだけを対象にする
            List<GachaDirectionCard> closedCards = cardList.FindAll((card) => card.openState == GachaDirectionCard.State.Closed);
            // A list with no Closed cards ends here, before any state, effect or sound changes.
            if (closedCards.Count <= 0)
                yield break;

            // カードを全て開封中にする
            closedCards.ForEach((card) => card.openState = GachaDirectionCard.State.Opening);

            // The flash and sound come from the first card unless a card's rare differs from its
            // dispRare.
            GachaDirectionCard flashSourceCard = closedCards[0];

            // カードごとに開封エフェクトを生成する
            closedCards.ForEach((card) =>
            {
                card.frontEffect = InstantiateFromResourceTable(GachaDirection.GetOpenEffectPath(card.prizeElement.rare, card.prizeElement.dispRare));

                // 広域フラッシュとして扱う
                if (card.prizeElement.rare != card.prizeElement.dispRare)
                {
                    // The last card whose rare differs from dispRare becomes the source. If only
                    // the third card differs, its pair picks the sound, the flash and the longer
                    // 4.6 s fallback wait instead of 3.5 s.
                    flashSourceCard = card;
                }

            });

            // SE再生
            openSE = InstantiateFromResourceTable(GachaDirection.GetOpenSE(flashSourceCard.prizeElement.rare, flashSourceCard.prizeElement.dispRare));

            // SE実行時間とフラッシュ+リザルト開放時間の考慮
            float waitTime = flashSourceCard.prizeElement.rare == flashSourceCard.prizeElement.dispRare ? 3.5f : 4.6f;

            // フラッシュエフェクト生成
            flashEffect = InstantiateFromResourceTable(GachaDirection.GetFlashEffectPath(flashSourceCard.prizeElement.rare, flashSourceCard.prizeElement.dispRare));

            // フラッシュの発火時間を取得
            waitTime = GachaDirection.GetEventTime(flashEffect, waitTime);
            // Skip becomes available once the flash exists and the wait time is known.
            openSkipButton.gameObject.SetActive(true);

            // Counts down by frame time; a skip press ends the wait early and leaves the unspent
            // time in remainTime.
            float remainTime = waitTime; // 演出残り時間
            while (remainTime > 0f)
            {
                // スキップされたら待機を打ち切る
                if (isOpenSkip)
                {
                    isOpenSkip = false;
                    break;
                }

                // In the final 0.15 s the skip button is hidden, so a skip can only land while
                // more than that is left.
                if (remainTime <= SeekEnableRemainTime)
                    openSkipButton.gameObject.SetActive(false); // フラッシュ光る前にスキップすると貧弱なエフェクトっぽいの出るのよね

                yield return null;
                remainTime -= Time.deltaTime;
            }

            // スキップで残り時間があればエフェクトとSEを発火直前までシークする
            if (remainTime > SeekEnableRemainTime)
            {
                // A skip with time left seeks the flash animations and sound to 0.15 s before the
                // event time: with a 4.0 s wait, skipping at any point seeks to 3.85 s, so the
                // flash still fires.
                float eventTime = Mathf.Max(waitTime - SeekEnableRemainTime, 0f);
                if (flashEffect)
                    CommonUtil.SeekToAnimations(flashEffect.GetComponentsInChildren<Animation>(true), eventTime);
                if (openSE)
                    CommonUtil.SeekToAudioSource(openSE.GetComponent<AudioSource>(), eventTime);
            }

            // カードを表にする
            closedCards.ForEach((card) =>
            {
                // Cards become Opened and get the reversed back effect for their dispRare;
                // isAnyOpening turns false from here.
                card.openState = GachaDirectionCard.State.Opened;
                card.backEffect = InstantiateFromResourceTable(GachaDirection.GetReversalBacksideEffectPath(card.prizeElement.dispRare)); // 裏面

                if (card.prizeElement.rare == card.prizeElement.dispRare)
                {
                    // Open effects are destroyed for cards whose rare and dispRare match; for
                    // mismatched cards they are kept.
                    Destroy(card.frontEffect);
                }
            });

            // Hidden again at the end so the back key and skip button stop acting as skip.
            openSkipButton.gameObject.SetActive(false);
        }
        #endregion
    }
}
