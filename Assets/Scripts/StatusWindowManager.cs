/*
 * Drives the character status screen. Create instantiates the manager, whose Start loads the
 * player's pets and bag items from the server and then builds two windows: the main status window
 * and a hidden status-up window. The Change methods swap which of them is active, tracked in
 * m_NowWindow, and pass the status and point values between them. CloseAll destroys the windows
 * and the manager itself. A tutorial state carried through these calls decides when tutorial
 * progress is reported.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatusWindowManager : MonoBehaviour
{
    /// <summary>
    /// Each value's integer serves as its key in m_TextDict, so keys run from 0 up to the member
    /// count minus one, in declaration order.
    /// </summary>
    public enum TEXT_KEY
    {
        STATUS_PT,
        STATUS_UP,
        CLOSE,
        INSPECTION,
        STATUS_TITLE,
        CANCEL,
        SIM_OK,
        SIM_TITLE,
        ST_UP_MSG,
        ST_UP_CHECK,
        RESULT_SUCCESS_TITLE,
        RESULT_SUCCESS_MSG,
        RESULT_FAIL_TITLE,
        RESULT_FAIL_MSG,
        OK,
        INSP_OPEN,
        INSP_CLOSE,
        INSP_RANK,
        INSP_RATE
    }

    /// <summary>
    /// Declaration order matters because CloseAll compares states with &lt;, treating CLOSE and
    /// DONE as already past the close step.
    /// </summary>
    public enum TUTORIAL_STATE
    {
        NONE,
        STATUS_UP,
        CONFIRMATION,
        REFLECTION,
        CLOSE,
        DONE
    }
    //================================================================================
    private	GameObject							m_statusMainWindowObj;
    private	StatusMainWindow					m_statusMainCom;
    private	GameObject							m_StatusUpObj;
    private StatusUpWindow						m_StatusUpCom;
    private	GameObject							m_NowWindow;
    //================================================================================
    public ChrStatResponsePacket				m_StatusPacket;
    //================================================================================
    private List<PetData>						m_MyPetList;
    /// <summary>
    /// Cleared by GetPetInfo and read through TakingPetEffect.
    /// </summary>
    private PetGetStatusEffectResponse.Info?	m_TakingPetEffect;
    /// <summary>
    /// Holds the pet GetPetInfo found on hand for the current character, or null when it found
    /// none.
    /// </summary>
    private PetData?							m_TakingPetData;
    //================================================================================
    private List<InventoryListResponsePacket.Bag> m_BagItemList;
    //================================================================================
    protected virtual bool isNoWindowMode		{ get; set; }
    //================================================================================
    private	bool	_isInitialize					= false;
    /// <summary>
    /// Callers poll this flag; it turns true only at the end of Start, once the windows exist or
    /// no-window mode has been entered.
    /// </summary>
    public	bool	isInitialize		{ get { return _isInitialize; } }

    private bool	m_IsWvW				= false;
    public	bool	IsWvW				{ get { return m_IsWvW; } }

    //================================================================================
    public CompactDictionary<int, string> m_TextDict;
    //================================================================================
    public static StatusWindowManager Inst { get; set; }
	
    //================================================================================
    public bool IsTakePet
    {
        get { return m_TakingPetData != null; }
    }
	
    public PetData? TakingPetData
    {
        get { return m_TakingPetData; }
    }
	
    public PetGetStatusEffectResponse.Info TakingPetEffect
    {
        // Value throws InvalidOperationException while the field is null, and GetPetInfo sets it
        // to null.
        get { return m_TakingPetEffect.Value; }
    }


    //================================================================================
    public List<InventoryListResponsePacket.Bag> ItemList
    {
        // Returns the same list that BagUpdateTask clears and refills, so a caller holding it sees
        // later refreshes.
        get { return m_BagItemList; }
        // A list assigned here is the one the next BagUpdateTask clears and refills.
        set { m_BagItemList = value; }
    }


	public	TUTORIAL_STATE		tutorialState { get; set; }


    //================================================================================
    private void LoadText()
    {
        // Every key is first given the same default text, then each is overwritten from the string
        // table. With 19 keys, entries 0 to 18 all exist before the overwrite, so a key without
        // its own line still has text.
        m_TextDict = new CompactDictionary<int, string>();

        for (int i = 0; i < System.Enum.GetNames(typeof(StatusWindowManager.TEXT_KEY)).Length; i++)
        {
            var defaultText = Module.gwl<string>(2820743481u);
            m_TextDict.Add(i, defaultText);
        }

        // ここから上書き
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.STATUS_PT] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0000);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.STATUS_UP] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0001);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.CLOSE] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0002);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.INSPECTION] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0003);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.STATUS_TITLE] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0004);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.CANCEL] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0005);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.SIM_OK] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0006);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.SIM_TITLE] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0007);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.ST_UP_MSG] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0008);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.ST_UP_CHECK] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0009);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.RESULT_SUCCESS_TITLE] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0010);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.RESULT_SUCCESS_MSG] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0011);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.RESULT_FAIL_TITLE] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0012);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.RESULT_FAIL_MSG] = StringTable.GetStringTable(StringTable.TableData.STATUS_WINDOW_0013);
        // OK uses a general string table entry rather than one from the status-window group.
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.OK] = StringTable.GetStringTable(StringTable.TableData.STATIC_0010);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.INSP_OPEN] = StringTable.GetStringTable(StringTable.TableData.INSPECTION_0000);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.INSP_CLOSE] = StringTable.GetStringTable(StringTable.TableData.INSPECTION_0001);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.INSP_RANK] = StringTable.GetStringTable(StringTable.TableData.INSPECTION_0002);
        m_TextDict[(int)StatusWindowManager.TEXT_KEY.INSP_RATE] = StringTable.GetStringTable(StringTable.TableData.INSPECTION_0003);
    }


    //================================================================================
    public static StatusWindowManager Create(bool noWindowMode = false)
    {
        // Instantiate runs Awake on the new object at once, but Start only runs before its first
        // frame update. isNoWindowMode set here is therefore already in place when Start reads it.
        var manager = (Object.Instantiate(Resources.Load(Module.gwm<string>(750119778u)) as GameObject) as GameObject).GetComponent<StatusWindowManager>();
        var result = manager;

        manager.isNoWindowMode = noWindowMode;

        return result;
    }

    //================================================================================
    private void Awake()
    {
        // The lists are created here because GetPetInfo and BagUpdateTask clear them before
        // filling them.
        Inst = this;
        LoadText();

        m_MyPetList = new List<PetData>();
        m_BagItemList = new List<InventoryListResponsePacket.Bag>();
    }

    /// <summary>
    /// Runs as a coroutine. In order, it loads pets, waits for that, loads bag items, waits for
    /// that, and then creates the windows, so the windows are built only after both lists are
    /// filled.
    /// </summary>
    private IEnumerator Start()
    {
        _isInitialize = false;

        // No-window mode skips pet and bag loading and window creation: its caller (the pet
        // management window) loads the pets itself and waits only for this flag.
        if (isNoWindowMode)
        {
            _isInitialize = true;
            yield break;
        }

        // When the tutorial has not yet shown status-up, the main UI is hidden and the tutorial
        // state begins at STATUS_UP.
        if (TutorialFlowManager.instance != null && !TutorialFlowManager.instance.IsViewStatusUp)
        {
            UIManager.MainUIVisible = false;
            tutorialState = TUTORIAL_STATE.STATUS_UP;
        }

        yield return StartCoroutine(GetPetInfo());
        yield return StartCoroutine(BagUpdateTask());

        CreateWindow();

        // This is set only after CreateWindow, so callers that wait on isInitialize can safely use
        // the windows.
        _isInitialize = true;

        if (isNoWindowMode)
            yield break;
        
        if (TutorialFlowManager.instance)
            yield break;

        yield return null;
    }


	/// <summary>
	/// Clears the earlier results and shows the connect dialog while the pet listing request runs.
	/// It then looks for the pet on hand that belongs to the current character. If several pets
	/// match, the last one in the list is kept.
	/// </summary>
	public IEnumerator GetPetInfo()
	{
		m_MyPetList.Clear();
		m_TakingPetEffect = null;
		m_TakingPetData = null;

		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.PetListingStart(
			delegate( PetData[] ary ) { m_MyPetList.AddRange( ary ); } );
		CommonUtilBase.DeleteConnectDialog();
		
		
		foreach( var i in m_MyPetList )
		{
			if( i.taking_mode == (int)PetData.EnLocation.ONHAND && i.taking_character_no == PlayerController.inst.playerStatus.charaNo ) { m_TakingPetData = i; }
		}
	}


	//================================================================================
	private void CreateWindow()
	{
		// Builds the main window first and links it back to this manager. It then builds the
		// status-up window and hides it, so the main window is the one the player sees first.
		m_statusMainWindowObj				= CommonApiBase.CreateUi( Module.gwp<string>(3115240240u), Module.gwo<string>(3399990853u) );


		m_statusMainCom						= m_statusMainWindowObj.GetComponent<StatusMainWindow>();
		m_statusMainCom.SetManager( this );


		//---------------------Status Upウィンドウを生成
		m_StatusUpObj						= CommonApiBase.CreateUi( Module.gwl<string>(2852783885u), Module.gwo<string>(1734529476u) );
		m_StatusUpCom						= m_StatusUpObj.GetComponent<StatusUpWindow>();
		m_StatusUpCom.SetMane( this );
		CommonUtilBase.SetActiveRecursively( m_StatusUpObj, false );

		//---------------------初期ウインドウ設定
		m_NowWindow				= m_statusMainWindowObj;
	}

	//================================================================================
	public void CloseAll()
	{
		// Restores the main UI that Start may have hidden for the tutorial. Each window is
		// destroyed only if it exists, because in no-window mode neither window is created.
		CommonApi.ActionInspectionNotifyStart();
		UIManager.MainUIVisible = true;

		if( m_statusMainWindowObj )			{ Destroy( m_statusMainWindowObj ); }
		if( m_StatusUpObj != null )			{ Destroy( m_StatusUpObj ); }

		Destroy( gameObject );
		// Destroy takes effect at the end of the frame, so this report still runs. It is sent only
		// while the tutorial state is before CLOSE.
		if( TutorialFlowManager.instance != null && tutorialState < TUTORIAL_STATE.CLOSE )
			TutorialFlowManager.instance.Call( null, (int)TutorialFlowManager.TutorialTaskProgress.STATUSUP_CLOSE );
	}
	//================================================================================
	/// <summary>
	/// Status Upウィンドウに切り替え
	/// </summary>
	public void ChangeStatusUp( bool isBack )
	{
		// Going forward copies the main window's status and points into status-up. Going back
		// keeps status-up's own values, and if the tutorial is at REFLECTION, it moves back to
		// CONFIRMATION.
		if( isBack == false ) // back以外はステータスを設定
		{
			m_StatusUpCom.SetStatus( m_statusMainCom.m_Status );
			m_StatusUpCom.SetStatusPt( m_statusMainCom.m_StatusPt );
		}
		else if( tutorialState == TUTORIAL_STATE.REFLECTION )
		{
			tutorialState = TUTORIAL_STATE.CONFIRMATION;
		}

		// Hides whichever window is current, then shows the target and records it, so exactly one
		// window stays active.
		m_NowWindow.SetActive( false );
		m_StatusUpObj.SetActive( true );
		m_NowWindow	= m_StatusUpObj;
	}
	//================================================================================
	/// <summary>
	/// メインウィンドウに切り替え
	/// </summary>
	public void ChangeMain()
	{
		m_NowWindow.SetActive( false );
		m_statusMainWindowObj.SetActive( true );

		// Hands the points remaining in status-up back to the main window before Init(false)
		// refreshes it.
		m_statusMainCom.SetStatusPt( m_StatusUpCom.currentStatusPt );
		StartCoroutine( m_statusMainCom.Init( false ) );
		m_NowWindow = m_statusMainWindowObj;
	}
	//================================================================================
	public void ChangeSimulate( StatusMainWindow.StatusValue in_Status, StatusMainWindow.StatusValue in_Diff, short m_NowStatusPt )
	{
		m_NowWindow.SetActive( false );
		m_statusMainWindowObj.SetActive( true );
		// The difference values are set before Init(true) starts, so the simulated main view sees
		// them.
		m_statusMainCom.m_diffStatusPt	= m_NowStatusPt;
		m_statusMainCom.m_diffStatus	= in_Diff;
		StartCoroutine( m_statusMainCom.Init( true ) );
		m_NowWindow						= m_statusMainWindowObj;
	}

	//================================================================================
	public IEnumerator BagUpdateTask()
	{
		// Like GetPetInfo, this clears the list and then fills it from the response while the
		// connect dialog is shown. The count argument of the callback is not used.
		m_BagItemList.Clear();

		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.ListupBagStart( 
			delegate( InventoryListResponsePacket.Bag[] ary, int cnt ) { m_BagItemList.AddRange( ary ); } );
		CommonUtilBase.DeleteConnectDialog();
	}


	public void SetWvW()
	{
		// Once set, the flag stays true for the life of this manager, since nothing shown resets
		// it.
		m_IsWvW							= true;
	}
}
