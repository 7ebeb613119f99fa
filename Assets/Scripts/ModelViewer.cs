/*
 * Shows a 3D object through a dedicated preview camera inside a UI viewport region and lets the
 * user rotate it, move it vertically and dolly the camera in and out. Create loads the prefab and
 * wires the client, the viewport corners and the input collider, whose UiComponentControl routes
 * drag, scroll and click events back to the OnChild handlers. PreviewStart hands a callback to an
 * IPreviewStarter that supplies the object, and the object's starting transform is stored for
 * later resets. SetPreviewCameraInfo must run before zooming or resetting, because it records the
 * camera baseline and the dolly limits. Update ties camera visibility to the client and destroys
 * the viewer once the client is gone.
 */
using UnityEngine;

public class ModelViewer : UiPanelControl
{

	[SerializeField]
	private Camera m_preview_camera = null;
	[SerializeField]
	private UIViewport m_view_port = null;

	private GameObject m_preview_object = null;
	private GameObject m_client = null;
	private GameObject m_preview_collider = null;

	/// <summary>
	/// Running zoom offset along the camera's forward axis since the last reset, kept between
	/// dollyOutLimit (lower bound) and dollyInLimit (upper bound) by Dolly.
	/// </summary>
	private float dollyStatus = 0;
	private float dollyInLimit = 0;
	private float dollyOutLimit = 0;

    /// <summary>
	/// プレビューウィンドウのアクティブ状態です。falseの場合プレビューカメラが無効になります
    /// </summary>
	/// <value><c>true</c> if this instance is enabled preview; otherwise, <c>false</c>.</value>
	private bool m_is_enabled_preview = true;
	public bool is_enabled_preview{
        set{ m_is_enabled_preview = value; }
    }

	/// <summary>
	/// 最大ズームイン時のカメラ位置
	/// </summary>
	/// <value>The max dolly in position.</value>
	public Vector3 MaxDollyInPosition{ 
		get{ 
			// Baseline position offset by dollyInLimit along the camera's current forward
			// direction; Dolly snaps the camera here whenever dollyStatus would exceed the in
			// limit.
			return previewCameraInitialInfo.position + m_preview_camera.transform.forward * dollyInLimit;
		} 
	}
	/// <summary>
	/// 最大ズームアウト時のカメラ位置
	/// </summary>
	/// <value>The max dolly out position.</value>
	public Vector3 MaxDollyOutPosition{ 
		get{ 
			return previewCameraInitialInfo.position + m_preview_camera.transform.forward * dollyOutLimit;
		} 
	}

	/// <summary>
	/// Vertical drags may move the model at most this far above or below its initial local Y.
	/// </summary>
	private float limitYAxis = 5; //移動制限
	public float LimitYAxis{
        set{ limitYAxis = value; }
    }


	private static readonly string kResourcePath = "UIs/ModelViewer";

	/// <summary>
	/// Returns null when the prefab cannot be loaded or has no ModelViewer component; assigning
	/// preview_collider registers this viewer on that collider.
	/// </summary>
	public static ModelViewer Create(GameObject client, Transform top_left, Transform bottom_right, GameObject preview_collider){

		Object prefab = Resources.Load (kResourcePath);

		if (prefab) {
			ModelViewer viewer = ((GameObject) Instantiate (prefab)).GetComponent<ModelViewer> ();
			if (viewer != null) {
				viewer.client = client;
				viewer.SetViewportRect (top_left, bottom_right);
				viewer.preview_collider = preview_collider;

				return viewer;
			}
		}


		return null;
	}

	public GameObject client{ 
		set{ m_client = value; }
	}

	/// <summary>
	/// プレビューカメラの初期情報をセットする
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="eulerAngle">Euler angle.</param>
	/// <param name="isOrthographic">If set to <c>true</c> is orthographic.</param>
	/// <param name="fieldOfView">Field of view.</param>
	/// <param name="dollyInLimit">Dolly in limit.</param>
	/// <param name="dollyOutLimit">Dolly out limit.</param>
	public void SetPreviewCameraInfo( Vector3 position, Vector3 eulerAngle, bool isOrthographic, float fieldOfView, float dollyInLimit, float dollyOutLimit ){
		m_preview_camera.transform.localPosition = position;
		m_preview_camera.transform.eulerAngles = eulerAngle;
		m_preview_camera.orthographic = isOrthographic;
		m_preview_camera.fieldOfView = fieldOfView;

		{ //ズーム系
			// Snapshot is taken after the four settings are applied, so ResetCameraInfo restores
			// exactly these values.
			previewCameraInitialInfo = new PreviewCameraInfo( m_preview_camera );

			this.dollyInLimit = dollyInLimit;
			this.dollyOutLimit = dollyOutLimit;
		}


		// Also zeroes dollyStatus, so zooming restarts from the new baseline.
		ResetCameraInfo();
	}

	public void SetViewportRect(Transform top_left, Transform bottom_right){
		m_view_port.topLeft = top_left;
		m_view_port.bottomRight = bottom_right;
	}

	public GameObject preview_collider{ 
		set{ 
			m_preview_collider = value; 

			if (m_preview_collider) {
				
				// Moves the collider onto the UI layer and reuses an existing UiComponentControl
				// or adds one, then points it at this viewer so its input reaches the OnChild
				// handlers.
				m_preview_collider.layer = AvabelLayerMask.inst.UI;

				UiComponentControl control = m_preview_collider.GetComponent<UiComponentControl> ();

				if (control == null) {
					control = m_preview_collider.AddComponent<UiComponentControl> ();
				}
				control.panelControll = this;

			}
		}
	}

	public Camera preview_camera{ 
		get{ return m_preview_camera; }
	}

	public UIViewport viewport{ 
		get{ return m_view_port; }
	}

	void Start(){

		// If no UI Camera exists under the UI root path, the viewport's source camera is left
		// unchanged.
		GameObject ui_camera = GameObject.Find (GameConstants.UI_ROOT_PATH + "UI Camera");

		if (ui_camera) {
			m_view_port.sourceCamera = ui_camera.GetComponent<Camera> ();
		}

	}

	void Update(){


		// Unity's object comparison treats a destroyed client as false, so the viewer removes
		// itself once its client is destroyed or was never set.
		if (m_client) {

			// The camera renders only while the preview is enabled and the client is active; the
			// preview object is shown or hidden to match.
			m_preview_camera.enabled = m_is_enabled_preview && m_client.activeInHierarchy;

			if(m_preview_object){

				//プレビュー
				m_preview_object.SetActive( m_preview_camera.enabled );

			}



		} else {
			Destroy (gameObject);
		}


	}
	public void PreviewStart(IPreviewStarter preview_starter){
        // When the starter delivers an object, the previous one is cleared first, then the new
        // object and its transform snapshot replace it.
        preview_starter.PreviewStart(( preview_object ) => { 

			Clear ();

			m_preview_object = preview_object;

            previewModelInitialInfo = new PreviewModelInfo( m_preview_object.transform );
		}, this);
	}

	public void Clear(){

		if (m_preview_object) {

			// Material instances on every child renderer are destroyed immediately, while Destroy
			// removes the object itself at the end of the frame.
			Renderer[] mf = m_preview_object.GetComponentsInChildren<Renderer> ();

			if (mf != null) {

				for (int i = 0; i < mf.Length; i++) {
					Material[] ma = mf [i].materials;

					if (ma != null) {
						for (int j = ma.Length - 1; j >= 0; j--) {

							DestroyImmediate (ma [j]);

						}
					}


				}

			}

	
			Destroy (m_preview_object);

		}

	

	}

	/// <summary>
	/// ResetModelTransform dereferences the preview object, so a preview must have been started
	/// before calling this.
	/// </summary>
	public virtual void ResetViewer(){
		ResetCameraInfo ();
		ResetModelTransform ();


	}

	protected virtual void ResetCameraInfo(){

		m_preview_camera.transform.localPosition = previewCameraInitialInfo.position;
		m_preview_camera.transform.eulerAngles = previewCameraInitialInfo.eulerAngle;
		m_preview_camera.orthographic = previewCameraInitialInfo.isOrthographic;
		m_preview_camera.fieldOfView = previewCameraInitialInfo.fieldOfView;

		//ズーム初期化
		dollyStatus = 0;
	}

	/// <summary>
	/// Restores the transform captured when the object arrived in PreviewStart.
	/// </summary>
	protected virtual void ResetModelTransform(){
		
		m_preview_object.transform.localPosition = previewModelInitialInfo.position;
		m_preview_object.transform.eulerAngles = previewModelInitialInfo.eulerAngle;
		m_preview_object.transform.localScale = previewModelInitialInfo.scale;




	}

	/// <summary>
	/// Any clicked child with a ButtonCommandComponent runs its command; other clicks are ignored.
	/// </summary>
	public override void OnChildClick (GameObject component)
	{
		ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent> ();

		if (command != null) {
			command.Execute ();
		}
	}

	public override void OnChildDrag (GameObject component, Vector2 delta)
	{
		// Only drags on the preview collider count. The dominant axis decides the action:
		// horizontal drags rotate, vertical drags move, and a drag with equal x and y does
		// neither. Pinch zoom is checked on every drag event.
		if (component == m_preview_collider) {

			RotateModel (delta);
			MoveModelPosition(delta);
			PinchDolly();

		}
	}

	public override void OnChildScroll (GameObject component, float delta)
	{
		if (component == m_preview_collider) {
			// Scroll is scaled by -0.5, so a scroll delta of 2 becomes Dolly(-1) and moves the
			// camera one unit backward along its forward axis.
			Dolly( delta * -0.5f);
		}
	}

	protected virtual void RotateModel( Vector2 delta ){


		if( m_preview_object == null ) return;

		//Yをメインに

		if( Mathf.Abs( delta.y ) < Mathf.Abs(delta.x) ){
			// A drag across the full screen width turns the model 360 degrees about its up axis.
			// With a 1000-pixel width, a delta.x of 250 turns it -90 degrees, so dragging right
			// gives a negative angle.
			m_preview_object.transform.Rotate (Vector3.up, 360.0f * -delta.x / Screen.width);
		}

	}

	protected virtual void MoveModelPosition( Vector2 delta ){
		
		if( m_preview_object == null ) return;
	
		if (Mathf.Abs (delta.y) > Mathf.Abs (delta.x)) {
			// Works out to 2 * delta.y / Screen.height, so a full-height drag moves the model two
			// units. With a height of 1000, a delta.y of 50 adds 0.1.
			float y = m_preview_object.transform.localPosition.y + ( 2 * Vector3.up * delta.y / Screen.height).y;

		    var movedPosition = new Vector3 (m_preview_object.transform.localPosition.x, y, m_preview_object.transform.localPosition.z);
            // A step that would leave the band is rejected rather than clamped, so the model can
            // stop short of the limit by up to one step.
            if (y - previewModelInitialInfo.position.y <= limitYAxis &&
                y - previewModelInitialInfo.position.y >= -1f * limitYAxis)
            {
                m_preview_object.transform.localPosition = movedPosition;
            }
		}

	}

	protected virtual void Dolly( float delta ){

		dollyStatus += delta;

		// Example: with limits 3 and -2, dollyStatus 2.5 and delta 1, the status reaches 3.5,
		// which exceeds 3, so the camera snaps to MaxDollyInPosition and the status is clamped to
		// 3. Within the limits, the camera moves by delta along its forward axis.
		bool overIn = dollyStatus > dollyInLimit;
		bool overOut = dollyStatus < dollyOutLimit;

		//感覚的にはOKかな
		Vector3 newPosition = overIn ? MaxDollyInPosition : (overOut ? MaxDollyOutPosition : ( m_preview_camera.transform.localPosition + delta * m_preview_camera.transform.forward ));
		dollyStatus =  overIn ? dollyInLimit : (overOut ? dollyOutLimit : dollyStatus);

		m_preview_camera.transform.localPosition = newPosition;
	}

	protected virtual void PinchDolly(){

		// Both touches must fall within the preview camera's viewport. The pinch difference is
		// negated, so spreading the fingers apart moves the camera backward.
		if (Input.touchCount < 2) {
			return;
		}
		//両指ともにプレビュー画面上にあるか
		if (!isPreviewCameraTouch (Input.GetTouch (0).position) || !isPreviewCameraTouch (Input.GetTouch (1).position)) {

			return;
		}

		//ピンチイン・アウトのズーム適用
		Dolly( GetPinchDistanceDiff() * -1.0f );
	}

	/// <summary>
	/// Is the preview camera touch.
	/// Judge whether this Touch is above the preview camera
	/// </summary>
	/// <returns><c>true</c>, if preview camera touch was ised, <c>false</c> otherwise.</returns>
	/// <param name="_touchPos">Touch Position.</param>
	private bool isPreviewCameraTouch(Vector2 _touchPos){
		if (m_preview_camera != null) {
			// Viewport coordinates from 0 to 1 inclusive on both axes count as inside the preview
			// camera's rect.
			Vector2 pos = m_preview_camera.ScreenToViewportPoint (new Vector3 (_touchPos.x, _touchPos.y, 0));
			if (pos.x <= 1f && pos.x >= 0f && pos.y >= 0f && pos.y <= 1f) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Gets the pinch distance diff.
	/// Get difference of distance between 2 touches
	/// </summary>
	/// <returns>The pinch distance diff.</returns>
	private float GetPinchDistanceDiff(){
		if (Input.touchCount < 2) {
			return 0f;
		}

		// Each touch's previous position is rebuilt by subtracting deltaPosition. The result is
		// the current separation minus the previous one in pixels, so fingers going from 100 to
		// 120 pixels apart return 20.
		Touch touch = Input.GetTouch (0);
		Touch touch_2 = Input.GetTouch (1);

		//1フレーム前の座標を求める
		Vector2 prev0 = touch.position - touch.deltaPosition;
		Vector2 prev1 = touch_2.position - touch_2.deltaPosition;

		//ベクトルの距離を割り出す
		float prev_distance = (prev0 - prev1).magnitude;
		float distance = (touch.position - touch_2.position).magnitude;

		float normalize_distance = distance - prev_distance;
		return normalize_distance;
	}


	/// <summary>
	/// Camera baseline recorded by SetPreviewCameraInfo and read by the dolly limits and
	/// ResetCameraInfo.
	/// </summary>
	private PreviewCameraInfo previewCameraInitialInfo;
	private struct PreviewCameraInfo{
		public PreviewCameraInfo(Camera previewCamera){
			_position = previewCamera.transform.localPosition;
			_eulerAngle = previewCamera.transform.rotation.eulerAngles;
			_isOrthographic = previewCamera.orthographic;
			_fieldOfView = previewCamera.fieldOfView;
		}
		public PreviewCameraInfo(Vector3 position, Vector3 eulerAngle, bool isOrthographic, float fieldOfView){
			_position = position;
			_eulerAngle = eulerAngle;
			_isOrthographic = isOrthographic;
			_fieldOfView = fieldOfView;
		}

		private Vector3 _position;
		private Vector3 _eulerAngle;
		private bool _isOrthographic;
		private float _fieldOfView;

		public Vector3 position{ get { return _position; } }
		public Vector3 eulerAngle{ get { return _eulerAngle; } }
		public bool isOrthographic{ get { return _isOrthographic; } }
		public float fieldOfView{ get { return _fieldOfView; } }
	}

	/// <summary>
	/// Model baseline recorded when PreviewStart's callback receives the object.
	/// </summary>
	private PreviewModelInfo previewModelInitialInfo;
	private struct PreviewModelInfo{
		public PreviewModelInfo(Transform transform){
			_position = transform.localPosition;
			_eulerAngle = transform.eulerAngles;
			_scale = transform.localScale;
		}

		private Vector3 _position;
		private Vector3 _eulerAngle;
		private Vector3 _scale;

		public Vector3 position{ get { return _position; } }
		public Vector3 eulerAngle{ get { return _eulerAngle; } }
		public Vector3 scale{ get { return _scale; } }
	}

}
