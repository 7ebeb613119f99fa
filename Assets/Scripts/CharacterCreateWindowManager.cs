/*
 * Runs the character creation screen. Start logs a first-login step, starts a KPI start event,
 * loads a background map and builds the main UI window. It then dresses the model set from
 * m_CharaSetting, places the camera and fades in. It shows a one-time guide window before it
 * allows rotation. The manager registers itself with the main window through SetMane, and its
 * public coroutines and zoom methods are the entry points for changing the avatar, the camera and
 * the scene. Update turns the model from drag, key or pad input and steps the camera between two
 * fixed positions, with IsAvatarUpdating and IsCameraMoving showing work that is still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// キャラクタークリエイト画面ウィンドウ管理クラス
/// </summary>
public class CharacterCreateWindowManager : MonoBehaviour
{
    /// <summary>
    /// キャラクタークリエイト設定
    /// </summary>
    [System.Serializable]
    public struct CharacterSetting
    {
        public string name;
        public int job;
        /// <summary>
        /// Gender index, passed with curFace and curHairStyle to selDat so the same style index can
        /// give a different id per gender.
        /// </summary>
        public int curGender;
        public int curFace;
        /// <summary>
        /// Index into selDat.playerBodyColorList, which gives the body color id.
        /// </summary>
        public int curSkin;
        public int curHairStyle;
        /// <summary>
        /// Index into selDat.playerHairColorList, which gives the hair color id.
        /// </summary>
        public int curHairColor;
        public int curVoice;
    }

    /// <summary>
    /// Current selections; UpdateAvatar receives it by value, so it works on a copy of the struct.
    /// </summary>
    [SerializeField]
    public CharacterSetting m_CharaSetting;

    private GameObject m_CCMainObj;     //!< キャラクタークリエイトメイン画面オブジェクト
    private CharacterCreateMainWindow m_CCMainCom;  //!< キャラクタークリエイトメインコンポーネント
    private GameObject m_ModelSet;  //!< モデルセットオブジェクト
    private GameObject m_CharacterModel;    //!< 表示キャラクターモデルルートオブジェクト
    /// <summary>
    /// Also used as the fade-in and fade-out duration, so fades and zooms take the same time.
    /// </summary>
    private const float CAMERA_MOVE_TIME = 0.3f;//!< カメラ移動時間

    /// <summary>
    /// PlayerPrefs key; a missing key or 0 means the guide window has not yet been shown.
    /// </summary>
    private const string FIRST_CREATE_KEY = "FirstCharacterCreate";    //!< 初回キャラクター作成済みかの保存キー
    
    private GameObject m_Camera;
    public  Vector3    m_StartLerpCameraPos;
    private Vector3    m_EndLerpCameraPos;
    /// <summary>
    /// Time.time when the current camera move began; Update divides the elapsed time by
    /// CAMERA_MOVE_TIME.
    /// </summary>
    private float      m_StartTime;
    private bool       m_isCameraMoving;

    /// <summary>
    /// Toggled only when a move finishes, so it gives the camera's resting position and not its
    /// target.
    /// </summary>
    private bool m_isZoomIn;
    private readonly Vector3 START_CAMERA_POS = new Vector3(4.5f, 0.0f, 15.0f);

    private readonly Vector3 ZOOM_CAMERA_POS = new Vector3(4.0f, 0.45f, 13.3f);

    /// <summary>
    /// カメラが移動中かのフラグ(読み取り専用)
    /// </summary>
    public bool IsCameraMoving
    {
        get { return m_isCameraMoving; }
    }

    /// <summary>
    /// アバター更新中かどうかのフラグ(読み取り専用)
    /// </summary>
    public bool IsAvatarUpdating
    {
        // True from the start of UpdateAvatar until the avatar has been applied and the loading
        // label is hidden.
        get; private set;
    }

    /// <summary>
    /// キャラクター回転可能かどうかのフラグを受け取るセッター
    /// </summary>
    public bool IsRotatable
    {
        set { m_isRotatable = value; }
    }

    /// <summary>
    /// キャラクター回転可能かどうかのフラグ
    /// </summary>
    private bool m_isRotatable;
    /// <summary>
    /// Maps the selection indices in CharacterSetting to face, hair and color ids.
    /// </summary>
    public CharacterCreateSelectionData selDat;

    private TouchManager m_touchMane;
    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // Defaults, with every index at 0, so the first avatar built in Start uses the first entry
        // of each selection list.
        m_CharaSetting.name = string.Empty; //未記入に設定
        m_CharaSetting.job = 1; //戦士が1だが今の番号が取れない
        m_CharaSetting.curFace = 0;
        m_CharaSetting.curGender = 0;
        m_CharaSetting.curHairColor = 0;
        m_CharaSetting.curHairStyle = 0;
        m_CharaSetting.curSkin = 0;
        m_CharaSetting.curVoice = 0;
        // Rotation stays off until Start has finished the fade-in and the guide window.
        IsRotatable = false;    //キャラクター回転不可能

        // The model set is created here so that SettingDefaultChara can find its "Chara" and
        // "Root" children during Start.
        m_ModelSet = Instantiate((GameObject)Resources.Load("ModelSet"));
        selDat = GlobalResources.GLOBAL_RESOURCES.charCreateSelDat;

        m_touchMane = CommonUtilBase.FindUnityComponent<TouchManager>();
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    private IEnumerator Start()
    {
        yield return NetManager.inst.FirstLoginLog(Avabel.Context.PlayerPrefsService.ApplicationConfig.FirstLaunchState.TitleDisp);

        // Started without waiting so the KPI call runs alongside screen setup; it is awaited near
        // the end of Start.
        var status = CommonUtilBase.StartCoroutine(CommonApi.KpiCallTask(KpiEventRequest.KpiType.START));

        LoadBackMap();

        //基本ウィンドウだけ作成
        CreateWindow();

        //ウィンドウとキャラクターの作成を待つ
        yield return StartCoroutine(SettingDefaultChara());

        // The camera is placed only after the model is built, and before the fade-in reveals the
        // scene.
        m_Camera = GameObject.Find("Camera");
        m_Camera.transform.localPosition = START_CAMERA_POS;
        m_Camera.transform.localRotation = Quaternion.Euler(-1.8005f, 183.5898f, -0.4691f);

        FadeView.inst.StartFadeIn(CAMERA_MOVE_TIME);

        while (FadeView.inst.IsFadeout) yield return null;

        // The back key stays off while the guide window may be open, and is turned back on after
        // it closes.
        m_CCMainCom.IsBackKey = false;

        yield return ShowFirstCharacterCreate();

        m_CCMainCom.IsBackKey = true;

        IsRotatable = true;

        // Waits for the KPI coroutine started earlier before the next login step is logged.
        yield return status;

        yield return NetManager.inst.FirstLoginLog(Avabel.Context.PlayerPrefsService.ApplicationConfig.FirstLaunchState.BeginCharMake);
    }

    /// <summary>
    /// ウィンドウと部品、カメラを生成する
    /// </summary>
    private void CreateWindow()
    {
        m_CCMainObj = CommonApiBase.CreateUi("CharacterCreateMain", "CharacterWindow");

        m_CCMainCom = m_CCMainObj.GetComponent<CharacterCreateMainWindow>();

        //表示位置を調整。
        m_CCMainObj.transform.localPosition = new Vector3(m_CCMainObj.transform.localPosition.x, m_CCMainObj.transform.localPosition.y, 0.0f);

        // The window gets this manager before SetFocus, which reads the window's focus object
        // list.
        m_CCMainCom.SetMane(this);    //マネージャ登録

        SetFocus(); //フォーカス設置
    }

    /// <summary>
    /// キャラクター表示を生成する
    /// </summary>
    private IEnumerator SettingDefaultChara()
    {
        // Both children must exist in the ModelSet prefab; Find returns null if they are missing,
        // and the next member access then throws.
        CharacterSelectPlayer tgtPl = m_ModelSet.transform.Find("Chara").GetComponent<CharacterSelectPlayer>();
        m_CharacterModel = m_ModelSet.transform.Find("Root").gameObject;

        // TargetPlayer is assigned only after the first avatar is fully applied.
        yield return UpdateAvatar(tgtPl, m_CharaSetting);

        m_CCMainCom.TargetPlayer = tgtPl;

        var smr = m_CharacterModel.transform.Find("Human/avatar").GetComponent<SkinnedMeshRenderer>();

        // Recomputes tangents on the avatar's shared mesh once the parts are in place.
        TangentSolver.calculateMeshTangents(smr.sharedMesh);
    }

    /// <summary>
    /// ウィンドウのフォーカスを当てる
    /// </summary>
    private void SetFocus()
    {
        List<GameObject> allObj = new List<GameObject>();
        allObj.AddRange(m_CCMainCom.GetLeftFocusObjList());
        // Builds one left-right focus group from the window's left-side objects and requests focus
        // for it.
        UIFocusableComponent focus = UIFocusableComponent.CreateAndSetFocus(allObj.ToArray(), UIFocusableComponent.OperationMode.LEFT_RIGHT, m_CCMainCom.gameObject);
        UIFocusManager.RequestFocus(focus);
    }

    /// <summary>
    /// 起動後初めてのキャラクター作成なら案内ウィンドウを表示する
    /// </summary>
    private IEnumerator ShowFirstCharacterCreate()
    {
        // GetInt returns the default 0 when the key was never saved, so a fresh install counts as
        // first.
        bool isFirst = PlayerPrefs.GetInt(FIRST_CREATE_KEY, 0) == 0;
        if (!isFirst)
        {
            yield break;
        }

        // The flag is saved before the window is shown, so the guide does not appear again even if
        // the screen is left while it is open.
        PlayerPrefs.SetInt(FIRST_CREATE_KEY, 1);

        GameObject winObj = CommonApiBase.CreateUi("MsgWindow", "NormalParent");
        var msgWindowManager = winObj.AddComponent<OKWindow>();
        msgWindowManager.SetText(StringTable.GetStringTable(StringTable.TableData.UI_CD_FIRST_CREATE_TITLE),
                                 StringTable.GetStringTable(StringTable.TableData.UI_CD_FIRST_CREATE_BUTTON));
        msgWindowManager.SetButtonText(StringTable.GetStringTable(StringTable.TableData.UI_YES));
        msgWindowManager.SetModal();
        // The OK window deactivates itself when confirmed; the coroutine polls each frame until
        // then and then destroys it.
        while (winObj.activeSelf)
        {
            yield return null;
        }

        DestroyImmediate(winObj);
    }
    
    /// <summary>
    /// キャラクター表示パーツの更新
    /// </summary>
    public IEnumerator UpdateAvatar(CharacterSelectPlayer tgtPl, CharacterSetting setting)
    {
        IsAvatarUpdating = true;

        //まずsettingからAvatarDisplayのデータを生成する
        int face_id = selDat.GetFaceIdBySex(setting.curGender, setting.curFace);
        int hair_id = selDat.GetHairIdBySex(setting.curGender, setting.curHairStyle);
        int body_color_id = selDat.playerBodyColorList[setting.curSkin];
        int hair_color_id = selDat.playerHairColorList[setting.curHairColor];

        GlobalResources res = GlobalResources.GLOBAL_RESOURCES;

        CharactorColorInfo color_info;
        // FindIndex returns -1 when no entry has the id, and the first entry's color is used then.
        // The stored body_color_id_org still keeps the unmatched id.
        int skin_id = res.charaSkinColorList.FindIndex(colorInfo => colorInfo.id == body_color_id);        
        Color skin_color = (color_info = res.charaSkinColorList[skin_id >= 0 ? skin_id : 0]).color;
        int hair_id_index = res.charaHairColorList.FindIndex(colorInfo => colorInfo.id == hair_color_id);
        Color hair_color = (color_info = res.charaHairColorList[hair_id_index >= 0 ? hair_id_index : 0]).color;

        // The loading label stays visible until the avatar task finishes, at the end of this
        // method.
        NowLoadingOnOff(true);

        AvatarDisplay avaParts = new AvatarDisplay();

        // Every equipment slot starts empty, and only the items in charaCreateEquips below fill
        // it.
        avaParts.head_id_org = 0;
        avaParts.tops_id_org = 0;
        avaParts.bottoms_id_org = 0;
        avaParts.rightweapon_id_org = 0;
        avaParts.leftweapon_id_org = 0;
        avaParts.acce1_id_org = 0;
        avaParts.acce2_id_org = 0;
        avaParts.face_id_org = face_id;
        avaParts.body_color = skin_color;
        avaParts.hair_id_org = hair_id;
        avaParts.hair_color = hair_color;
        avaParts.body_color_id_org = body_color_id;
        avaParts.hair_color_id_org = hair_color_id;
        avaParts.sex_no = setting.curGender;

        // Ids of 0 and ids not found in itemData are skipped. Later items overwrite earlier ones
        // in the same slot.
        foreach (int item_id in res.charaCreateEquips)
        {
            if (item_id == 0)
                continue;

            ItemElement elem = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_id);
            if (elem == null)
                continue;

            // Weapons: the first fills the right hand and each later one overwrites the left. For
            // example, weapons A, B and C give right = A and left = C.
            if (elem.itemKind == 2 || elem.itemKind == 6)
            {
                // 武器
                if (avaParts.rightweapon_id_org == 0)
                    avaParts.rightweapon_id_org = elem.itemNo;
                else
                    avaParts.leftweapon_id_org = elem.itemNo;
            }
            else if (elem.itemKind == 3)
            {
                // 防具
                var sub_kind = elem.itemsubKind;
                // Armor sub kinds 1, 2 and 3 go to head, tops and bottoms. Sub kind 52 goes to the
                // left weapon slot, and other sub kinds are ignored.
                if (sub_kind == 1)
                    avaParts.head_id_org = elem.itemNo;
                else if (sub_kind == 2)
                    avaParts.tops_id_org = elem.itemNo;
                else if (sub_kind == 3)
                    avaParts.bottoms_id_org = elem.itemNo;
                else if (sub_kind == 52)
                    avaParts.leftweapon_id_org = elem.itemNo;
            }
            else if (elem.itemKind == 7)
            {
                var subKind = elem.itemsubKind;
                switch (subKind)
                {
                    case 1:
                        // 頭
                        avaParts.head_id_org = elem.itemNo;
                        break;
                    case 2:
                        // 上
                        avaParts.tops_id_org = elem.itemNo;
                        break;
                    case 3:
                        // 下
                        avaParts.bottoms_id_org = elem.itemNo;
                        break;
                    // The first accessory fills acce1, and each later accessory overwrites acce2.
                    case 4:
                        // アクセサリー
                        if (avaParts.acce1_id_org == 0)
                        {
                            avaParts.acce1_id_org = elem.itemNo;
                        }
                        else
                        {
                            avaParts.acce2_id_org = elem.itemNo;
                        }
                        break;
                    case 52:
                        avaParts.leftweapon_id_org = elem.itemNo;
                        break;
                    // Any other sub kind is used only when the item is composite armor, and then
                    // it replaces the tops.
                    default:
                        // 合成防具
                        if (elem.isCompositeArmor)
                            avaParts.tops_id_org = elem.itemNo;
                        break;
                }
            }
        }

        // Called after all ids are set, so the display data is derived from the final ids.
        avaParts.SetFromIds();

        yield return CommonUtilBase.StartCoroutine(AvatarUtil.SetAvatarTask((FieldPlayerController)tgtPl, avaParts));

        // Runs after the new avatar is applied, so it acts on the rebuilt model.
        tgtPl.ChangeSheatheState();

        NowLoadingOnOff(false);

        IsAvatarUpdating = false;
    }

    private void Update()
    {
        if (m_isRotatable && m_CharacterModel != null)
        {
            // A drag across the full screen width turns the model 360 degrees. For example, a
            // 270-pixel drag on a 1080-wide screen turns it 90 degrees, negated so the model
            // follows the finger.
            float width = 360.0f * m_touchMane.deltaMousePos.x / Screen.width;
            m_CharacterModel.transform.Rotate(Vector3.up, -width);

            // Only one source is used per frame, in the order L, K, pad left, pad right; L wins if
            // both keys are held.
            int dir = 0;
            if (Input.GetKey(KeyCode.L))
            {
                dir = 1;
            }
            else if (Input.GetKey(KeyCode.K))
            {
                dir = -1;
            }
            else if (PadController.inst.isDown(ControllerAnalogSticks.Left))
            {
                dir = 1;
            }
            else if (PadController.inst.isDown(ControllerAnalogSticks.Right))
            {
                dir = -1;
            }

            if (dir != 0)
            {
                // 180 degrees per second, scaled by frame time; at 60 fps that is 3 degrees per
                // frame.
                float speed = 180.0f;
                m_CharacterModel.transform.Rotate(Vector3.up, -speed * dir * Time.deltaTime);
            }
        }

        if (m_isCameraMoving)
        {
            // For example, 0.15 s after the start the rate is 0.5, so the camera is halfway. Once
            // the rate passes 1, the camera snaps to the end, stops and flips the zoom state.
            float rate = (Time.time - m_StartTime) / CAMERA_MOVE_TIME;
            m_Camera.transform.localPosition = Vector3.Lerp(m_StartLerpCameraPos, m_EndLerpCameraPos, rate);
            if (rate > 1.0f)
            {
                m_Camera.transform.localPosition = m_EndLerpCameraPos;
                m_isCameraMoving = false;
                m_isZoomIn = !m_isZoomIn;
            }
        }
    }
    
    public bool StartZoomIn()
    {
        // Returns false when already zoomed in or still moving, so callers can tell that the
        // request was ignored.
        if (!m_isZoomIn && !m_isCameraMoving)
        {
            StartMoveCamera(
                START_CAMERA_POS,
                ZOOM_CAMERA_POS);
            return true;
        }
        return false;
    }

    public bool StartZoomOut()
    {
        // Allowed only from the zoomed-in rest state with no move running; otherwise it returns
        // false.
        if (m_isZoomIn && !m_isCameraMoving)
        {
            StartMoveCamera(
                ZOOM_CAMERA_POS,
                START_CAMERA_POS);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Update does the movement; this only records the endpoints and the start time.
    /// </summary>
    private void StartMoveCamera(Vector3 startPos, Vector3 endPos)
    {
        m_StartTime      = Time.time;
        m_StartLerpCameraPos = startPos;
        m_EndLerpCameraPos   = endPos;
        m_isCameraMoving = true;
    }

    /// <summary>
    /// キャラセレ画面へ遷移
    /// </summary>
    public IEnumerator ChangeCharaSelect()
    {
        // Fades out fully before loading, so the scene switch is hidden.
        FadeView.inst.StartFadeOut(CAMERA_MOVE_TIME);
        
        while (FadeView.inst.IsFadeout) yield return null;
        
        UnityEngine.SceneManagement.SceneManager.LoadScene("CharacterSelectScene");
    }

    /// <summary>
    /// タイトル画面へ遷移
    /// </summary>
    public IEnumerator ChangeTitle()
    {
        FadeView.inst.StartFadeOut(CAMERA_MOVE_TIME);

        while (FadeView.inst.IsFadeout) yield return null;

        UnityEngine.SceneManagement.SceneManager.LoadScene(GameConstants.TITLE_SCENE_NAME);
    }

    /// <summary>
    /// キャラクリ画面構築中ロード画面表示
    /// </summary>
    /// <param name="in_IsSwitch"></param>
    public void NowLoadingOnOff(bool in_IsSwitch)
    {
        // Shows or hides the loading label on the main window and all of its children.
        CommonUtilBase.SetActiveRecursively(m_CCMainCom.m_NowLoadingLabel, in_IsSwitch);
    }

    public void Close()
    {
        // Destroys the UI window and this manager's object.
        Destroy(m_CCMainObj);
        Destroy(gameObject);
    }

    private void LoadBackMap()
    {
        Instantiate(Resources.Load("BackMap"));

        Camera cam = Camera.main;
        // Clears the bits of four layers from the main camera's mask, so it stops drawing the UI,
        // WORK, fullscreen UI and overlay layers. For example, a layer value of 5 clears bit 1 <<
        // 5.
        cam.cullingMask = cam.cullingMask & ~((1 << AvabelLayerMask.inst.UI)              |
                                               (1 << AvabelLayerMask.inst.WORK)            |
                                               (1 << AvabelLayerMask.inst.FULLSCREEN_UI)   |
                                               (1 << AvabelLayerMask.inst.OVERLAY_UI));

        // Disables the main camera's audio listener.
        Camera.main.GetComponent<AudioListener>().enabled = false;

        PlayerController.inst.SetLightDirection();
    }

}
