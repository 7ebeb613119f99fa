/*
 * Runs the guild guardian panel. It fetches the guardian list and facility data from the server,
 * shows the first guardian whose taking_state is 0 either as a 3D model or as status text, and
 * opens the employ, cage and facilities sub-windows. Awake fills the labels, blocks clicks and
 * builds keyboard focus. Start links the buttons and waits for the first ReloadGuardianInfo before
 * allowing clicks. Each click runs in OnClickTask with clicks blocked, and a sub-window hides this
 * one until it is destroyed, after which the data is reloaded. The static helpers compute facility
 * buffs and status text without touching instance state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildGuardianWindow : UiPanelControl
{
    [SerializeField] UILabel		m_LeftTitleLabel;
	[SerializeField] UILabel		m_RightTitleLabel;
	[SerializeField] UILabel		m_EmployButtonLabel;
	[SerializeField] UILabel		m_CageButtonLabel;
	[SerializeField] UILabel		m_FacilitiesButtonLabel;
	[SerializeField] UILabel		m_CloseButtonLabel;
	[SerializeField] UILabel		m_PreviewButtonLabel;
	[SerializeField] UILabel		m_StatusButtonLabel;
	[SerializeField] MonsterViewer	m_PetViewer;
	[SerializeField] ItemDescPanel	m_StateDescPanel;
	[SerializeField] UISprite		m_PreviewButtonBack;
	[SerializeField] UISprite		m_StatusButtonBack;

	/// <summary>
	/// Tint and sprite names that SetWindowMode puts on whichever of the Preview and Status buttons
	/// is selected; the other button gets white and NON_SELECT_SPRITE.
	/// </summary>
	readonly Color32				BUTTONSELECT_COLOR			= new Color32( 84, 255, 0, 80 );
	readonly string					NON_SELECT_SPRITE			= "com_base11_03_up";
	readonly string					SELECT_SPRITE				= "com_base11_03_down";

	/// <summary>
	/// Current tab. SetWindowMode skips work when asked for this same mode, and NextWindowExec
	/// resets it to Non so the next reload applies Preview again.
	/// </summary>
	PetManageWindow.WindowMode		m_SelectMode;
	/// <summary>
	/// Set from Awake until the first load finishes, and for the whole time a click task runs;
	/// OnBackKey and OnChildClick ignore input while it is true.
	/// </summary>
	bool							m_IsClickDisable;
	/// <summary>
	/// Called with false by Delete, and not called anywhere else in this class.
	/// </summary>
	System.Action<bool>				m_Result;
	/// <summary>
	/// Number of guardians in the last non-null server reply, shown in the cage button label; a
	/// null reply keeps the previous count.
	/// </summary>
	int								m_GuardianNum;
	UIFocusableComponent			m_Focus;

	/// <summary>
	/// Instantiates the prefab under the UI root and stores the callback, which must be non-null
	/// because Delete invokes it without a check.
	/// </summary>
	public static GuildGuardianWindow Create( System.Action<bool> result )
	{
		GuildGuardianWindow comp = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "MenuGuardianWindow" ).GetComponent<GuildGuardianWindow>();
		comp.m_Result = result;
		return comp;
	}

	protected override void Awake()
	{
		base.Awake();
		m_LeftTitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_LEFT_TITLE );
		m_EmployButtonLabel.text= StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_EMPLOY_BUTTON );
		m_CageButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_CAGE_BUTTON );
		m_FacilitiesButtonLabel.text= StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_FACILITIES_BUTTON );
		m_CloseButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.CMN_GENERIC_CLOSE );
		m_PreviewButtonLabel.text=StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_PREVIEW_BUTTON );
		m_StatusButtonLabel.text= StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_STATUS_BUTTON );

		// Clicks stay blocked until Start has finished the first reload.
		m_IsClickDisable		= true;
		SetFocus();
	}

	/// <summary>
	/// Reports false to the creator, destroys the shown model and then destroys the window object.
	/// </summary>
	void Delete()
	{
		m_Result( false );
		m_PetViewer.DestroyModel();
		Destroy( gameObject );
	}

	IEnumerator Start()
	{
		// Adds a UiComponentControl to each button object (the label's parent) and points it at
		// this panel; OnChildClick later dispatches on that object's name.
		m_PreviewButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_EmployButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_StatusButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_CageButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_FacilitiesButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		yield return ReloadGuardianInfo();

		m_IsClickDisable		= false;
	}

	public override void OnBackKey()
	{
		if( m_IsClickDisable )
			return;
		Delete();
	}

	public override void OnChildClick( GameObject component )
	{
		if( m_IsClickDisable )
			return;
		// Runs on CommonUtilBase rather than on this component, because NextWindowExec deactivates
		// this GameObject and Unity would stop coroutines started on it.
		CommonUtilBase.StartCoroutine( OnClickTask( component ) );
	}

	/// <summary>
	/// Any name that matches none of the buttons, including the close button, deletes the window
	/// and exits without clearing m_IsClickDisable, since the object is going away.
	/// </summary>
	IEnumerator OnClickTask( GameObject component )
	{
		m_IsClickDisable = true;
		string name		 = component.name;

		if( name == "EmployButton" )
		{
			// Waits until the sub-window is destroyed and this window has reloaded before clicks
			// are enabled again.
			yield return CommonUtilBase.StartCoroutine( NextWindowExec( GuildGuardianEmployWindow.Create( ).gameObject ) );
		}
		else if( name == "CageButton" )
		{
			yield return CommonUtilBase.StartCoroutine( NextWindowExec( GuildGuardianCageWindow.Create( ).gameObject ) );
		}
		else if( name == "FacilitiesButton" )
		{
			yield return CommonUtilBase.StartCoroutine( NextWindowExec( GuildGuardianFacilitiesWindow.Create( ).gameObject ) );
		}

		else if( name == "PreviewButton"	)
		{
			// Tab switches happen at once; clicks are re-enabled at the end of the method.
			SetWindowMode( PetManageWindow.WindowMode.Preview );
		}
		else if( name == "StatusButton"	)
		{
			SetWindowMode( PetManageWindow.WindowMode.Status );
		}
		else
		{
			Delete();
			yield break;
		}

		m_IsClickDisable = false;
	}

	/// <summary>
	/// Shows the connect dialog, clears the title and description, then requests the guardian list
	/// and keeps the first entry with taking_state 0. Facility data is requested only when such a
	/// guardian exists.
	/// </summary>
	IEnumerator ReloadGuardianInfo()
	{
		int mobNo				= 0;
		int exp					= 0;
		string proxyText		= string.Empty;

		GuardianData?	guardianData		= null;
		FacilityData[]	facilityDatas		= null;
		int cageNum							= 0;

		CommonUtilBase.CreateConnectDialog();
		m_RightTitleLabel.text			= string.Empty;
		m_StateDescPanel.DescText		= string.Empty;

		yield return CommonApi.GuildGuardianGetInfo((GuardianData[] data) =>
		{
			if( data != null )
			{
				m_GuardianNum			= data.Length;
				for( int i = 0; i < data.Length; i++ )
				{
					if( 0 == data[i].taking_state )
					{	
						guardianData	= data[i];
						break;
					}
				}
			}
		});

		// Starts from the configured default cage count. Each type 6 facility then adds its value,
		// so a base of 3 with facilities of 1 and 2 gives 6.
		cageNum							= GetCageDefaultNum();
		if( guardianData.HasValue )
		{
			yield return CommonApi.GuildGuardianGetFacilityInfo((FacilityData[] datas) =>
			{
				facilityDatas				= datas;
				if( datas != null )
				{
					foreach( FacilityData data in facilityDatas )
					{
						GuildGuardianFacilityElement facilityElement = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.find( data.facility_no );
						if( facilityElement != null )
						{
							if( facilityElement.type == 6 )
								cageNum		+= facilityElement.value;
						}
					}
				}
			});
		}

		// Adds the guardian count to the cage button text, e.g. 3 guardians gives the text +
		// PARENTHESIS_LEFT + "3" + WARRICK_SYSTEM_MSG_RIGHT_KH.
		m_CageButtonLabel.text			= StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_CAGE_BUTTON ) + GameConstants.PARENTHESIS_LEFT + m_GuardianNum.ToString() + GameConstants.WARRICK_SYSTEM_MSG_RIGHT_KH;
		// The dialog is removed before the model asset loads, so the load below does not run under
		// the connect dialog.
		CommonUtilBase.DeleteConnectDialog();

		if( guardianData.HasValue )
		{
			proxyText						= guardianData.Value.status_text;
			mobNo							= guardianData.Value.mob_no;
			exp								= guardianData.Value.exp;

			// The model and status are shown only when both the monster entry and the guardian
			// info entry exist; otherwise the title and description stay empty, as cleared above.
			Monster monster			= GlobalResources.GLOBAL_RESOURCES.monsterData.find( mobNo );
			if( monster != null )
			{
				GuildGuardianInfoListElement element	= GlobalResources.GLOBAL_RESOURCES.guildGuardianInfoListData.find( mobNo );
				if( element != null )
				{
					m_RightTitleLabel.text		= monster.monster_jname;
					string assetBundlePath		= GameConstants.RESOURCE_PATH_MOB + monster.msh_name + GameConstants.RESOURCE_PATH_SLASH + monster.msh_name;
					yield return m_PetViewer.InitTask( assetBundlePath );
					// Uses the overload without previous values, so no stat is highlighted.
					m_StateDescPanel.DescText	= GetGuardianStatusString( proxyText, mobNo, exp, guardianData.Value.mhp, guardianData.Value.atk, guardianData.Value.matk, guardianData.Value.def, guardianData.Value.mdef, guardianData.Value.cri, facilityDatas );
					// Scale and Y correction are applied only after InitTask has completed the
					// model load.
					m_PetViewer.SetScale( element.scale );
					m_PetViewer.SetYCorrection( element.y_correction );
				}
			}
		}

		// After a return from a sub-window m_SelectMode is Non, so this call restyles the tabs and
		// shows the viewer.
		SetWindowMode( PetManageWindow.WindowMode.Preview );
	}

	/// <summary>
	/// Passes the current points again as the previous values, so every stat compares equal and
	/// none gets the change color.
	/// </summary>
	public static string GetGuardianStatusString( string proxy_text, int mobNo, int exp, int hpPoint, int atkPoint, int matkPoint, int defPoint, int mdefPoint, int criPoint, FacilityData[] datas )
	{
		return GetGuardianStatusString( proxy_text, mobNo, exp, hpPoint, atkPoint, matkPoint, defPoint, mdefPoint, criPoint, datas, hpPoint, atkPoint, matkPoint, defPoint, mdefPoint, criPoint );
	}

	/// <summary>
	/// Flat per-stat bonuses from facilities, all zero when no facility applies.
	/// </summary>
	public class FacilityBuffStatus
	{
		public int hp;
		public int atk;
		public int matk;
		public int def;
		public int mdef;
		public int cri;
		public int cage;
		public int revival_gp;

		public FacilityBuffStatus()
		{
			hp			= 0;
			atk			= 0;
			matk		= 0;
			def			= 0;
			mdef		= 0;
			cri			= 0;
			cage		= 0;
			revival_gp	= 0;
		}
	}

	/// <summary>
	/// Maps facility types 0 to 7 onto the fields, and ignores unknown facility numbers and other
	/// types. A later facility of the same type overwrites an earlier one rather than adding to it.
	/// A null array returns all zeros.
	/// </summary>
	public static FacilityBuffStatus GetFacilityBuffStatus( FacilityData[] datas )
	{
		FacilityBuffStatus fBuff = new FacilityBuffStatus();
		if( datas != null )
		{
			foreach( FacilityData data in datas )
			{
				GuildGuardianFacilityElement element = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.find( data.facility_no );
				if( element != null )
				{
					if( element.type == 0 )			fBuff.hp			= element.value;
					else if( element.type == 1 )	fBuff.atk			= element.value;
					else if( element.type == 2 )	fBuff.matk			= element.value;
					else if( element.type == 3 )	fBuff.def			= element.value;
					else if( element.type == 4 )	fBuff.mdef			= element.value;
					else if( element.type == 5 )	fBuff.cri			= element.value;
					else if( element.type == 6 )	fBuff.cage			= element.value;
					else if( element.type == 7 )	fBuff.revival_gp	= element.value;
				}
			}
		}
		return fBuff;
	}

	/// <summary>
	/// A non-empty proxy_text is returned as is. Otherwise the result is empty when the monster,
	/// the info element or the level for exp is missing. Each stat is the monster base +
	/// (int)(points × element multiplier) + facility buff, e.g. status_mhp 500, hpPoint 10,
	/// element.hp 2.5 and buff 30 give 555. A stat line gets the opening color tag only when its
	/// points differ from the previous value, but colorEnd is always appended.
	/// </summary>
	public static string GetGuardianStatusString( string proxy_text, int mobNo, int exp, int hpPoint, int atkPoint, int matkPoint, int defPoint, int mdefPoint, int criPoint, FacilityData[] datas, int hpPointPrev, int atkPointPrev, int matkPointPrev, int defPointPrev, int mdefPointPrev, int criPointPrev )
	{
		string statusText			= string.Empty;
		string newLine		= GameConstants.NEW_LINE_CODE;
		string changeString	= "<color='#5BFF00'>";
		string colorEnd		= "</color>";
		int hp, atk, matk, def, mdef, cri;
		int atk_min, atk_max;
		int matk_min, matk_max;
		int def_min, def_max;

		Monster monster		= GlobalResources.GLOBAL_RESOURCES.monsterData.find( mobNo );
		GuildGuardianInfoListElement element	= GlobalResources.GLOBAL_RESOURCES.guildGuardianInfoListData.find( mobNo );
		if( !string.IsNullOrEmpty( proxy_text ) )		return proxy_text;

		if( monster != null && element != null )
		{

			GuildGuardianWindow.FacilityBuffStatus fBuff = GetFacilityBuffStatus( datas );
			GuardianLevelsElement level			= GlobalResources.GLOBAL_RESOURCES.guardianLevelsData.find( exp );
			if( level != null )
			{
				statusText		= statusText + "LV." + level.level + newLine;

				GuardianLevelsElement nextLevel	= GlobalResources.GLOBAL_RESOURCES.guardianLevelsData.findFromLevel( level.level + 1 );
				if( nextLevel != null )
				{
					// Example: a next-level exp of 1200 with exp 1000 shows 200, formatted by
					// GetTextOfMoneyAmount.
					int remainingExp				= nextLevel.exp - exp;
					statusText		= statusText + GameConstants.PARENTHESIS_LEFT + StringTable.GetStringTable( StringTable.TableData.SYSTEM_MSG_EXP_NONE ) + CommonUtil.GetTextOfMoneyAmount( remainingExp, false ) + GameConstants.WARRICK_SYSTEM_MSG_RIGHT_KH;
				}
			}
			else
			{
				return string.Empty;
			}

			// Every stat line after this point is written inside the size tag.
			statusText		= statusText + "<size=15>" + newLine;

			hp			= monster.status_mhp + (int)(hpPoint * element.hp) + fBuff.hp;
			statusText		= statusText + StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_STATUS_MHP ) + " : " + ((hpPoint == hpPointPrev) ? string.Empty : changeString) + hp + colorEnd	+ newLine;
			// ATK is shown as a min～max range; the point bonus and the buff are added to both
			// ends.
			atk_min		= monster.weapon_min_atk + (int)(atkPoint * element.atk) + fBuff.atk;
			atk_max		= monster.weapon_max_atk + (int)(atkPoint * element.atk) + fBuff.atk;
			statusText		= statusText + StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_STATUS_ATK ) + " : " + ((atkPoint == atkPointPrev) ? string.Empty : changeString) + atk_min + "～" + atk_max + colorEnd	+ newLine;
			matk_min	= monster.weapon_min_magatk + (int)(matkPoint * element.matk) + fBuff.matk;
			matk_max	= monster.weapon_max_magatk + (int)(matkPoint * element.matk) + fBuff.matk;
			statusText		= statusText + StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_STATUS_MATK ) + " : " + ((matkPoint == matkPointPrev) ? string.Empty : changeString) + matk_min + "～" + matk_max + colorEnd	+ newLine;
			// def_min holds physical defence and def_max holds magical defence; each has its own
			// points, multiplier and buff.
			def_min		= monster.protector_phydef + (int)(defPoint * element.def) + fBuff.def;
			statusText		= statusText + StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_STATUS_DEF ) + " : " + ((defPoint == defPointPrev) ? string.Empty : changeString) + def_min + colorEnd		+ newLine;
			def_max		= monster.protector_magdef + (int)(mdefPoint * element.mdef) + fBuff.mdef;
			statusText		= statusText + StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_STATUS_MDEF ) + " : " + ((mdefPoint == mdefPointPrev) ? string.Empty : changeString) + def_max + colorEnd		+ newLine;
			// The critical line uses status_dex as its base.
			cri			= monster.status_dex + (int)(criPoint * element.cri) + fBuff.cri;
			statusText		= statusText + StringTable.GetStringTable( StringTable.TableData.BREEDING_GUARDIAN_STATUS_DEX ) + " : " + ((criPoint == criPointPrev) ? string.Empty : changeString) + cri		+ colorEnd	+ newLine;
		}
		else
		{
			statusText			= string.Empty;
		}
		return statusText;
	}

	/// <summary>
	/// Parses the first string of the GUILD_GUARDIAN_CAGE_COUNT constant and returns 0 if that
	/// constant is missing; int.Parse throws on a non-numeric value.
	/// </summary>
	public static int GetCageDefaultNum()
	{
		ConstElement element	= GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.GUILD_GUARDIAN_CAGE_COUNT );
		int		cageNum			= 0;
		if( element != null )
		{
			cageNum				= int.Parse( element.value[0] );
		}
		return cageNum;
	}

	/// <summary>
	/// Hides this window and polls once per frame until the sub-window object is destroyed (Unity's
	/// null check becomes true then). It then drops the model, resets the mode, reactivates the
	/// window and reloads.
	/// </summary>
	IEnumerator NextWindowExec( GameObject nextWnd )
	{
		gameObject.SetActive( false );
		while( nextWnd != null )
		{
			yield return null;
		}
		m_PetViewer.DestroyModel();
		m_SelectMode			= PetManageWindow.WindowMode.Non;
		gameObject.SetActive( true );
		yield return CommonUtilBase.StartCoroutine( ReloadGuardianInfo() );
	}

	void SetWindowMode( PetManageWindow.WindowMode mode )
	{
		// The early return avoids restyling when nothing changes; any mode other than Status and
		// Preview is only recorded.
		if( m_SelectMode == mode )		return;

		switch( mode )
		{
			// Status hides the model viewer and shows the description panel; Preview below does
			// the reverse.
			case PetManageWindow.WindowMode.Status:
			{
				m_PetViewer.EnableModel				= false;
				m_PreviewButtonBack.color			= Color.white;
				m_PreviewButtonBack.spriteName		= NON_SELECT_SPRITE;
				m_StatusButtonBack.color			= BUTTONSELECT_COLOR;
				m_StatusButtonBack.spriteName		= SELECT_SPRITE;
				m_StateDescPanel.gameObject.SetActive( true );
				m_PetViewer.gameObject.SetActive( false );
			}
			break;
			case PetManageWindow.WindowMode.Preview:
			{
				m_PetViewer.EnableModel				= true;
				m_PreviewButtonBack.color			= BUTTONSELECT_COLOR;
				m_PreviewButtonBack.spriteName		= SELECT_SPRITE;
				m_StatusButtonBack.color			= Color.white;
				m_StatusButtonBack.spriteName		= NON_SELECT_SPRITE;
				m_StateDescPanel.gameObject.SetActive( false );
				m_PetViewer.gameObject.SetActive( true );
			}
			break;
		}
		m_SelectMode			= mode;
	}

	private void SetFocus()
	{
		// Keyboard focus runs in row mode over the six buttons from GetFocusObjList.
		m_Focus	= UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(),
														  UIFocusableComponent.OperationMode.ROW,
														  gameObject );
		// The cancel key only moves focus to the close button; it does not close the window.
		m_Focus.onCancelKeyAction	= () =>
			{
				m_Focus.SelectObject( m_CloseButtonLabel.transform.parent.gameObject, false );
			};
	}
	
	/// <summary>
	/// Returns the button objects in this order: employ, cage, facilities, close, preview, status;
	/// this is the order handed to the focus component.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject>	focusObjList	= new List<GameObject>();
		focusObjList.Add( m_EmployButtonLabel.transform.parent.gameObject );
		focusObjList.Add( m_CageButtonLabel.transform.parent.gameObject );
		focusObjList.Add( m_FacilitiesButtonLabel.transform.parent.gameObject );
		focusObjList.Add( m_CloseButtonLabel.transform.parent.gameObject );
		focusObjList.Add( m_PreviewButtonLabel.transform.parent.gameObject );
		focusObjList.Add( m_StatusButtonLabel.transform.parent.gameObject );
		return focusObjList;
	}
}
