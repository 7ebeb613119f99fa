/*
 * Shows a web page in a window that opens and closes through a tween and is resized by dragging a
 * transform button. The window can only be made visible while the planner setting has a URL and
 * the emulation time is inside its start and end dates. Awake records the unscaled window size,
 * hooks the tween-finished and page-started events, and hides the window. Start hooks the
 * exit-button events, fits the button's move area and collapses the window. After that, PosSet,
 * drags and exit-button changes all re-clamp the button, and its position sets the window size.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class WebStreamWindow : UiPanelControl
{
    const float OFF_SET = 20f;
    [SerializeField] GameObject _contentArea;
    [SerializeField] WebStreamContentArea _webStreamContentArea;
    [SerializeField] TweenStorageUI _tweenStorage;

    [SerializeField] GameObject _transformButton;
    [SerializeField] Transform _transformButtonSprite;
    [SerializeField] UIPanel _transformArea;

    [SerializeField] GameObject _windowStorageButton;
    [SerializeField] Transform[] _scaleableTransforms;

    protected Vector3 windowMinSize;
    protected Vector3 windowMinDefault;

    public WebStreamWindow()
    {
    }

    ChatDatas chatDatas
    {
        get
        {
            return GameSystem.inst.chatDatas;
        }
    }


    // 画面の最大水平サイズを取得する。
    public float maxHorizontalSize
    {
        get
        {
            return ScreenResolution.safeArea.width;
        }
    }

    // 画面の最大垂直サイズを取得する。
    public float maxVerticalSize
    {
        get
        {
            return ScreenResolution.safeArea.height;
        }
    }

    // 各フィールドに対するプロパティ
    protected virtual GameObject contentArea
    {
        get
        {
            return _contentArea;
        }
    }

    protected virtual WebStreamContentArea webStreamContentArea
    {
        get
        {
            return _webStreamContentArea;
        }
    }
    protected virtual TweenStorageUI tweenStorage
    {
        get
        {
            return _tweenStorage;
        }
    }
    protected virtual GameObject transformButton
    {
        get
        {
            return _transformButton;
        }
    }
    protected virtual Transform transformButtonSprite
    {
        get
        {
            return _transformButtonSprite;
        }
    }
    
    protected virtual UIPanel transformArea
    {
        get
        {
            return _transformArea;
        }
    }
    
    protected virtual GameObject windowStorageButton
    {
        get
        {
            return _windowStorageButton;
        }
    }
    protected virtual Transform[] scaleableTransforms
    {
        get
        {
            return _scaleableTransforms;
        }
    }

    /// <summary>
    /// False when the URL is null or empty. Otherwise the valid window is half-open: startDate is
    /// included and endDate is not.
    /// </summary>
    protected bool isEnable
    {
        get
        {
            var now = SceneManager.serverTimeManager.EmulationTime;
            if (string.IsNullOrEmpty(PlannerSetting.instance.inGameWebStream.url))
                return false;
            return 
                now >= PlannerSetting.instance.inGameWebStream.startDate
                && now < PlannerSetting.instance.inGameWebStream.endDate;
        }
    }

    public virtual bool visible
    {
        get
        {
            return webStreamContentArea.isWebViewShow;
        }
        set
        {
            // Setting true while not enabled still hides both the web view and the GameObject, so
            // callers can't force it open.
            webStreamContentArea.isWebViewShow = isEnable && value;
            this.gameObject.SetActive(isEnable && value);
        }
    }

    public virtual bool isOpenTween
    {
        get
        {
            return tweenStorage.is_forward;
        }
        set
        {
            tweenStorage.ForceChange(value);
        }
    }

    
    // ロタミニ、ズーム、LogWindowが収納されているエリアのWidthを返す
    float statusBarWidth
    {
        get
        {
            float exitButtonToMiddle = 0f;
            float exitButtonToStatus = 0f;

            var exitButton = UIManager.inst.exit_button;
            if (exitButton) {
                float rootWidthHalf = GameSystemBase.UIRootWidth * 0.5f;
                exitButtonToMiddle = rootWidthHalf - Mathf.Abs(exitButton.transform.localPosition.x);
                exitButtonToStatus = 160f;
                BoxCollider exitCollider = exitButton.GetComponent<BoxCollider>();
                if (exitCollider) {
                    float exitColliderhalf = exitCollider.size.x * 0.5f;
                    Vector3 exitScale = exitButton.transform.localScale;
                    exitButtonToStatus = exitColliderhalf * exitScale.x;
                }
            }
            return UIManager.inst.GetStatusBarWidth() + exitButtonToMiddle + exitButtonToStatus;
        }
    }

    public virtual Vector3 ChatLogWindowPos
    {
        get
        {
            return contentArea.transform.localPosition;
        }
    }
    public virtual float logWindowWidth
    {
        get
        {
            // Uses the scaled minimum width plus a 20 margin. A minimum width of 400 gives 420.
            return windowMinSize.x + OFF_SET;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Adds a UiComponentControl to the transform button and links it back to this panel
        // through panelControll.
        var handle = transformButton.AddComponent<UiComponentControl>();
        handle.panelControll = this;

        // Captured before any PosSet, so later scaling always multiplies the unscaled size rather
        // than compounding.
        windowMinDefault = windowMinSize = webStreamContentArea.size;
        tweenStorage.OnFinishedTweenEvent += OnFinishTween;
        // Hides the window at startup whatever isEnable says.
        visible = false;

        webStreamContentArea.onPageStarted += OnPageStarted;
    }

    /// <summary>
    /// Returns early when no URL is configured, the URL is empty, or the URL contains the
    /// Module.gwp value. Any other URL that differs from the configured one collapses the window
    /// and opens externally. The client log is sent for every URL that gets past the early returns,
    /// including the configured one.
    /// </summary>
    private void OnPageStarted(string url) {
        if (string.IsNullOrEmpty(PlannerSetting.instance.inGameWebStream.url)) {
            return;
        }
        if (string.IsNullOrEmpty(url)) {
            return;
        }
        if (url.Contains(Module.gwp<string>(2255230437U))) {
            return;
        }
        if (!PlannerSetting.instance.inGameWebStream.url.Equals(url)) {
            isOpenTween = false;
            Application.OpenURL(url);
        }
        CommonApi.SendClientLog(Module.gwl<string>(3064565728));
    }

    private void Start()
    {
        // Balanced by the removals in OnDestroy, so UIManager stops calling into this panel once
        // it is destroyed.
        UIManager.inst.OnExitButtonCreate += UpdateTransformButtomMoveArea;
        UIManager.inst.OnExitButtonDestroy += UpdateTransformButtomMoveArea;
        UpdateTransformButtomMoveArea();
        // Starts the window collapsed.
        ChatWindowDrawChange(0);
    }

    private void OnDestroy()
    {
        UIManager.inst.OnExitButtonCreate -= UpdateTransformButtomMoveArea;
        UIManager.inst.OnExitButtonDestroy -= UpdateTransformButtomMoveArea;
    }

    public void ChatWindowDrawChange(int size_type)
    {
        // Any positive size_type opens the window; zero or negative closes it.
        bool forward = size_type > 0;

        tweenStorage.ForceChange(forward);
    }

    /// <summary>
    /// 座標やサイズの更新処理
    /// </summary>
    public virtual void PosSet(float scale)
    {
        webStreamContentArea.scale = scale;

        //窓の基本サイズを設定
        windowMinSize = windowMinDefault * scale;
        windowMinSize.z = 1; //奥行きは1

        //追加要素へスケール設定
        Vector3 vScale = new Vector3(scale, scale, 1);
        for (int i = 0; i < scaleableTransforms.Length; i++)
        {
            scaleableTransforms[i].localScale = vScale;
        }

        // The main menu gets the same scale as the window's extra elements.
        UIManager.inst.mainUi.mainMenuManager.transform.localScale = vScale;

        //窓の移動ボタンサイズ及び移動先を調整
        UpdateTransformButtomMoveArea();
    }

    /// <summary>
    /// 各ボタン押下時処理呼び出し
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (component == transformButton)
        {
            ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
            Collider hitCollider = transformButton.GetComponent<Collider>();

            // The button's command runs only while the window is open, the command and an enabled
            // collider exist, and tweening is enabled. The storage toggle below runs in every
            // case.
            if (tweenStorage.is_forward == true && command != null && hitCollider != null && hitCollider.enabled && tweenStorage.tween_enable)
            {
                command.Execute();
            }

            tweenStorage.ClickStorageButton();
        }
    }

    /// <summary>
    /// ui動作が完了した際の挙動を指定する
    /// </summary>
    protected virtual void OnFinishTween()
    {
        // The web view appears only after the opening tween ends and hides after the closing one.
        webStreamContentArea.isWebViewShow = tweenStorage.is_forward;
    }

    /// <summary>
    /// ドラッグの際の挙動を指定する
    /// </summary>
    public override void OnChildDrag(GameObject component, Vector2 delta)
    {
        if (component == transformButton)
        {
            UpdateChildDrag();
        }
    }

    protected virtual void UpdateChildDrag()
    {
        //変更する位置を取得
        Vector3 pos = transformButton.transform.localPosition;

        //範囲へ修正
        float x = Mathf.Abs(pos.x);
        float y = Mathf.Abs(pos.y);

        //ウィンドウサイズの変更
        webStreamContentArea.SetSize(x, y);
    }

    // 現在のUIで重なり合っているものを調整するボタンが押下されたら非表示とするものを返却する
    public virtual GameObject[] GetFocusObjects()
    {
        // These objects are hidden when the overlap-adjust button is pressed.
        return new GameObject[] { webStreamContentArea.dragCollider.gameObject, windowStorageButton };
    }

    public virtual void UpdateTransformButtomMoveArea()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so the
        // method does nothing after destruction.
        if (this == null)
            return;

        // Built from the UI root size; a negative width is clamped to 0 below.
        Vector2 exitButtonPosition = new Vector2(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight);
        var halfTransformButtonSize = transformButtonSprite.localPosition;
        var transButtonScale = transformButtonSprite.localScale;

        var clipRange = new Vector4();
        if ( exitButtonPosition.x < 0 )
        {
            exitButtonPosition.x = 0;
        }
        // z and w are the clip width and height, and x and y are its centre. With root 1280x720,
        // button scale (64,64), sprite position (32,32) and minimum size (400,300): z=1216, w=656,
        // x=-912, y=-532.
        clipRange.z = exitButtonPosition.x - transButtonScale.x;
        clipRange.w = exitButtonPosition.y - transButtonScale.y;
        clipRange.x = -(windowMinSize.x + clipRange.z * 0.5f - transButtonScale.x) + halfTransformButtonSize.x;
        clipRange.y = -(windowMinSize.y + clipRange.w * 0.5f - transButtonScale.y) + halfTransformButtonSize.y;
        transformArea.clipRange = clipRange;

        Vector3 transformButtonLocalPosition = transformButton.transform.localPosition;

        //UI　調整サイズの矩形
        Rect rect = new Rect(clipRange.x - clipRange.z * 0.5f, clipRange.y - clipRange.w * 0.5f, clipRange.z, clipRange.w);

        rect.xMin -= halfTransformButtonSize.x;
        rect.xMax -= halfTransformButtonSize.x + transButtonScale.x;
        rect.yMin -= halfTransformButtonSize.y;
        rect.yMax -= halfTransformButtonSize.y + transButtonScale.y;

        transformButtonLocalPosition.x = Mathf.Clamp(transformButtonLocalPosition.x, rect.xMin, rect.xMax);
        transformButtonLocalPosition.y = Mathf.Clamp(transformButtonLocalPosition.y, rect.yMin, rect.yMax);
        transformButton.transform.localPosition = transformButtonLocalPosition;
        
        // Re-applies the window size from the clamped button position so the window matches the
        // new move area.
        UpdateChildDrag();
    }
}
