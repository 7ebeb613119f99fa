/*
 * Skill preview screen built on AvatarPreview, with a SkillAvatarPreviewPlayer model, touch
 * limited to a rectangle and button-driven camera zoom. Awake mutes the player's AudioListener,
 * and OnDestroy turns it back on and hands it to the sound manager. Each zoom button switches
 * buttonZoomState from Idle to In or Out and plays the matching tweens. LateUpdate then dollies by
 * a fixed step every frame until Dolly returns false, which sets the state back to Idle.
 * StartSkill forwards a skill to the model only when one exists.
 */
using UnityEngine;

public class SkillAvatarPreview : AvatarPreview
{
    [SerializeField]
    private Rect _touchEnableRect;

    [SerializeField]
    private GameObject _zoomInButton;
    [SerializeField]
    private GameObject _zoomOutButton;

    [SerializeField]
    private UITweener _zoomInTween;
    [SerializeField]
    private UITweener _zoomOutTween;

    [SerializeField]
    private float _buttonZoomSpeed = 10f;

    // プロパティ
    private Rect touchEnableRect { get { return _touchEnableRect; } }
    public bool isTouchEnabled { get; set; }
    /// <summary>
    /// These default placement values are passed through to the base class.
    /// </summary>
    protected override Vector3 DefaultModelPos { get { return new Vector3(0f, -0.4f, 0.5f); } }
    protected override Vector3 DefaultModelRot { get { return new Vector3(0f, 155f, 0f); } }
    protected override Vector3 DefaultModelScale { get { return new Vector3(1f, 1f, 1f); } }

    private SkillAvatarPreviewPlayer skillPreviewObj { get; set; }

    /// <summary>
    /// The setter casts with as, so assigning any player that is not a SkillAvatarPreviewPlayer
    /// stores null.
    /// </summary>
    protected override AvatarPreviewPlayer m_previewObj
    {
        get { return skillPreviewObj; }
        set { skillPreviewObj = value as SkillAvatarPreviewPlayer; }
    }

    public bool isAttacking
    {
        get { return (skillPreviewObj && skillPreviewObj.isAttacking); }
    }

    private AudioListener defaultAudioListener { get; set; }

    private float buttonZoomSpeed { get { return _buttonZoomSpeed; } }
    private GameObject zoomInButton { get { return _zoomInButton; } }
    private GameObject zoomOutButton { get { return _zoomOutButton; } }
    private UITweener zoomInTween { get { return _zoomInTween; } }
    private UITweener zoomOutTween { get { return _zoomOutTween; } }
    private ZoomState buttonZoomState { get; set; }

    enum ZoomState
    {
        Idle,
        In,
        Out,
    }

    protected override void Awake()
    {
        base.Awake();
        // The player's listener is disabled while this preview exists, so only one listener stays
        // active.
        defaultAudioListener = PlayerController.inst.GetComponent<AudioListener>();
        if (defaultAudioListener)
        {
            defaultAudioListener.enabled = false;
        }

        buttonZoomState = ZoomState.Idle;
        zoomOutButton.AddComponent<UiDelegateComponent>().OnClickEvent += OnClickZoomOutButton;

        zoomInButton.AddComponent<UiDelegateComponent>().OnClickEvent += OnClickZoomInButton;
        // Calling this here starts the screen in the zoom-in state, so the camera dollies in from
        // the first frame.
        OnClickZoomInButton();
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();

        ButtonZoomUpdate();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (defaultAudioListener)
        {
            defaultAudioListener.enabled = true;
            SceneManager.soundManager.audioListenerTransform = defaultAudioListener.transform;
        }
    }

    protected override void CheckPreviewObj()
    {
        GameObject previewObject = null;

        // A child holder is created only the first time. Later calls reuse it and only update its
        // rotation.
        if (null == m_previewObj)
        {
            previewObject = new GameObject(Module.gwm<string>(2003796990u));
            previewObject.transform.parent = transform;
            previewObject.transform.localPosition = m_ModelPos;
            previewObject.transform.localRotation = Quaternion.identity;
            previewObject.transform.localScale = m_ModelScale;

            m_previewObj = previewObject.AddComponent<SkillAvatarPreviewPlayer>();
        }

        m_previewObj.transform.localEulerAngles = m_ModelRot;
    }

    public void StartSkill(SkillItemElement tSkill, byte chainType)
    {
        // Unity's bool conversion also treats a destroyed model as absent.
        if (!skillPreviewObj)
            return;

        skillPreviewObj.StartSkill(tSkill, chainType);
    }

    protected override bool isPreviewCameraTouch(Vector2 _touchPos)
    {
        //プレビューカメラが設定されてなければ無視
        if (previewCamera != null)
        {
            Vector3 _pos = previewCamera.ScreenToViewportPoint(_touchPos);
            // All bounds are inclusive in viewport space. For example, a rect of (0.2, 0.1, 0.6,
            // 0.8) accepts x from 0.2 to 0.8 and y from 0.1 to 0.9, and only while isTouchEnabled
            // is true.
            if (isTouchEnabled && _pos.x >= _touchEnableRect.x && _pos.x <= (_touchEnableRect.x + _touchEnableRect.width))
            {
                if (_pos.y >= _touchEnableRect.y && _pos.y <= (_touchEnableRect.y + _touchEnableRect.height))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void OnClickZoomInButton()
    {
        // Clicks are ignored while a zoom is already running, so the two directions never overlap.
        if (ZoomState.Idle != buttonZoomState)
            return;

        buttonZoomState = ZoomState.In;
        if (null != zoomInTween)
        {
            zoomInTween.Play(true);
        }

        if (null != zoomOutTween)
        {
            zoomOutTween.Play(false);
        }
    }

    private void OnClickZoomOutButton()
    {
        if (ZoomState.Idle != buttonZoomState)
            return;

        buttonZoomState = ZoomState.Out;
        if (null != zoomInTween)
        {
            zoomInTween.Play(false);
        }

        if (null != zoomOutTween)
        {
            zoomOutTween.Play(true);
        }
    }

    private void ButtonZoomUpdate()
    {
        if (null == m_previewObj)
            return;

        if (!previewCamera)
            return;

        float _value = 0;
        switch (buttonZoomState)
        {
            case ZoomState.In:
                // With the default speed of 10, the step is 0.25 per frame.
                _value = 0.025f * buttonZoomSpeed;
                break;
            case ZoomState.Out:
                _value = -0.025f * buttonZoomSpeed;
                break;
            default:
                return;
        }
        // The zoom keeps its state while Dolly returns true, and it ends as soon as Dolly returns
        // false.
        if (Dolly(_value))
            return;

        buttonZoomState = ZoomState.Idle;
    }
}
