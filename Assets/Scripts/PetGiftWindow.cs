/*
 * Lists the pets named in a comma-separated constant, lets the player pick one, asks for
 * confirmation in a second status window, then requests the special-event pet draw from the server
 * and reports the outcome through a result callback. Create stores the callback and a parent
 * MonoBehaviour. Awake wires labels and handlers, and Start builds the bars and preselects the
 * first valid pet. ClickBar keeps the highlight and the embedded status panel in step. Two flags
 * share state: m_isClickTask blocks bar clicks until the status panel calls InitAction, and
 * isCanClose blocks closing while the server request runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetGiftWindow : UiPanelControl {
	#region Attr

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_TextLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private PetStatusWindow m_StatusWindow;

	private List<PetBar> m_PetBarList;

	private GameObject m_BarPrefab;

	private PetBar m_SelectBar;

    private MonoBehaviour m_ParentMono;

    private System.Action<GameConstants.WindowResult> m_Result;

    private UIFocusableComponent m_FocusCom;

    bool m_isClickTask;

    bool isCanClose = true;
        #endregion

    #region MonoBehaviour

	/// <summary>
	/// The callback and parent are assigned after the prefab is created, so Awake cannot use them;
	/// Init and the later handlers can, because they run afterwards.
	/// </summary>
	public static PetGiftWindow Create(System.Action<GameConstants.WindowResult> result, MonoBehaviour parent_mono) {
        var window_obj = CommonApiBase.CreateUi("Prefabs/UI/PetGiftWindow", "PetGiftWindow");
        var window = window_obj.GetComponent<PetGiftWindow>();

        window.m_Result = result;

        CommonApiBase.AddDeleteUIObject(window_obj);

        window.m_ParentMono = parent_mono;

        return window;
    }

	protected override void Awake () {
	    base.Awake();
        m_PetBarList = new List<PetBar>();

        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_GIFT_TITLE);
        m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_GIFT_TEXT);
        
        //スクロールバーの初期化
        m_BarPrefab = Resources.Load<GameObject>("Prefabs/UI/PetBar");
        // The first click sets m_isClickTask, and the flag stays set until m_StatusWindow calls
        // InitAction, so clicks before that are dropped.
        m_ScrollBarPanel.BarClickFunc = (GameObject bar)=>{
        	if(m_isClickTask)
				return;
			m_isClickTask = true;
			ClickBar(bar);
        };
        
        m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COM_BACK);

        m_StatusWindow.OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COM_YES);
            
        // Routes the cancel button's clicks to this panel, where OnChildClick checks for the name
        // CANCEL.
        m_CancelButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
                
        // OK on the embedded panel opens the confirmation window, and CANCEL closes this window if
        // closing is allowed.
        m_StatusWindow.Action = (string action) => {
            if (action == "OK") {
                EntarTask();
            } else if(action == "CANCEL"){
                CloseWindow();
            }
        };

        m_StatusWindow.TextLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_STATUS_SELECT_PET);
        m_StatusWindow.InitAction = () => {
            m_isClickTask = false;
        };
        }

	private void Start () {
		Init();
	}

    #endregion

    #region method

	void Init () {
        var first_gift_pet = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.FIRST_GIFT_PET_NO);

        if(first_gift_pet == null)
            return;

        // Only the first value is used. For example, "3,x,7" yields bars for pets 3 and 7 if
        // petsData has them; "x" fails TryParse and is skipped.
        var pets = first_gift_pet.value[0].Split(new char[] { ',' });
        
        string number;
        
        int pet_id;
        
        foreach(var p in pets) {
        	number = p;
        	if (!int.TryParse(number, out pet_id))
                continue;
        	var pet = GlobalResources.GLOBAL_RESOURCES.petsData.find(pet_id);
        	if(pet == null)
        		continue;
        	//バー（１個１個のやつ）追加
        	var dq = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<PetBar>();
	        var dragPanel = dq.gameObject.AddComponent<UIDragPanelContents>();
	        dragPanel.draggablePanel = m_ScrollBarPanel.draggablePanel;
        	m_ScrollBarPanel.AddBar(dq.gameObject);
        	
        	m_PetBarList.Add(dq);
        	dq.KeySprite.enabled = false;
        	dq.LvLabel.enabled = false;
            dq.TakingLabel.enabled = false;
            
            PetData data = new PetData();
            data.pet_no = pet_id;
            //ペットゲット時はレベル１固定
            data.st_lv = 1;
            dq.PetData = data;
            
        	// m_SelectBar is null only until the first ClickBar call, so only the first valid pet
        	// is selected automatically.
        	if(m_SelectBar == null) {
				ClickBar(dq.gameObject);
        	}
        }
        // Scrolling and focus are set once, after all bars exist; focus order comes from
        // GetFocusObjList.
        m_ScrollBarPanel.ScrollReset();
		SetFocus();
	}

	/// <summary>
	/// Null objects and objects without a PetBar are ignored. Otherwise the old bar is
	/// unhighlighted before the new one is highlighted and shown in the status panel.
	/// </summary>
	void ClickBar(GameObject obj) {
        if(obj == null)
            return;
		var bar = obj.GetComponent<PetBar>();
        if(bar == null)
            return;
		if(m_SelectBar != null) {
			m_SelectBar.ChangeColor(false);
		}
		bar.ChangeColor(true);
		m_SelectBar = bar;
		m_StatusWindow.Init(bar.PetData);
	}

	void EntarTask() {
        // status is declared before it is assigned so that the callback can destroy the
        // confirmation window it belongs to.
        PetStatusWindow status = null;
        status = PetStatusWindow.Create((string action) => {
            Destroy(status.gameObject);
            // The draw runs on m_ParentMono because this GameObject is inactive at this point, and
            // Unity cannot start a coroutine on an inactive object. Any other action shows this
            // window again.
            if (action == "ENABLE_BUTTON") {
                //特殊ガチャを回す
                m_ParentMono.StartCoroutine(PetGainTask());
            } else {
                gameObject.SetActive(true);
            }
        }, m_SelectBar.PetData, m_SelectBar.Element);

        // Hides this window while the confirmation is open; the callback either restores it or
        // starts the draw.
        gameObject.SetActive(false);
        
        status.ToFeedButtonObj.SetActive(false);
        
        status.TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_GAIN_TITLE);
        status.OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COM_YES);
        status.CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COM_NO);
        status.TextLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_STATUS_SELECT_PET);
        status.SetFocus();
    }
    
    IEnumerator PetGainTask() {
    	CommonUtilBase.CreateConnectDialog();
    	// Stops Cancel and Back from destroying the window while the request is pending.
    	isCanClose = false;
    	// A pet given closes this window with OK; any other result ends in an error window that
    	// reports BACK_TITLE and destroys this window; INVALID_GC only changes which message is shown.
    	yield return CommonApi.PetDrawFromSpecialEventStart(drawResult => {
    		CommonUtilBase.DeleteConnectDialog();
    		if (drawResult == ServerApiResult.SUCCESS)
    		{
    			m_Result(GameConstants.WindowResult.OK);
    			Destroy(gameObject);
    		}
    		else if (drawResult == ServerApiResult.INVALID_GC)
            {
                OkWindowExec.Create((res) =>
                {
                    m_Result(GameConstants.WindowResult.BACK_TITLE);
                    Destroy(gameObject);
                },
                    StringTable.GetStringTable(StringTable.TableData.COM_ERROR_WINDOW_TITLE),
                    StringTable.GetStringTable(StringTable.TableData.COM_SEVER_ERROR_2));
                return;
            }
            else
            {
                OkWindowExec.Create((res) =>
                {
                    m_Result(GameConstants.WindowResult.BACK_TITLE);
                    Destroy(gameObject);
                },
                    StringTable.GetStringTable(StringTable.TableData.COM_ERROR_WINDOW_TITLE),
                    StringTable.GetStringTable(StringTable.TableData.COM_SEVER_ERROR_1));
            }
    	}, m_SelectBar.Element.pet_no);
		// Runs after the server call finishes and allows closing again.
		isCanClose = true;
    }
    
	#endregion

    #region Override
    public override void OnChildClick(GameObject component) {
        var child_name = component.name;

        if (child_name == "CANCEL") {

            CloseWindow();
        }
    }

    void CloseWindow() {
    	// While the draw is pending this does nothing, so no CLOSE result is reported at that
    	// time.
    	if(isCanClose) {
	        m_Result(GameConstants.WindowResult.CLOSE);
	        Destroy(gameObject);
    	}
    }

    public override void OnBackKey() {
        CloseWindow();
    }
    
    private void SetFocus() {
    	List<GameObject> list = GetFocusObjList();
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.Vertical, this.gameObject);
	}

	/// <summary>
	/// Gives the vertical focus order: every pet bar in creation order, then the cancel button,
	/// then the status panel's own focus targets.
	/// </summary>
	private List<GameObject> GetFocusObjList() {
		var list = new List<GameObject>();

		foreach (var d in m_PetBarList) {
			list.Add(d.gameObject);
		}
		list.Add(m_CancelButtonLabel.transform.parent.gameObject);
		list.AddRange(m_StatusWindow.GetFocusObjList());
		return list;
	}

    #endregion
}
