/*
 * Top-level job-change preview window that holds the avatar preview, the buttons, and the skill,
 * description and job list panels. visible and previewVisible together control the avatar preview
 * camera, which is active only while both are true. Awake enlarges the top UI camera's
 * orthographic size on screens closer to 4:3. SetFocus gathers the buttons, job rows and skill
 * icons into one focus list, and the back key is passed on to onBackKey listeners.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 職業変更表示ウィンドウ
/// </summary>
public class PreviewJobChangeWindow : UiPanelControl
{
    [SerializeField]
    private SkillAvatarPreview _avatarPreview;
    public SkillAvatarPreview avatarPreview { get { return this._avatarPreview; } }

    [SerializeField]
    private JobChangeButtonPanel _buttonPanel;
    public JobChangeButtonPanel buttonPanel { get { return this._buttonPanel; } }

    [SerializeField]
    private JobSkillSelectPanel _skillPanel;
    public JobSkillSelectPanel skillPanel { get { return this._skillPanel; } }

    [SerializeField]
    private JobDescriptionPanel _descriptionPanel;
    public JobDescriptionPanel descriptionPanel { get { return this._descriptionPanel; } }

    [SerializeField]
    private JobSelectPanel _selectPanel;
    public JobSelectPanel selectPanel { get { return this._selectPanel; } }

    [SerializeField]
    private Camera _topUiCamera;
    public Camera topUiCamera { get { return this._topUiCamera; } }

    [SerializeField]
    private GameObject _topUiObject;
    private GameObject topUiObject { get { return this._topUiObject; } }

    [SerializeField]
    private UILabel _cautionLabel;
    private UILabel cautionLabel { get { return this._cautionLabel; } }
    
    /// <summary>
    /// Orthographic size used at a height-to-width ratio of 3/4 or more; between the start ratio
    /// and 3/4, Awake interpolates from 1 up to this value.
    /// </summary>
    private const float targetSize4to3 = 1.2f;
    private const float ratio4to3 = 3f / 4f;
    /// <summary>
    /// Height-to-width ratio (16:10) at which enlargement begins; wider screens keep the camera's
    /// scene size.
    /// </summary>
    private const float adjustStartRatio = 5f / 8f;

    private UnityEvent _onBackKey = new UnityEvent();
    public UnityEvent onBackKey { get { return this._onBackKey; } }

    /// <summary>
    /// 表示状態
    /// </summary>
    public bool visible
    {
        get { return this.gameObject.activeSelf; }
        set
        {
            this.gameObject.SetActive(value);
            // Both setters work out the camera state from both flags, so the order in which they
            // are set does not matter.
            this.avatarPreview.CameraActive = this.previewVisible && value;
        }
    }

    private bool _previewVisible = true;
    /// <summary>
    /// AvatarPreviewカメラ表示状態
    /// </summary>
    public bool previewVisible
    {
        get { return this._previewVisible; }
        set
        {
            this._previewVisible = value;
            this.avatarPreview.CameraActive = this.visible && value;
        }
    }

    /// <summary>
    /// カメラの描画状態、オブジェクトの表示状態
    /// </summary>
    public bool topUiVisible
    {
        set
        {
            this.topUiCamera.enabled = value;
            this.topUiObject.SetActive(value);
            this.avatarPreview.isTouchEnabled = value;
        }
        get
        {
            // Uses activeInHierarchy, so this reads false while a parent is inactive, even right
            // after being set to true.
            return this.topUiCamera.enabled && this.topUiObject.activeInHierarchy;
        }
    }

    /// <summary>
    /// 端末キー1回目の処理
    /// </summary>
    public override void OnBackKey()
    {
        this.onBackKey.Invoke();
    }

    protected override void Awake()
    {
        base.Awake();
        this.avatarPreview.isTouchEnabled = true;

        float ratio = GameSystemBase.UIRootHeight / GameSystemBase.UIRootWidth;
        // Example: a ratio of 0.6875 gives per = (0.6875 - 0.625) / (0.75 - 0.625) = 0.5 and
        // target 1.1. Ratios above 0.75 are clamped, giving 1.2, and below 0.625 the size is left
        // as set in the scene.
        if (ratio >= adjustStartRatio)
        {
            if (ratio > ratio4to3)
            {
                ratio = ratio4to3;
            }

            float per = (ratio - adjustStartRatio) / (ratio4to3 - adjustStartRatio);
            float target = 1.0f + (targetSize4to3 - 1.0f) * per;
            this.topUiCamera.orthographicSize = target;
        }

        // 文字追加
        this.cautionLabel.text = StringTable.GetStringTable(StringTable.TableData.TUTORIAL_JOB_CHANGE_CAUTION);
    }

    /// <summary>
    /// フォーカスの初期化処理
    /// </summary>
    public void SetFocus()
    {
        List<GameObject> objects = new List<GameObject>();
        objects.Add(this.buttonPanel.helpButton);
        objects.AddRange(this.selectPanel.barGameObjects);
        objects.AddRange(this.skillPanel.iconObjects);
        objects.Add(this.buttonPanel.okayButton);
        objects.Add(this.buttonPanel.backButton);

        // The array is passed in this order: help button, job rows, skill icons, then OK and back.
        // Hidden pooled rows and icons are included as well.
        var focusable = UIFocusableComponent.CreateAndSetFocus(objects.ToArray(), UIFocusableComponent.OperationMode.List, this.gameObject);
    }
}
