/*
 * Hosts the in-game web stream window: it sizes a background sprite, a clipped draggable panel and
 * a drag collider to a given width and height, then converts the collider's area into normalized
 * screen coordinates, adjusted for the safe area, and passes them to the WebViewWindow. Showing
 * the view is allowed only while the planner's stream URL is set and the server's emulation time
 * lies within the stream's start and end dates. Background alpha follows the chat display setting,
 * subscribed in Start and removed in OnDestroy. Margins are base values multiplied by scale, which
 * Awake sets to 1.
 */
using UnityEngine;

/// <summary>
/// ゲーム内配信への参照を持ち、閲覧を可能にする
/// </summary>
public class WebStreamContentArea : UiPanelControl
{
  //ウィンドウ左側の基本マージン（スケール補正をかける前の値）
  const float leftBaseMargin = 30f;

  //ウィンドウ右側の基本マージン（スケール補正をかける前の値）
  const float rightBaseMargin = 0f;

  //ウィンドウ上側の基本マージン（スケール補正をかける前の値）
  const float topBaseMargin = 55f;

  //ウィンドウ下側の基本マージン（スケール補正をかける前の値）
  const float bottomBaseMargin = 10f;

  /// <summary>ドラッグ&ドロップ移動可能なUIパネルへの参照</summary>
  [SerializeField]
  private UIDraggablePanel _draggablePanel;

  /// <summary>バックグラウンドのUIスプライトへの参照</summary>
  [SerializeField]
  private UISprite _background;

  /// <summary>ウィンドウ位置をドラッグできる領域となる当たり判定</summary>
  [SerializeField]
  private BoxCollider _dragCollider;

  /// <summary>ウィンドウサイズ変更ボタンへの参照</summary>
  [SerializeField]
  private GameObject _transformButton;

  /// <summary>翻訳状態ボタンの表示・非表示判定用オブジェクトへの参照</summary>
  [SerializeField]
  private GameObject _dispEnableRoot;

  /// <summary>ゲーム内配信を表示するウィンドウ</summary>
  [SerializeField]
  private WebViewWindow _webViewWindow;

  //ウィンドウサイズの最小値
  public readonly Vector2 areaMinSize = new Vector2(175f, 200f);

  //ChatDatasの参照ショートカット
  private ChatDatas chatDatas
  {
    get
    {
      return GameSystem.inst.chatDatas;
    }
  }

  /// <summary>ドラッグ&ドロップ移動可能なUIパネルへの参照</summary>
  protected virtual UIDraggablePanel draggablePanel
  {
    get
    {
      return _draggablePanel;
    }
  }

  /// <summary>バックグラウンドのUIスプライトへの参照</summary>
  protected virtual UISprite background
  {
    get
    {
      return _background;
    }
  }

  /// <summary>バックグラウンドのTransformへの参照</summary>
  protected virtual Transform backgroundTransform
  {
    get
    {
      return background.transform;
    }
  }

  /// <summary>
  /// ウィンドウサイズ.
  /// </summary>
  public virtual Vector3 size
  {
    get
    {
      // Always returns the minimum size as a Vector3 with z zero, not the size last passed to
      // SetSize.
      return areaMinSize;
    }
  }
  
  /// <summary>ウィンドウ位置をドラッグできる領域となる当たり判定</summary>
  public virtual BoxCollider dragCollider
  {
    get
    {
      return _dragCollider;
    }
  }

  /// <summary>ウィンドウサイズ変更ボタンへの参照</summary>
  protected virtual GameObject transformButton
  {
    get
    {
      return _transformButton;
    }
  }

  /// <summary>翻訳状態ボタンの表示・非表示判定用GameObjectへの参照</summary>
  protected virtual GameObject dispEnableRoot
  {
    get
    {
      return _dispEnableRoot;
    }
  }

  /// <summary>ゲーム内配信を表示するウィンドウ</summary>
  protected virtual WebViewWindow webViewWindow
  {
    get
    {
      return _webViewWindow;
    }
  }

  //ウィンドウ左側の余白
  protected virtual float leftMargin
  {
    get
    {
      return leftBaseMargin * scale;
    }
  }

  //ウィンドウ右側の余白
  protected virtual float rightMargin
  {
    get
    {
      return rightBaseMargin * scale;
    }
  }

  //ウィンドウ上側の余白
  protected virtual float topMargin
  {
    get
    {
      return topBaseMargin * scale;
    }
  }

  //ウィンドウ下側の余白
  protected virtual float bottomMargin
  {
    get
    {
      return bottomBaseMargin * scale;
    }
  }

  /// <summary>スケール</summary>
  public virtual float scale { get; set; }

  /// <summary>ゲーム内配信は有効か</summary>
  protected bool isEnable
  {
    get
    {
      //実時間
      System.DateTime time ;
      //すでにデータがない
      if ( string.IsNullOrEmpty( PlannerSetting.instance.inGameWebStream.url ) ) {
        //処理を停止
        return false ;
      }
      //まだ公開前・既に終了している
      time = SceneManager.serverTimeManager.EmulationTime;
      // The start date is inclusive and the end date exclusive.
      return PlannerSetting.instance.inGameWebStream.startDate <= time &&
        time < PlannerSetting.instance.inGameWebStream.endDate ;
    }
  }

  /// <summary>
  /// ウィンドウの色の濃さを変更する
  /// </summary>
  public virtual void SetWindowAlpha( int alphaType )
  {
    // Each alpha step adds 0.2; for example type 3 gives alpha 0.6 and type 5 gives full opacity.
    background.alpha = alphaType * 0.2f ;
  }

  /// <summary>指定のURLページが読み込まれた場合実行する処理</summary>
  public virtual event System.Action<string> onPageStarted
  {
    add
    {
      webViewWindow.onPageStarted += value;
    }

    remove
    {
      webViewWindow.onPageStarted -= value;
    }
  }

  protected override void Awake()
  {
    // Scale defaults to 1 before base.Awake, so margins equal their base values unless scale is
    // changed later.
    scale = 1f;
    base.Awake();
  }

  /// <summary>ウィンドウを表示するかどうか</summary>
  public virtual bool isWebViewShow
  {
    get
    {
      return webViewWindow.IsShow;
    }
    set
    {
      //有効な場合
      if ( isEnable ) {
        //表示
        if ( value ) {
          webViewWindow.OpenWebView( PlannerSetting.instance.inGameWebStream.url ) ;
        }
        else {
          webViewWindow.CloseWebView();
        }
      }
      else {
        webViewWindow.CloseWebView();
      }
    }
  }

  /// <summary>
  /// 初期化
  /// </summary>
  protected virtual void Start()
  {
    SetWindowAlpha( chatDatas.dispSetting.alphaType );
    chatDatas.dispSetting.onAlphaTypeChanged.AddListener( SetWindowAlpha );

    //初期値は最小サイズ
    SetSize( areaMinSize.x, areaMinSize.y );
  }

  /// <summary>
  /// 開放時の処理
  /// </summary>
  private void OnDestroy()
  {
    chatDatas.dispSetting.onAlphaTypeChanged.RemoveListener( SetWindowAlpha );
  }

  /// <summary>
  /// ゲーム内配信の表示サイズを指定する
  /// </summary>
  public virtual void SetSize( float vertical_size )
  {
    // Keeps the current width, read from the background's x scale, which the two-argument SetSize
    // sets to the width.
    SetSize( backgroundTransform.localScale.x, vertical_size );
  }

  /// <summary>
  /// ゲーム内配信の表示サイズを指定する
  /// </summary>
  public void SetSize( float width, float height )
  {
    // Without a panel nothing is resized or repositioned.
    if ( draggablePanel.panel == null ) {
      return;
    }

    //スクロールバーではみ出し防止
    Vector4 clipRange = draggablePanel.panel.clipRange;
    // With scale 1 and width 175, the clip width is 175 - 30 = 145; height 200 gives clip height
    // 200 - 65 = 135 and center y -67.5.
    clipRange.z = width - ( leftMargin + rightMargin );
    clipRange.w = height - ( topMargin + bottomMargin );
    clipRange.x = 0f;
    clipRange.y = -clipRange.w * 0.5f;

    TransformExtend.SetLocalPosX( transform, -width * 0.5f );

    //ウィンドウいっぱいに広げる
    backgroundTransform.localScale = new Vector3( width, height, 1f );

    // If the margins leave no positive height, the clip range and collider keep their previous
    // values while the steps below still run.
    if ( clipRange.w > 0f ) {
      draggablePanel.panel.clipRange = clipRange;

      //コライダーも同じ大きさに広げる
      BoxCollider collider = dragCollider;
      collider.center = new Vector3( 0f, clipRange.y, 0f ) ;
      Vector3 size = collider.size;
      size.x = clipRange.z;
      size.y = clipRange.w;
      collider.size = size;
    }

    webViewWindow.IsPosParCtrl = true;
    webViewWindow.IsSizeParCtrl = true;
    // This works out to x = (leftMargin - rightMargin) / 2 and y = -topMargin; in the example
    // above x is 15 and y is -55.
    dragCollider.transform.localPosition = new Vector3( width / 2f - ( clipRange.z / 2f + rightMargin ), -topMargin, 0f );

    //移動して見えなくなっているドラッグ移動領域に隠れるようにして、移動&変形ボタンを配置する
    draggablePanel.transform.localPosition = dragCollider.transform.localPosition;
    // Puts the resize button at the negative width and height from this panel's origin.
    transformButton.transform.localPosition = new Vector3(-width, -height, 0f);

    //スクロール調整
    draggablePanel.UpdateScrollBarsMaintainScroll();

    Vector2 screen = new Vector2(
      ScreenResolution.DeviceScreenWidth,
      ScreenResolution.DeviceScreenHeight
    );
    float screenAspect = screen.x / screen.y;

    //セーフエリア中心のずれ
    Rect safeArea = ScreenResolution.safeArea;
    Vector2 safeCenter = safeArea.center;
    Vector2 origin = new Vector2(
      safeCenter.x - screen.x * 0.5f,
      safeCenter.y - screen.y * 0.5f
    );
    // The safe-area center offset, as a fraction of the screen size, is multiplied by the aspect
    // ratio on both axes.
    origin = (Vector2)((new Vector3(
      origin.x / screen.x,
      origin.y / screen.y
    ) * screenAspect));

    //サイズ比
    Vector2 sizeRate = new Vector2( safeArea.width / screen.x, safeArea.height / screen.y );

    // UI root dimensions in its own units: the active height, and that height times the screen
    // aspect.
    Vector2 uiRootSize = new Vector2(
      GameSystemBase.staticUIRoot.activeHeight * screenAspect,
      (float)GameSystemBase.staticUIRoot.activeHeight
    );

    Vector2 insets = new Vector2();

    // If no UI camera is found, insets stay at zero before the adjustments below.
    UICamera uiCamera = UICamera.FindCameraForLayer( AvabelLayerMask.inst.UI );
    if ( uiCamera ) {
      //カメラからの相対座標取得
      insets = UnityEngineExtension.Vector3.Extension.ToVector2( uiCamera.cachedCamera.WorldToViewportPoint( dragCollider.transform.position ) );
    }

    float heightRate = dragCollider.size.y / uiRootSize.y;
    // Lowers the viewport y by half the collider's height, measured as a fraction of the UI root
    // height.
    insets.y -= heightRate * 0.5f;
    // Maps viewport 0..1 to -1..1 around the screen center, shifted by the safe-area offset; for
    // example, viewport (0.75, 0.5) with no offset becomes (0.5, 0).
    insets = ( insets - new Vector2( 0.5f, 0.5f ) + origin ) * 2f;

    //ブラウザ描画領域の座標
    Vector2 viewPos = new Vector2(
      insets.x * sizeRate.x,
      insets.y * sizeRate.y
    );

    //ブラウザを表示する描画領域の大きさ
    Vector2 viewSize = new Vector2(
      dragCollider.size.x / uiRootSize.x * sizeRate.x,
      dragCollider.size.y / uiRootSize.y * sizeRate.y
    ) - origin;

    // The size is the collider's fraction of the UI root scaled to the safe area, minus the
    // safe-area offset.
    webViewWindow.SetSize( viewSize );
    webViewWindow.SetPos( viewPos );
  }
}
