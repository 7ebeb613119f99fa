/*
 * Runs a sliding banner carousel with one indicator button per banner. Init builds an image entry
 * and a button for each banner. FixedUpdate then drives a small state machine that moves a grid of
 * three sprite slots left or right. A scroll can start from END in three ways: the five-second
 * auto timer, a drag over the frame past the delta threshold, or a button click. Each of these
 * sets the direction through the sign of m_ScrollAdd and chooses the next and target indices. INIT
 * loads the slots and computes the target x. MOVE then accelerates the grid until it passes that
 * x, and on arrival the grid snaps back to its centred origin with the new image in the middle
 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AcShopBannerScroll : UiPanelControl
{
    // 画像スクロールの状態.
    private enum IMAGE_SCROLL_STATE
    {
        /// <summary>
        /// INIT lasts one FixedUpdate, because ImgScroll turns it into MOVE through ImgScrollInit;
        /// BannerButtonClick calls ImgScrollInit directly and skips it.
        /// </summary>
        INIT,       // 初期状態.
        MOVE,       // 動いている状態.
        END         // 動いてない状態.
    }

    // 次の画像を表示する間隔(秒).
    private readonly float AUTO_SCROLL_INTERVAL = 5.0f;
    // 自動スクロールの加速度.
    private readonly float SCROLL_ACC = 50.0f;
    // 自動スクロールの最大速度.
    private readonly float SCROLL_MAX_SPD = 100.0f;
    // 画像スクロール用の画面ドラックなど状態の範囲. 
    private readonly float SCROLL_IMAGE_DELTA = 15.0f;
    // 読み込み中に割り当てる静止画のスプライト名.
    private readonly string LOADING_SPRITE_NAME = "LobbyBack1Map1024";
    // バナーボタン配置個所の左側に固定.
    private readonly Vector3 BANNER_BUTTON_DEFAULT_POS = new Vector3(0f, -150f, 0f);
    // バナーボタン間の距離.
    private readonly float BANNER_BUTTON_SPEACE = 80f;

    [SerializeField]
    private UISprite m_Frame;
    [SerializeField]
    private UIGrid m_Grid;
    /// <summary>
    /// ImgCheck uses three slots: index 1 holds the shown image, index 2 the incoming one on
    /// leftward scrolls and index 0 on rightward ones.
    /// </summary>
    [SerializeField]
    private UISprite[] m_ScrollImgs;
    /// <summary>
    /// Paired by index with m_ScrollImgs; a slot's tween is enabled only while it shows the loading
    /// placeholder.
    /// </summary>
    [SerializeField]
    private TweenRotation[] m_ImgTweenRota;

    // 自動スクロールフラグ.
    bool m_isAutoScroll;
    // 現在値.
    int m_NowImageIdx;
    // 次の値.
    int m_NextImageIdx;
    // ドラグ後の各回数値.
    int m_TargetImageIdx;
    // 画像スクロールの状態.
    IMAGE_SCROLL_STATE m_ImageScrollState;
    // スクロール動作終了後の位置x.
    float m_ScrollTargetPos;
    // スクロール動作開始後の速度.
    float m_ScrollSpd;
    // スクロール動作標準の増加値.
    float m_ScrollAdd;
    // 画像スクロールのフレーム押下.
    bool m_IsFramePress;
    // 自動スクロール用の時間.
    float m_AutoScrollCnt;
    // バナー画像用.
    List<AcShopImgClass> m_AcShopImgs;
    // バナーボタンリスト.
    List<AcShopBannerButton> m_BannerButtonList;
    // バナーボタンのプレハブ.
    GameObject m_BannerButtonPrefab;
    // バナーテーブル.
    AcShopTopBanner[] m_BannerInfos;
    // ボタンに設定するクリック関数.
    Action<AcShopTopBanner> m_ClickFunc;

    /// <summary>
    /// Invoked from OnChildClick with the banner entry at the current index; while null, frame
    /// clicks do nothing.
    /// </summary>
    public Action<AcShopTopBanner> ClickFunc 
    {
        get { return m_ClickFunc; }
        set { m_ClickFunc = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        // Created here so FixedUpdate can read Count before Init runs; the state starts at END so
        // nothing scrolls until images exist.
        m_AcShopImgs = new List<AcShopImgClass>();
        m_BannerButtonList = new List<AcShopBannerButton>();
        m_BannerButtonPrefab = (GameObject)Resources.Load(ResourcesPath.ASSETS_BUNDLE_PREFAB_UI + AcShopWindow.AcShopPath + "AcShopBannerButton");

        m_ImageScrollState = IMAGE_SCROLL_STATE.END;
        m_TargetImageIdx = 0;
        m_NowImageIdx = 0;
        m_AutoScrollCnt = 0f;
    }

    /// <summary>
    /// Each call appends entries and creates more buttons, and the order of the banner array
    /// defines the indices used by every other method.
    /// </summary>
    public void Init(AcShopTopBanner[] banner)
    {
        m_NowImageIdx = 0;
        m_BannerInfos = banner;

        int banner_index = 0;
        foreach (AcShopTopBanner banner_info in banner)
        {
            AcShopTopBanner cache_banner = AcShopManager.Inst.GetCacheTopBanner(banner_index);

            // -1 is passed when the manager holds no cached banner for this index.
            int rev = (cache_banner != null) ? cache_banner.img_rev : -1;
            AcShopImgClass acshop_image = new AcShopImgClass(null, banner_info.path, banner_info.path + "_" + AcShopImgClass.ImgType.Banner.ToString(),
                                                             AcShopImgClass.ImgType.Banner, banner_index, false, banner_info.img_rev, rev, (img_class) =>
                                                             {
                                                                 // The load callback can run after the component is
                                                                 // destroyed; Unity's overloaded comparison makes
                                                                 // this != null false then, and otherwise the loaded
                                                                 // image replaces the entry at img_class.value.
                                                                 if (img_class != null && this != null)
                                                                     SetImage(img_class, img_class.value);
                                                             }
            );
            m_AcShopImgs.Add(acshop_image);

            AcShopManager.Inst._AcShopTopWindow.AddTexImgInfo(acshop_image);

            // 下のボタン.
            AcShopBannerButton button = CommonApiBase.CreateUi(gameObject, m_BannerButtonPrefab, true).GetComponent<AcShopBannerButton>();
            // The button id is the banner index, which BannerButtonClick compares against
            // m_NowImageIdx.
            button.Id = (byte)banner_index;

            button.ClickAction = (byte id) =>
            {
                BannerButtonClick(id);
            };

            m_BannerButtonList.Add(button);

            banner_index++;
        }

        Vector3 pos = new Vector3(0.0f, 0.0f, -1.0f);
        // One cell to the left is the same origin that SetImage() restores after every scroll
        // step.
        pos.x = -m_Grid.cellWidth;
        m_Grid.transform.localPosition = pos;

        // row is the centre position counted from 1, so the buttons end up centred on x = 0. For 4
        // buttons it is 2.5, giving x offsets -120, -40, 40 and 120. For 3 buttons it is 2, giving
        // -80, 0 and 80.
        float row = (m_BannerInfos.Length % 2 == 0) ? m_BannerInfos.Length / 2 + 0.5f : Mathf.Ceil(m_BannerInfos.Length / 2f);
        float last_button_id = row;

        // ボタンの配置.
        for (int i = 0; i < m_BannerButtonList.Count; i++)
        {
            var tmp_trans = m_BannerButtonList[i].transform;
            // Only y and z of BANNER_BUTTON_DEFAULT_POS are used; x comes from the centred
            // spacing.
            tmp_trans.localPosition = new Vector3((i + 1 - last_button_id) * BANNER_BUTTON_SPEACE, BANNER_BUTTON_DEFAULT_POS.y, BANNER_BUTTON_DEFAULT_POS.z);
        }

        m_AutoScrollCnt = 0f;
        m_ImageScrollState = IMAGE_SCROLL_STATE.END;

        SetImage(m_AcShopImgs, true);
    }

    /// <summary>
    /// Resets the carousel to index 0 by switching off every slot and tween and then redrawing only
    /// slot 1, so the side slots stay hidden until a scroll fills them.
    /// </summary>
    public void SetImage(List<AcShopImgClass> imgList, bool isAutoScroll)
    {
        m_NowImageIdx = 0;
        m_AcShopImgs = imgList;

        // 各画像を読み直し.
        for (int i = 0; i < m_ScrollImgs.Length; i++)
        {
            m_ScrollImgs[i].enabled = false;
            m_ImgTweenRota[i].enabled = false;
        }
        if (0 < m_AcShopImgs.Count)
        {
            ImgCheck(m_NowImageIdx, 1);
            m_isAutoScroll = isAutoScroll;

            // ボタンバー表示更新.
            m_BannerButtonList[0].ChangeColor(true);
        }
        else
        {
            // With no images auto scroll stays off, and FixedUpdate returns early anyway.
            m_isAutoScroll = false;
        }
    }

    /// <summary>
    /// Called from the load callback set up in Init once a banner image finishes loading.
    /// </summary>
    public void SetImage(AcShopImgClass img, int index)
    {
        if (m_AcShopImgs == null)
            return;

        // 表示している画像なら、再度読み直して差し替え.
        if (index >= 0 && m_AcShopImgs.Count > index && img != null)
        {
            m_AcShopImgs[index] = img;
            // Redraws the centre slot from m_NowImageIdx whichever index was replaced, so a
            // finished load of the shown banner swaps the placeholder for its sprite.
            ImgCheck(m_NowImageIdx, 1);
        }
    }

    /// <summary>
    /// The triggers run before ImgScroll, so a scroll requested in this step is moved from INIT to
    /// MOVE within the same FixedUpdate.
    /// </summary>
    private void FixedUpdate()
    {
        // 画像クリックのバナーは画像スクロール.
        if (0 >= m_AcShopImgs.Count)
        {
            // With no images nothing scrolls, and ImgCheck and the button list are never indexed.
            return;
        }
        else
        {
            // 自動画像スクロール.
            AutoScroll();

            // 画像スクロールのフレーム使って、画面を画像フレームを押してからドラグする動作.
            CheckTouch();
        }

        // 画像のスクロール.
        ImgScroll();
    }

    /// <summary>画像のスクロールの状態設定.</summary>
    private void ImgScrollInit()
    {
        // 自動スクロール用の時間のリセット.
        m_AutoScrollCnt = 0f;

        // Places the current image in slot 1 and the incoming one beside it according to the sign
        // of m_ScrollAdd, and recentres the grid before the target is computed.
        SetImage();

        // 次の位置を初期化.
        if (m_ScrollAdd < 0f)
        {
            // Moving left, the target is -2 * cellWidth, one cell beyond the recentred -cellWidth;
            // moving right, it is 0.
            m_ScrollTargetPos = m_Grid.transform.localPosition.x - m_Grid.cellWidth;
        }
        else
        {
            m_ScrollTargetPos = m_Grid.transform.localPosition.x + m_Grid.cellWidth;
        }

        m_ImageScrollState = IMAGE_SCROLL_STATE.MOVE;
    }

    /// <summary>画像のスクロール動作.</summary>
    private void ImgScrollMove()
    {
        // Speed grows by m_ScrollAdd per second but is added to x once per fixed step. With a 0.02
        // s step and SCROLL_ACC at 50, it changes by 1 each step and reaches the clamp of 100
        // after 100 steps.
        m_ScrollSpd += m_ScrollAdd * Time.fixedDeltaTime;
        if (m_ScrollSpd < -SCROLL_MAX_SPD)
        {
            m_ScrollSpd = -SCROLL_MAX_SPD;
        }
        else if (SCROLL_MAX_SPD < m_ScrollSpd)
        {
            m_ScrollSpd = SCROLL_MAX_SPD;
        }

        // 移動.
        Vector3 pos = m_Grid.transform.localPosition;
        pos.x += m_ScrollSpd;
        m_Grid.transform.localPosition = pos;

        // 左方向へのスクロールか.
        bool is_left = m_ScrollSpd < 0f;
        // The grid must pass the target strictly. The direction is read from the speed sign, which
        // follows m_ScrollAdd because END leaves the speed at 0.
        bool is_arrived = is_left ? (m_Grid.transform.localPosition.x < m_ScrollTargetPos) : (m_ScrollTargetPos < m_Grid.transform.localPosition.x);
        if (!is_arrived)
        {
            // まだ、指定位置に到達してない場合.
            return;
        }

        // A button click can target several images away, so each arrival advances one image,
        // recentres the grid and keeps the current speed. m_ScrollTargetPos stays valid because
        // SetImage() restores the same origin.
        if (m_TargetImageIdx != m_NextImageIdx)
        {
            // 目標の画像まで続けてスクロールする.
            m_BannerButtonList[m_NextImageIdx].ChangeColor(true);
            m_BannerButtonList[m_NowImageIdx].ChangeColor(false);
            m_NowImageIdx = m_NextImageIdx;
            // No wrap is applied here; only BannerButtonClick sets a target beyond next, and it
            // clamps that target inside the list in the direction of travel.
            m_NextImageIdx = is_left ? m_NowImageIdx + 1 : m_NowImageIdx - 1;

            // 画像位置の調整.
            SetImage();
        }
        else
        {
            // 到達した時の更新.
            m_ScrollSpd = 0f;
            m_ScrollAdd = 0f;
            pos = m_Grid.transform.localPosition;
            // Snaps to the exact target to drop the overshoot. SetImage() then moves the grid back
            // to -cellWidth with the new image in slot 1, so the view looks unchanged.
            pos.x = m_ScrollTargetPos;
            m_Grid.transform.localPosition = pos;

            // 表示画像バーの変更.
            m_BannerButtonList[m_NextImageIdx].ChangeColor(true);
            m_BannerButtonList[m_NowImageIdx].ChangeColor(false);
            m_NowImageIdx = m_NextImageIdx;

            // 画像位置の調整.
            SetImage();

            // END lets AutoScroll, CheckTouch, button clicks and frame clicks act again.
            m_ImageScrollState = IMAGE_SCROLL_STATE.END;
        }
    }

    /// <summary>自動画像スクロール.</summary>
    private void AutoScroll()
    {
        if (!m_isAutoScroll)
            return;

        // The timer keeps counting during a scroll, but ImgScrollInit resets it, so the next auto
        // step comes five seconds after the previous scroll started.
        m_AutoScrollCnt += Time.fixedDeltaTime;
        if (AUTO_SCROLL_INTERVAL <= m_AutoScrollCnt && m_ImageScrollState == IMAGE_SCROLL_STATE.END)
        {
            m_AutoScrollCnt = 0f;

            m_ImageScrollState = IMAGE_SCROLL_STATE.INIT;
            // Auto scroll always slides left, bringing the following image in from slot 2.
            m_ScrollAdd = -SCROLL_ACC;

            // 次の表示する値.
            m_NextImageIdx = m_NowImageIdx + 1;
            // Wraps to the first banner: with 3 images and current index 2, next becomes 0.
            if (m_NextImageIdx >= m_AcShopImgs.Count)
            {
                m_NextImageIdx = 0;
            }

            m_TargetImageIdx = m_NextImageIdx;
        }
    }

    /// <summary>画像クリックのバナーは画像スクロール.</summary>
    private void CheckTouch()
    {
        // OnChildPress sets this flag while the Frame sprite is held.
        if (!m_IsFramePress)
            return;

        // 画像が1枚以下ならスクロールしない.
        if (m_AcShopImgs.Count <= 1)
            return;

        // The drag per step must exceed 15 in either direction; smaller movement starts nothing,
        // and a drag outside END is dropped rather than queued.
        float def = UIManager.touchManager.deltaMousePos.x;
        if (SCROLL_IMAGE_DELTA < def)
        {
            if (m_ImageScrollState != IMAGE_SCROLL_STATE.END)
            {
                return;
            }
            m_ImageScrollState = IMAGE_SCROLL_STATE.INIT;
            // Dragging right slides right and shows the previous image, wrapping from 0 to the
            // last index.
            m_ScrollAdd = SCROLL_ACC;

            // 次の表示する値.
            m_NextImageIdx = m_NowImageIdx - 1;
            if (m_NextImageIdx < 0)
            {
                m_NextImageIdx = m_AcShopImgs.Count - 1;
            }

            m_TargetImageIdx = m_NextImageIdx;
        }
        else if (-SCROLL_IMAGE_DELTA > def)
        {
            if (m_ImageScrollState != IMAGE_SCROLL_STATE.END)
            {
                return;
            }
            m_ImageScrollState = IMAGE_SCROLL_STATE.INIT;
            // Dragging left shows the following image, wrapping from the last index to 0.
            m_ScrollAdd = -SCROLL_ACC;

            // 次の表示する値.
            m_NextImageIdx = m_NowImageIdx + 1;
            if (m_NextImageIdx >= m_AcShopImgs.Count)
            {
                m_NextImageIdx = 0;
            }

            m_TargetImageIdx = m_NextImageIdx;
        }
    }

    /// <summary>画像のスクロール.</summary>
    private void ImgScroll()
    {
        switch (m_ImageScrollState)
        {
            case IMAGE_SCROLL_STATE.INIT:
                {
                    // 画像スクロールの初期化.
                    ImgScrollInit();
                }
                break;
            case IMAGE_SCROLL_STATE.MOVE:
                {
                    // 画像スクロールの移動.
                    ImgScrollMove();
                }
                break;
            case IMAGE_SCROLL_STATE.END:
                {
                    // 画像スクロールのバラメータをクリア.
                    m_ScrollAdd = 0f;
                    m_ScrollSpd = 0f;
                }
                break;
        }
    }

    /// <summary>画像を表示する.</summary>
    private void SetImage()
    {
        // The grid is always recentred at -cellWidth, the origin that the scroll targets are
        // measured from.
        Vector3 pos = new Vector3(0f, 0f, -1f);

        // 現在の画像を中央に配置.
        pos.x = -m_Grid.cellWidth;
        m_Grid.transform.localPosition = pos;

        ImgCheck(m_NowImageIdx, 1);

        // A leftward scroll brings the next image in from the right into slot 2, and any other
        // sign uses slot 0. After arrival m_ScrollAdd is 0, so slot 0 is filled.
        if (m_ScrollAdd < 0f)
        {
            ImgCheck(m_NextImageIdx, 2);
        }
        else
        {
            ImgCheck(m_NextImageIdx, 0);
        }
    }

    /// <summary>各画像チェックして表示する.</summary>
    /// <param name="list_idx">リストのインデックス(=画像情報）</param>
    /// <param name="scroll_idx">スクロール用のインデックス</param>
    private void ImgCheck(int list_idx, int scroll_idx)
    {
        // list_idx must lie inside m_AcShopImgs and scroll_idx inside m_ScrollImgs, since neither
        // is checked here.
        m_ScrollImgs[scroll_idx].enabled = true;
        // 事前ロードの場合.
        if (m_AcShopImgs[list_idx].is_loading)
        {
            // While loading, the slot shows a fixed placeholder sprite from the main atlas, scaled
            // to 80 and spun by its rotation tween.
            m_ScrollImgs[scroll_idx].atlas = AtlasResources.inst.main_atlas1;
            m_ScrollImgs[scroll_idx].spriteName = LOADING_SPRITE_NAME;
            m_ScrollImgs[scroll_idx].transform.localScale = new Vector3(80f, 80f, 1f);
            // 回転
            m_ImgTweenRota[scroll_idx].enabled = true;
            return;
        }
        else if (m_AcShopImgs[list_idx].atlas != null)
        {
            // ダウンロード時はプレハブで付与しておいたアトラスを適応.
            m_ScrollImgs[scroll_idx].atlas = m_AcShopImgs[list_idx].atlas;
        }

        // アトラスに登録されているスプライト名を設定しないと表示できない.
        m_ScrollImgs[scroll_idx].spriteName = m_AcShopImgs[list_idx].path;
        // Undoes the placeholder's rotation and scale so the loaded banner sits upright at the
        // frame's scale; an entry without an atlas keeps the slot's previous atlas.
        m_ScrollImgs[scroll_idx].transform.localRotation = Quaternion.identity;
        m_ImgTweenRota[scroll_idx].enabled = false;
        m_ScrollImgs[scroll_idx].transform.localScale = m_Frame.transform.localScale;
    }

    // OnChildPress(スプライトボタン用.)
    public override void OnChildPress(GameObject component, bool isPressed)
    {
        string t_name = component.name;
        if (t_name == null)
            return;

        // 押下.
        if (t_name.Equals("Frame"))
        {
            // 画像スクロールのフレーム押下有無.
            m_IsFramePress = isPressed;
        }
    }

    // OnChildClick(スプライトボタン用.)
    public override void OnChildClick(GameObject component)
    {
        string t_name = component.name;
        if (t_name == null)
            return;

        // クリック.
        if (t_name.Equals("Frame"))
        {
            // Clicks are ignored while a scroll runs, so the callback gets the banner now centred;
            // m_BannerInfos shares indices with m_AcShopImgs because Init filled both in order.
            if (m_ImageScrollState == IMAGE_SCROLL_STATE.END)
            {
                if (m_ClickFunc != null)
                    m_ClickFunc(m_BannerInfos[m_NowImageIdx]);
            }
        }
    }

    // ボタンクリック時のバナー画像表示の入れ替えと左右どちらからスライド表示するか
    void BannerButtonClick(byte id)
    {
        // 現在画像と違う場合.
        if (m_NowImageIdx == id)
            return;

        // スクロール中は受け付けない.
        if (m_ImageScrollState != IMAGE_SCROLL_STATE.END)
            return;

        // 何個差があるか.
        int distance = id - m_NowImageIdx;

        // 目標の画像数を取得.
        m_TargetImageIdx = m_NowImageIdx + distance;
        // With current 0 and id 3, distance is 3, target 3 and next 1, so ImgScrollMove chains
        // through 1, 2 and 3. With current 3 and id 1, distance is -2 and next is 2, so the grid
        // scrolls right.
        if (distance >= 0)
        {
            // 右にスライドの表示.
            m_NextImageIdx = m_NowImageIdx + 1;
            m_ScrollAdd = -SCROLL_ACC;
        }
        else
        {
            // 左にスライドの表示.
            m_ScrollAdd = SCROLL_ACC;
            m_NextImageIdx = m_NowImageIdx - 1;
        }

        // The clamp keeps the chained steps inside the list, since they do not wrap.
        if (m_TargetImageIdx < 0)
        {
            m_TargetImageIdx = 0;
        }
        else if (m_TargetImageIdx >= m_AcShopImgs.Count)
        {
            m_TargetImageIdx = m_AcShopImgs.Count - 1;
        }

        // ボタンをクリックした場合も画像スクロールと、同じように画像を並び変えて表示させる.
        ImgScrollInit();
        // Because ImgScrollInit is called directly, the scroll is already in MOVE before the next
        // FixedUpdate; the timer is reset here as well as inside it.
        m_AutoScrollCnt = 0f;
    }
}
