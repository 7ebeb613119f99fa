/*
 * Layers timed camera effects on Camera.main: a darkening fade overlay, a rotational shake and a
 * distance zoom. Awake reads tuning constants with fallbacks. The Call methods fill one parameter
 * struct per effect. OnUpdate, which must be called each frame, advances those structs, moves the
 * camera forward to its pivot, applies zoom distance and shake rotation, then moves it back. When
 * a shake or zoom ends, a positive linked ID starts the next element from the global data tables.
 * Boarding clears all effects and blocks new ones until Deplaning.
 */
using System;
using System.Globalization;
using UnityEngine;

public class CameraEffectController : MonoBehaviour
{
    /// <summary>
    /// During Stay, startTime and elapsedTime both start at Time.time and elapsedTime then grows by
    /// scaled deltaTime, so their difference is the effect time spent in Stay.
    /// </summary>
    private struct FadeParam
    {
        public float elapsedTime;

        public float startTime;

        /// <summary>
        /// Length of the Stay phase in effect time; CallFade can overwrite it while a fade is
        /// running, and the new value applies at the next Stay check.
        /// </summary>
        public float existTime;

        public CameraEffectController.FadeState state;

        public bool isFadeing;

        public bool usePlaybackRate;
    }

    /// <summary>
    /// A fade moves Ready, Out (tinting toward fadeColor), Stay, In (tinting back to clear), then
    /// back to Ready through FinalizeFade.
    /// </summary>
    private enum FadeState
    {
        Ready = 0,
        In = 1,
        Stay = 2,
        Out = 3,
    }

    /// <summary>
    /// Duration of each of the Out and In phases in unscaled seconds, read in Awake from
    /// CAMERA_SHAKE_FADE_TIME or set to 0.5.
    /// </summary>
    private float fadeTime;
    private readonly float defaultFadeTime = 0.5f;

    private float zoomReturnTime;
    private readonly float defaultZoomReturnTime = 0.2f;

    /// <summary>
    /// Lower bound applied to every evaluated zoom distance in OnUpdate, read in Awake from
    /// CAMERA_ZOOM_MIN_DISTANCE.
    /// </summary>
    private float zoomMinDistance;
    private readonly float defaultZoomMinDistance = 2.5f;      // ポップ防止の為に寄り過ぎないようにする

    /// <summary>
    /// Pivot distance used when PlayerCamera.inst is null.
    /// </summary>
    private readonly float defaultCameraDistance = 8.5f;

    /// <summary>
    /// Camera the effects act on; it stays null until the first OnUpdate that finds a Camera.main.
    /// </summary>
    private Camera refCamera;

    /// <summary>
    /// While true, CallShake, CallZoom and CallFade return without starting anything.
    /// </summary>
    private bool isBoarding;

    public OptionControlSettingWindow.CameraShakeType ShakeScaleType;

    /// <summary>
    /// startTime and endTime are measured on elapsedTime, which restarts at zero for each shake, so
    /// startTime acts as a delay and endTime as delay plus duration.
    /// </summary>
    private struct ShakeParam
    {
        public float elapsedTime;

        public float startTime;

        public float endTime;

        /// <summary>
        /// A quarter of one vertical cycle, kept above zero so the modulo in OnUpdate never has a
        /// zero divisor.
        /// </summary>
        public float vInterval;

        public float hInterval;

        public bool isShaking;

        /// <summary>
        /// False only while a non-replaceable shake runs; InitShake and FinalizeShake set it back
        /// to true, so the idle state counts as replaceable.
        /// </summary>
        public bool allowOverwrite;

        public bool usePlaybackRate;

        public int linkedCameraShakeID;

        public AnimationCurve vAnim;

        public AnimationCurve hAnim;
    }
    private CameraEffectController.ShakeParam shakeParam;

    /// <summary>
    /// curve is evaluated at elapsedTime, which starts at zero on each CallZoom, and endTime is on
    /// that same scale, while startTime holds Time.time.
    /// </summary>
    private struct ZoomParam
    {
        public float startTime;

        public float endTime;

        public AnimationCurve curve;

        public bool isZooming;

        public int linkedCameraZoomID;

        public float elapsedTime;

        public bool usePlaybackRate;
    }
    private CameraEffectController.ZoomParam zoomParam;

    private GameObject fadeScreen;

    private readonly Color fadeColor = new Color(0.0f, 0.0f, 0.0f, 0.8f);

    private CameraEffectController.FadeParam fadeParam;
    private TweenTintColor fadeOutTween;
    private TweenTintColor fadeInTween;

    /// <summary>
    /// Multiplies deltaTime for effects started with usePlaybackRate, including ones already
    /// running; at 0.5, one second of effect time takes two real seconds.
    /// </summary>
    private float playbackRate = 1.0f;

    /// <summary>
    /// Amplitude multipliers indexed by ShakeScaleType minus one, so any scale type that reaches
    /// CallShake must have an int value from 1 to 4.
    /// </summary>
    private float[] shakeScaleValues = {0.1f, 0.5f, 0.8f, 1.0f};

    public CameraEffectController()
    {

    }

    // スキルのエフェクトが再生中かどうか
    public bool IsPlayingSkillEffect
    {
        get
        {
            // True while a non-replaceable shake or any zoom runs; CallShake uses it to drop
            // replaceable shakes during these.
            return !this.shakeParam.allowOverwrite || this.zoomParam.isZooming;
        }
    }

    // シェイク中かどうか
    public bool IsShaking
    {
        get
        {
            return this.shakeParam.isShaking;
        }
    }

    // 揺れの初期化
    private void InitShake()
    {
        // カメラの振れ幅の倍率を取得
        ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find("CAMERA_SHAKE_SIZE");
        if (element != null) {
            // Only the first four configured values are used; float.Parse throws if an entry is
            // not a valid number.
            for (int i = 0; i < element.value.Length; ++i) {
                if (i >= shakeScaleValues.Length) {
                    break;
                }
                shakeScaleValues[i] = float.Parse(element.value[i], CultureInfo.InvariantCulture);
            }
        }
        this.ShakeScaleType = (OptionControlSettingWindow.CameraShakeType)PlayerPrefs.GetInt("SettingCameraShake", (int)OptionControlSettingWindow.CameraShakeType.SMALL);
        shakeParam.isShaking = false;
        shakeParam.allowOverwrite = true;
        shakeParam.linkedCameraShakeID = 0;
    }

    // カメラの揺れを呼び出す(CameraShakeElement)
    public void CallShake(CameraShakeElement element, bool allowOverwrite, bool usePlaybackRate)
    {
        if (element == null) return;
        this.CallShake(element.startTime, element.existTime, element.verticalAmp, element.verticalInterval, element.horizontalAmp, element.horizontalInterval, element.linkedCameraShakeID, allowOverwrite, usePlaybackRate);
    }

    // カメラの揺れを呼び出す
    //   startTime           : 発生タイミング
    //   existTime           : 発生時間
    //   vamp                : 垂直方向の最大振幅
    //   vinterval           : 垂直方向の間隔
    //   hamp                : 水平方向の最大振幅
    //   hinterval           : 水平方向の間隔
    //   allowOverwrite      : 揺れの途中で別のシェイクに入れ替わるかどうか
    //   linkedCameraShakeID : 連動させるカメラシェイクのID
    public void CallShake(float startTime, float existTime, float vamp, float vinterval, float hamp, float hinterval, int linkedCameraShakeID, bool allowOverwrite, bool usePlaybackRate)
    {
        // A shake that returns here leaves the current shake state untouched.
        if (this.ShakeScaleType == OptionControlSettingWindow.CameraShakeType.NONE) {
            return;
        }
        if (this.isBoarding) {
            return;
        }
        // 入れ替えを許可しない揺れの途中なら呼び出さない
        if (!shakeParam.allowOverwrite) {
            return;
        }
        // 入れ替え可能な揺れはスキルのエフェクト再生中には呼び出さない
        if (allowOverwrite && this.IsPlayingSkillEffect) {
            return;
        }
        // 振れ幅の倍率
        float shakeScale = shakeScaleValues[(int)ShakeScaleType - 1];
        // Only the stored intervals are clamped; the curves below are built from the values as
        // passed.
        shakeParam.vInterval = vinterval > 0.0f ? vinterval : 0.001f;
        shakeParam.hInterval = hinterval > 0.0f ? hinterval : 0.001f;

        vamp = vamp * shakeScale;
        hamp = hamp * shakeScale;

        // One full cycle spans four intervals: zero, +amp, zero, -amp, zero. For example, vamp 2
        // with scale 0.5 and vinterval 0.05 peaks at 1 degree after 0.05 seconds and repeats every
        // 0.2 seconds.
        AnimationCurve vAnim = new AnimationCurve(new Keyframe[] {
            new Keyframe(0.0f, 0.0f),
            new Keyframe(vinterval, vamp),
            new Keyframe(vinterval * 2.0f, 0.0f),
            new Keyframe(vinterval * 3.0f, -vamp),
            new Keyframe(vinterval * 4.0f, 0.0f)
        });
        AnimationCurve hAnim = new AnimationCurve(new Keyframe[] {
            new Keyframe(0.0f, 0.0f),
            new Keyframe(hinterval, hamp),
            new Keyframe(hinterval * 2.0f, 0.0f),
            new Keyframe(hinterval * 3.0f, -hamp),
            new Keyframe(hinterval * 4.0f, 0.0f)
        });

        // elapsedTime restarts here, so a new shake replaces any running one from its own start.
        shakeParam.elapsedTime = 0.0f;
        shakeParam.startTime = startTime;
        shakeParam.endTime = startTime + existTime;
        shakeParam.vAnim = vAnim;
        shakeParam.hAnim = hAnim;
        shakeParam.isShaking = true;
        shakeParam.linkedCameraShakeID = linkedCameraShakeID;
        // A false value blocks every later CallShake until this shake ends; OnUpdate finalizes
        // first, so a chained shake started with false still passes the guards.
        shakeParam.allowOverwrite = allowOverwrite;
        shakeParam.usePlaybackRate = usePlaybackRate;
    }

    // シェイクの終了
    private void FinalizeShake()
    {
        // Restores the idle state, including allowOverwrite true, so new shakes are accepted
        // again.
        shakeParam.startTime = 0.0f;
        shakeParam.endTime = 0.0f;
        shakeParam.isShaking = false;
        shakeParam.allowOverwrite = true;
        shakeParam.linkedCameraShakeID = 0;
    }

    // ズーム中かどうか
    public bool IsZooming
    {
        get
        {
            return this.zoomParam.isZooming;
        }
    }

    // ズームの初期化
    private void InitZoom()
    {
        this.zoomParam.isZooming = false;
    }

    // カメラのズームを呼び出す(CameraZoomElement)
    public void CallZoom(CameraZoomElement element, float startDistance, bool usePlaybackRate)
    {
        if (element == null) return;
        // The element's distance is how far to move in: a startDistance of 8.5 and a distance of 3
        // zoom to 5.5.
        this.CallZoom(element.startTime, element.existTime, startDistance, startDistance - element.distance, element.linkedCameraZoomID, usePlaybackRate);
    }

    // カメラのズームを呼び出す
    // startVal            : 最初のカメラの距離
    // endVal              : 最終的なカメラの距離
    // linkedCameraZoomID  : 連動させるカメラズームのID
    public void CallZoom(float startTime, float existTime, float startVal, float endVal, int linkedCameraZoomID, bool usePlaybackRate)
    {
        if (this.isBoarding)
        {
            return;
        }

        // ズーム中なら呼び出さない
        if (this.zoomParam.isZooming)
        {
            return;
        }
        // The curve runs from startVal at startTime to endVal at startTime + existTime on the
        // zoom's own elapsed-time scale, so startTime acts as a delay.
        AnimationCurve curve = AnimationCurve.Linear(startTime, startVal,
            startTime + existTime, endVal);
        this.zoomParam.curve = curve;
        this.zoomParam.isZooming = true;
        this.zoomParam.startTime = Time.time;
        // Completion is checked against the curve's end, not against startTime above.
        this.zoomParam.endTime = startTime + existTime;
        this.zoomParam.linkedCameraZoomID = linkedCameraZoomID;
        this.zoomParam.elapsedTime = 0.0f;
        this.zoomParam.usePlaybackRate = usePlaybackRate;
    }

    // ズームの終了処理
    private void FinalizeZoom()
    {
        this.zoomParam.curve = null;
        this.zoomParam.isZooming = false;
        this.zoomParam.startTime = 0.0f;
        this.zoomParam.endTime = 0.0f;
        this.zoomParam.linkedCameraZoomID = 0;
    }

    // フェード中かどうか
    public bool IsFadeing
    {
        get
        {
            return this.fadeParam.isFadeing;
        }
    }

    // フェードの初期化
    private void InitFade()
    {
        this.fadeParam.state = FadeState.Ready;
        this.fadeParam.isFadeing = false;
    }

    // フェード用スクリーンの作成
    private bool CreateFadeScreen(Camera useCamera)
    {
        if (useCamera == null)
        {
            // カメラがNULLの場合は作成しない
            return false;
        }
        // If the prefab is missing, nothing is created, and each later CallFade tries the load
        // again.
        UnityEngine.Object o = Resources.Load("Prefabs/Avatar/FadeScreen");
        if (o)
        {
            this.fadeScreen = UnityEngine.Object.Instantiate(o, useCamera.transform) as GameObject;
            // Placing the screen just past the near clip plane and scaling it to the pixel size
            // makes it cover the whole view.
            this.fadeScreen.transform.localPosition = new Vector3(0, 0, useCamera.nearClipPlane + 0.01f);
            this.fadeScreen.transform.localScale = new Vector3(useCamera.scaledPixelWidth, useCamera.scaledPixelHeight, 0);
            this.fadeScreen.SetActive(false);
            // Both tweens share the screen; fade-out goes from clear to fadeColor, fade-in does
            // the reverse, and both stay disabled until a fade plays.
            this.fadeOutTween = TweenTintColor.createTintTween(this.fadeScreen, fadeTime, Color.clear, fadeColor);
            this.fadeInTween = TweenTintColor.createTintTween(this.fadeScreen, fadeTime, fadeColor, Color.clear);
            this.fadeOutTween.enabled = false;
            this.fadeInTween.enabled = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    // カメラのフェードを呼び出す
    public void CallFade(float existTime, bool usePlaybackRate)
    {
        if (this.isBoarding)
        {
            return;
        }

        // フェード用スクリーンの作成
        if (fadeScreen == null)
        {
            // refCamera is null before the first OnUpdate that finds a camera, so a fade requested
            // earlier does nothing.
            if (!CreateFadeScreen(this.refCamera))
            {
                // フェード用スクリーンが作れなかったらイン、アウトそれぞれの状態推移に入らない
                return;
            }
            // Starts the new screen hidden and in Ready so the branch below begins a fresh fade.
            FinalizeFade();
        }

        // Ready starts a fade-out; the tween's duration, from and to are restored here because the
        // reversal below changes them.
        if (this.fadeParam.state == FadeState.Ready)
        {
            this.fadeOutTween.duration = fadeTime;
            this.fadeOutTween.from = Color.clear;
            this.fadeOutTween.to = fadeColor;
            this.fadeParam.state = FadeState.Out;
            this.fadeScreen.SetActive(true);

            this.fadeParam.existTime = existTime;
            this.fadeParam.startTime = Time.time;
            this.fadeParam.isFadeing = true;
            this.fadeInTween.Reset(false);
            this.fadeOutTween.Reset(false);
            this.fadeOutTween.Play(true);

            this.fadeParam.usePlaybackRate = usePlaybackRate;

            // Ｚ値を最大にしてもＧＵＩの後ろに描画されてしまうのでRenderQueueをＧＵＩよりも大きくしておく
            SceneManager.mobManager.SetRenderQueue(3105);
            SceneManager.npcManager.SetRenderQueue(3105);
            SceneManager.opcManager.SetRenderQueue(3105);
            PlayerController.inst.SetRenderQueue(3105);
        }
        else
        {
            // フェード中の場合は表示時間を更新する
            this.fadeParam.existTime = existTime;
            // A repeated call extends the fade rather than restarting it; the time since the
            // current phase began is measured before startTime is reset.
            float fadeElapsedTime = Time.time - this.fadeParam.startTime;
            if (this.fadeParam.state == FadeState.Out)
            {
                // A fade-out in progress keeps running, and the new existTime takes effect once
                // Stay begins.
                return;
            }
            // Restarts the Stay timer so Stay lasts the full new existTime from now.
            this.fadeParam.startTime = Time.time;
            this.fadeParam.elapsedTime = Time.time;
            if (this.fadeParam.state != FadeState.In)
            {
                return;
            }

            // フェードイン中なら現在の色から再度フェードアウトさせる
            this.fadeParam.state = FadeState.Out;
            // Reversing takes as long as the fade-in has run: with fadeTime 0.5 and a call 0.2
            // seconds into fade-in, the screen darkens from its current tint over 0.2 seconds,
            // while OnUpdate keeps the Out state for a full fadeTime.
            this.fadeOutTween.duration = fadeElapsedTime;
            this.fadeOutTween.from = this.fadeInTween.color;
            this.fadeOutTween.to = fadeColor;
            this.fadeInTween.enabled = false;
            this.fadeOutTween.Reset(false);
            this.fadeOutTween.Play(true);
        }
    }

    // フェードの終了
    private void FinalizeFade()
    {
        // The tweens exist only with the screen, so they are reset only when it exists.
        if (this.fadeScreen != null)
        {
            this.fadeInTween.Reset(false);
            this.fadeOutTween.Reset(false);
            this.fadeScreen.SetActive(false);
            fadeParam.startTime = 0.0f;
        }
        fadeParam.existTime = 0.0f;
        fadeParam.isFadeing = false;
        fadeParam.state = FadeState.Ready;
        // Always restores render queues, even if no fade screen was ever created.
        ResetRenderQueue();
    }

    // RenderQueueを元に戻す
    public void ResetRenderQueue()
    {
        SceneManager.mobManager.ResetRenderQueue();
        SceneManager.npcManager.ResetRenderQueue();
        SceneManager.opcManager.ResetRenderQueue();
        // The player object is reset only when it exists.
        if (PlayerController.inst != null) PlayerController.inst.ResetRenderQueue();
    }

    // 初期化
    public void Awake()
    {
        // Reads the three timing constants before InitShake, which reads its own shake scale
        // values and the player's saved shake setting.
        this.isBoarding = false;

        // フェードの初期化
        InitFade();
        ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find("CAMERA_SHAKE_FADE_TIME");
        // value[0] is used when the constant exists; float.Parse throws on text that is not a
        // number.
        fadeTime = element != null ? float.Parse(element.value[0], CultureInfo.InvariantCulture) : defaultFadeTime;
        element = GlobalResources.GLOBAL_RESOURCES.constData.Find("CAMERA_SHAKE_RETURN_TIME");
        zoomReturnTime = element != null ? float.Parse(element.value[0], CultureInfo.InvariantCulture) : defaultZoomReturnTime;
        element = GlobalResources.GLOBAL_RESOURCES.constData.Find("CAMERA_ZOOM_MIN_DISTANCE");
        zoomMinDistance = element != null ? float.Parse(element.value[0], CultureInfo.InvariantCulture) : defaultZoomMinDistance;

        // 揺れの初期化
        InitShake();

        // ズームの初期化
        InitZoom();
    }

    // 更新
    public void OnUpdate()
    {
        // Without a Camera.main nothing advances, and the camera is left unmodified for that
        // frame.
        Camera cur_refCamera = Camera.main;
        if (cur_refCamera == null)
        {
            return;
        }
        // The first camera found, and any later change, clears all running effects.
        if (this.refCamera != cur_refCamera)
        {
            ChangeCamera(cur_refCamera);
        }

        Transform cameraTransform = this.refCamera.transform;

        // フェードの更新
        if (this.IsFadeing)
        {
            // Out and In compare unscaled Time.time with fadeTime; only Stay uses playbackRate.
            FadeState state = this.fadeParam.state;
            if (state == FadeState.Out)
            {
                if (UnityEngine.Time.time >= this.fadeParam.startTime + fadeTime)
                {
                    this.fadeParam.state = FadeState.Stay;
                    this.fadeParam.startTime = UnityEngine.Time.time;
                    this.fadeParam.elapsedTime = UnityEngine.Time.time;
                }
            }
            else if (state == FadeState.Stay)
            {
                // For example, with existTime 1 and playbackRate 2, Stay ends after about 0.5 real
                // seconds.
                this.fadeParam.elapsedTime += Time.deltaTime * (this.fadeParam.usePlaybackRate ? playbackRate : 1.0f);
                if (this.fadeParam.elapsedTime >= this.fadeParam.startTime + this.fadeParam.existTime)
                {
                    this.fadeParam.state = FadeState.In;
                    this.fadeParam.startTime = UnityEngine.Time.time;
                    this.fadeInTween.Reset(false);
                    this.fadeInTween.Play(true);
                }
            }
            else if (state == FadeState.In)
            {
                // Once the fade-in time has passed, FinalizeFade hides the screen and restores
                // render queues.
                if (UnityEngine.Time.time >= this.fadeParam.startTime + fadeTime)
                {
                    this.fadeParam.state = FadeState.Ready;
                    FinalizeFade();
                }
            }
        }

        // The camera is changed only while a shake or zoom is active; it moves forward to the
        // pivot, rotates there, then moves back by the possibly zoomed distance.
        if (this.IsShaking || this.IsZooming)
        {
            // エフェクトの更新
            float currentCameraDistance = PlayerCamera.inst != null ? PlayerCamera.inst.Distance : defaultCameraDistance;
            // Without a zoom, the camera moves back by the same distance, so only the shake
            // rotation changes it.
            float cameraDistance = currentCameraDistance;

            // カメラを注視点の位置まで移動させる
            cameraTransform.Translate(Vector3.forward * cameraDistance);

            // ズームの更新
            if (this.IsZooming)
            {
                // The curve is read on the zoom's own time scale, and the minimum distance is
                // applied to every value.
                this.zoomParam.elapsedTime += Time.deltaTime * (this.zoomParam.usePlaybackRate ? playbackRate : 1.0f);
                cameraDistance = this.zoomParam.curve.Evaluate(this.zoomParam.elapsedTime);

                // 最短距離
                if (cameraDistance <= zoomMinDistance)
                {
                    cameraDistance = zoomMinDistance;
                }

                // The state is cleared before chaining, so the next CallZoom is not rejected as
                // already zooming. A linked element continues from the clamped distance.
                // Otherwise, unless this was the return zoom with ID -1, a zoom back to the pivot
                // distance starts; this also happens for ID 0 and for IDs not found.
                if (this.zoomParam.elapsedTime >= this.zoomParam.endTime)
                {
                    int zoomId = this.zoomParam.linkedCameraZoomID;
                    bool zoomPlaybackRate = this.zoomParam.usePlaybackRate;
                    this.FinalizeZoom();

                    CameraZoomElement zoomElement = null;
                    if (zoomId > 0)
                    {
                        zoomElement = GlobalResources.GLOBAL_RESOURCES.cameraZoomData.find(zoomId);
                    }
                    if (zoomElement != null)
                    {
                        // 連動する続きのズームを呼び出す
                        this.CallZoom(zoomElement, cameraDistance, zoomPlaybackRate);
                    }
                    else if (zoomId != -1)
                    {
                        // 元の距離に戻すズームを呼び出す
                        this.CallZoom(0.0f, defaultZoomReturnTime, cameraDistance, currentCameraDistance, -1, false);
                    }
                }
            }

            // シェイクの更新
            if (this.IsShaking)
            {
                // Offsets stay zero until the shake's delay has passed; vAnim turns the camera
                // about its X axis and hAnim about its Y axis.
                float cameraXTent = 0.0f;
                float cameraYTent = 0.0f;
                shakeParam.elapsedTime += Time.deltaTime * (shakeParam.usePlaybackRate ? playbackRate : 1.0f);
                if (shakeParam.elapsedTime >= shakeParam.startTime)
                {
                    float diff = shakeParam.elapsedTime - shakeParam.startTime;
                    // The modulo loops the cycle for the whole duration: with interval 0.05, a
                    // diff of 0.27 reads the curve at 0.07, between the peak and the zero.
                    cameraXTent = this.shakeParam.vAnim.Evaluate(diff % (this.shakeParam.vInterval * 4.0f));
                    cameraYTent = this.shakeParam.hAnim.Evaluate(diff % (this.shakeParam.hInterval * 4.0f));
                }
                // The offset from this frame is still applied after the shake ends, and any linked
                // shake is chained as non-replaceable.
                if (shakeParam.elapsedTime >= shakeParam.endTime)
                {
                    int shakeId = shakeParam.linkedCameraShakeID;
                    bool shakePlaybackRate = shakeParam.usePlaybackRate;
                    this.FinalizeShake();

                    CameraShakeElement shakeElement = null;
                    if (shakeId > 0)
                    {
                        shakeElement = GlobalResources.GLOBAL_RESOURCES.cameraShakeData.find(shakeId);
                    }
                    if (shakeElement != null)
                    {
                        // 連動する続きのシェイクを呼び出す
                        this.CallShake(shakeElement, false, shakePlaybackRate);
                    }
                }

                // 最終的なシェイクを適用する
                cameraTransform.Rotate(cameraXTent, cameraYTent, 0.0f);
            }

            // 最終的なカメラの距離を適用
            cameraTransform.Translate(Vector3.back * cameraDistance);
        }
    }

    /// <summary>
    /// Clears effects, which restores render queues, then destroys the overlay this component
    /// created.
    /// </summary>
    void OnDestroy()
    {
        CleanEffect();
        if (this.fadeScreen != null)
        {
            UnityEngine.Object.Destroy(this.fadeScreen);
            this.fadeScreen = null;
        }
    }

    private void ChangeCamera(Camera useCamera)
    {
        // Takes Camera.main again instead of the argument; the two match when called from
        // OnUpdate.
        this.refCamera = Camera.main;
        CleanEffect();
    }

    private void CleanEffect()
    {
        // Finalizes only the effects that are active.
        if (this.IsShaking)
        {
            this.FinalizeShake();
        }
        if (this.IsZooming)
        {
            this.FinalizeZoom();
        }
        if (this.IsFadeing)
        {
            this.FinalizeFade();
        }
    }

    public void Boarding()
    {
        // Clears effects first, because new calls are ignored while boarding.
        CleanEffect();
        this.isBoarding = true;
    }

    public void Deplaning()
    {
        // Only allows new effects again; nothing cleared by Boarding is restored.
        this.isBoarding = false;
    }

    public void SetPlaybackRate(float rate)
    {
        // No range check is made; a rate of zero freezes effects that use it.
        this.playbackRate = rate;
    }
}
