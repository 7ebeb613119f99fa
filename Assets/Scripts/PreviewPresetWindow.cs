/*
 * Hosts the preset preview screen, exposing its avatar preview, skill, description, preset list
 * and button panels. The avatar camera runs only while both the window and previewVisible are on.
 * Hiding the top UI also turns off avatar touch input. Awake scales the top UI camera to the
 * screen's aspect and sets the caution text, and SetFocus builds the focus order across the child
 * panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreviewPresetWindow : UiPanelControl
{
	/// ターゲットとなるサイズは4:3時のカメラのサイズ
	const float	targetSize4to3		= 1.2f;

	/// 4:3時のアスペクト比
	const float	ratio4to3			= (3.0f / 4.0f);

	/// この比率から4:3までの間で補正を掛ける
	const float	adjustStartRatio	= 0.625f;

	#region private serialized variables

	[SerializeField] private SkillAvatarPreview _avatarPreview = null;
	[SerializeField] private PresetButtonPanel _buttonPanel = null;
	[SerializeField] private JobSkillSelectPanel _skillPanel = null;
	[SerializeField] private JobDescriptionPanel _descriptionPanel = null;
	[SerializeField] private PresetSelectPanel _selectPanel = null;
	[SerializeField] private Camera _topUiCamera = null;
	[SerializeField] private GameObject _topUiObject = null;
	[SerializeField] private UILabel _cautionLabel = null;

	#endregion

	#region private variables

	private UnityEngine.Events.UnityEvent _onBackKey = new UnityEngine.Events.UnityEvent();
	private bool _previewVisible = true;

	#endregion

	#region accessor

	public SkillAvatarPreview avatarPreview{ get { return _avatarPreview; } }
	public PresetButtonPanel buttonPanel{ get { return _buttonPanel; } }
	public JobSkillSelectPanel skillPanel{ get { return _skillPanel; } }
	public JobDescriptionPanel descriptionPanel{ get { return _descriptionPanel; } }
	public PresetSelectPanel selectPanel{ get { return _selectPanel; } }
	public Camera topUiCamera { get { return _topUiCamera; } }
	private GameObject topUiObject { get { return _topUiObject; } }
	private UILabel cautionLabel { get { return _cautionLabel; } }
	public UnityEngine.Events.UnityEvent onBackKey{ get{ return _onBackKey; } }
	public bool visible
	{
		get{ return gameObject.activeSelf; }
		set
		{
			gameObject.SetActive( value );
			// The camera stays off while previewVisible is false, so showing the window does not
			// by itself start the preview.
			avatarPreview.CameraActive = previewVisible && value;
		}
	}
	public bool previewVisible
	{
		get{ return _previewVisible; }
		set
		{
			_previewVisible = value;
			avatarPreview.CameraActive = visible && value;
		}
	}
	public bool topUiVisible
	{
		get{ return (topUiCamera.enabled && topUiObject.activeInHierarchy); }
		set
		{
			topUiCamera.enabled = value;
			topUiObject.SetActive( value );
			avatarPreview.isTouchEnabled = value;
		}
	}

	public override void OnBackKey()
	{
		onBackKey.Invoke();
	}

	protected override void Awake()
	{
		base.Awake();

		// カメラの位置を調整する
		avatarPreview.isTouchEnabled = true;

		// ratio is height over width; from 0.625 up to 4:3 (0.75), the size goes linearly from 1.0
		// to 1.2, and ratios above 0.75 are clamped. For example, 0.6875 gives param 0.5 and size
		// 1.1. Below 0.625 the camera keeps its scene size.
		float	ratio	= GameSystemBase.UIRootHeight / GameSystemBase.UIRootWidth;
		if( ratio >= adjustStartRatio )
		{
			ratio			= (ratio > ratio4to3) ? ratio4to3 : ratio;

			// 一旦4:3として計算する
			float	param	= (ratio - adjustStartRatio) / (ratio4to3 - adjustStartRatio);
			float	size	= 1.0f + (targetSize4to3 - 1.0f) * param;

			topUiCamera.orthographicSize	= size;
		}

		// 注意文を設定する
		cautionLabel.text				= StringTable.GetStringTable( StringTable.TableData.PRESET_CAUTION );
	}

	// フォーカスセット
	public void SetFocus()
	{
		var focusable = new List<GameObject>();
		focusable.AddRange( skillPanel.iconObjects );
		focusable.AddRange( selectPanel.barGameObjects );
		focusable.Add( buttonPanel.okayButton );
		// Focus order follows the list: skill icons first, then every pooled preset bar, then the
		// okay button.
		UIFocusableComponent.CreateAndSetFocus( focusable.ToArray(), UIFocusableComponent.OperationMode.CUSTOM, gameObject );
	}

	#endregion
}
