/*
 * A Unity UI panel that lists a guild's guardian creatures in a scroll list and shows the selected
 * one either as stat text or as a 3D model preview. Start first asks the server for guild info to
 * set m_MenuUseFlag. It then runs ReloadInfo, which fetches the guardian and facility lists,
 * rebuilds the bars and selects the first one. Child clicks flow through OnChildClick into
 * OnClickTask, which maps the clicked object's name to a command through a shared static table.
 * m_IsClickDisable blocks input while a task runs. The raise, appoint and release actions each
 * hide the panel, wait for a dialog, then call ReloadInfo and SetFocus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//========================================
//■加護獣牧場画面操作
//========================================
public class GuildGuardianCageWindow : UiPanelControl
{
	//-----定数・静的変数-----
	private readonly string NON_SELECT_SPRITE = "guild_badge_off"; // ファイル名
	private readonly string SELECT_SPRITE = "tab"; // ファイル名
    // ボタン下地カラー
    private readonly Color32 BUTTONSELECT_COLOR = new Color32(84, 255, 0, 80);

	/// <summary>
	/// Built on the first OnClickTask call and then reused by every instance, since it is static;
	/// it maps a child object's name to a command number.
	/// </summary>
	private static Dictionary<string , int> m_ControlCommandDictionary;

	// クローンの生成
	public static GuildGuardianCageWindow Create()
	{
		GameObject go = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH , "GuildGuardianCage");
		return go.GetComponent<GuildGuardianCageWindow> ();
	}
	
	[SerializeField]
	private UILabel m_LeftTitleLabel;
	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;
	[SerializeField]
	private UILabel m_RaiseButtonLabel;
	[SerializeField]
	private UILabel m_AppointButtonLabel;
	[SerializeField]
	private UILabel m_DischargeButtonLabel;
	[SerializeField]
	private UILabel m_PreviewButtonLabel;
	[SerializeField]
	private UILabel m_StatusButtonLabel;

	/// <summary>
	/// Model viewer used in Preview mode; SetWindowMode activates it only for Preview.
	/// </summary>
	[SerializeField]
	private MonsterViewer m_PetViewer;
	/// <summary>
	/// Stat text panel used in Status mode; its text is filled by SelectBar_Set.
	/// </summary>
	[SerializeField]
	private ItemDescPanel m_StateDescPanel;

	[SerializeField]
	private ScrollBarPanel m_BarScrollPanel;

	[SerializeField]
	private UISprite m_RaiseButtonSprite;
	[SerializeField]
	private BoxCollider m_RaiseButtonCol;
	[SerializeField]
	private UISprite m_AppointButtonSprite;
	[SerializeField]
	private BoxCollider m_AppointButtonCol;
	[SerializeField]
	private UISprite m_DischargeButtonSprite;
	[SerializeField]
	private BoxCollider m_DischargeButtonCol;
	[SerializeField]
	private UISprite m_PreviewButtonBack;
	[SerializeField]
	private UISprite m_StatusButtonBack;

	/// <summary>
	/// Holds the enum's default value until SetWindowMode changes it; SetWindowMode returns early
	/// when asked for the mode already held.
	/// </summary>
	private PetManageWindow.WindowMode m_SelectMode ;

	/// <summary>
	/// True blocks the back key and child clicks. Awake sets it, the end of Start clears it, and
	/// OnClickTask holds it for the whole of each task.
	/// </summary>
	private bool m_IsClickDisable ;

	/// <summary>
	/// Set in Start when the player is the guild leader or a sub leader. ReloadInfo enables the
	/// three action buttons only when this is true and at least one guardian exists.
	/// </summary>
	private bool m_MenuUseFlag ;

	/// <summary>
	/// Replaced by the list that CreateAndSetBar passes back; it feeds the first selection and the
	/// focus order.
	/// </summary>
	private List<GuildGuardianMobBar> m_BarList ;

	/// <summary>
	/// Server result; index i fills bar i in the CreateAndSetBar setup callback.
	/// </summary>
	private GuardianData[] m_GuardianData ;
	private GuildGuardianMobBar m_SelectBar ;
	/// <summary>
	/// Kept so that the status text built in SelectBar_Set can take facilities into account.
	/// </summary>
	private FacilityData[] m_FacilityDatas;
	/// <summary>
	/// Master record for the selected bar's monster; stays null when the lookup finds nothing,
	/// which skips the title and the model.
	/// </summary>
	private Monster m_mob = null ;
    /// <summary>
    /// Created once by SetFocus; later calls only refresh its parts.
    /// </summary>
    private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Sets the fixed labels and keeps every action button and click disabled until Start has
	/// finished loading.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();

		m_BarList = new List<GuildGuardianMobBar> ();
		m_LeftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.Guild_4238 );
		m_RightTitleLabel.text = string.Empty ;

		m_CloseButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.SystemUI_0 );
		m_RaiseButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Guild_4246 );
		m_AppointButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Guild_4247 );
		m_DischargeButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Guild_4248 );
		m_PreviewButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Guild_4240 );
		m_StatusButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Guild_4241 );

		m_AppointButtonCol.enabled = false ;
		m_DischargeButtonCol.enabled = false ;

		m_RaiseButtonCol.enabled = false ;
		m_IsClickDisable = true ;
	}

	/// <summary>
	/// Releases the model and the bars before destroying the whole panel object.
	/// </summary>
	private void Delete()
	{
		m_PetViewer.DestroyModel ();
		m_BarScrollPanel.AllBarDestroy ();

		m_BarList = null ;

		Destroy( this.gameObject );
	}

	/// <summary>
	/// Coroutine that shows a connecting dialog while guild info loads, loads the list, then wires
	/// up the buttons and enables input.
	/// </summary>
	private IEnumerator Start()
	{
		CommonUtilBase.CreateConnectDialog();

		m_MenuUseFlag = false ;
		yield return CommonApi.GetGuildInfoStart ((GuildInfo guildinfo , GuildMemberInfo[] member) => {

			int player_no = PlayerController.inst.fieldPlayer.playerNo;

			// Finds the player's own member entry by character number to read its sub leader flag.
			GuildMemberInfo info = Array.Find( member , (GuildMemberInfo data) =>{
				return player_no == data.charactor_no ;
			});

			// Menu rights apply to the leader, matched by number, or to a member whose
			// sub_leader_flg is 1.
			if( guildinfo.leader_no == player_no ||
				info.sub_leader_flg == 1 )
			{
				m_MenuUseFlag = true ;
			}

		} ,0 , true );

		CommonUtilBase.DeleteConnectDialog();

		// Must complete before input is enabled, so m_BarList already holds the new bars when
		// SetFocus builds the focus list.
		yield return ReloadInfo();

		// Each label's parent is the clickable button object. The added UiComponentControl
		// forwards clicks to this panel's OnChildClick, and GetFocusObjList uses the same parent
		// objects.
		m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_RaiseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_AppointButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_DischargeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_PreviewButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_StatusButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		m_IsClickDisable = false ;

		// 初期化した時点でフォーカスを当てる
		SetFocus();
	}
	/// <summary>
	/// Closes the panel only when no click task is running.
	/// </summary>
	public override void OnBackKey ()
	{
		if( m_IsClickDisable == false )
		{
			Delete();
		}
	}
	/// <summary>
	/// Runs the handler as a coroutine through CommonUtilBase; clicks that arrive while an earlier
	/// task runs are dropped.
	/// </summary>
	public override void OnChildClick( GameObject component )
	{
		if( m_IsClickDisable == false )
		{
			CommonUtilBase.StartCoroutine( OnClickTask( component ) );
		}
	}
	private IEnumerator OnClickTask(GameObject component)
	{
		// Set before anything else so that further clicks are ignored until this task ends.
		m_IsClickDisable = true;

		string name = component.name;

		if (m_ControlCommandDictionary == null)
		{
			Dictionary<string, int> dic = new Dictionary<string, int>(7);
			dic.Add("CloseLabel", 0);
			dic.Add("RaiseBtnLabel", 1);
			dic.Add("AppointBtnLabel", 2);
			dic.Add("DischargeBtnLabel", 3);
			dic.Add("GuildGuardianScheduleBar", 4);
			dic.Add("PreviewBtnLabel", 5);
			dic.Add("StatusBtnLabel", 6);
			m_ControlCommandDictionary = dic;
		}

		int controlCommand;
		// A name missing from the table does nothing, but input is still re-enabled below.
		if (name != null && m_ControlCommandDictionary.TryGetValue(name, out controlCommand))
		{
			switch (controlCommand)
			{
				//画面を抜ける処理
				case 0:
					Delete();
					break;
				//育成処理
				case 1:
					yield return CommonUtilBase.StartCoroutine( ClickRaiseButton() );
					break;
				//決定処理
				case 2:
					yield return CommonUtilBase.StartCoroutine( ClickAppointButton() );
					break;
				//リリース処理
				case 3:
					yield return CommonUtilBase.StartCoroutine( ClickDischargeButton() );
					break;
				//バー選択
				case 4:
					// Bars are named "GuildGuardianScheduleBar" in ReloadInfo, which routes them
					// here. Passing force false makes a click on the already selected bar do
					// nothing.
					GuildGuardianMobBar bar = component.GetComponent<GuildGuardianMobBar>();
					if (bar != null)
					{
						yield return SelectBar_Set(bar, false);
					}
					break;
				//パラメーター
				case 5:
					// Preview shows the 3D model, while Status below shows the stat text.
					SetWindowMode(PetManageWindow.WindowMode.Preview);
					break;
				//パラメーター
				case 6:
					SetWindowMode(PetManageWindow.WindowMode.Status);
					break;

			}
		}

		m_IsClickDisable = false;
	}

	/// <summary>
	/// Greys and disables the action buttons while loading. It fetches the guardian list and then
	/// the facility list, one after the other, and works out the cage capacity for the title. It
	/// then re-enables the buttons if allowed, rebuilds the bars and force-selects the first.
	/// </summary>
	private IEnumerator ReloadInfo()
	{
		CommonUtilBase.CreateConnectDialog();

		m_StateDescPanel.DescText = string.Empty;
		m_RightTitleLabel.text = string.Empty;
		m_PetViewer.DestroyModel();

		m_AppointButtonCol.enabled = false;
		// Grey tint marks a disabled button; the enabled state uses white.
		m_AppointButtonLabel.color = new Color32( 121 , 121 , 121 , 255 );
		m_AppointButtonSprite.color = new Color32( 121 , 121 , 121 , 255 );

		m_DischargeButtonCol.enabled = false;
		m_DischargeButtonLabel.color = new Color32( 121 , 121 , 121 , 255 );
		m_DischargeButtonSprite.color = new Color32( 121 , 121 , 121 , 255 );

		m_RaiseButtonCol.enabled = false;
		m_RaiseButtonLabel.color = new Color32( 121 , 121 , 121 , 255 );
		m_RaiseButtonSprite.color = new Color32( 121 , 121 , 121 , 255 );

		// Base cage count. Each owned facility of type 6 adds its value: with a base of 3 and two
		// such facilities of values 1 and 2, the title shows "n/6".
		int cageNum = GuildGuardianWindow.GetCageDefaultNum();
		yield return CommonApi.GuildGuardianGetInfo ( ( GuardianData[] data ) => 
		               {
			m_GuardianData = data;

		} );

		// The callback adds into the local cageNum, so the title line after this yield sees the
		// final total.
		yield return CommonApi.GuildGuardianGetFacilityInfo( (FacilityData[] datas) => 
		               {
			m_FacilityDatas = datas;
			foreach( FacilityData data in datas )
			{
				// ペットケージ最大数上昇が保持されているかチェック
				GuildGuardianFacilityElement facilityData = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.find( data.facility_no );
				if( facilityData != null )
				{
					if( facilityData.type == 6 ) // ペットケージ最大数上昇
						cageNum += facilityData.value;
				}
			}
		});

		// Relies on m_GuardianData having been filled by the first request.
		m_LeftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.Guild_4238 ) + " " + m_GuardianData.Length + "/" + cageNum;

		CommonUtilBase.DeleteConnectDialog();

		// Both conditions are required; a guild with no guardians keeps the buttons grey even for
		// leaders.
		if( m_MenuUseFlag && m_GuardianData.Length > 0 )
		{
			m_AppointButtonCol.enabled = true;
			m_AppointButtonLabel.color = Color.white;
			m_AppointButtonSprite.color = Color.white;

			m_DischargeButtonCol.enabled = true;
			m_DischargeButtonLabel.color = Color.white;
			m_DischargeButtonSprite.color = Color.white;

			m_RaiseButtonCol.enabled = true;
			m_RaiseButtonLabel.color = Color.white;
			m_RaiseButtonSprite.color = Color.white;
		}
		else
		{
			m_AppointButtonCol.enabled = false;
			m_AppointButtonLabel.color = new Color32( 121 , 121 , 121 , 255 );
			m_AppointButtonSprite.color = new Color32( 121 , 121 , 121 , 255 );

			m_DischargeButtonCol.enabled = false;
			m_DischargeButtonLabel.color = new Color32( 121 , 121 , 121 , 255 );
			m_DischargeButtonSprite.color = new Color32( 121 , 121 , 121 , 255 );

			m_RaiseButtonCol.enabled = false;
			m_RaiseButtonLabel.color = new Color32( 121 , 121 , 121 , 255 );
			m_RaiseButtonSprite.color = new Color32( 121 , 121 , 121 , 255 );
		}

		// Old bars are destroyed before new ones are built, so repeated reloads do not stack bars.
		if( m_BarList != null )
		{
			m_BarScrollPanel.AllBarDestroy();
		}

		m_BarList.Clear();

		// The arguments are a per-bar setup given the bar and its index, a callback that receives
		// the created list, the bar count, the prefab path and this panel as owner.
		m_BarScrollPanel.CreateAndSetBar<GuildGuardianMobBar>( 
		                                                        ( GuildGuardianMobBar bar , int idx) =>
		                                                       {
			// This name is the key OnClickTask uses to treat a click as a bar selection.
			bar.name = "GuildGuardianScheduleBar";

			bar.SetParameter( m_GuardianData[idx] );
		}, 
		                                                         (List<GuildGuardianMobBar> list) =>
		                                                       {
			m_BarList = list ;
		} ,
		                                                        m_GuardianData.Length , 
		                                                        GuildGuardianMobBar.ResPath ,
		                                                        this );
		
		if (m_BarList.Count > 0)
		{
			// force true redraws the details even when the same bar is already held.
			yield return CommonUtilBase.StartCoroutine(SelectBar_Set(m_BarList[0], true));
		}
	}
	
	/// <summary>
	/// Resets the old bar's color and clears the texts before loading the new selection. It then
	/// fills the status text with facility data, shows the monster's name and loads or drops the
	/// model by mode. A null bar leaves nothing selected.
	/// </summary>
	private IEnumerator SelectBar_Set( GuildGuardianMobBar bar , bool force )
	{
		if (!force && m_SelectBar == bar)
			yield break;

		if (m_SelectBar != null)
		{
			m_SelectBar.ChangeNormalColor();
		}

		m_SelectBar = bar;

		m_StateDescPanel.DescText = string.Empty;
		m_RightTitleLabel.text = string.Empty;

		if (m_SelectBar == null)
		{
			yield break;
		}

		m_mob = GlobalResources.GLOBAL_RESOURCES.monsterData.find(m_SelectBar.GuardianData.Value.mob_no);
		
		m_StateDescPanel.DescText = GuildGuardianWindow.GetGuardianStatusString(
												m_SelectBar.GuardianData.Value.status_text,
												m_SelectBar.GuardianData.Value.mob_no,
												m_SelectBar.GuardianData.Value.exp,
												m_SelectBar.GuardianData.Value.mhp,
												m_SelectBar.GuardianData.Value.atk,
												m_SelectBar.GuardianData.Value.matk,
												m_SelectBar.GuardianData.Value.def,
												m_SelectBar.GuardianData.Value.mdef,
												m_SelectBar.GuardianData.Value.cri,
												m_FacilityDatas);

		if (m_mob != null)
		{
			m_RightTitleLabel.text = m_mob.monster_jname;
		}

		// The model is only loaded in Preview; switching to Preview later loads it through
		// SetWindowMode.
		if (m_SelectMode == PetManageWindow.WindowMode.Preview)
		{
			LoadModel();
		}
		else
		{
			m_PetViewer.DestroyModel();
		}

		m_SelectBar.ChangeSelectColor();
	}

	/// <summary>
	/// Builds the path as RESOURCE_PATH_MOB + msh_name + slash + msh_name, so msh_name "m01" gives
	/// folder "m01" and file "m01". Scale and height correction apply only when a guardian info
	/// entry exists for the mob number.
	/// </summary>
	private void LoadModel()
	{
		if( m_SelectBar != null && m_mob != null )
		{
			string path = GameConstants.RESOURCE_PATH_MOB + m_mob.msh_name + GameConstants.RESOURCE_PATH_SLASH + m_mob.msh_name;

			GuildGuardianInfoListData guildGuardianInfoListData = GlobalResources.GLOBAL_RESOURCES.guildGuardianInfoListData;
			var uid = m_SelectBar.GuardianData.Value;
			GuildGuardianInfoListElement guildGuardianInfoList = guildGuardianInfoListData.find( uid.mob_no );

			this.m_PetViewer.InitModelNoWait( path );

			if( guildGuardianInfoList != null )
			{
				this.m_PetViewer.SetScale( guildGuardianInfoList.scale );
				this.m_PetViewer.SetYCorrection( guildGuardianInfoList.y_correction );
			}
		}
	}

	/// <summary>
	/// Shows the text panel or the model viewer for the chosen mode and swaps the two tabs' sprites
	/// and tints. Status and any mode other than Preview mark the status tab as selected.
	/// </summary>
	private void SetWindowMode(PetManageWindow.WindowMode mode)
	{
		if( this.m_SelectMode == mode )
		{
			return ;
		}

		this.m_SelectMode = mode ;

		this.m_StateDescPanel.gameObject.SetActive( mode == PetManageWindow.WindowMode.Status );
		this.m_PetViewer.gameObject.SetActive( mode == PetManageWindow.WindowMode.Preview );

		this.m_PetViewer.EnableModel = mode == PetManageWindow.WindowMode.Preview ;
		this.m_PreviewButtonBack.spriteName = mode == PetManageWindow.WindowMode.Preview ? SELECT_SPRITE : NON_SELECT_SPRITE;


		this.m_PreviewButtonBack.color = mode == PetManageWindow.WindowMode.Preview ? m_PreviewButtonBack.color = BUTTONSELECT_COLOR : UnityEngine.Color.white;
		this.m_StatusButtonBack.color   = mode != PetManageWindow.WindowMode.Preview ? m_StatusButtonBack.color = BUTTONSELECT_COLOR : UnityEngine.Color.white;

		this.m_StatusButtonBack.spriteName = mode != PetManageWindow.WindowMode.Preview ? SELECT_SPRITE : NON_SELECT_SPRITE;

		// Loads lazily, only when no model exists yet, so returning to Preview keeps an already
		// loaded model.
		if( this.m_PetViewer.Model == null && mode == PetManageWindow.WindowMode.Preview)
		{
			LoadModel();
		}
	}

	/// <summary>
	/// Hides the panel and model and asks for confirmation. On yes it sends a release request for
	/// the selected guardian's uid and shows the result. It then reshows the panel, reloads and
	/// refocuses. On no it only reshows the panel.
	/// </summary>
	private IEnumerator ClickDischargeButton()
	{
		bool isYes = false ;

		this.gameObject.SetActive( false );

		// Saved so that the viewer's visibility is restored on both the yes and no paths at the
		// end.
		bool saveEnableModel = m_PetViewer.EnableModel;

		YesNoExec dlg = YesNoExec.Create(
			            ( bool res ) => 
			            {
			isYes = res;
		} , 
			            StringTable.GetStringTable( StringTable.TableData.Guild_4248 ) ,
			            string.Format( StringTable.GetStringTable( StringTable.TableData.Guild_4266 ) , m_SelectBar.NameLabel.text ));

		dlg.SetButtonText( StringTable.GetStringTable( StringTable.TableData.SystemUI_11 ),
		                   StringTable.GetStringTable( StringTable.TableData.SystemUI_12 ));

		m_PetViewer.EnableModel = false ;

		// Unity's overloaded equality makes a destroyed dialog compare equal to null, so this
		// waits until the dialog closes.
		while( dlg != null )
		{
			yield return null;
		}

		if( isYes )
		{
			var SelectGuardianData = m_SelectBar.GuardianData.Value;

			// Starts as NG so that a callback that never fires counts as failure.
			ServerApiResult result = ServerApiResult.NG;

			yield return CommonApi.GuildGuardianRelease ( ( ServerApiResult res ) =>
			                                              {
				result = res ;
			}, SelectGuardianData.uid );

			string message = string.Empty;
			if (result == ServerApiResult.OK)
			{
				message = string.Format( StringTable.GetStringTable( StringTable.TableData.Guild_4267 ) , m_SelectBar.NameLabel.text );
			}
			else
			{
				// Any non-OK result shows the generic system message instead of the success text.
				message = StringTable.SystemUI1;
			}

			yield return CommonApiBase.MessageBoxStart( () => 
			                                            {
			}, 
			                                            StringTable.GetStringTable( StringTable.TableData.Guild_4248 ) ,
			                                            message ,
			                                            true );

			this.gameObject.SetActive( true );

			// Reloads after the server change so that the count, the bars and the selection
			// reflect the new state.
			yield return CommonUtilBase.StartCoroutine( ReloadInfo() );

			SetFocus();
		}
		else
		{
			this.gameObject.SetActive( true );
		}

		m_PetViewer.EnableModel = saveEnableModel;
	}

	/// <summary>
	/// Same flow as the release button, but a yes sends a change request that appoints the selected
	/// guardian.
	/// </summary>
	private IEnumerator ClickAppointButton()
	{
		bool isYes = false ;

		this.gameObject.SetActive( false );

		YesNoExec dlg = YesNoExec.Create(
			            ( bool res ) => 
			            {
			isYes = res;
		} , 
			            StringTable.GetStringTable( StringTable.TableData.Guild_4247 ) ,
			            string.Format( StringTable.GetStringTable( StringTable.TableData.Guild_4264 ) , m_SelectBar.NameLabel.text ));

		dlg.SetButtonText( StringTable.GetStringTable( StringTable.TableData.SystemUI_11 ),
		                   StringTable.GetStringTable( StringTable.TableData.SystemUI_12 ));

		bool saveEnableModel = m_PetViewer.EnableModel;
		
		m_PetViewer.EnableModel = false ;

		while( dlg != null )
		{
			yield return null ;
		}

		if( isYes )
		{
			var SelectGuardianData = m_SelectBar.GuardianData.Value;

			ServerApiResult result = ServerApiResult.NG;

			yield return CommonApi.GuildGuardianChange ( ( ServerApiResult res ) =>
			                                               {
				result = res ;
			}, SelectGuardianData.uid );

			string message = string.Empty;
			if (result == ServerApiResult.OK)
			{
				message = string.Format( StringTable.GetStringTable( StringTable.TableData.Guild_4265 ) , m_SelectBar.NameLabel.text );
			}
			else
			{
				message = StringTable.SystemUI1;
			}

			yield return CommonApiBase.MessageBoxStart( () => 
			                                            {
			}, 
			                                            StringTable.GetStringTable( StringTable.TableData.Guild_4247 ) ,
			                                            message ,
			                                            true );

			this.gameObject.SetActive( true );

			yield return CommonUtilBase.StartCoroutine( ReloadInfo() );

			SetFocus();
		}
		else
		{
			this.gameObject.SetActive( true );
		}

		m_PetViewer.EnableModel = saveEnableModel;
	}

	/// <summary>
	/// Opens the raise window for the selected guardian's uid and waits for it to close. It always
	/// reloads afterwards, since the guardian's stats may have changed.
	/// </summary>
	private IEnumerator ClickRaiseButton()
	{
		this.gameObject.SetActive( false );

		bool saveEnableModel = m_PetViewer.EnableModel;

		m_PetViewer.EnableModel = false ;

		GuildGuardianRaiseWindow dlg = GuildGuardianRaiseWindow.Create( m_SelectBar.GuardianData.Value.uid );

		while( dlg != null )
		{
			yield return null ;
		}

		this.gameObject.SetActive( true );

		m_PetViewer.EnableModel = saveEnableModel;

		yield return CommonUtilBase.StartCoroutine( ReloadInfo () );

		SetFocus();
	}
	
	/// <summary>
	/// カーソル位置を元に戻す
	/// </summary>
	private void SetFocus()
	{
        // The first call creates a looping vertical focus component; cancel moves the cursor to
        // the close button. Later calls pass in a fresh list, because ReloadInfo replaces the
        // bars.
        if( m_FocusCom == null )
        {
            m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LoopVertical , this.gameObject );
		    m_FocusCom.onCancelKeyAction = () => 
		    {
                m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject , false );
		    };
        }
        else
        {
           m_FocusCom.SetParts(GetFocusObjList() , true );
        }
	}

	/// <summary>
	/// フォーカスリストを取得する
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		// Order defines vertical cursor travel: the bars first, then close, preview, status,
		// raise, appoint and release.
		List<GameObject> focusObjList = new List<GameObject>();

		for (int i = 0; i < m_BarList.Count; ++i)
			focusObjList.Add(m_BarList[i].gameObject);

        focusObjList.Add( m_CloseButtonLabel.transform.parent.gameObject );

		focusObjList.Add( m_PreviewButtonLabel.transform.parent.gameObject );
		focusObjList.Add( m_StatusButtonLabel.transform.parent.gameObject );

		focusObjList.Add( m_RaiseButtonLabel.transform.parent.gameObject );
		focusObjList.Add( m_AppointButtonLabel.transform.parent.gameObject );
		focusObjList.Add( m_DischargeButtonLabel.transform.parent.gameObject );

		return focusObjList;
	}
}
