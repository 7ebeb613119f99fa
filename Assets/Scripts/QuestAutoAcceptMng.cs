/*
 * Runs the steps that follow accepting a quest. Create spawns the prompt and stores the quest,
 * then Start loads bag, equipment and achievement data and sends the accept request. After a
 * confirmation window, special defeat quests are offered an instance map. Collect quests are
 * checked for completion and may go straight to the finish menu. Other quests refresh the info
 * panel from the server's accepted list. The cached bag, equipment and achievement data feed every
 * later step, and most paths end in CloseWindow, which brings the quest menus back and destroys
 * this object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class QuestAutoAcceptMng : MonoBehaviour
{
	private QuestElement	m_AcceptQuest;
	/// <summary>
	/// Filled by GetInfo through the quest order category menu, then passed to progress checks, the
	/// info panel and the finish menu.
	/// </summary>
	private InventoryListResponsePacket.Bag[]	m_Bag;
	private EquipListResponsePacket				m_EqInfo;
	/// <summary>
	/// Achievement clear list from the server; only the collect progress check reads it.
	/// </summary>
	private int[]								m_Achieve;
	
	private RoutineCampaignElement campaignElement { get; set; }

	/// <summary>
	/// Fields are assigned right after instantiation, so they are set before Unity runs Start on
	/// this component.
	/// </summary>
	public static GameObject Create( QuestElement acceptQuest , RoutineCampaignElement _campaignElement )
	{
		var ui = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GlobalMap/QuestAutoAccept");
		var comp = ui.GetComponent<QuestAutoAcceptMng>();
		comp.m_AcceptQuest = acceptQuest;
		comp.campaignElement = _campaignElement;

		return comp.gameObject;
	}
	
	IEnumerator Start()
	{
		// The same connect dialog covers both the data load and the accept request, and is removed
		// once both finish.
		CommonUtilBase.CreateConnectDialog();
		yield return GetInfo();

		// Starts as ERROR, so only an OK reported by the callback lets the flow continue past the
		// check below.
		ServerApiResult acceptResult = ServerApiResult.ERROR;
		yield return CommonApi.QuestAcceptStart( (res)=> {
			acceptResult = (ServerApiResult)res;
		}, m_AcceptQuest.quest_id, true );		//引き受けリクエスト
		
		CommonUtilBase.DeleteConnectDialog();
		yield return new WaitForSeconds( Time.deltaTime );

		if( acceptResult != ServerApiResult.OK )
		{
			CloseWindow();
			yield break;
		}

		// The quest is looked up again in the global quest data by id; its name fills the
		// acceptance message.
		QuestElement quest = GlobalResources.GLOBAL_RESOURCES.questData.find( m_AcceptQuest.quest_id );
		QuestUtil.AddNewAcceptQuest( quest.quest_id );
		OkWindowExec okWindow = OkWindowExec.Create( (res)=> { } ,
		                                             StringTable.GetStringTable( StringTable.TableData.QUEST_ACCEPT_TITLE ) ,
		                                             string.Format( StringTable.GetStringTable( StringTable.TableData.QUEST_ACCEPT_MSG ) , quest.quest_name ) );
		// A destroyed Unity object tests as false, so this waits until the OK window is closed.
		while( okWindow )
		{
			yield return null;
		}

		// Special defeat quests stop here whatever the answer: Go enters the instance map, Later
		// closes the window.
		if( m_AcceptQuest.isSpecialDefeatKind )
		{
			bool isYes = false;
			YesNoExec yesNoExec = YesNoExec.Create( (res)=> { isYes = res; } ,
			                                        StringTable.GetStringTable( StringTable.TableData.QUEST_INSTANCE_MAP_TITLE ) ,
			                                        StringTable.GetStringTable( StringTable.TableData.QUEST_INSTANCE_MAP_MSG ) );
			yesNoExec.SetButtonText( StringTable.GetStringTable( StringTable.TableData.QUEST_BUTTON_GO ) ,
			                         StringTable.GetStringTable( StringTable.TableData.QUEST_BUTTON_LATER ) );
			while( yesNoExec != null )
			{
				yield return null;
			}

			if( isYes )
			{
				yield return MakeEnterInstanceMap( quest );
			}
			else
			{
				CloseWindow();
			}
			yield break;
		}

		// Only non-event collect quests are checked for completion; every other quest takes the
		// else branch.
		if( m_AcceptQuest.isCollectKind && !m_AcceptQuest.isEventColQuest )
		{
			bool isClear = false;
			bool isCondition = false;
			yield return CheckCollectQuestClear( (ok, condition)=> {
				isClear = ok;
				isCondition = condition;
			} );

			// On a confirmed clear, control passes to QuestFinishMenu and this object is destroyed
			// without CloseWindow, so the quest menus stay hidden.
			if( isClear )
			{
				QuestFinishMenu finishMenu = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "QuestFinishMenu" ).GetComponent<QuestFinishMenu>();
				finishMenu.InitStart( m_AcceptQuest , campaignElement , QuestUtilInfo.OrderCategory.NO_ORDER , m_Bag , m_EqInfo , m_AcceptQuest.quest_name , false );
				GameObject.Destroy( this.gameObject );
				yield break;
			}

			// isCondition is true only when the items were collected but the player declined to
			// finish now. In that case the window closes and the transfer prompt is skipped.
			if( isCondition )
			{
				CloseWindow();
				yield break;
			}
		}
		else
		{
			// Refreshes the info panel with the server entry whose quest_id matches; with no match
			// the panel is left as it was.
			List<QuestAcceptInfo> questAcceptInfo = new List<QuestAcceptInfo>();
			CommonUtilBase.CreateConnectDialog();
			yield return CommonApi.QuestAcceptListStart( (response)=> {
				questAcceptInfo.AddRange( response.infoS );
				
				if( questAcceptInfo.Count != 0 )
				{
					for (int i = 0; i < questAcceptInfo.Count; i++)
					{
						if (m_AcceptQuest.quest_id != questAcceptInfo[i].quest_id)
						{
							continue;
						}
						
						QuestInfoPanelManager.Instance.SetQuestData( m_AcceptQuest ,
						                                            questAcceptInfo[ i ] ,
						                                            m_Bag ,
						                                            m_EqInfo,
						                                            null );
						break;
					}
				}
			} );
			CommonUtilBase.DeleteConnectDialog();
		}

		// The move prompt appears only when the quest names a transfer map different from the
		// current channel field.
		if(m_AcceptQuest.HasTransferMap && m_AcceptQuest.transferMap != NetManager.inst.channelFieldNo)
		{
			yield return CheckTransferExec();
		}
		CloseWindow();
	}

	void CloseWindow()
	{
		// Reactivates the category and list menus, moves the list to the order-category position
		// and re-initialises the category menu before destroying this object.
		QuestOrderCategoryMenu.instance.gameObject.SetActive(true);

		QuestListMenu.instance.gameObject.SetActive(true);
		QuestListMenu.instance.MoveOrderCategoryPos();

		QuestOrderCategoryMenu.instance.InitStartAfterFinish();
		GameObject.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Closes the window only if map creation fails; on success this object is left in place.
	/// </summary>
	IEnumerator MakeEnterInstanceMap( QuestElement ele)
	{
		bool isMapCreated = false;

		yield return QuestUtil.MakeInstanceMap( (_result)=> {
			isMapCreated = _result == ServerApiResult.OK;
		}
		, ele );
		
		if( !isMapCreated )
		{
			CloseWindow();
		}
	}
	
	/// <summary>
	/// Calls res with (player chose to finish, items collected). Progress of 100 or more counts as
	/// collected. For example, at 100 with Yes the result is (true, true) and the finish menu
	/// opens. With No the panel is refreshed and the result is (false, true), so the caller closes.
	/// </summary>
	IEnumerator CheckCollectQuestClear(Action<bool,bool> res)
	{
		List<QuestAcceptInfo> questAcceptInfo = new List<QuestAcceptInfo>();
		int qaiIndex = -1;
		bool isCollected = false;
		bool isOK = false;
		CommonUtilBase.CreateConnectDialog();

		yield return CommonApi.QuestAcceptListStart( (response)=> {
			questAcceptInfo.AddRange( response.infoS );
			
			if( questAcceptInfo.Count != 0 )
			{
				for (int i = 0; i < questAcceptInfo.Count; i++)
				{
					if (m_AcceptQuest.quest_id != questAcceptInfo[i].quest_id)
					{
						continue;
					}
					
					qaiIndex = i;
					if( QuestUtil.GetQuestProgress( m_AcceptQuest ,
					                               questAcceptInfo[ i ] ,
					                               m_Bag ,
					                               m_EqInfo,
					                               m_Achieve) >= 100 )
					{
						isCollected = true;
					}
					break;
				}
			}
		});

		CommonUtilBase.DeleteConnectDialog();

		// Not collected: the panel shows the quest's server entry and res gets (false, false), so
		// the caller goes on to the transfer check.
		if( !isCollected )
		{
			QuestInfoPanelManager.Instance.SetQuestData( m_AcceptQuest ,
			                                            questAcceptInfo[ qaiIndex ] ,
			                                            m_Bag ,
			                                            m_EqInfo,
			                                            null );
			res( false, isCollected ) ;
			yield break;
		}

		// Declining the clear prompt also refreshes the info panel before the result is reported.
		YesNoWindowWithFrame yesNoW = YesNoWindowWithFrame.CreateWihtScroll ((ok)=>{
			isOK = ok;
			if( !isOK )
			{
				QuestInfoPanelManager.Instance.SetQuestData( m_AcceptQuest ,
				                                            questAcceptInfo[ qaiIndex ] ,
				                                            m_Bag ,
				                                            m_EqInfo,
				                                            null );
			}
		});
		yesNoW.Msg.pivot = UIWidget.Pivot.Center;
		yesNoW.SetMsgLabel(StringTable.GetStringTable(StringTable.TableData.QUEST_COLLECT_CLEAR_TITLE)
		                        ,StringTable.GetStringTable(StringTable.TableData.QUEST_COLLECT_CLEAR_MSG)
		                        ,GetTargetItemText(m_AcceptQuest)
		                        ,string.Empty );
		yesNoW.SetButtonLabel (StringTable.GetStringTable (StringTable.TableData.QUEST_COLLECT_CLEAR_YES)
		                       , StringTable.GetStringTable (StringTable.TableData.QUEST_COLLECT_CLEAR_NO));
		
		while( yesNoW )
		{
			yield return null;
		}

		res( isOK, isCollected ) ;
	}
	
	/// <summary>
	/// The target-item heading, then on a new line the collect item text built from the cached bag
	/// and equipment.
	/// </summary>
	string GetTargetItemText(QuestElement quest)
	{
		return StringTable.GetStringTable(StringTable.TableData.QUEST_TARGET_ITEM) + "\n" + QuestUtil.GetCollectItemText(m_AcceptQuest , m_Bag , m_EqInfo);
	}

	/// <summary>
	/// The three loads run one after another; each callback stores its result in a field used by
	/// later steps.
	/// </summary>
	IEnumerator GetInfo()
	{
		yield return QuestOrderCategoryMenu.instance.GetBagInfo(bag => { m_Bag  = bag; });

		yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(equipList => m_EqInfo= equipList, new EquipListRequestPacket());
		
		yield return CommonApi.AchieveGetClearListStart(dst => m_Achieve = dst);
	}
	
	/// <summary>
	/// Does nothing when the transfer field is not in field data. On Move it requests ChangeField,
	/// then PlayerGoto to entrance 0 of that field if such an entrance exists.
	/// </summary>
	IEnumerator CheckTransferExec()
	{
		FieldElement target = GlobalResources.GLOBAL_RESOURCES.fieldData.find(m_AcceptQuest.transferMap);

		if(target != null)
		{
			YesNoExec yesNoExec = YesNoExec.Create( (res) =>
			{
				if(res)
				{
					FieldEntranceElement fieldEntrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(m_AcceptQuest.transferMap, 0);

					GameCommandApi.RequestCommand("ChangeField", new object[] {m_AcceptQuest.transferMap});

					if(fieldEntrance != null)
					{
						GameCommandApi.RequestCommand("PlayerGoto", new object[] { fieldEntrance.field_no, fieldEntrance.position_x, fieldEntrance.position_y,fieldEntrance.position_z, fieldEntrance.angle});
					}
				}
				
			} , StringTable.GetStringTable(StringTable.TableData.QUEST_TRANSFER_TITLE) , string.Format(StringTable.GetStringTable(StringTable.TableData.QUEST_TRANSFER_MSG) , target.field_jname) , false);

			yesNoExec.SetButtonText(StringTable.GetStringTable(StringTable.TableData.QUEST_BUTTON_MOVE) , StringTable.GetStringTable(StringTable.TableData.CANCEL));
			
			while( yesNoExec )
			{
				yield return null;
			}
		}
	}
}
