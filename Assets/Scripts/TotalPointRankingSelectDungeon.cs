/*
 * Lists the rooms of one total-point ranking event as bars and opens a room-making panel for the
 * bar that is clicked. Create instantiates the prefab under the UI root and stores the result
 * callback. EVENTID must be set before Start runs, because Start reads it to load the rooms, build
 * the bars and set focus. A bar click first waits for the inventory, then opens the room panel.
 * That panel's result decides whether this list reappears, or closes and reports back through the
 * stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TotalPointRankingSelectDungeon : UiPanelControl {
  public int EVENTID {get;set;}
	private const string PREFAB_PATH = "TotalPointRankingSelectDungeon";

	[SerializeField] private UILabel m_titleLabel;

	[SerializeField] private BarPageControl m_barPageControl;

	[SerializeField] private UITextButton m_returnButton;

	[SerializeField] private BarListManager m_dungeonBarList;

	UIFocusableComponent m_focus;

	List<TotalPointRankingEventRoomElement> m_dungeonList;

	System.Action<GameConstants.WindowResult> m_result;

	public static TotalPointRankingSelectDungeon Create(System.Action<GameConstants.WindowResult> in_result)
	{
		TotalPointRankingSelectDungeon make = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, GameConstants.UI_ROOT_PATH, PREFAB_PATH, true).GetComponent<TotalPointRankingSelectDungeon>();
		make.m_result = in_result;
		return make;
	}

	protected override void Awake()
	{
      // The connect dialog stays up from here until the end of Start, covering the room lookup and
      // bar creation.
      CommonUtilBase.CreateConnectDialog();
		base.Awake();

		m_dungeonList = new List<TotalPointRankingEventRoomElement>();

		SetReturnButtonCommand(() => { Return(); } );

		m_dungeonBarList.SetBarClickAction(ClickDungeonBar);

		SetText();
	}

	private void Start()
	{
		GetDungeonList();

		CreateBar();

		SetFocus();
			CommonUtilBase.DeleteConnectDialog();
	}

	private void SetText()
	{
		m_titleLabel.text = TotalPointRankingManager.Inst.EVENTDATA.eventName;

		m_returnButton.label_text = StringTable.GetStringTable(StringTable.TableData.ST_A0x2681D1);
	}

	private void GetDungeonList()
	{
		// A null lookup leaves the list empty, so no bars are shown.
		var eventRooms = GlobalResources.GLOBAL_RESOURCES.totalPointRankingEventRoomData.findArrayFromEventID(EVENTID);

		if (eventRooms != null)
			m_dungeonList.AddRange(eventRooms);
	}
	
	private void CreateBar()
	{
		List<object> metaDatas = new List<object>();

		for (int loop = 0; loop < m_dungeonList.Count; loop++)
		{
			metaDatas.Add(m_dungeonList[loop]);
		}

		// Each bar's MetaData is a room element, which the click handler casts back when it opens
		// the room panel.
		m_dungeonBarList.meta_datas = metaDatas.ToArray();
	}

	private void ClickDungeonBar(BarBase bar)
	{
		StartCoroutine(CreateMakeRoomUITask(bar));
	}

	private IEnumerator CreateMakeRoomUITask(BarBase bar)
	{
		TotalPointRankingMakeRoom make = null;
		List<InventoryListResponsePacket.Bag> itemList = new List<InventoryListResponsePacket.Bag>();
		
		// The panel is not created until this request finishes; the callback copies the bag
		// contents into itemList.
		yield return CommonApi.GetInventoryItemListStart(inventory =>
		{
			itemList.AddRange(inventory.inBag);
		});

		// The list's focus is disabled while the room panel is open and is re-enabled only on
		// Cancel. m_focus is set in Start, which runs before any click.
		m_focus.gameObject.SetActive(false);

		make = TotalPointRankingMakeRoom.Create((res) =>{
			// The make-room's return (Cancel) comes back to this dungeon list; its Return (the room
			// entered) ends the flow: the menu is told OK and this list closes too.
			if (res == GameConstants.WindowResult.Cancel)
			{

                // make is the captured local assigned when Create returns, so this callback
                // depends on being invoked after Create has returned.
                DestroyImmediate(make.gameObject);
				
				m_focus.gameObject.SetActive(true);
				
				return;
			}

			if (res == GameConstants.WindowResult.Return) {
				m_result(GameConstants.WindowResult.OK);
				DestroyImmediate(gameObject);
			}
			
			DestroyImmediate(make.gameObject);
		}, (TotalPointRankingEventRoomElement)bar.MetaData, itemList);
	}
	
	//戻る処理を登録
	private void SetReturnButtonCommand(System.Action command)
	{
		m_returnButton.gameObject.AddComponent<ActionCommandComponent>().action = command;
	}
	
	//戻るキー処理
	public override void OnBackKey()
	{
		// The back key goes through the same checks as a click on the return button, so a disabled
		// collider blocks it too.
		OnChildClick(m_returnButton.gameObject);
	}

	//子要素のクリック処理
	public override void OnChildClick(GameObject component)
	{
		// A command runs only when the object has both a ButtonCommandComponent and an enabled
		// Collider; otherwise the click is ignored.
		ButtonCommandComponent bt_com = component.GetComponent<ButtonCommandComponent>();
		Collider p_col = component.GetComponent<Collider>();
		
		//コマンドがなかったら
		if (bt_com == null)
			return;

		if (p_col == null)
			return;

		//無効状態のボタンなら
		if (p_col.enabled == false)
			return;
		
		//ボタンの実行
		bt_com.Execute();
	}

	//戻る処理
	private void Return()
	{
		// The caller is told first (CANCEL: back to the menu), then this panel is destroyed at once.
		m_result(GameConstants.WindowResult.CANCEL);
		DestroyImmediate (this.gameObject);        
	}

	private void SetFocus()
	{
		// Focus order is the return button first, then the page control's objects, then the bars.
		m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.OTHER_PANEL, this.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		
		focusObjs.Add(m_returnButton.gameObject);

		focusObjs.AddRange(m_barPageControl.GetFocusObjList().ToArray());

		focusObjs.AddRange(m_dungeonBarList.GetFocusObjects());

		return focusObjs;
	}
}
