/*
 * Keeps a horizontal drawer of menu icons that slides open and closed from the left edge of the
 * UI, and shows a notice mark beside it. Callers register or remove icons. Each change recomputes
 * the drawer width and the mask clip rectangle, re-sorts and lays out the icons, and then snaps
 * the drawer to its current state with Open or Close using isForce. Clicking the toggle button
 * starts an animated Open or Close, and both run the DrawExec coroutine. DrawExec flips isOpen,
 * drives the tweens and re-enables input when the main tween reports it has finished. The width
 * kept in drawerSize is shared by the open position and the tween target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


// メニューアイコンドロワークラス
public class MenuIconDrawer : UiPanelControl {

    [SerializeField] private GameObject pullDownButton;   // プルダウンするボタンオブジェクト
    [SerializeField] private Transform pullDownSprite;    // プルダウンするボタンマーク
    [SerializeField] private Transform FrameRoot;         // アイコン枠ルート
    [SerializeField] private Transform drawerRoot;        // ドロワールート
    [SerializeField] private Transform drawerOutsideRoot; // アウトサイドドロワールート
    [SerializeField] private Transform iconPlaceRoot;     // アイコン配置場所ルート
    [SerializeField] private TweenPosition tweenPos;       // トゥイーンポジション部品
    [SerializeField] private TweenPosition outsideTweenPos;// アウトサイドトゥイーンポジション部品
    /// <summary>
    /// Added to the icon area width to get drawerSize, and also shifts the mask clip centre to the
    /// right.
    /// </summary>
    [SerializeField] private float offset = 60.0f;        // アイコンスタート時のオフセット
    /// <summary>
    /// Counted on both sides, so the icon area is count * icon_space + 2 * margin wide.
    /// </summary>
    [SerializeField] private float margin = 10.0f;        // アイコン領域の端の余白
    /// <summary>
    /// An animated Close sets this to false, and DrawExec sets it back to true when the main tween
    /// finishes.
    /// </summary>
    private bool isInputEnable;                           // 入力可能か

    /// <summary>
    /// A new value only takes effect when registIcon or deleteIcon next recomputes sizes and lays
    /// out the icons.
    /// </summary>
    private float icon_space = 100f;    // アイコン間のスペース

    public bool isOpen { get; private set; }      // 現在開いた状態か

    public bool IsInputEnable { get { return isInputEnable; } }	// 操作可能か(ドロワー動作中だと不可)

    public List<IconContainer> iconList = new List<IconContainer>(); // 管理しているメニューアイコンリスト

    /// <summary>
    /// The icon area width plus offset, recomputed on every register or delete. Both drawer roots
    /// use it as their open x position, and it is also the tween target.
    /// </summary>
    private float drawerSize;       // ドロワーのサイズ
    [SerializeField] private GameObject informMark;  // お知らせマークオブジェクト(シーン内)
    [SerializeField] private GameObject informMarkRoot; // お知らせマークオブジェクトルート
    /// <summary>
    /// After each registration this equals the list count, so a newly added icon ranks after every
    /// existing icon with the same sortID.
    /// </summary>
    private int nextRegistID;   // 次登録するIconContainerへのID

    // 表示状態を設定する用プロパティ
    public bool Visible { set { gameObject.SetActive(value); } }
    //
    // プルダウンボタンのゲームオブジェクト
    public GameObject pullDownButtonObj
    {
        get
        {
            return pullDownButton;
        }
    }
    //
    // アイコン間のスペースを変更する
    public float IconSpace
    {
        set
        {
            icon_space = value;
        }
    }

    [SerializeField] private UIPanel maskPanel;     // アイコンドロワーマスク用パネル

    // インフォームマークの状態
    private MenuIconManagerBase.InformMarkType _informMarkType;
    /// <summary>
    /// The mark is rebuilt only when the type changes, so assigning the same value again leaves the
    /// current mark untouched.
    /// </summary>
    public MenuIconManagerBase.InformMarkType InformMarkVisible
    {
        get
        {
            return _informMarkType;
        }
        set
        {
            if (_informMarkType != value)
            {
                CreateInformMark(value);
            }
            _informMarkType = value;
        }
    }

    // ドロワー上のアイコンとアイコン解放関連データ
    public class IconContainer
    {
        /// <summary>
        /// registID breaks ties between equal sortIDs in Sort. It is renumbered to the sorted
        /// position after each registration.
        /// </summary>
        public IconContainer(int sortID, MenuIcon icon, int registID)
        {
            this.sortID = sortID;
            this.icon = icon;
            this.registID = registID;
        }
        public int sortID { get; set; }
        public MenuIcon icon { get; set; }
        public int registID { get; set; }
    }

    // 初期化
    protected override void Awake()
    {
        base.Awake();

        // マウスクリックで表示させる処理追加
        pullDownButton.AddComponent<UiComponentControl>().panelControll = this;

        // 画面の左端に配置する
        Vector3 vec = transform.localPosition;
        // Anchors the panel at the left edge: for a UI root 1280 wide, x becomes -640.
        vec.x = -(GameSystemBase.UIRootWidth * 0.5f);
        transform.localPosition = vec;

        // トゥイーンを停止しておく
        tweenPos.enabled = false;
        // The outside tween is optional, so it is disabled only when one is assigned.
        if (outsideTweenPos != null)
        {
            outsideTweenPos.enabled = false;
        }

        // 閉じた情報を設定
        isInputEnable = true;
        isOpen = false;
    }

    // 子供のコンポーネントが呼ばれた場合
    public override void OnChildClick(GameObject component)
    {
        // Clicks are dropped while isInputEnable is false, which an animated Close keeps until
        // DrawExec finishes.
        if (!isInputEnable)
        {
            return;
        }

        // Buttons are told apart by GameObject name, so renaming one of these objects in the scene
        // stops its click from being handled here.
        string componentName = component.name;

        // スクエアトグルボタンの場合
        if (componentName == "Menu_Squaretoggle")
        {
            ClickToggleBuntton();
        }

        // 自動で討伐してくれるオブジェクトが押された場合
        if (componentName == "enemy_squaretoggle_foam")
        {
            AutoHuntButton.inst.OnClick();
        }

        // オートガイドが押された時
        if (componentName == "Auto_pick_squaretoggle_foam")
        {
            AutoGuideButton.inst.OnClick();
        }
    }

    // トグルボタンが押された場合のアイコン開閉動作
    private void ClickToggleBuntton()
    {
        if (!isOpen) // 閉じている状態なら開く
        {
            Open();
        }
        else // 開いている状態なら閉じる
        {
            Close();
        }
    }

    // ドロワー動作コルーチン
    private IEnumerator DrawExec()
    {
        // ドロワー終了取得用フック
        bool isFinish = false;
        // The tween's finish callback sets this flag, and the loop below polls it. The callback is
        // cleared afterwards so a later finish does not reach this coroutine.
        tweenPos.onFinished = delegate (UITweener tween)
        {
            isFinish = true;
        };

        //------------------------
        // 実行開始
        //------------------------
        // ドロワー部品の移動先を設定
        tweenPos.to = new Vector3(drawerSize, drawerRoot.localPosition.y, drawerRoot.localPosition.z);

        // 開いた状態に反転
        isOpen = !isOpen;

        // ドロワー部品開始
        tweenPos.Toggle();

        // アウトサイドドロワーの部品開始
        if (outsideTweenPos != null)
        {
            // The outside drawer gets the same target as the main drawer, so both slide together.
            outsideTweenPos.to = tweenPos.to;
            outsideTweenPos.Toggle();
        }

        // 起動スプライトを回転
        Vector3 spriteScale = pullDownSprite.localScale;
        // Mirroring the arrow vertically reverses its direction on each run.
        spriteScale.y = -spriteScale.y;
        pullDownSprite.localScale = spriteScale;


        //-------------------------
        // 待機
        //-------------------------
        while (!isFinish)
        {
            // Waits one frame at a time for the main tween's callback; the outside tween's finish
            // is not waited for.
            yield return null;
        }

        //-------------------------
        // 終了後の設定
        //-------------------------
        // 終了取得用フックを解除
        tweenPos.onFinished = null;

        // 動作数完了させたら、入力を開始
        isInputEnable = true;

        //お知らせマークルートを表示
        if (NetManager.inst.isLogin)
        {
            // The notice root comes back only while logged in; Open hides it.
            informMarkRoot.SetActive(true);
        }

        // 閉じきった場合の動作
        if (isOpen == false)
        {
            // アイコン枠を非表示にする
            FrameRoot.gameObject.SetActive(false);

            // アイコン配置スペースを消す
            iconPlaceRoot.gameObject.SetActive(false);

            // マスクパネルを無効化
            maskPanel.enabled = false;
        }
    }

    // アイコンを登録する
    // 登録するアイコン(登録はStage生成の際に行われる)
    // sortIDはメインとサブ等ドロワー上の順番を決めるためのID(小さい数から左に登録される)
    public void registIcon(MenuIcon regist, int sortID)
    {
        // アイコンをリストに登録
        for (int i = 0; i < iconList.Count; i++)
        {
            // 既に同一アイコンが登録済みなら登録しない
            if (iconList[i].icon == regist)
            {
                // Duplicates are found by reference, so registering the same icon again keeps its
                // first sortID.
                return;
            }
        }
        IconContainer cont = new IconContainer(sortID, regist, nextRegistID);
        // Example with icon_space 100, margin 10 and offset 60: three icons give an area of 320
        // and drawerSize 380. The clip rectangle is centred at x 220, 320 wide and 100 high.
        iconList.Add(cont);

        // 見た目の調整
        float drawerSize = iconList.Count * icon_space + (margin * 2);
        //
        // アイコン領域の保存(アウトサイドのドロワーで使用する為)
        this.drawerSize = drawerSize + offset;

        // マスクパネルクリッピング処理
        maskPanel.clipRange = new Vector4(drawerSize * 0.5f + offset, 0f, drawerSize, 100f);

        // 生成したアイコンを親に紐づける
        regist.transform.SetParent(iconPlaceRoot, false);

        //
        // ソートする
        Sort();

        // 登録IDを振り直す
        for (int i = 0; i < iconList.Count; i++)
        {
            // Renumbering to the sorted index keeps the current order as the tie-break for the
            // next Sort.
            iconList[i].registID = i;
        }
        nextRegistID = iconList.Count;

        // 配置する
        PlaceIcon();

        // ドロワー起動の瞬間は配置不可なので非表示にしておく
        if (!isOpen)
        {
            // Snapping with isForce re-applies the current state without animation after the
            // layout change. A closed drawer has its tweens reset and its icons hidden, while an
            // open one re-shows frame, icons and mask.
            Close(isForce:true);
        }
        else
        {
            Open(isForce:true);
        }

        // 非表示から表示状態に変更
        if (iconList.Count > 0)
        {
            // The count is at least one after an add, so a registration makes the drawer visible
            // again after deleteIcon has hidden it.
            Visible = true;
        }
    }

    // アイコンを削除する, kindに消すアイコンの種類を指定
    public void deleteIcon(MenuIconDatas.IconKind deleteKind)
    {
        // 指定された種類を削除したリストを構築
        if (deleteKind == MenuIconDatas.IconKind.All)
        {
            iconList.Clear();   // 全アイコンを消去
        }
        else
        {
            iconList.RemoveAll(delegate (IconContainer container)
            {
                // Removes every icon of the given kind. If none match, the list is unchanged but
                // the sizes below are still recomputed.
                return container.icon.Kind == deleteKind;
            });
        }

        // 見た目の調整
        float drawerSize = this.iconList.Count * icon_space + this.margin * 2f;
        //
        // アイコン領域の保存(アウトサイドのドロワーで使用する為)
        this.drawerSize = drawerSize + this.offset;

        // マスクパネルクリッピング処理
        this.maskPanel.clipRange = new Vector4((drawerSize * 0.5f) + this.offset, 0f, drawerSize, 100f);

        // 空ならドロワーごとパネルの非表示処理をする
        if (iconList.Count <= 0)
        {
            // An empty list leaves only the two margins as width, and the whole panel is hidden.
            Visible = false;
        }

        // 配置する
        this.PlaceIcon();

        // ドロワー起動の瞬間は配置不可なので非表示にしておく
        if (!this.isOpen)
        {
            this.Close(isForce: true);
        }
        else
        {
            this.Open(isForce: true);
        }
    }

    // 開いた状態にする(isForceはドロワー開いたり閉じたりの動作無しに閉じさせたり開かせたりしたい時にtrueにする)
    public void Open(bool isForce=false)
    {
        // 見えるようにする
        FrameRoot.gameObject.SetActive(true);

        // アイコン配置スペースを表示
        iconPlaceRoot.gameObject.SetActive(true);

        // スプライトの向きを戻す
        Vector3 sprSca = pullDownSprite.localScale;
        // Open forces a negative y scale and a forced Close a positive one, so a snap sets the
        // arrow from the state instead of toggling it.
        sprSca.y = -Mathf.Abs(sprSca.y);
        pullDownSprite.localScale = sprSca;

        // マスクパネルを有効化
        maskPanel.enabled = true;

        // お知らせルートが表示されていたら非表示にする
        informMarkRoot.SetActive(false);

        // 強制変更なら以下処理を行わない
        if (isForce)
        {
            // With isForce, the drawer positions and tweens are left alone, so only the visibility
            // settings above change.
            return;
        }

        // ドロワーの入力を不可にする
        isInputEnable = false;

        isInputEnable = true;

        // ドロワーを一度開いた状態にする
        drawerRoot.localPosition = new Vector3(drawerSize, drawerRoot.localPosition.y, drawerRoot.localPosition.z);

        // アウトサイドドロワーに値があるなら
        if (drawerOutsideRoot != null)
        {
            // ドロワーを一度開いた状態にする
            drawerOutsideRoot.localPosition = new Vector3(drawerSize, drawerOutsideRoot.localPosition.y, drawerOutsideRoot.localPosition.z);
        }

        // マスクパネルを有効化
        maskPanel.enabled = true;

        // DrawExec inverts isOpen (closed here) to open before toggling, as Close leaves it open for
        // DrawExec to invert to closed.
        StartCoroutine(DrawExec());
    }

    // 閉じた状態にする
    public void Close(bool isForce=false)
    {
        // 強制変更なら動作無しで閉じた状態にする
        if (isForce)
        {
            // ドロワーを閉じた位置にする
            drawerRoot.localPosition = Vector3.zero;

            // アウトサイドドロワーを閉じた位置にする
            if (drawerOutsideRoot != null)
            {
                // The outside drawer returns to its tween's start point. This reads
                // outsideTweenPos under the drawerOutsideRoot check, so that tween is needed
                // whenever the outside root is set.
                drawerOutsideRoot.localPosition = outsideTweenPos.from;
            }

            // マスクパネル無効化
            maskPanel.enabled = false;

            // ここで閉じる
            isOpen = false;
            // Input is re-enabled here as well, because a forced close does not pass through
            // DrawExec.
            isInputEnable = true;

            // アイコン配置スペースを消す
            iconPlaceRoot.gameObject.SetActive(false);

            // Resetting and disabling the tweens keeps them from moving the drawer away from the
            // position just set.
            tweenPos.Reset(true);
            tweenPos.enabled = false;
            if (outsideTweenPos != null)
            {
                outsideTweenPos.Reset(true);
                outsideTweenPos.enabled = false;
            }

            // スプライトの向きを戻す
            Vector3 sprSca = pullDownSprite.localScale;
            sprSca.y = +Mathf.Abs(sprSca.y);
            pullDownSprite.localScale = sprSca;

            // お知らせルートが表示されていたら表示する
            informMarkRoot.SetActive(true);

            // 見えない状態にする
            FrameRoot.gameObject.SetActive(false);
        }
        else
        {
            // ドロワーの入力を不可にする
            isInputEnable = false;

            // マスクパネルを有効化
            maskPanel.enabled = true;

            // The mask stays on during the slide. DrawExec flips isOpen to false, then hides
            // frame, icons and mask once the tween ends.
            StartCoroutine(DrawExec());
        }
    }

    // 表示条件を設定する(isDisp = trueで表示)
    public void SetDisp(bool isDisp)
    {
        // 表示非表示を指定
        drawerRoot.gameObject.SetActive(isDisp);

        // アウトサイドが設定されていたらアウトサイドの表示処理を行う
        if (drawerOutsideRoot != null)
        {
            // The outside drawer is optional, so it follows the main drawer's visibility only when
            // assigned.
            drawerOutsideRoot.gameObject.SetActive(isDisp);
        }

        //
        // プルダウンボタンの要素表示処理
        pullDownButton.gameObject.SetActive(isDisp);
    }

    // アイコンを配置する
    private void PlaceIcon()
    {
        // アイコン置きの場所
        Transform plPar;

        // リストのアイコンを配置
        for (int i = 0; i < iconList.Count; i++)
        {
            plPar = iconList[i].icon.transform;
            // The last icon sits at x 0 and earlier ones step left: with three icons and spacing
            // 100 they get -200, -100 and 0.
            float x = -icon_space * ((iconList.Count - 1) - i);
            plPar.localPosition = new Vector3(x, 0f, 0f);
        }
        // 背景のサイズを調整する
        ResizeBackground();
    }

    // 背景を調整する
    private void ResizeBackground()
    {
        // アイコンが0個の場合以外はリストの個数だけ変更
        FrameRoot.localScale = new Vector3((iconList.Count > 0 ? iconList.Count : 1), 1, FrameRoot.localScale.z);
    }

    // ソートを行う
    private void Sort()
    {
        // Orders by sortID ascending, then registID ascending, so icons with equal sortID keep
        // registration order. With sortIDs 2, 1, 1 registered in that order, the result is the
        // second, third, then first icon.
        iconList.Sort(delegate (IconContainer a, IconContainer b)
        {
            if (a.sortID != b.sortID)
            {
                return a.sortID - b.sortID;
            }
            else
            {
                return a.registID - b.registID;
            }
        });
    }

    // topに集まってくるインフォームマークを作成
    private void CreateInformMark(MenuIconManagerBase.InformMarkType type)
    {
        // Only one mark exists at a time: the previous instance is destroyed before a new one is
        // made.
        if (currentInformMark)
        {
            Destroy(currentInformMark);
        }

        if (type == MenuIconManagerBase.InformMarkType.LoginBonus)
        {
            // LoginBonus loads its balloon from Resources, while Normal clones the scene template
            // held in informMark.
            GameObject prefab = (GameObject)Resources.Load("GUI/prefab_fl/InfoBalloon_topmenu_login");
            currentInformMark = UnityEngine.Object.Instantiate(prefab);
            currentInformMark.transform.SetParent(informMarkRoot.transform, false);
        }
        else if (type == MenuIconManagerBase.InformMarkType.Normal)
        {
            currentInformMark = UnityEngine.Object.Instantiate(informMark);
            currentInformMark.transform.SetParent(informMarkRoot.transform, false);
        }
        else
        {
            // Any other type leaves no mark, which clears the one destroyed above.
            return;
        }
        currentInformMark.SetActive(true);
    }
    //
    // 現在表示されているお知らせマーク
    private GameObject currentInformMark
    {
        // Set only by CreateInformMark; it stays null until the first mark is made.
        get;
        set;
    }
}
