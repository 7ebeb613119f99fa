/*
 * Shows a list of shop images as a vertical carousel built from three image slots in a UIGrid.
 * Slot 1 holds the current image; for each move, slot 0 or slot 2 is filled with the incoming
 * image, then the whole grid slides by one cell height. An Init overload loads the list, and
 * FixedUpdate then runs a small state machine each step. AutoScroll, or CheckTouch (a vertical
 * drag while the frame is pressed), picks the next index and sets INIT. ImgScrollInit lays out the
 * slots and the target, and ImgScrollMove accelerates the grid until it passes the target and
 * makes the next index current. Image clicks report the current index through ClickFunc only while
 * the carousel is idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ACShopImageScroll : UiPanelControl {

    /// <summary>
    /// Object name that OnChildPress and OnChildClick compare against to recognise a press or click
    /// on the image.
    /// </summary>
    const string IMAGE_NAME = "ScrollImage";

    /// <summary>
    /// Seconds of idle time, summed from Time.deltaTime, before AutoScroll starts the next forward
    /// move.
    /// </summary>
    const float AUTO_SCROLL_INTERVAL = 5f;
    /// <summary>
    /// Speed gained per second of deltaTime; the speed itself is added to the grid's y once per
    /// step, not scaled by time.
    /// </summary>
    const float SCROLL_ACC = 100;
    /// <summary>
    /// Cap on the per-step movement in either direction.
    /// </summary>
    const float SCROLL_MAX_SPD = 600;
    /// <summary>
    /// Vertical pointer movement needed before a drag counts as a swipe; smaller movements are
    /// ignored.
    /// </summary>
    const float SCROLL_IMAGE_DELTA = 15;

    //フレーム
    [SerializeField]
    UISprite m_Frame;
    //UIGrid
    [SerializeField]
    UIGrid m_Grid;
    //グラデーション
    [SerializeField]
    UIPanel m_GradationPanel;
    //矢印
    [SerializeField]
    UISprite m_ArrowSprite;

    //画像
    [SerializeField]
    UISprite[] m_ScrollImgs;
    //ローディングスプライト
    [SerializeField]
    GameObject[] m_LoadingSprites;

    //自動スクロールフラグ
    bool m_isAutoScroll;
    //現在表示している画像
    int m_NowImageIdx;
    //スクロール先の画像
    int m_NextImageIdx;

    /// <summary>
    /// INIT lasts one step, in which the slots and target are laid out. MOVE lasts until the target
    /// is reached. END means idle, which is the only state that accepts new scrolls and clicks.
    /// </summary>
    enum IMAGE_SCROLL_STATE {
        INIT,
        MOVE,
        END
    }

    IMAGE_SCROLL_STATE m_ImageScrollState = IMAGE_SCROLL_STATE.END;
    //スクロールの最終的な位置
    float m_ScrollTargetPos;
    //スクロールスピード
    float m_ScrollSpd;
    //スクロールのスピード加速度
    float m_ScrollAdd;
    //フレーム内が押されているか
    bool m_IsFramePress;
    //自動スクロールカウント
    float m_AutoScrollCnt;

    //コールバック
    Action<int> m_ClickFunc;

    //お知らせ画像管理
    List<ACShopImageClass> m_ACShopImgs;

    /// <summary>
    /// 画像クリック時のコールバック
    /// </summary>
    public Action<int> ClickFunc {
        get {
            return m_ClickFunc;
        }
        set {
            m_ClickFunc = value;
        }
    }

    //初期化
    protected override void Awake() {
        // Every slot and loading marker starts hidden. The loop indexes m_LoadingSprites with the
        // same index as m_ScrollImgs, so it needs at least as many entries.
        base.Awake();

        m_ImageScrollState = IMAGE_SCROLL_STATE.END;

        m_ACShopImgs = new List<ACShopImageClass>();
        m_AutoScrollCnt = 0;

        m_NowImageIdx = 0;

        for ( int i = 0; i < m_ScrollImgs.Length; ++i ) {
            m_ScrollImgs[ i ].enabled = false;
            m_ScrollImgs[ i ].transform.localScale = new Vector3( m_Grid.cellWidth, m_Grid.cellHeight, 0 );

            m_LoadingSprites[ i ].SetActive( false );
        }

        m_GradationPanel.gameObject.SetActive( false );

        //矢印スプライト 押された時
        if ( m_ArrowSprite != null ) {
            // The added component links the arrow to this panel, and OnChildClick then recognises
            // the arrow by its object name.
            m_ArrowSprite.gameObject.AddComponent< UiComponentControl >().panelControll = this;
        }

        //自動送りを止める
        m_isAutoScroll = false;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init( List< UISprite > spriteList, bool isAutoScroll ) {
        // Each sprite becomes one entry. A null sprite, or one without an atlas, still takes a
        // place in the list, with the fallback atlas and no sprite name, so the indices stay
        // aligned with spriteList.
        m_ACShopImgs.Clear();
        foreach ( UISprite sprite in spriteList ) {
            ACShopImageClass accessory = new ACShopImageClass();
            if ( sprite != null && sprite.atlas != null ) {
                accessory.Atlas = sprite.atlas;
                accessory.SpriteName = sprite.spriteName;
                accessory.IsLoading = false;
            } else {
                accessory.Atlas = AtlasResources.inst.main_atlas1;
                accessory.IsLoading = false;
            }

            m_ACShopImgs.Add( accessory );
        }

        // The list built above is passed on, so the overload below assigns it back to the same
        // field.
        Init( m_ACShopImgs, isAutoScroll );
    }
    /// <summary>
    /// 初期化
    /// </summary>
    /// 
    public void Init( List< ACShopImageClass > imgList, bool isAutoScroll ) {
        // The caller's list is kept by reference, so later ImageClear and SetImage(img, index)
        // calls change that same list.
        m_ACShopImgs = imgList;
        // With one image or none, auto-scroll is forced off and the gradation is hidden, whatever
        // isAutoScroll asks for.
        if ( 1 < m_ACShopImgs.Count ) {
            m_isAutoScroll = isAutoScroll;
            m_GradationPanel.gameObject.SetActive( true);
        } else {
            //1枚以下のときは自動送りしない
            m_isAutoScroll = false;
            m_GradationPanel.gameObject.SetActive( false);
        }

        // Only slot 1 receives a sprite here. Slots 0 and 2 are enabled but filled only when a
        // scroll starts. The fixed indices 0 to 2 need at least three slots and three loading
        // markers.
        if ( m_ACShopImgs.Count > 0 ) {
            m_ScrollImgs[ 0 ].enabled = true;
            m_ScrollImgs[ 1 ].enabled = true;
            m_ScrollImgs[ 2 ].enabled = true;

            m_NowImageIdx = 0;
            m_ScrollImgs[ 1 ].atlas = m_ACShopImgs[ m_NowImageIdx ].Atlas;
            m_ScrollImgs[ 1 ].spriteName = m_ACShopImgs[ m_NowImageIdx ].SpriteName;

            if ( m_ACShopImgs[ m_NowImageIdx ].IsLoading ) {
                m_LoadingSprites[ 1 ].SetActive( true );
            } else {
                m_LoadingSprites[ 1 ].SetActive( false );
            }
        } else {
            //画像が無いときは何も表示しない
            for ( int i = 0; i < m_ScrollImgs.Length; ++i ) {
                m_ScrollImgs[ i ].enabled = false;
                m_LoadingSprites[ i ].SetActive( false );
            }
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init() {
        // Puts the grid back at y = cellHeight, the rest position where slot 1 shows the current
        // image. The Init overloads that load images do not move the grid.
        m_NowImageIdx = 0;
        m_ImageScrollState = IMAGE_SCROLL_STATE.END;
        m_AutoScrollCnt = 0;

        Vector3 pos = new Vector3( 0, 0, -1 );
        pos.y = m_Grid.cellHeight;

        m_Grid.transform.localPosition = pos;
    }
    /// <summary>
    /// 子供が押された时
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildPress( GameObject component, bool isPressed ) {
        string name = component.name;
        if ( name != null ) {
            // The press state is kept until the matching release. CheckTouch starts a swipe only
            // while it is true.
            if ( name == IMAGE_NAME ) {
                m_IsFramePress = isPressed;
            }
        }
    }

    /// <summary>
    /// 子供がクリックされたとき
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick( GameObject component ) {
        string name = component.name;
        if ( name == null ) {      //クリック処理ではないitemとbackground等を押してもコンポーネントコントロールがないのでnullで帰ってくる
            return;
        }

        //矢印をクリックされた時
        if ( m_ArrowSprite != null && name == m_ArrowSprite.name ) {
            // Setting the counter to the interval makes the next AutoScroll call start a forward
            // move at once. AutoScroll runs only while auto-scroll is on, so this has effect only
            // in that mode.
            if ( m_ImageScrollState == IMAGE_SCROLL_STATE.END ) {
                m_AutoScrollCnt = AUTO_SCROLL_INTERVAL;
            }
        } else if ( name == IMAGE_NAME ) {
            //画像をクリックされた時
            if ( m_ImageScrollState == IMAGE_SCROLL_STATE.END ) {
                // Clicks during a scroll are dropped, so the index passed is always the image
                // fully shown.
                if ( m_ClickFunc != null ) {
                    m_ClickFunc( m_NowImageIdx );
                }
            }
        }
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void FixedUpdate() {
        // Does nothing until an image list is loaded. Awake must have created the list before the
        // first step.
        if ( m_ACShopImgs.Count == 0 ) {
            return;
        }

        // Order matters: AutoScroll and CheckTouch both require END, so if AutoScroll starts a
        // move, CheckTouch returns early. ImgScroll then handles the INIT state in the same step.
        if ( m_isAutoScroll ) {
            //自動的に画像を送る
            AutoScroll();
        }

        //タッチされているかどうか
        CheckTouch();

        //画像スクロール処理
        ImgScroll();
    }

    /// <summary>
    /// 時間経過で自動スクロール
    /// </summary>
    void AutoScroll() {
        if ( m_ImageScrollState == IMAGE_SCROLL_STATE.END ) {
            //経過時間カウントアップ
            m_AutoScrollCnt += Time.deltaTime;

            //通常状態なら自動スクロール可能
            if ( AUTO_SCROLL_INTERVAL <= m_AutoScrollCnt ) {
                //下から来てほしいので、0に来るのは前の画像
                m_NextImageIdx = ( m_NowImageIdx + 1 ) % m_ACShopImgs.Count;
                // Positive acceleration makes the grid move up by one cell, bringing in the next
                // index from slot 2. For example, with 3 images and index 2 current, the next
                // index is (2 + 1) % 3 = 0.
                m_ScrollAdd = SCROLL_ACC;
                m_ImageScrollState = IMAGE_SCROLL_STATE.INIT;

                // Reset here and again in ImgScrollInit, so the next interval is counted from this
                // move.
                m_AutoScrollCnt = 0;
            }
        }
    }

    /// <summary>
    /// スクロールタッチ
    /// </summary>
    void CheckTouch() {
        if ( !m_IsFramePress )  {
            return;
        }

        // Drags are ignored while a move is running, so one move must finish before the next
        // starts.
        if ( m_ImageScrollState != IMAGE_SCROLL_STATE.END  ) {
            return;
        }

        //1枚の場合は切り替えない
        if ( m_ACShopImgs.Count == 1 ) {
            // Guards the modulo and wraparound below when there is nothing to switch to.
            return;
        }


        //移動量を算出し 移動方向とIMAGESIZEを判定し次の画像検索
        if ( UIManager.touchManager.deltaMousePos.y < -SCROLL_IMAGE_DELTA ) {
            //下から来てほしいので、0に来るのは前の画像
            m_NextImageIdx = ( m_NowImageIdx + 1 ) % m_ACShopImgs.Count;
            m_ScrollAdd = SCROLL_ACC;
            m_ImageScrollState = IMAGE_SCROLL_STATE.INIT;
        } else if ( SCROLL_IMAGE_DELTA < UIManager.touchManager.deltaMousePos.y ) {
            //下から来てほしいので、一番小さい番号が次の表示画像
            m_NextImageIdx = ( m_NowImageIdx == 0 ) ? m_ACShopImgs.Count - 1 : m_NowImageIdx - 1;
            // Negative acceleration moves the grid down and fills slot 0. For example, with 3
            // images and index 0 current, a downward drag (y > 15) picks index 2 by wrapping.
            m_ScrollAdd = -SCROLL_ACC;
            m_ImageScrollState = IMAGE_SCROLL_STATE.INIT;
        }

    }

    /// <summary>
    /// 画像スクロール処理
    /// </summary>
    void ImgScroll() {
        // Runs once per FixedUpdate step, after any new scroll request has set INIT.
        switch ( m_ImageScrollState ) {
        case IMAGE_SCROLL_STATE.INIT:

            ImgScrollInit();
            break;

        case IMAGE_SCROLL_STATE.MOVE:
            ImgScrollMove();
            break;

        case IMAGE_SCROLL_STATE.END:

            // Idle steps keep speed and acceleration at zero, so each move starts from rest.
            m_ScrollSpd = 0;
            m_ScrollAdd = 0;
            break;
        }
    }

    /// <summary>
    /// スクロール準備
    /// </summary>
    void SetImage() {
        // Before each move, every slot is hidden and then rebuilt. This resets the grid to y =
        // cellHeight, which cancels the 0 or 2 × cellHeight offset left by the previous move.
        Vector3 pos = new Vector3( 0, 0, -1 );


        //背景をセット
        m_ScrollImgs[ 0 ].enabled = false;
        m_ScrollImgs[ 1 ].enabled = false;
        m_ScrollImgs[ 2 ].enabled = false;

        m_LoadingSprites[ 0 ].SetActive( false );
        m_LoadingSprites[ 1 ].SetActive( false );
        m_LoadingSprites[ 2 ].SetActive( false );

        //スクロール上：背景に近い=古い画像
        if ( m_ScrollAdd < 0 ) {
            // A backward move puts the incoming image in slot 0, next to the current one in slot
            // 1, so the downward slide brings it into view.
            m_ScrollImgs[ 0 ].enabled = true;
            m_ScrollImgs[ 0 ].atlas = m_ACShopImgs[ m_NextImageIdx ].Atlas;
            m_ScrollImgs[ 0 ].spriteName = m_ACShopImgs[ m_NextImageIdx ].SpriteName;

            if ( m_ACShopImgs[ m_NextImageIdx ].IsLoading ) {
                m_LoadingSprites[ 0 ].SetActive( true );
            } else {
                m_LoadingSprites[ 0 ].SetActive( false );
            }
            pos.y = m_Grid.cellHeight;

            m_Grid.transform.localPosition = pos;   //画像のズレを調整

            m_ScrollImgs[ 1 ].enabled = true;
            m_ScrollImgs[ 1 ].atlas = m_ACShopImgs[ m_NowImageIdx ].Atlas;
            m_ScrollImgs[ 1 ].spriteName = m_ACShopImgs[ m_NowImageIdx ].SpriteName;

            if ( m_ACShopImgs[ m_NowImageIdx ].IsLoading ) {
                m_LoadingSprites[ 1 ].SetActive( true );
            } else {
                m_LoadingSprites[ 1 ].SetActive( false );
            }
            m_ScrollImgs[ 2 ].enabled = false;
        } else {
            //スクロール下：中間に近い=最新画像
            m_ScrollImgs[ 0 ].enabled = false;
            // A forward move puts the current image in slot 1 and the incoming one in slot 2.
            m_ScrollImgs[ 1 ].enabled = true;
            m_ScrollImgs[ 1 ].atlas = m_ACShopImgs[ m_NowImageIdx ].Atlas;
            m_ScrollImgs[ 1 ].spriteName = m_ACShopImgs[ m_NowImageIdx ].SpriteName;

            if ( m_ACShopImgs[ m_NowImageIdx ].IsLoading ) {
                m_LoadingSprites[ 1 ].SetActive( true );
            } else {
                m_LoadingSprites[ 1 ].SetActive( false );
            }
            pos.y = m_Grid.cellHeight;

            m_Grid.transform.localPosition = pos;   //位置合わせ！

            m_ScrollImgs[ 2 ].enabled = true;
            m_ScrollImgs[ 2 ].atlas = m_ACShopImgs[ m_NextImageIdx ].Atlas;
            m_ScrollImgs[ 2 ].spriteName = m_ACShopImgs[ m_NextImageIdx ].SpriteName;

            if ( m_ACShopImgs[ m_NextImageIdx ].IsLoading ) {
                m_LoadingSprites[ 2 ].SetActive( true );
            } else {
                m_LoadingSprites[ 2 ].SetActive( false );
            }
        }
    }

    /// <summary>
    /// 画像スクロールの初期化
    /// </summary>
    void ImgScrollInit() {
        // Restarts the auto-scroll wait, whether the move came from a drag or from the timer.
        m_AutoScrollCnt = 0;
        SetImage();

        if ( m_ScrollAdd < 0 ) {
            // Targets are measured from the reset position set by SetImage. For example, with
            // cellHeight 200, a backward move targets y = 0 and a forward move targets y = 400.
            m_ScrollTargetPos = m_Grid.transform.localPosition.y - m_Grid.cellHeight;
        } else {
            m_ScrollTargetPos = m_Grid.transform.localPosition.y + m_Grid.cellHeight;
        }

        // INIT thus lasts exactly one step; movement begins on the next FixedUpdate.
        m_ImageScrollState = IMAGE_SCROLL_STATE.MOVE;
    }

    /// <summary>
    /// 画像の動き
    /// </summary>
    void ImgScrollMove() {
        // Speed grows by SCROLL_ACC × deltaTime each step. For example, with deltaTime 0.02 the
        // grid moves 2, then 4, then 6 units, capped at 600 per step. The sign of the speed picks
        // which bound to test against the target.
        Vector3 pos = new Vector3();
        Vector3 checkPos = new Vector3();

        //速度の加算
        m_ScrollSpd += m_ScrollAdd * Time.deltaTime;

        //スピードの制限
        if ( SCROLL_MAX_SPD < m_ScrollSpd ) {
            // Without the cap, a large cell height would let the speed keep growing until the grid
            // jumps far past its target in a single step.
            m_ScrollSpd = SCROLL_MAX_SPD;
        } else if ( m_ScrollSpd < -SCROLL_MAX_SPD ) {
            m_ScrollSpd = -SCROLL_MAX_SPD;
        }

        //位置を移動する
        pos = m_Grid.transform.localPosition;
        // Position changes by the speed directly, so the distance per step depends on how many
        // steps run, not only on elapsed time.
        pos.y += m_ScrollSpd;
        m_Grid.transform.localPosition = pos;

        //マイナスだと数値が少なくなっていく
        if ( m_ScrollSpd < 0 ) {
            // Overshooting the target is expected. The grid is snapped back to exactly the target
            // so that it rests at 0 or 2 × cellHeight.
            checkPos = m_Grid.transform.localPosition;

            if ( checkPos.y <= m_ScrollTargetPos ) {
                //スピードを0にして、座標を調整し画面に反映
                m_ScrollSpd = 0;
                m_ScrollAdd = 0;
                pos = m_Grid.transform.localPosition;
                pos.y = m_ScrollTargetPos;

                m_Grid.transform.localPosition = pos;   //画像のズレを調整

                // The index changes only when the move finishes, so clicks and SetImage still see
                // the old current image during the slide.
                m_NowImageIdx = m_NextImageIdx;
                m_ImageScrollState = IMAGE_SCROLL_STATE.END;
            }
        } else {
            checkPos = m_Grid.transform.localPosition;

            if ( m_ScrollTargetPos <= checkPos.y ) {
                //スピードを0にして、座標を調整し画面に反映
                m_ScrollSpd = 0;
                m_ScrollAdd = 0;
                pos = m_Grid.transform.localPosition;
                pos.y = m_ScrollTargetPos;

                m_Grid.transform.localPosition = pos;   //画像のズレを調整

                m_NowImageIdx = m_NextImageIdx;
                m_ImageScrollState = IMAGE_SCROLL_STATE.END;
            }
        }
    }

    /// <summary>
    /// 画像をクリアする
    /// </summary>
    public void ImageClear() {
        // Because the list may be the one passed to Init, the caller's list is emptied too.
        // FixedUpdate then stops doing anything until new images are loaded.
        m_ACShopImgs.Clear();
        SetDefaultSprite();
    }
    /// <summary>
    /// 機能が停止しているときはデフォルト表示にする
    /// </summary>
    public void SetDefaultSprite() {
        // Hides every slot and loading marker but leaves the list, the index and the grid position
        // unchanged.
        for ( int i = 0; i < m_ScrollImgs.Length; ++i ) {
            m_ScrollImgs[ i ].enabled = false;
            m_LoadingSprites[ i ].SetActive( false );
        }
    }
    /// <summary>
    /// お知らせ画像の更新
    /// </summary>
    public void SetImage( ACShopImageClass img, int index ) {
        // An index outside the list, or a null image, is ignored. If the index is the one now
        // showing, the image is drawn in the slot now showing at once and its loading marker is hidden.
        if ( m_ACShopImgs == null ) {
            // Rejects the call when there is no list.
            return;
        }

        if ( img == null ) {
            return;
        }

        if ( index < 0 ) {
            return;
        }

        if ( m_ACShopImgs.Count <= index ) {
            return;
        }

        // Writes into the list held by reference, so the caller's list sees the replacement too.
        m_ACShopImgs[ index ] = img;

        // After a move, the grid rests with the current image in slot 0 or slot 2 rather than slot
        // 1. The grid's y tells which: with cellHeight 200, y = 0 is below 100, which gives slot
        // 0; y = 400 is above 300, which gives slot 2; and y = 200 keeps slot 1. During a scroll
        // the index still names the old image, so slot 1 is used.
        if ( index == m_NowImageIdx ) {
            int slot = 1;
            if ( m_ImageScrollState == IMAGE_SCROLL_STATE.END ) {
                float y = m_Grid.transform.localPosition.y;
                if ( y < m_Grid.cellHeight * 0.5f ) {
                    slot = 0;
                } else if ( m_Grid.cellHeight * 1.5f < y ) {
                    slot = 2;
                }
            }
            m_ScrollImgs[ slot ].atlas = img.Atlas;
            m_ScrollImgs[ slot ].spriteName = img.SpriteName;
            m_ScrollImgs[ slot ].enabled = true;
            m_LoadingSprites[ slot ].SetActive( false );
        }
    }
}
