using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 画面全体のシーンを管理するクラス
/// </summary>
public class HairSalonManager : MonoBehaviour
{
	/// <summary>
	/// 作成時の生成関数
	/// </summary>
	/// <returns>情報を渡す</returns>
	static public HairSalonManager Create()
	{// 生成
		GameObject go = Instantiate(Resources.Load("clone/HairSalon/HairSalonManager")) as GameObject;
		return go.GetComponent<HairSalonManager>();
	}

	// MARK: Field member
	private const float BLACK_OUT_TIME = 0.2f;                  // プレイヤー初動きの黒から元に戻るまでの時間
	private const float CAMERA_MOVE_TIME = 0.3f;                // カメラ移動にかかる時間

	static private HairSalonManager inst = null;                // インスタンスを呼び出す
	private Camera m_MapCamera;
	private Camera m_MainCamera;
	private GameObject m_BackMap;                               // 背景
	private GameObject m_CharaModel;                            // キャラクターのコピー
	private PlayerCamera m_PlayerCam;                           // メインカメラ

	private FieldPlayerController m_ModelFPC;                   // キャラクターのコピーの操作系

	private bool m_isRotate;
	private TouchManager m_TouchMane;

	private SceneRenderSettings m_MainMapRenderSetting;         // メインマップの環境光保存用
	private HairSalonMenu m_Menu;                               // メニュー

	private readonly Vector3 ZOOM_CAMERA_POS = new Vector3(3.59f, 0.7f, 12.8f);
	private readonly Vector3 START_CAMERA_POS = new Vector3(3.62f, 0.6f, 13.4f);

	private SceneLightProbes m_MainMapLightProbes;

	static private bool m_IsDebug;
	public Vector3 m_StartLerpCameraPos;
	private Vector3 m_EndLerpCameraPos;
	private float m_StartTime;
	private bool m_isCameraMoving;
	private bool m_isZoomIn;

	// MARK: GetSet
	public bool IsCameraMoving
	{
		get { return this.m_isCameraMoving; }
	}

	// インスタンスを呼び出す
    static public HairSalonManager Instance
    {
		get { return inst; }
	}

	public bool IsRotate { get { return m_isRotate; } set { m_isRotate = value; } }

	// キャラクターのコピーの操作系
	public FieldPlayerController Model { get { return this.m_ModelFPC; } }

	public static bool IsDebug { get { return m_IsDebug; } set { m_IsDebug = value; } }

	// MARK: Processing
	private void Awake()
	{// 初期化
		HairSalonManager.inst = this;

		// マップのデータ取得
		GameObject mainMap = new GameObject();
		mainMap.name = GlobalMethod.AppendString("MainMapRenderingRoot");
		this.m_MainMapRenderSetting = mainMap.AddComponent<SceneRenderSettings>();

		GameObject[] allObjects = GameObject.FindObjectsOfType<GameObject>();
		FieldElement element = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);
		string[] folder = element.landscape.Split('/');

		string folderName = folder[folder.Length - 1];
		for (int i = 0; i < allObjects.Length; i++)
		{
			GameObject tmpGO = allObjects[i];
			if (tmpGO.transform.name.StartsWith(folderName))
			{
				SceneRenderSettings renderSet = tmpGO.transform.GetComponentInChildren<SceneRenderSettings>();
				this.RenderSettingCopy(this.m_MainMapRenderSetting, renderSet);

				break;
			}
		}

		this.m_TouchMane = CommonUtilBase.FindUnityComponent<TouchManager>();
		this.m_MainMapRenderSetting.FromRenderSettings();

		this.m_MainMapLightProbes = new GameObject().AddComponent<SceneLightProbes>();
		this.m_MainMapLightProbes.SaveLightProbesSetting();

		this.m_isRotate = false;
		this.m_MainMapLightProbes.gameObject.name = GlobalMethod.AppendString("MainMap_RenderSettingCopy");
	}

	/// <summary>
	/// 描画設定のコピー
	/// </summary>
	/// <param name="set1">保存先</param>
	/// <param name="set2">データ</param>
	public void RenderSettingCopy(SceneRenderSettings set1, SceneRenderSettings set2)
	{
		set1.fog = set2.fog;
		set1.fogColor = set2.fogColor;
		set1.fogMode = set2.fogMode;
		set1.fogDensity = set2.fogDensity;
		set1.fogStartDistance = set2.fogStartDistance;
		set1.fogEndDistance = set2.fogEndDistance;
		set1.ambientLight = set2.ambientLight;
		set1.skybox = set2.skybox;
		set1.haloStrength = set2.haloStrength;
		set1.flareStrength = set2.flareStrength;
	}

	/// <summary>
	/// 最初の状態
	/// </summary>
	/// <returns>情報を渡す</returns>
	IEnumerator Start()
	{
		// 基本UIを非表示
		UIManager.MainUIVisible = false;
		SceneManager.invalidGamePlay = true;

		// ブラックアウト
		FadeView.inst.StartFadeOut(BLACK_OUT_TIME);

		// ブラックアウトしている間はまつ
		while (FadeView.inst.IsFadeout) yield return null;

		CommonUtilBase.CreateConnectDialog();
		yield return this.Init();
		CommonUtilBase.DeleteConnectDialog();

		// フェードイン
		FadeView.inst.StartFadeIn(BLACK_OUT_TIME);
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		if (this.m_isRotate)
		{
			if (this.m_CharaModel != null)
			{
				float rotate = 0.0f;
				rotate = 360.0f * this.m_TouchMane.deltaMousePos.x / Screen.width;

				this.m_CharaModel.transform.Rotate(Vector3.up, -rotate);
			}
		}

		if (this.m_CharaModel != null)
		{
			// 回転する方向
			int dir = 0;
			if (Input.GetKey(KeyCode.L)) dir = 1;
			else if (Input.GetKey(KeyCode.K)) dir = -1;
			else if (PadController.inst.isDown(ControllerAnalogSticks.LEFT)) dir = 1;
			else if (PadController.inst.isDown(ControllerAnalogSticks.RIGHT)) dir = -1;

			if (dir == 1) this.m_CharaModel.transform.Rotate(Vector3.up, -180.0f * Time.deltaTime);
			else if (dir == -1) this.m_CharaModel.transform.Rotate(Vector3.up, 180.0f * Time.deltaTime);
		}

		if( this.m_isCameraMoving)
		{
			float t = (Time.time - this.m_StartTime) / CAMERA_MOVE_TIME;

			// カメラ移動させる
			Vector3 move = Vector3.Lerp(m_StartLerpCameraPos, m_EndLerpCameraPos, t);
			this.m_MapCamera.transform.localPosition = move;
			if(t > 1.0f)
			{
				// 終了時にはしっかりセット
				this.m_MapCamera.transform.localPosition = this.m_EndLerpCameraPos;

				this.m_isCameraMoving = false;
				this.m_isZoomIn = !this.m_isZoomIn;
			}
		}
	}

	/// <summary>
	/// マップとモデルを読み込んで初期化する
	/// </summary>
	/// <returns>情報を渡す</returns>
	IEnumerator Init()
	{
		// マップ読み込み中フラグ
		bool isLoad = true;
		StartCoroutine(this.LoadMap((dst) => { isLoad = dst; }));

		// マップの読み込みを待つ
		while (isLoad) yield return null;

		// モデル生成
		yield return this.AvatarModelCreate();

		this.CreateWindow();
	}

	/// <summary>
	/// マップ情報をロード
	/// </summary>
	/// <param name="dst">読み込み中かどうかを渡す</param>
	/// <returns>情報を渡す</returns>
	IEnumerator LoadMap(System.Action<bool> dst)
	{
		// =======================
		// カメラ関係
		// =======================
		this.m_MainCamera = Camera.main;

		// マップ取得
		m_BackMap = (GameObject)Instantiate(Resources.Load("clone/HairSalon/HairSalonWorkSpace"));
		this.m_BackMap.transform.localPosition = new Vector3(0.0f, -3000.0f, 0.0f);

		this.m_MapCamera = this.m_BackMap.GetComponentInChildren<Camera>();
		// UI系のレイヤーはこのカメラでは描画しない
		this.m_MapCamera.cullingMask &= ~(1 << AvabelLayerMask.inst.UI |
								 1 << AvabelLayerMask.inst.WORK |
								 1 << AvabelLayerMask.inst.FULLSCREEN_UI |
								 1 << AvabelLayerMask.inst.OVERLAY_UI);

		// オーディオをoff
		PlayerController.inst.gameObject.GetComponent<AudioListener>().enabled = false;

		this.m_MainCamera.enabled = false;
		// プレイヤーのカメラを止める
		PlayerCamera.inst.enabled = false;

		// カメラの設定とかやっとく
		this.m_MapCamera.transform.localPosition = START_CAMERA_POS;
		this.m_MapCamera.transform.localRotation = Quaternion.Euler(1.738f, 183.588f, 359.646f);

		PlayerController.inst.SetLightDirection();

		// 読み込み終了
		dst(false);

		yield break;
	}

	/// <summary>
	/// モデルの生成
	/// </summary>
	/// <returns>情報を渡す</returns>
	IEnumerator AvatarModelCreate()
	{
		// プレイヤーのコピー
		this.m_CharaModel = (GameObject)GameObject.Instantiate(Resources.Load("clone/HairSalon/Player_LOC"));
		this.m_ModelFPC = this.m_CharaModel.transform.Find("Models").GetComponent<CharacterSelectPlayer>();

		Vector3 localPosition = this.m_CharaModel.transform.localPosition;
		localPosition.y -= 3000.0f;
		this.m_CharaModel.transform.localPosition = localPosition;

		// プレイヤーからキャラクターの情報を取ってくる
		AvatarDisplay charaDisplay = (AvatarDisplay)PlayerController.inst.GetAvatar.Clone();

		// 髪形を0番にする
		charaDisplay.head_id = 0;
		charaDisplay.head_id_org = 0;

		yield break;
	}

	/// <summary>
	/// 終了
	/// </summary>
	/// <returns>情報を渡す</returns>
	public IEnumerator Close()
	{
		yield return StartCoroutine(this.CloseWindowTask());
	}


	/// <summary>
	/// ズームインする
	/// </summary>
	/// <returns>ズームインを開始したかどうか</returns>
	public bool StartZoomIn()
	{
		if (this.m_isZoomIn == false)
		{
			if(this.m_isCameraMoving == false)
			{
				// ズームインする
				this.StartMoveCamera(START_CAMERA_POS, ZOOM_CAMERA_POS);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// ズームアウトする
	/// </summary>
	/// <returns>ズームアウトを開始したかどうか</returns>
	public bool StartZoomOut()
	{
		if (this.m_isZoomIn == true)
		{
			if (this.m_isCameraMoving == false)
			{
				// ズームアウトする
				this.StartMoveCamera(ZOOM_CAMERA_POS, START_CAMERA_POS);
				return true;
			}
		}

		return false;
	}

	private void StartMoveCamera(Vector3 startPos, Vector3 endPos)
	{
		this.m_StartTime = Time.time;
		this.m_StartLerpCameraPos = startPos;
		this.m_EndLerpCameraPos = endPos;
		this.m_isCameraMoving = true;
	}

	// ウインドウを閉じるタスク側
	IEnumerator CloseWindowTask()
	{
		this.m_isRotate = false;

		// ブラックアウト
		FadeView.inst.StartFadeOut(BLACK_OUT_TIME);

		// ブラックアウトしている間はまつ
		while (FadeView.inst.IsFadeout) yield return null;

		// メニュー関係
		if (this.m_Menu != null)
		{
			GameObject.Destroy(this.m_Menu.gameObject);
		}
		this.m_Menu = null;

		// マップ用カメラを止める
		this.m_MapCamera.enabled = false;

		// カメラ処理
		this.m_MainMapRenderSetting.ToRenderSettings();     // マップライトを戻す
		this.m_MainMapLightProbes.SetLightProbes();

		if (this.m_BackMap != null)
		{
			// 生成物を削除
			GameObject.DestroyImmediate(this.m_BackMap);
		}

		if (this.m_CharaModel != null)
		{
			// モデル削除
			GameObject.DestroyImmediate(this.m_CharaModel);
		}
		m_CharaModel = null;

		if (this.m_MainMapRenderSetting != null)
		{
			GameObject.DestroyImmediate(this.m_MainMapRenderSetting.gameObject);
		}

		if (this.m_MainMapLightProbes != null)
		{
			GameObject.Destroy(this.m_MainMapLightProbes.gameObject);
		}

		PlayerController.inst.gameObject.GetComponent<AudioListener>().enabled = true;

		// メインカメラを起動させる
		this.m_MainCamera.enabled = true;
		// プレイヤーのカメラを起動させる
		PlayerCamera.inst.enabled = true;

		// ブラックアウトからフェードイン
		FadeView.inst.StartFadeIn(BLACK_OUT_TIME);

		// フェードイン終了まで留める
		while (FadeView.inst.IsFading) yield return null;

		// 基本UIを表示
		UIManager.MainUIVisible = true;
		SceneManager.invalidGamePlay = false;

		HairSalonManager.inst = null;

		// このオブジェクトを削除
		GameObject.DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// メニューの生成
	/// </summary>
	void CreateWindow()
	{
		this.m_Menu = HairSalonMenu.Create();
	}
}
