/*
 * A UI panel that loads a pet model from an asset bundle under a model root, places and scales it,
 * swaps its material's shader, and lets the user turn and zoom it. Create builds the panel and
 * calls Init, which runs InitTask as a coroutine. InitTask destroys any earlier model and
 * material, waits for the load, then applies the pet's preview settings to the camera, viewport
 * size and zoom limits. Each LateUpdate turns the model by touch drag, auto-rotation, keys or pad,
 * and zooms by pinch, keys or mouse wheel, always clamped to those limits.
 */
using UnityEngine;

public class PetViewer : UiPanelControl
{
	public static readonly Vector3	MODEL_SCALE   = new Vector3(800.0f, 800.0f, 800.0f);
	public static readonly float    EFFECT_SCALE  = 2.0f;

	// uiViewport用ズーム倍率
	// 1.6 を基準にしているので、これらの値は実装始める前の値とは微妙に誤差あり
	private static readonly float ZOOMIN_COEFFICIENT  = 0.5f;
	private static readonly float ZOOMOUT_COEFFICIENT = 2.0f;
	/// <summary>
	/// Overwritten in InitTask as the default viewport size times the coefficients. With a default
	/// of 1.6 the limits become 0.8 and 3.2. A smaller fullSize zooms in.
	/// </summary>
	private        float          m_ZoomInLimit       = 1.0f;
	private        float          m_ZoomOutLimit      = 2.0f;

	readonly Vector3 DefaultModelRotation	= new Vector3(0, 20, 0);
    float            DefalutViewpotSize     = 1.6f;
	/// <summary>
	/// Marks that no finger currently owns the drag rotation.
	/// </summary>
	const int INVALID_FINGER_ID             = -255;

	[SerializeField]float				m_RotSpeed;
	[SerializeField]protected string	m_ModelPath;
	[SerializeField]Camera				m_Camera;
	[SerializeField]protected GameObject	m_ModelRoot;
	[SerializeField]UIViewport			m_ViewPort;     // UIの描画空間を参照する場合に使用するカメラのビューポート
	[SerializeField]UIViewport			m_UIViewPort;   // 描画空間のカメラビューポート
	[SerializeField]Camera				m_UICamera;		// 元のUIカメラ

	[SerializeField]bool                m_enableZoom;   // 画面引き寄せ可能かのフラグ

	[SerializeField]UILabel				m_resetButtonLabel;

	TouchManager	m_TouchMane;

	protected GameObject		m_Model;
	protected Animation			m_AnimCom;
	protected Material			m_Mat;
	int							m_FingerID;
	bool						m_IsTouchRot;
    protected bool              m_isLoadModel;

    bool                        m_isPinch;

    /// <summary>
    /// Nullable so the player quality setting is read once, on the first isLowGraphic access, and
    /// then cached.
    /// </summary>
    private GraphicsQualityDetailAccess.DETAIL_CATEGORY? gQuality;

	public bool IsLoadModel {
		get { return m_isLoadModel; }
	}

	public bool EnableAutoRotate { get; set; }

	public GameObject ModelRoot {
		get { return m_ModelRoot; }
	}

	public GameObject Model {
		get { return m_Model; }
	}

	public bool EnableModel
	{
		// The setter does nothing when no model exists. It also shows or hides the UI camera
		// together with the model.
		get{ return m_Model!=null && m_Model.gameObject.activeSelf; }
		set
		{
			if( m_Model!=null )
			{
				m_Model.gameObject.SetActive(value);
				if( m_UICamera != null )
					m_UICamera.gameObject.SetActive(value);
			}
		}
	}

	protected bool isLowGraphic
	{
		get
		{
			if (!gQuality.HasValue) gQuality = SceneManager.inst.GQAccess_Current.player;
			return gQuality.Value != GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// With a UI camera, that camera stays hidden until a model loads. Without one, the
		// TouchManager is looked up, so RotateTouch can only turn the model in that setup.
		if( m_UICamera != null )
		{
			m_UICamera.gameObject.SetActive(false);
			m_ViewPort.sourceCamera = UICamera.mainCamera;
			if( m_UIViewPort!=null )
				m_UIViewPort.sourceCamera = UICamera.mainCamera;
		}else{
			m_TouchMane = CommonUtilBase.FindUnityComponent<TouchManager>();
		}

		m_RotSpeed		= 36.0f;
		EnableAutoRotate= false;
		m_FingerID		= INVALID_FINGER_ID;

		//モデルの位置移動
		m_IsTouchRot	= false;
		m_ModelRoot.transform.parent.position=new Vector3(0, -6553600.0f, 0);
	}

	/// <summary>
	/// ペットビューワー作成
	/// </summary>
	public static PetViewer Create(PetsElement petsElement)
	{
		// Returns null when the UI object cannot be created. Loading runs in a coroutine, so the
		// model is not yet present when this returns.
		GameObject	windowObject	= CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "petviewer", false);
		PetViewer viewer	= null;
		if (windowObject != null)
		{
			viewer = windowObject.GetComponent<PetViewer>();
			viewer.Init( petsElement );
		}

		return viewer;
	}

	void Start()
	{
		if (m_resetButtonLabel != null)
		{
			m_resetButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.UNIT_ROTATION_RESET );
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(PetsElement petsElement)
	{
		StartCoroutine( InitTask(petsElement) );
	}

	/// <summary>
	/// 初期化タスク
	/// </summary>
	public virtual System.Collections.IEnumerator InitTask(PetsElement petsElement)
	{
		if( m_UICamera != null )
			m_UICamera.gameObject.SetActive(false);

		// Keeps a hidden viewer hidden after a reload. With no earlier model, the new one is
		// shown.
		bool isModelActive = true;
		if( m_Model!=null )
		{
			isModelActive = m_Model.gameObject.activeSelf;
			if( m_Mat!=null )
				Destroy(m_Mat);
			Destroy(m_Model);
		}

        m_Model = null;
        m_Mat = null;
        m_isLoadModel = false;

		m_ViewPort.sourceCamera = UICamera.mainCamera;
		if (m_UIViewPort != null)
			m_UIViewPort.sourceCamera = UICamera.mainCamera;

		// Any graphics quality below HIGHEST loads the low model path.
		m_ModelPath= isLowGraphic ? petsElement.FullLowModelPath : petsElement.FullModelPath;

        // ロード開始
        string err_text = string.Empty;
        UnityEngine.Object resObj = null;
        m_isLoadModel = true;

        // The callback stores the asset. If it is null, m_Model stays null, but the camera and
        // zoom settings below are still applied.
        yield return AssetBundleManager.LoadResourceStart(
            (errorText, asset) => { err_text = errorText;    resObj = asset; },
            m_ModelPath,
            AssetBundleManager.UnloadTiming.SceneLoad,
            AssetBundleManager.LOAD_PRIORITY.NORMAL);

		if (resObj != null) m_Model = Instantiate(resObj) as GameObject;

		if( m_UICamera != null )
			m_UICamera.gameObject.SetActive(true);

		if (m_Model != null)
		{
			m_Model.transform.parent = m_ModelRoot.transform;

			//位置設定
			m_Model.transform.localPosition = Vector3.zero;
            m_Model.transform.localEulerAngles= DefaultModelRotation;
			m_Model.transform.localScale	  = PetViewer.MODEL_SCALE;

			m_AnimCom = m_Model.GetComponent<Animation>();

			// シェーダーを置き換え
			ShaderChange();
		}

		{
			// ペットデータの読み込み
			PreviewSettingElement prwDat = GlobalResources.GLOBAL_RESOURCES.previewSettingData.Find(petsElement.preview_setting);
			m_Camera.transform.localPosition = prwDat.camera_position;
			// view_size is scaled by 0.01, so 160 gives a default size of 1.6.
			DefalutViewpotSize = prwDat.view_size*0.01f;
			m_ViewPort.fullSize = DefalutViewpotSize;

			m_ZoomInLimit  = DefalutViewpotSize*ZOOMIN_COEFFICIENT;
			m_ZoomOutLimit = DefalutViewpotSize*ZOOMOUT_COEFFICIENT;
		}

        // Also re-enables the UI camera, but only when a model was created.
        EnableModel = isModelActive;

		ParticleSystem particleC = gameObject.GetComponentInChildren<ParticleSystem>();
        if (particleC != null)
		{
			// Scales the first ParticleSystem found under this panel. For example, a start size of
			// 0.5 becomes 1.0.
			particleC.startSize = particleC.startSize * EFFECT_SCALE;
		}

        yield break;
    }
    /// <summary>
    /// ペットのシェーダーを変更
    /// </summary>
    protected virtual void ShaderChange()
	{
        // The model is activated temporarily so that GetComponentInChildren, which skips inactive
        // objects by default, can find its renderers.
        bool isModelActive = EnableModel;
        EnableModel = true;

		SkinnedMeshRenderer sKMesh = m_Model.GetComponentInChildren<SkinnedMeshRenderer>();
		MeshRenderer mesh		   = m_Model.GetComponentInChildren<MeshRenderer>();
		// A skinned mesh takes priority, and only one renderer's material is replaced. A copy is
		// made so the bundle's shared material is left untouched. The copy is owned by m_Mat and
		// destroyed later.
		if( sKMesh != null || mesh != null )
		{
			if( sKMesh != null )
			{
                m_Mat = new Material(sKMesh.sharedMaterial);
      			m_Mat.shader = avatargen.shaders.GetPrevModelShader( m_Mat.shader.name );
                sKMesh.sharedMaterial = m_Mat;
			}
			else
			{
                m_Mat = new Material(mesh.sharedMaterial);
				m_Mat.shader = avatargen.shaders.GetPrevModelShader( m_Mat.shader.name );
                mesh.sharedMaterial = m_Mat;
			}
		}

        EnableModel = isModelActive;
	}

	/// <summary>
	/// Rotation needs a model. The zoom methods run every frame and do their own checks.
	/// </summary>
	protected override void LateUpdate()
	{
		if( m_Model != null )
		{
			RotateModel();
			RotateModelKey();
		}

		PinchZoom();
		ZoomModelKey();
	}

	void RotateModel()
	{
		// TouchCheck can claim a finger and rotation still runs in that same frame. After that,
		// only the release check runs until TouchManager no longer lists the finger id.
		if( m_IsTouchRot )
		{
			ReleaseTouchCheck();
		}else{
			TouchCheck();
			if( EnableAutoRotate )
			{
				// Turns m_RotSpeed degrees per second around the vertical axis, so 36 gives one
				// full turn every 10 seconds.
				m_Model.transform.forward = Quaternion.Euler(0.0f, m_RotSpeed * Time.deltaTime, 0.0f) * m_Model.transform.forward;
			}else{
				RotateTouch();
			}
		}
	}

	void RotateTouch()
	{
		if(m_TouchMane != null)
		{
			float	rot	= 0.0f;
			// A drag across the full screen width equals one full turn. For example, 100 px on a
			// 1000 px wide screen turns the model 36 degrees, applied with a negated sign.
			rot	= 360.0f * (m_TouchMane.deltaMousePos.x / Screen.width);
			m_Model.transform.Rotate(Vector3.up, -rot);
		}
	}

	void TouchCheck()
	{
		for(int i=0; i<Input.touchCount; i++)
		{
            var touch = Input.GetTouch(i);
			// The first held touch inside the camera's viewport wins. Ended or canceled touches
			// are ignored.
			if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				if (IsTouchCameraViewPort(touch.position))
				{
					m_IsTouchRot= true;
					m_FingerID	= touch.fingerId;
					TouchManager.AddUsedFingerId(m_FingerID);
					break;
				}
			}
		}
	}

	void ReleaseTouchCheck()
	{
		if(!TouchManager.ContainsFingerId(m_FingerID))
		{
			m_IsTouchRot 	= false;
			m_FingerID      = INVALID_FINGER_ID;
		}
	}

	bool IsTouchCameraViewPort(Vector2 in_touchPos)
	{
		if(m_Camera != null)
		{
			// Bounds are inclusive on 0 to 1 in viewport space. Without a camera every point is
			// rejected, which disables pinch start and wheel zoom.
			Vector3	vp =  m_Camera.ScreenToViewportPoint( new Vector3( in_touchPos.x, in_touchPos.y, 0 ) );
			if( vp.x < 0 || vp.x > 1 || vp.y < 0 || vp.y > 1)
				return false;
			return true;
		}
		return false;
	}


	/// <summary>
	/// Clears the model and its path but keeps the viewer. The material copy is destroyed even when
	/// no model exists.
	/// </summary>
	public void DestroyModel()
	{
		if( m_Model != null )
		{
			m_AnimCom = null;
			Destroy(m_Model);
			m_Model		 = null;
			m_ModelPath  = string.Empty;
		}

		if( m_Mat!=null )
			Destroy(m_Mat);
        m_Mat = null;
	}

	void RotateModelKey()
	{
		// K or stick up wins when both directions are held. The speed is 180 degrees per second.
		int rot;
		if( m_Model == null )
			rot = 0;
		else if( Input.GetKey(KeyCode.K) || PadController.inst.isDown(ControllerAnalogSticks.LEFTSTICK_UP) )
			rot = 1;
		else if( Input.GetKey(KeyCode.L) || PadController.inst.isDown(ControllerAnalogSticks.LEFTSTICK_DOWN) )
			rot = -1;
		else
			rot = 0;

		switch( rot )
		{
		case 1:
			m_Model.transform.Rotate(Vector3.up, 180.0f * Time.deltaTime);
			break;
		case -1:
			m_Model.transform.Rotate(Vector3.up, -180.0f * Time.deltaTime);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// The material copy made in ShaderChange is not a GameObject, so it is not destroyed with this
	/// panel and must be released here.
	/// </summary>
	void OnDestroy()
	{
        // Bundleから取得したMaterialを破棄
		if( m_Mat!=null )
			Destroy(m_Mat);
		m_Mat = null;
	}
	void ZoomModelKey()
	{
		if (!m_enableZoom) return;
		// 内部が nullのときは実行しない
		if( m_Model == null ) return;
		if( m_Camera == null ) return;

                
		// ---------- ズーム実処理 ----------

		const    string KEY_MOUSE_MIDDLE     = "Mouse ScrollWheel";        // マウスホイール
        const    float  ZOOM_MAX_SIZE        = 0.05f;

        // PC用
        if (Input.GetKey(KeyCode.I))
        {
            m_ViewPort.fullSize = Mathf.Clamp(m_ViewPort.fullSize - ZOOM_MAX_SIZE, m_ZoomInLimit, m_ZoomOutLimit);
        }
        else if (Input.GetKey(KeyCode.O))
        {
            m_ViewPort.fullSize = Mathf.Clamp(m_ViewPort.fullSize + ZOOM_MAX_SIZE, m_ZoomInLimit, m_ZoomOutLimit);
        }
        else if (IsTouchCameraViewPort(Input.mousePosition))
        {
            m_ViewPort.fullSize = Mathf.Clamp(m_ViewPort.fullSize + Input.GetAxis(KEY_MOUSE_MIDDLE), m_ZoomInLimit, m_ZoomOutLimit);
        }
	}


    /// <summary>
    /// 2本指ピンチでのズーム処理です
    /// </summary>
    void PinchZoom()
    {
        if (!m_enableZoom) { return; }

        // The change is proportional to the current size. For example, a diff of -20 px on a 1000
        // px tall screen with fullSize 1.6 gives 1.6 - 0.02 * 1.6 = 1.568 before clamping.
        if (updatePinchState())
        {
            // UIViewportのfullSizeを補正する
            m_ViewPort.fullSize = Mathf.Clamp(m_ViewPort.fullSize + GetPinchDistanceDiff() / Screen.height * m_ViewPort.fullSize, m_ZoomInLimit, m_ZoomOutLimit);
        }
    }

    /// <summary>
    /// m_isPinchの状態を更新します
    /// </summary>
    bool updatePinchState()
    {
        // Starting a pinch needs the first two touches inside the viewport. Once started, it
        // continues while two or more touches exist, wherever they are.
        if (m_isPinch)
        {
            // 切替が一瞬でも起こるとやっかいだが、まあこういうもんだということで
            m_isPinch = Input.touchCount >= 2;
        }
        else
        {
            m_isPinch = Input.touchCount >= 2
                     && IsTouchCameraViewPort(Input.GetTouch(0).position)
                     && IsTouchCameraViewPort(Input.GetTouch(1).position);
        }

        return m_isPinch;
    }

    /// <summary>
    /// 2本指ピンチによる指と指の距離の増減値を返します
    /// </summary>
    float GetPinchDistanceDiff()
    {
        float diff = 0.0f;

        // 2本指でしか使用できないため・・(フリック・ズーム・回転・パン操作が１本指なので現状はこの実装)
        if (Input.touchCount >= 2)
        {
            Touch touch1 = Input.GetTouch(0); // 指1情報
            Touch touch2 = Input.GetTouch(1); // 指2情報

            // タッチ1点目と2点目の1フレーム前の距離
            Vector2 prev1 = touch1.position - touch1.deltaPosition;
            Vector2 prev2 = touch2.position - touch2.deltaPosition;

            Vector2 prevV = prev1 - prev2;       // 1フレーム前の2点間のベクトル
            float   prevL = prevV.magnitude;     // 長さ(px)

            // タッチ1点目と2点目の現在のの距離
            Vector2 curV = touch1.position - touch2.position; // 現在の2点間のベクトル
            float   curL = curV.magnitude;                    // 長さ(px)

            // Fingers moving apart give a negative value, which shrinks fullSize and zooms in. For
            // example, 100 px becoming 120 px gives -20, which PinchZoom scales by the screen
            // height and the current fullSize before adding it and clamping.
            diff = prevL - curL;
        }

        return diff;
    }

    /// <summary>
    /// Reset only works while the model is active in the hierarchy. It sets the world rotation to
    /// the default angles and restores the default viewport size. Auto-rotation is left as it is.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string name = (component != null) ? component.name : null;

        if (name != null && name.Equals("ModelResetButton"))
        {
            if (m_Model == null || !m_Model.activeInHierarchy)
            {
                return;
            }
            // 初期値に戻す
            m_Model.transform.rotation = Quaternion.Euler(DefaultModelRotation);
            m_ViewPort.fullSize        = DefalutViewpotSize;
        }
    }
}
