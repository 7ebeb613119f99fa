/*
 * Shows a confirmation panel for creating a room in a total-point ranking event and carries the
 * creation through. Create instantiates the panel, copies the caller's inventory and calls Init,
 * which fills the labels from the room element and the event data and then wires the return and
 * create buttons. The create button starts the CreateRoom coroutine. With stamina left, it asks
 * the server to make the room, confirms this in a modal window, then reads a room uid and enters
 * that map. With no stamina, it opens the stamina control through StaminaWindowTask and retries
 * after a charge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TotalPointRankingMakeRoom : UiPanelControl
{
	[SerializeField] UILabel m_titleLabel;
	[SerializeField] UILabel m_getPointLabel;
	[SerializeField] UILabel m_getPointValueLabel;
	[SerializeField] UILabel m_bonusItemLabel;
	[SerializeField] UILabel m_timeLimitLabel;
	[SerializeField] UILabel m_timeLimitValueLabel;
	[SerializeField] UILabel m_supInspectionLabel;
	[SerializeField] UILabel m_supInspectionvalueLabel;
	[SerializeField] UILabel m_staminaLabel;
	[SerializeField] UILabel m_staminaValueLabel;
	[SerializeField] UITextButton m_returnButton;
	[SerializeField] UITextButton m_createButton;
	[SerializeField] List<GameObject> m_childList;
	UIFocusableComponent m_focus = null;
	Action<GameConstants.WindowResult> m_result = null;
	TotalPointRankingStaminaControl m_staminaControl = null;
	List<InventoryListResponsePacket.Bag> m_inventoryList = null;
	bool m_haveBonusItem = false;

	public TotalPointRankingEventRoomElement ROOMELEMENT {get;set;}

	/// <summary>
	/// The inventory is copied after instantiation because Awake allocates m_inventoryList. It must
	/// be copied before Init, because SetText reads it through GetItemBonus to compute the bonus
	/// and point values.
	/// </summary>
	public static TotalPointRankingMakeRoom Create(Action<GameConstants.WindowResult> in_result,TotalPointRankingEventRoomElement ele,List<InventoryListResponsePacket.Bag> list)
	{
		var panel = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject,GameConstants.UI_ROOT_PATH,Module.gwo<string>(3927616386u),true).GetComponent<TotalPointRankingMakeRoom>();

		panel.m_inventoryList.AddRange(list);

		panel.Init(in_result,ele);

		return panel;
	}

	protected override void Awake()
	{
		base.Awake();

		// A fresh list starts each instance empty. Create fills it, and Return clears it and sets
		// it to null.
		m_inventoryList = new List<InventoryListResponsePacket.Bag>();
		m_staminaControl = this.gameObject.GetComponent<TotalPointRankingStaminaControl>();
		m_haveBonusItem = false;
	}

	public void Init(Action<GameConstants.WindowResult> in_result,TotalPointRankingEventRoomElement ele)
	{
		m_result = in_result;

		ROOMELEMENT = ele;

		SetText();

		SetButtonCommand();
	}
	#region テキスト表示

	/// <summary>
	/// SetStaminaText runs before the point and bonus texts. The order among the last four calls
	/// matters only for SetGetPointText and SetItemBonusText.
	/// </summary>
	void SetText()
	{
		m_titleLabel.text = TotalPointRankingManager.Inst.EVENTDATA.eventName;
		m_getPointLabel.text = StringTable.GetStringTable(StringTable.TableData.eventinfo_5000);
		m_returnButton.label_text  = StringTable.GetStringTable(StringTable.TableData.eventinfo_5029);
		m_createButton.label_text = StringTable.GetStringTable(StringTable.TableData.eventinfo_5030);

		m_timeLimitLabel.text = StringTable.GetStringTable(StringTable.TableData.eventinfo_5026);
		m_supInspectionLabel.text = StringTable.GetStringTable(StringTable.TableData.eventinfo_5027);

		m_staminaLabel.text = StringTable.GetStringTable(StringTable.TableData.eventinfo_5028);
		SetStaminaText();

		// This must run before SetItemBonusText, since CalcCanGetPoint calls GetItemBonus, which
		// is what sets m_haveBonusItem. Reversed, the bonus label would always be hidden.
		SetGetPointText();
		SetItemBonusText();
		SetTimeLimitText();
		SetSupInspectionText();
	}

	void SetGetPointText()
	{
		m_getPointValueLabel.text = CalcCanGetPoint();
	}

	void SetItemBonusText()
	{
		if(m_haveBonusItem)
		{
			// The bonus is an extra fraction, shown as a whole percent; for example 0.25 is shown
			// as "25".
			m_bonusItemLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.eventinfo_5025),Mathf.RoundToInt(GetItemBonus()*100f).ToString());
		}
		else
		{
			m_bonusItemLabel.enabled = false;
		}
	}

	void SetTimeLimitText()
	{
		m_timeLimitValueLabel.text = CalcTimeLimit();
	}

	void SetSupInspectionText()
	{
		m_supInspectionvalueLabel.text = ROOMELEMENT.suppositionInspection.ToString();
	}

	void SetStaminaText()
	{
		var status = TotalPointRankingManager.Inst.EVENTSTATUS;

		m_staminaValueLabel.text = string.Format(Module.gwl<string>(3772543096u),status.stamina,status.stamina_max);
	}

	string CalcTimeLimit()
	{
		// The seconds are normalised into hours, minutes and seconds, so 90 gives "00:01:30".
		// Values of a day or more gain a day prefix, as in "1.00:00:00".
		var limitTime = new TimeSpan(0,0,ROOMELEMENT.limitTimeSec);
		return limitTime.ToString();
	}

	/// <summary>
	/// Returns the largest bonusRate minus 1 among event bonus items found in the inventory, so a
	/// rate of 1.5 gives 0.5. The result starts at 0 and only rises, so rates below 1 never make it
	/// negative. The inner break stops at the first matching bonus entry for each inventory item.
	/// </summary>
	float GetItemBonus()
	{
		float result = 0;
		List<TotalPointRankingEventElement.BonusItemData> tmp = new List<TotalPointRankingEventElement.BonusItemData>();

		tmp.AddRange(TotalPointRankingManager.Inst.EVENTDATA.bonusItemDataList);

		if(m_inventoryList != null)
		{
			for(int i = 0;i < m_inventoryList.Count;i++)
			{
				var invItem = m_inventoryList[i];

				for(int j = 0;j < tmp.Count;j++)
				{
					if(invItem.itemNo == tmp[j].itemNo)
					{
						m_haveBonusItem = true;

						if(result < tmp[j].bonusRate -1)
						{
							result = tmp[j].bonusRate -1;
						}
						break;
					}
				}
			}
		}

		return result;
	}

	string CalcCanGetPoint()
	{
		float result = 0;
		result = ROOMELEMENT.ratePoint + ROOMELEMENT.subjugationPoint;

		// For example, ratePoint 100 plus subjugationPoint 21 gives 121; with a 0.25 bonus that is
		// 151.25, which CeilToInt rounds up to 152.
		result *= GetItemBonus() + 1;

		return  Mathf.CeilToInt(result).ToString();
	}
	#endregion
	
	#region ボタン押下

	void SetButtonCommand()
	{
		SetReturnButtonCommand(() => { Return(); });
		SetCreateButtonCommand(() => { ClickCreateRoomTak(); });
	}

	void SetReturnButtonCommand(Action command)
	{
		//閉じるボタン
		var returnButtonCommand = m_returnButton.gameObject.AddComponent<ActionCommandComponent>();
		returnButtonCommand.action = command;
	}

	void SetCreateButtonCommand(Action command)
	{
		//決定ボタン
		var createButtonCommand = m_createButton.gameObject.AddComponent<ActionCommandComponent>();
		createButtonCommand.action = command;
	}

	void ChangeButtonActive(bool isActive)
	{
		if(!isActive)
		{
			m_createButton.GetComponent<BoxCollider>();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();

		Collider collider = component.GetComponent<Collider>();

		// A click is ignored when the object has no collider, when its collider is disabled, or
		// when it has no command component.
		if(collider == null || (collider != null && ( ! collider.enabled || command == null)))
		{
			return;
		}

		command.Execute();
	}

	public override void OnBackKey()
	{
		// The back key goes through the same checks as a real click on the return button, so a
		// disabled collider also blocks it.
		OnChildClick(this.m_returnButton.gameObject);
	}

	/// <summary>
	/// Reports Cancel to the caller before the panel destroys itself.
	/// </summary>
	void Return()
	{
		if(m_inventoryList != null)
		{
			m_inventoryList.Clear();
			m_inventoryList = null;
		}

		m_result(GameConstants.WindowResult.Cancel);
		DestroyImmediate(gameObject);
	}

	void ClickCreateRoomTak()
	{
		this.StartCoroutine(CreateRoom());
	}

	private IEnumerator CreateRoom()
	{
		MapApiResult result_as_mapapi = default(MapApiResult);
		ServerApiResult result = default (ServerApiResult);

		if(ROOMELEMENT == null)
		{
			yield break;
		}

		// Stamina is read from the cached event status, which StaminaWindowTask refreshes after a
		// stamina window.
		if(TotalPointRankingManager.Inst.EVENTSTATUS.stamina > 0)
		{
			// 5257: TotalPointRanking用カードの最大レベルとして、
			// ReincarnationUtilBase.GetMaxLevelFromReinCountMax() の値をセットします
			yield return CommonApi.TotalPointRankingEventMakeRoomStart((_result,_result_as_mapapi) => {result=_result;result_as_mapapi=_result_as_mapapi;},0,1,ROOMELEMENT.limitTimeSec,ROOMELEMENT.waitTimeSec,string.Empty,string.Empty,ROOMELEMENT.roomID,1,ReincarnationUtilBase.GetMaxLevelFromReinCountMax(),0,ReincarnationUtilBase.GetReincarnationCountMax());

			// Success shows a modal confirmation first, and only after it is dismissed lists rooms
			// and enters the map.
			if(result == ServerApiResult.Success)
			{
				var tmpObj = CommonApiBase.CreateUi(Module.gwo<string>(1190965769u),Module.gwm<string>(3436975689u));

				var window = tmpObj.AddComponent<OKWindow>();
				window.SetModal();

				window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.MENU_OK));
				window.SetText(StringTable.GetStringTable(StringTable.TableData.MESSAGE_1290),StringTable.GetStringTable(StringTable.TableData.MESSAGE_021));

				// Polls each frame until the OK window deactivates its own object.
				while(tmpObj.activeSelf)
				{
					yield return null;
				}

				//ネット通信のクッソ重くなるので先に生成したウィンドウを削除
				DestroyImmediate(tmpObj);

				CommonUtilBase.CreateConnectDialog();

				long room_uid = 0;
				// room_uid is only set through this callback, and it is then passed to
				// PvpEnterMap.
				yield return CommonApi.TotalPointRankingEventListRoomStart((_room_uid,_rooms) => {room_uid=_room_uid;},0);

				CommonUtilBase.DeleteConnectDialog();

				CommonApi.PvpEnterMap(room_uid);

				// Return, unlike Cancel, tells the caller that the room was made and the map
				// entered.
				m_result(GameConstants.WindowResult.Return);
				DestroyImmediate(this.gameObject);
			}
			else
			{
				var errorWindowExec = OkWindowExec.Create(null,StringTable.GetStringTable(StringTable.TableData.MESSAGE_2010),StringTable.GetStringTable(StringTable.TableData.MESSAGE_2011));

				// A destroyed Unity object tests false, so this waits until the error window is
				// gone.
				while(errorWindowExec)
				{
					yield return null;
				}

				// Restores the children in case an earlier stamina retry hid them.
				ChangeChildActive(true);
			}
		}
		else
		{
			var okwindowExec = OkWindowExec.Create(null,StringTable.GetStringTable(StringTable.TableData.eventpvp_5002),StringTable.GetStringTable(StringTable.TableData.eventpvp_5003));

			while(okwindowExec)
			{
				yield return null;
			}

			// Children are hidden while the stamina window is open and restored when the result is
			// not Charged, or by the retry once its error window closes.
			ChangeChildActive(false);

			// A Charged result starts a new CreateRoom coroutine, so the stamina check runs again
			// with the refreshed status. Any other result just shows the children again.
			var task = this.StaminaWindowTask((res) =>
			{
				if(res == TotalPointRankingStaminaControl.ResultType.Charged)
				{
					this.StartCoroutine(CreateRoom());
				}
				else
				{
					ChangeChildActive(true);
				}
				
			});

			// Yielding the enumerator runs StaminaWindowTask as a nested step of this coroutine.
			yield return task;
		}
	}
	#endregion 

	private IEnumerator StaminaWindowTask(Action<TotalPointRankingStaminaControl.ResultType> resultAction)
	{		
		InventoryListResponsePacket.Bag[] garageItems = null;

		CommonUtilBase.CreateConnectDialog();

		yield return CommonApi.ListupGarageStart((items, capacity) => 
		{
			garageItems = items;
		});
		
		// Passes the stamina control the items already held plus the garage contents read from the
		// server.
		List<InventoryListResponsePacket.Bag>   invItems = new List<InventoryListResponsePacket.Bag>(m_inventoryList.Count + garageItems.Length);
		invItems.AddRange(m_inventoryList);
		invItems.AddRange(garageItems);

		TotalPointRankingStaminaControl.ResultType resultType = TotalPointRankingStaminaControl.ResultType.None;

		CommonUtilBase.DeleteConnectDialog();

		m_staminaControl.Init((result) =>
		{
			resultType = result;
		},invItems,TotalPointRankingManager.Inst.EVENTSTATUS);

		// Waits until the stamina control's callback replaces None with a real result.
		yield return new WaitWhile(() => resultType == TotalPointRankingStaminaControl.ResultType.None);

		CommonUtilBase.CreateConnectDialog();

		// Refreshes the cached event status so the stamina check on retry sees the charged value.
		yield return CommonApi.TotalPointRankingEventStatusGetStart((res) =>
		{
			TotalPointRankingManager.Inst.EVENTSTATUS = res;
		});

		CommonUtilBase.DeleteConnectDialog();

		if (resultAction != null)
		{
			resultAction(resultType);
			garageItems = null;
		}
	}
	
	void ChangeChildActive(bool flg)
	{
		// Hides or shows every listed child object together.
		for(int i = 0;i < m_childList.Count;i++)
		{
			m_childList[i].SetActive(flg);
		}
	}
	
}
