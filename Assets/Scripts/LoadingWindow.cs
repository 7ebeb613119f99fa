/*
 * Runs a loading screen made of a main progress bar, an optional sub progress bar with a
 * percentage, a network reachability icon and a tips box whose images can be slid left and right.
 * Awake resets the bars and hides the tips UI. MsgLabelOn, if it is called before Start, shows the
 * tips box so that Start also loads the tip images. Start picks the depth and background, sets up
 * the indicator and chooses the first tip. Each Update redraws the clip areas, moves the highlight
 * sprites and polls reachability. Arrow clicks start a slide, and the slide's finish callback
 * advances the tip selector and preloads the new neighbour image.
 */
using UnityEngine;

/// <summary>
/// ゲーム起動時又はゲーム中にネットワーク通信する際のローディング画面
/// </summary>
public class LoadingWindow : UiPanelControl
{
	[SerializeField] private UISlicedSprite m_MsgFrame;
	[SerializeField] private UILabel m_MsgLabel;             // ローディング文テキスト
	[SerializeField] private UISprite m_Background;          // ロード画面背景
	[SerializeField] private BoxCollider m_BackCollider;     // 常設背景にTapしてもキャンセルしないようにするCollider
	/// <summary>
	/// Main bar x scale at 100% progress. SetProgress multiplies this by the clamped progress, so
	/// 0.5 with 400 gives a scale of 200.
	/// </summary>
	[SerializeField] private float m_MaxSize;                // サイズ最大値
	/// <summary>
	/// Left edge of the main clip area. CalcClip centres the clip at this value plus half the bar
	/// width, so the visible area grows rightwards from here.
	/// </summary>
	[SerializeField] private float m_OffsetX;                // バー左端開始点
	/// <summary>
	/// Highlight speed in local units per second, because MoveGradeSprite multiplies it by
	/// Time.deltaTime.
	/// </summary>
	[SerializeField] private float m_GradeSpd;               // グレード光演出スピード
	[SerializeField] private GameObject m_ProgressBar;       // 進捗バーRoot
	[SerializeField] private UILabel m_ProgressNum;          // 進捗％
	[SerializeField] private Transform m_BarFor;             // バーサイズ可変部
	[SerializeField] private UIPanel m_Clip;                 // バー左右クリップ
	[SerializeField] private Transform m_GradeSprite;        // グレード光

	[SerializeField] private float m_SubMaxSize;             // サブゲージサイズ最大値
	[SerializeField] private float m_SubOffsetX;             // サブゲージバー左端開始点
	[SerializeField] private float m_SubGradeSpd;            // グレード光演出スピード
	[SerializeField] private GameObject m_SubProgressBar;    // サブ進捗バーRoot
	[SerializeField] private UILabel m_SubProgressNum;       // サブ進捗％
	[SerializeField] private Transform m_SubBarFor;          // サブバーサイズ可変部
	[SerializeField] private UIPanel m_SubClip;              // サブバー左右クリップ
	[SerializeField] private Transform m_SubGradeSprite;     // サブ用グレード光

	[SerializeField] private GameObject m_NetIndicator;                  // 通信状態インジケータ
	[SerializeField] private GameObject m_NetNotReachable;               // 通信状態インジケータ：未接続
	[SerializeField] private GameObject m_NetReachableViaCarrierDataNetwork;               // 通信状態インジケータ：モバイルネットワーク接続
	[SerializeField] private GameObject m_NetReachableViaLocalAreaNetwork;               // 通信状態インジケータ：WiFi等接続
	[SerializeField] private float m_NetIndicatorAdjustmentX;		   //画面端からのX軸補正値
	[SerializeField] private float m_NetIndicatorAdjustmentY;		   //画面端からのY軸補正値

	[SerializeField] private UILabel m_NetSpeed;                         // 通信速度テスト用

	[SerializeField] private GameObject m_MainProgressObj;
	[SerializeField] private GameObject m_SubProgressObj;
	[SerializeField] private SlideImagePanel m_slide_image_panel;
	[SerializeField] private GameObject m_message_box;
	[SerializeField] private GameObject m_change_prev_button;
	[SerializeField] private GameObject m_change_next_button;

	/// <summary>
	/// Set only by SetACShopLoadMode. Start reads it, so that call must come before Start to change
	/// the depth or keep the random background from loading.
	/// </summary>
	private bool m_IsACShop = false;                     // オファーボードスタンドアロンか
	/// <summary>
	/// Gates every sub bar update. Awake sets it true first so that SetSubProgressView(false) sees
	/// a change and really hides the objects.
	/// </summary>
	private bool m_SubProgressView;                      // サブ進捗表示フラグ
	/// <summary>
	/// Awake sets it to -0f, which no clamped value (at least 0.01) equals, so the first
	/// SetProgress call always rescales the bar.
	/// </summary>
	private float m_LastProgress;                        // 前回の進捗

	private const string InvestigateNetStateCoroutine = "InvestigateNetState";    // 通信速度調査処理コルーチン名
	private const int InvestigateNetStateLimitMinutes = 5;   // 通信速度の調査時間(Min)
	private const int InvestigateNetStateLimitCount = 60;    // 通信速度の調査回数
	private const string InvestigateNetStatePath = "CommonAssetBundle.bytes";        // 通信速度の調査で利用するダウンロードファイルパス
	private const float InvestigateNetStatePolling = 5;	     // 通信速度の調査ポーリング時間
	private const float InvestigateNetStateTimeout = 10;     // 通信速度の調査タイムアウト時間[s]
	private const float InvestigateNetStateHighSpeed = 30;   // 通信速度判定Highしきい値[frame]
	private const float InvestigateNetStateLowSpeed = 10;    // 通信速度判定Lowしきい値[frame]
	private const float InvestigateNetStateHighDuration = 0.5f;
	private const float InvestigateNetStateLowDuration = 2f;
	private const float InvestigateNetStateStandardDuration = 1f;

	// クラス 生成
	public static LoadingWindow Create()
	{
		// Instantiates the LoadingWindow prefab through CommonApiBase.CreateUi and returns its
		// component, so Awake has run by the time the caller gets it.
		LoadingWindow window = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "LoadingWindow", true ).GetComponent<LoadingWindow>();
		return window;
	}

	// ユニット初期化
	protected override void Awake()
	{
		base.Awake();
		m_tips_selecter = new TipsSelecter();
		m_image_manager = new TipsImageManager();
		m_message_box.SetActive( false );
		m_BackCollider.enabled = true;
		m_LastProgress = -0f;
		// Draws the bar at its 1% minimum width, because m_LastProgress was just reset.
		SetProgress( 0.01f );
		m_SubProgressView = true;
		SetSubProgressView( false );
		SetSubProgress();
		m_slide_image_panel.Hide();
		// Gives each arrow button a UiComponentControl that points back to this panel.
		// OnChildClick then tells the two buttons apart by GameObject.
		m_change_prev_button.AddComponent<UiComponentControl>().panelControll = this;
		m_change_next_button.AddComponent<UiComponentControl>().panelControll = this;
		m_change_prev_button.SetActive( false );
		m_change_next_button.SetActive( false );

		var ss = FadeView.inst;
		if ( ss )
		{
			// While FadeView is fading out or waiting, the whole window hierarchy is moved onto
			// the UIPanel layer.
			if ( FadeView.inst.GetState() == FadeView.FadeState.Fadeout || FadeView.inst.GetState() == FadeView.FadeState.Waiting )
			{
				GameObjecExtension.SetLayerIncludeChild( gameObject, LayerMask.NameToLayer( "UIPanel" ) );
			}
		}
	}

	/// <summary>
	/// Set only by MsgLabelOn and handed to the tip selector in Start. It stays 0 when MsgLabelOn
	/// is not called.
	/// </summary>
	private int nowPlayerLv = 0;
		
	/// <summary>
	/// Shows the tips box, image panel and arrows. Start checks the box's active state, so only a
	/// call made before Start loads tip images.
	/// </summary>
	public void MsgLabelOn(int nowPlLv)
	{
		nowPlayerLv = nowPlLv;
		m_message_box.SetActive( true );				
		m_slide_image_panel.Show();	
		m_change_prev_button.SetActive( true );
		m_change_next_button.SetActive( true );				
		
	}

	// Use this for initialization
	private void Start()
	{
		// Z depth is chosen before ChangeLogoToLoadingImage runs. A background that is hidden at
		// this point, for example after LogoNoDisp, still gives -3 even if a random image turns it
		// back on.
		if ( m_IsACShop )
		{
			transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, -500.0f );
		}
		else if ( !m_Background.gameObject.activeSelf )
		{
			transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, -3.0f );
		}
		else
		{
			transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, -620.0f );
		}

		if ( !m_IsACShop )
		{
			ChangeLogoToLoadingImage();
		}

		InitNetIndicator();

		string msg_text = "";
		m_tips_selecter.SetElements( nowPlayerLv );
		TipsElement tips_element = m_tips_selecter.Next();
		if ( tips_element != null )
		{
			msg_text = tips_element.text;
		}

		// Uses SystemUI43 when there is no tip or the tip text is empty.
		if ( string.IsNullOrEmpty( msg_text ) )
		{
			msg_text = StringTable.SystemUI43;
		}
		m_MsgLabel.text = msg_text;

		// Without the tips box the label text is set but no images load and no slide callback is
		// hooked.
		if ( !m_message_box.activeSelf )
		{
			return;
		}

		if ( tips_element == null )
		{
			return;
		}

		// Moves the bars below the message box to make room for the image layout.
		m_MainProgressObj.transform.localPosition = new Vector3( 0.0f, -340.0f, 0.0f );
		m_SubProgressBar.transform.localPosition = new Vector3( 0.0f, -360.0f, 0.0f );
		m_message_box.transform.localPosition = new Vector3( 0.0f, -135.0f, 0.0f );

		// Loads the current tip image into the centre slot and the selector's neighbours into the
		// left and right slots; each texture is applied from its own callback.
		StartCoroutine( m_image_manager.LoadImage( ( Texture2D texture ) => { m_slide_image_panel.SetMainSprite( texture ); }, tips_element.image_resource_path ) );

		tips_element = m_tips_selecter.GetPrev();
		if ( tips_element != null )
		{
			StartCoroutine( m_image_manager.LoadImage( ( Texture2D texture ) => { m_slide_image_panel.SetSubSpriteLeft( texture ); }, tips_element.image_resource_path ) );
		}

		tips_element = m_tips_selecter.GetNext();
		if ( tips_element != null )
		{
			StartCoroutine( m_image_manager.LoadImage( ( Texture2D texture ) => { m_slide_image_panel.SetSubSpriteRight( texture ); }, tips_element.image_resource_path ) );
		}

		// Hooked last, so a slide finishing advances the selector only after the three slots are
		// requested.
		m_slide_image_panel.finished_animation = SlideAnimationFinished;
	}

	// Update is called once per frame
	private void Update()
	{
		CalcClip();
		MoveGradeSprite();

		CalcSubClip();
		MoveSubGradeSprite();

		// タスク中インジケータ用計算処理
		CalcNetIndicator();
	}

	// 進捗状況設定
	public void SetProgress( float in_Progress )
	{
		// NaNは最小値扱い
		if ( float.IsNaN( in_Progress ) )
		{
			// NaN and any value up to 0.01 become 0.01, and values of 1 or more become 1, so the
			// bar never collapses to zero width.
			in_Progress = 0.01f;
		}
		else if ( 1.0f <= in_Progress )
		{
			in_Progress = 1.0f;
		}
		else if ( !( 0.01f < in_Progress ) )
		{
			in_Progress = 0.01f;
		}

		// 同値だったらリターン（以降の処理は必要ない）
		if ( m_LastProgress == in_Progress )
		{
			return;
		}
		else
		{
			m_LastProgress = in_Progress;
		}

		// Only the x scale changes. CalcClip and MoveGradeSprite read this scale on the next
		// Update.
		m_BarFor.localScale = new Vector3( m_MaxSize * in_Progress, m_BarFor.localScale.y, m_BarFor.localScale.z );
	}

	/// <summary>
	/// Does nothing while the sub view is hidden. The value is clamped to [0,1] and NaN counts as
	/// 0.
	/// </summary>
	public void SetSubProgress( float in_Progress = 0 )
	{
		if ( !m_SubProgressView )
		{
			return;
		}

		// NaNは0fにする
		if ( float.IsNaN( in_Progress ) )
		{
			in_Progress = 0f;
		}
		else if ( 1.0f <= in_Progress )
		{
			in_Progress = 1.0f;
		}
		else if ( in_Progress <= 0 )
		{
			in_Progress = 0;
		}

		// Zero hides the bar and the number even while the view flag is on.
		if ( in_Progress == 0 )
		{
			m_SubProgressBar.SetActive( false );
			m_SubProgressNum.gameObject.SetActive( false );
			return;
		}

		m_SubProgressBar.SetActive( true );
		m_SubProgressNum.gameObject.SetActive( true );

		m_SubBarFor.localScale = new Vector3( m_SubMaxSize * in_Progress, m_SubBarFor.localScale.y, m_SubBarFor.localScale.z );
		// Floor keeps 0.999 at "99%", and 0.257 shows "25%".
		m_SubProgressNum.text = Mathf.Floor( in_Progress * 100 ) + "%";
	}

	// クリップ状態の計算
	private void CalcClip()
	{
		// バー左端の位置設定
		float iClipMax = m_BarFor.localScale.x;

		if ( iClipMax < 1.0f )
		{
			// バーが伸びていない場合は、１ピクセル以上はいかないようにする.
			iClipMax = 1.0f;
		}

		// 光演出TEX幅以上はいかないようにする
		float iClipMin = iClipMax - ( m_GradeSprite.localScale.x / 2 );
		// A bar narrower than half the highlight forces the clip width to 1 instead of zero or a
		// negative value.
		if ( !( iClipMin > 0.0f ) )
		{
			iClipMin = 1.0f;
		}

		// バー左右分クリップ
		m_Clip.clipRange = new Vector4( ( m_OffsetX + iClipMax / 2 ), 0.0f, iClipMin,	m_BarFor.localScale.y );
	}
	
	// サブ用クリップ状態の計算
	private void CalcSubClip()
	{
		// Mirrors CalcClip with the sub bar's fields and is skipped while the sub view is hidden.
		if ( !m_SubProgressView )
		{
			return;
		}

		// バー左端の位置設定
		float iClipMax = m_SubBarFor.localScale.x;

		if ( iClipMax < 1.0f )
		{
			// バーが伸びていない場合は、１ピクセル以上はいかないようにする.
			iClipMax = 1.0f;
		}

		// 光演出TEX幅以上はいかないようにする
		float iClipMin = iClipMax - ( m_SubGradeSprite.localScale.x / 2 );
		if ( !( iClipMin > 0.0f ) )
		{
			iClipMin = 1.0f;
		}

		// バー左右分クリップ
		m_SubClip.clipRange = new Vector4( ( m_SubOffsetX + iClipMax / 2 ), 0.0f, iClipMin,	m_SubBarFor.localScale.y );
	}

	// グレードイメージの移動計算
	private void MoveGradeSprite()
	{
		// trans holds the highlight's scale and scale holds the bar's. The highlight moves right
		// each frame and wraps when its x reaches the highlight width plus the bar width. With 60
		// and 200 it jumps from 260 back to 30.
		Vector3 trans = m_GradeSprite.localScale;
		Vector3 scale = m_BarFor.localScale;

		// 右側に移動
		m_GradeSprite.localPosition = new Vector3( m_GradeSprite.localPosition.x + ( m_GradeSpd * Time.deltaTime ), m_GradeSprite.localPosition.y, m_GradeSprite.localPosition.z );

		// バーエリア分移動した場合は、左側に戻る
		float cMaxScale = trans.x + scale.x;

		if ( cMaxScale <= m_GradeSprite.localPosition.x )
		{
			m_GradeSprite.localPosition = new Vector3( ( trans.x / 2 ), m_GradeSprite.localPosition.y, m_GradeSprite.localPosition.z );
		}
	}

	// グレードイメージの移動計算
	private void MoveSubGradeSprite()
	{
		// Same loop as MoveGradeSprite on the sub bar, and frozen while the sub view is hidden.
		if ( !m_SubProgressView )
		{
			return;
		}

		Vector3 trans = m_SubGradeSprite.localScale;
		Vector3 scale = m_SubBarFor.localScale;

		// 右側に移動
		m_SubGradeSprite.localPosition = new Vector3( m_SubGradeSprite.localPosition.x + ( m_SubGradeSpd * Time.deltaTime ), m_SubGradeSprite.localPosition.y, m_SubGradeSprite.localPosition.z );

		// バーエリア分移動した場合は、左側に戻る
		float cMaxScale = trans.x + scale.x;

		if ( cMaxScale <= m_SubGradeSprite.localPosition.x )
		{
			m_SubGradeSprite.localPosition = new Vector3( ( trans.x / 2 ), m_SubGradeSprite.localPosition.y, m_SubGradeSprite.localPosition.z );
		}
	}

	/// <summary>
	/// Hides the background and lowers the window by 30. Before Start this z of -2 is overwritten,
	/// and a random loading image can make the background visible again.
	/// </summary>
	public void LogoNoDisp()
	{
		m_Background.gameObject.SetActive( false );
		transform.localPosition = new Vector3( transform.localPosition.x, transform.localPosition.y - 30.0f, -2.0f );
	}

	public void SetACShopLoadMode()
	{
		m_IsACShop = true;
		m_ProgressNum.transform.SetLocalPosY( 0f );
		m_ProgressBar.transform.SetLocalPosY( 0f );
		m_message_box.SetActive( false );
		m_Background.gameObject.SetActive( false );
		// Stretches the collider to the full UI root size so that taps anywhere land on it.
		m_BackCollider.gameObject.transform.localScale = new Vector3( GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0f );
		m_BackCollider.enabled = true;
	}

	/// <summary>
	/// Acts only on a change of state. Showing the bar calls SetSubProgress(0), which hides the bar
	/// and number again until a positive value arrives.
	/// </summary>
	public void SetSubProgressView( bool isVisible )
	{
		if ( m_SubProgressView != isVisible )
		{
			m_SubProgressView = isVisible;
			m_SubProgressBar.SetActive( isVisible );
			m_SubProgressNum.gameObject.SetActive( isVisible );
			if ( isVisible )
			{
				SetSubProgress( 0 );
			}
		}
	}

	/// <summary>
	/// Places both progress roots at x 0 and z 0, with only y taken from the caller. The random
	/// loading image supplies these values.
	/// </summary>
	public void MoveProgressBar_GameLogoSceneLoadingBgDisp( float mainY , float subY )
	{
		m_MainProgressObj.transform.localPosition = new Vector3( 0f, mainY, 0f );
		m_SubProgressObj.transform.localPosition = new Vector3( 0f, subY, 0f );
	}

#region NetIndicator
	// タスク中インジケータ表示初期化
	private bool m_NetIndicatorView;                        // タスク中インジケータ表示フラグ
	/// <summary>
	/// Last reachability shown, compared each frame to detect a change.
	/// </summary>
	private NetworkReachability m_OldNetIndicator;			// 1フレーム前インジケータ状態

	private void InitNetIndicator()
	{
		// Set true so that SetNetIndicatorView(false) really hides the indicator. CalcNetIndicator
		// then stays idle until SetNetIndicatorView(true).
		m_NetIndicatorView = true;
		SetNetIndicatorView( false );
		AdjustmentNetIndicator();

		// 現在の状態を取得
		UpdateNetIndicator();
	}

	// タスク中インジケータ表示位置調整
	private void AdjustmentNetIndicator()
	{
		// Puts the indicator in the top-right corner, inset by the adjustments. The window's own
		// local offset is subtracted because the indicator is its child.
		m_NetIndicator.transform.localPosition = new Vector3( GameSystemBase.UIRootWidth / 2 - m_NetIndicatorAdjustmentX - transform.localPosition.x, GameSystemBase.UIRootHeight / 2 - m_NetIndicatorAdjustmentY - transform.localPosition.y, m_NetIndicator.transform.localPosition.z );
	}

	// タスク中インジケータ表示計算
	private void CalcNetIndicator()
	{
		if ( !m_NetIndicatorView )
		{
			return;
		}

		// 更新がなければ帰る
		if ( Application.internetReachability == m_OldNetIndicator )
		{
			return;
		}

		UpdateNetIndicator();
	}

	// タスク中インジケータ表示計算
	private void UpdateNetIndicator()
	{
		// At most one of the three icons is active, matching the current NetworkReachability
		// value.
		m_NetNotReachable.SetActive( Application.internetReachability == NetworkReachability.NotReachable );
		m_NetReachableViaCarrierDataNetwork.SetActive( Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork );
		m_NetReachableViaLocalAreaNetwork.SetActive( Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork );

		// 1フレーム前の状態を記録
		m_OldNetIndicator = Application.internetReachability;
	}

	// タスク中インジケータ表示の有無を設定
	public void SetNetIndicatorView( bool isVisible )
	{
		if ( m_NetIndicatorView != isVisible )
		{
			m_NetIndicatorView = isVisible;
			m_NetIndicator.SetActive( isVisible );
		}
	}
#endregion

	public void SetMainProgressPos( Vector3 pos )
	{
		m_MainProgressObj.transform.localPosition = pos;
	}

	private void ChangeLogoToLoadingImage()
	{
		// A missing loadingImageData or no image returned leaves the existing background as it is.
		var loading_image = GlobalResources.GLOBAL_RESOURCES.loadingImageData?.GetRandomLoadingImage();
		if ( loading_image == null )
		{
			return;
		}
		// Frees the material of any atlas assigned earlier before it is replaced.
		DestroyRandomLoadingAtlas();
		m_random_background_atlas = loading_image.GetAtlas();
		// Parenting the atlas to the window ties its lifetime to this window.
		m_random_background_atlas.transform.parent = transform;
		m_Background.atlas = m_random_background_atlas;
		m_Background.spriteName = loading_image.sprite_name;

		m_Background.gameObject.SetActive( true );

		var ui_root = FindObjectOfType( typeof( UIRoot ) ) as UIRoot;
		// The width is the larger of the screen width scaled to the UI root height and the texture
		// width. This is integer math, so 1920x1080 at a manualHeight of 640 gives 1137.
		m_Background.transform.localScale = new Vector3( Mathf.Max( ( Screen.width * ui_root.manualHeight / Screen.height ) ,  
			m_random_background_atlas.texture.width ) , ui_root.manualHeight, 1 );

		MoveProgressBar_GameLogoSceneLoadingBgDisp( loading_image.main_progress_y, loading_image.sub_progress_y );
	}

	private UIAtlas m_random_background_atlas = null;

	private void DestroyRandomLoadingAtlas()
	{
		if ( m_random_background_atlas != null)
		{
			Destroy( m_random_background_atlas.spriteMaterial );
			m_random_background_atlas.spriteMaterial = null;
		}
	}

	/// <summary>
	/// Frees the random atlas material when the window goes away.
	/// </summary>
	private void OnDestroy()
	{
		DestroyRandomLoadingAtlas();
	}

	/// <summary>
	/// Both are built in Awake, so they exist before Start uses them.
	/// </summary>
	private TipsSelecter m_tips_selecter = null;
	private TipsImageManager m_image_manager = null;

	/// <summary>
	/// Sends clicks from the two arrow buttons. Any other child is ignored.
	/// </summary>
	public override void OnChildClick( GameObject component )
	{
		if ( component == m_change_prev_button )
		{
			ClickChangePrevButton();
		}
		else if ( component == m_change_next_button )
		{
			ClickChangeNextButton();
		}
	}

	private void ClickChangePrevButton()
	{
		// Ignored while the panel cannot start a change or has no image on that side.
		if ( !m_slide_image_panel.EnabledChangeStart() )
		{
			return;
		}

		if ( m_slide_image_panel.empty_left )
		{
			return;
		}

		m_slide_image_panel.ChangeLeftStart();
	}

	private void ClickChangeNextButton()
	{
		if ( !m_slide_image_panel.EnabledChangeStart() )
		{
			return;
		}

		if ( m_slide_image_panel.empty_right )
		{
			return;
		}

		m_slide_image_panel.ChangeRightStart();
	}


	/// <summary>
	/// The panel's empty side shows which way it slid. The selector steps that way, the new
	/// neighbour is loaded into the emptied slot, and the label shows the new current tip.
	/// </summary>
	private void SlideAnimationFinished()
	{
		TipsElement current_element = null;

		TipsElement next_element = null;

		if ( m_slide_image_panel.empty_left )
		{
			current_element = m_tips_selecter.Prev();
			next_element = m_tips_selecter.GetPrev();
			StartCoroutine( m_image_manager.LoadImage( ( Texture2D texture ) => { m_slide_image_panel.SetSubSpriteLeft( texture ); }, next_element.image_resource_path ) );
		}
		else if ( m_slide_image_panel.empty_right )
		{
			current_element = m_tips_selecter.Next();
			next_element = m_tips_selecter.GetNext();
			StartCoroutine( m_image_manager.LoadImage( ( Texture2D texture ) => { m_slide_image_panel.SetSubSpriteRight( texture ); }, next_element.image_resource_path ) );
		}

		if ( current_element != null )
		{
			m_MsgLabel.text = current_element.text;
		}
	}
}
