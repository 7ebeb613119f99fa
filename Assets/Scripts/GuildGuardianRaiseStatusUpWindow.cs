/*
 * Runs a Unity window for spending a guild guardian's unspent status points across six stat bars
 * (HP, ATK, MATK, DEF, MDEF, CRI). Create builds the prefab and stores the guardian uid, and the
 * Start coroutine then fetches guardian and facility data from the server and seeds each bar.
 * Edits to the bars call back through UpdateStatusPt into ChangeStatusPoint, which recomputes the
 * remaining points and enables the OK button only once some points are spent. ClickOKButton may
 * run a server pre-check, opens a confirm window, and on a yes sends the raise request and closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildGuardianRaiseStatusUpWindow : StatusUpWindowBase
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_OKButtonLabel;
	[SerializeField] private UILabel m_CloseButtonLabel;

	[SerializeField] private UILabel m_StatusPointLabel;
	[SerializeField] private UILabel m_StatusPointNumLabel;

	[SerializeField] private UILabel m_HPLabel;
	[SerializeField] private UILabel m_ATKLabel;
	[SerializeField] private UILabel m_MATKLabel;
	[SerializeField] private UILabel m_DEFLabel;
	[SerializeField] private UILabel m_MDEFLabel;
	[SerializeField] private UILabel m_CRILabel;

	[SerializeField] private StatusUpBar m_HpBar;
	[SerializeField] private StatusUpBar m_AtkBar;
	[SerializeField] private StatusUpBar m_MatkBar;
	[SerializeField] private StatusUpBar m_DefBar;
	[SerializeField] private StatusUpBar m_MdefBar;
	[SerializeField] private StatusUpBar m_CriBar;

	[SerializeField] private UISprite m_OKButtonSprite;
	[SerializeField] private BoxCollider m_OKButtonCol;

	/// <summary>
	/// Set for the whole of a click coroutine so that back-key and child clicks are ignored while a
	/// dialog or server call is pending.
	/// </summary>
	private bool m_IsClickDisable = false;

	private string m_MobName = string.Empty;

	private long m_UID;
	private GuardianData[] m_GuardianData = null;
	private GuardianData? m_SelectGuardianData = null;

	/// <summary>
	/// Stat points the guardian already had when the window opened. They seed each bar and feed the
	/// bar's displayed value.
	/// </summary>
	private int m_DefaultHp = 0;
	private int m_DefaultAtk = 0;
	private int m_DefaultMatk = 0;
	private int m_DefaultDef = 0;
	private int m_DefaultMdef = 0;
	private int m_DefaultCri = 0;

	private int m_Level = 0;

	/// <summary>
	/// Unspent points when the window opened, kept so ChangeStatusPoint can tell whether anything
	/// has been spent since.
	/// </summary>
	private int m_DefaultStatusPoint = 0;

	private FacilityData[] m_FacilityDatas = null;

	private UIFocusableComponent m_FocusCom;

	public static GuildGuardianRaiseStatusUpWindow Create( long uid )
	{
		// Unity runs Awake during instantiation, before m_UID is set below. Start runs on a later
		// frame, so the uid is in place by the time Start reads it.
		GameObject go = CommonApi.CreateUi( GameConstants.UI_ROOT_PATH, "GuildGuardian/Prefab/GuildGuardianRaiseStatusUpWindow" );
		GuildGuardianRaiseStatusUpWindow gsuw = go.GetComponent<GuildGuardianRaiseStatusUpWindow>();
		gsuw.m_UID = uid;
		return gsuw;
	}

	protected override void Awake()
	{
		base.Awake();

		// Each bar gets a back reference to this window, so the bar can report its changes to this
		// window.
		m_HpBar.StUpWindow = this;
		m_AtkBar.StUpWindow = this;
		m_MatkBar.StUpWindow = this;
		m_DefBar.StUpWindow = this;
		m_MdefBar.StUpWindow = this;
		m_CriBar.StUpWindow = this;

		// The bars are added in the same HP, ATK, MATK, DEF, MDEF, CRI order that the focus list
		// and the server calls use.
		m_BarList = new List<StatusUpBar>() { m_HpBar };
		m_BarList.Add( m_AtkBar );
		m_BarList.Add( m_MatkBar );
		m_BarList.Add( m_DefBar );
		m_BarList.Add( m_MdefBar );
		m_BarList.Add( m_CriBar );

		// ラベル.
		m_TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.GUILD_GUARDIAN_MV_NAME );
		m_OKButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.GUILD_GUARDIAN_DIALOG_CONFIRM_BT_OK );
		m_CloseButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.SYSTEM_OK );

		m_StatusPointLabel.text = StringTable.GetStringTable( StringTable.TableData.GUILD_GUARDIAN_DIALOG_CONFIRM_HEAD );

		m_HPLabel.text = StringTable.GetStringTable( StringTable.TableData.STATUS_HP );
		m_ATKLabel.text = StringTable.GetStringTable( StringTable.TableData.STATUS_ATK );
		m_MATKLabel.text = StringTable.GetStringTable( StringTable.TableData.STATUS_MATK );
		m_DEFLabel.text = StringTable.GetStringTable( StringTable.TableData.STATUS_DEF );
		m_MDEFLabel.text = StringTable.GetStringTable( StringTable.TableData.STATUS_MDEF );
		m_CRILabel.text = StringTable.GetStringTable( StringTable.TableData.STATUS_CRI );

		m_StatusPointNumLabel.text = string.Empty;

		// The cap shared by all bars is the maximum status point total from the guardian level
		// table.
		STATUS_CAP = GlobalResources.GLOBAL_RESOURCES.guardianLevelsData.getMaxStatusPoint();
	}

	private void Delete()
	{
		GameObject.Destroy( gameObject );
	}

	private IEnumerator Start()
	{
		Vector3 pos = transform.localPosition;
		// The window is pushed 5000 units to the right while data loads and put back at the end,
		// so half-filled labels are never on screen.
		transform.localPosition = pos + new Vector3( 5000f, 0f, 0f );

		CommonUtilBase.CreateConnectDialog();

		m_SelectGuardianData = null;
		// Both requests run one after the other under a single connect dialog. A uid that is not
		// in the returned list leaves m_SelectGuardianData null, and then the bars are never
		// seeded.
		yield return CommonApi.GuildGuardianGetInfo
		(
			( GuardianData[] data ) =>
			{
				m_GuardianData = data;
				for ( int i = 0; i < m_GuardianData.Length; i++ )
				{
					if ( m_GuardianData[i].uid != m_UID )
						continue;

					m_SelectGuardianData = m_GuardianData[i];
					break;
				}
			}
		);

		yield return CommonApi.GuildGuardianGetFacilityInfo
		(
			( FacilityData[] datas ) =>
			{
				m_FacilityDatas = datas;
			}
		);

		CommonUtilBase.DeleteConnectDialog();

		if ( m_SelectGuardianData.HasValue )
		{
			Monster data = GlobalResources.GLOBAL_RESOURCES.monsterData.find( m_SelectGuardianData.Value.mob_no );
			if ( data != null )
			{
				m_MobName = data.monster_jname;
			}
			// A blank monster stands in when the table has no entry, so the base values below are 0.
			if ( data == null )
			{
				data = new Monster();
			}

			// A missing per-stat growth entry is replaced by a blank element, so each bar shows
			// only the monster's base value.
			GuildGuardianInfoListElement dataG2 = GlobalResources.GLOBAL_RESOURCES.guildGuardianInfoListData.find( m_SelectGuardianData.Value.mob_no );
			if ( dataG2 == null )
			{
				dataG2 = new GuildGuardianInfoListElement();
			}

			m_DefaultHp = m_SelectGuardianData.Value.mhp;
			m_DefaultAtk = m_SelectGuardianData.Value.atk;
			m_DefaultMatk = m_SelectGuardianData.Value.matk;
			m_DefaultDef = m_SelectGuardianData.Value.def;
			m_DefaultMdef = m_SelectGuardianData.Value.mdef;
			m_DefaultCri = m_SelectGuardianData.Value.cri;

			// The guardian's level and total point budget come from its exp. Example: budget 30
			// and already-allocated stats summing to 20 give 10 free points. A budget smaller than
			// the sum is clamped to 0.
			GuardianLevelsElement dataG = GlobalResources.GLOBAL_RESOURCES.guardianLevelsData.find( m_SelectGuardianData.Value.exp );
			if ( dataG != null )
			{
				m_Level = dataG.level;

				int statusPtBarTotal = m_SelectGuardianData.Value.mhp + m_SelectGuardianData.Value.atk + m_SelectGuardianData.Value.matk + m_SelectGuardianData.Value.def + m_SelectGuardianData.Value.mdef + m_SelectGuardianData.Value.cri;
				int statusPt = dataG.point - statusPtBarTotal;
				if ( statusPt < 0 )
				{
					statusPt = 0;
				}
				currentStatusPt = (short)statusPt;
				m_DefaultStatusPoint = statusPt;
			}

			// Each bar gets its current points and a display value of base stat plus points times
			// the growth factor. Example: status_mhp 500, 4 HP points and hp factor 25 give 500 +
			// 4*25 = 600.
			m_HpBar.SetValue( m_DefaultHp, (int)( data.status_mhp + m_DefaultHp * dataG2.hp ) );
			m_AtkBar.SetValue( m_DefaultAtk, (int)( data.weapon_min_atk + m_DefaultAtk * dataG2.atk ) );
			m_MatkBar.SetValue( m_DefaultMatk, (int)( data.weapon_min_magatk + m_DefaultMatk * dataG2.matk ) );
			m_DefBar.SetValue( m_DefaultDef, (int)( data.protector_phydef + m_DefaultDef * dataG2.def ) );
			m_MdefBar.SetValue( m_DefaultMdef, (int)( data.protector_magdef + m_DefaultMdef * dataG2.mdef ) );
			m_CriBar.SetValue( m_DefaultCri, (int)( data.status_dex + m_DefaultCri * dataG2.cri ) );

			// Sets the free-point label and leaves the OK button greyed, because nothing has been
			// spent yet.
			ChangeStatusPoint();
		}

		SetFocus();

		transform.localPosition = pos;
	}

	public override void OnBackKey()
	{
		if ( m_IsClickDisable )
			return;

		Delete();
	}

	public override void OnChildClick( GameObject component )
	{
		if ( m_IsClickDisable )
			return;

		// Runs on the shared coroutine runner rather than on this object, so the task is not tied
		// to this component's coroutines.
		CommonUtilBase.StartCoroutine( OnClickTask( component ) );
	}

	private IEnumerator OnClickTask( GameObject component )
	{
		m_IsClickDisable = true;
		string name = component.name;

		// Buttons are told apart by GameObject name. Cancel destroys the window and returns early
		// without clearing the flag, because the object is gone.
		if ( name == ( "DecideButton" ) )
		{
			yield return CommonUtilBase.StartCoroutine( ClickOKButton() );
		}
		else if ( name == ( "CancelButton" ) )
		{
			Delete();

			yield break;
		}
		m_IsClickDisable = false;
	}

	public override void UpdateStatusPt()
	{
		// The label is set from the incoming value, the plus buttons are all disabled at 0 free
		// points or all enabled otherwise, and then ChangeStatusPoint recomputes the value from
		// the bars.
		m_StatusPointNumLabel.text = currentStatusPt.ToString();

		if ( currentStatusPt == 0 )
		{
			AllOffPlusButton();
		}
		else
		{
			AllOnPlusButton();
		}
		ChangeStatusPoint();
	}

	/// <summary>
	/// Remaining points are always recomputed from the level budget minus the sum of the six bars'
	/// current values, never by adding up deltas. Example: budget 30 and bars summing to 23 give 7.
	/// </summary>
	private void ChangeStatusPoint()
	{
		int used = 0;

		GuardianLevelsElement data = GlobalResources.GLOBAL_RESOURCES.guardianLevelsData.find( m_SelectGuardianData.Value.exp );
		if ( data != null )
		{
			used = m_HpBar.m_NowValue + m_AtkBar.m_NowValue + m_MatkBar.m_NowValue + m_DefBar.m_NowValue + m_MdefBar.m_NowValue + m_CriBar.m_NowValue;

			int statusPt = data.point - used;

			if ( statusPt < 0 )
			{
				statusPt = 0;
			}

			currentStatusPt = (short)statusPt;
		}

		m_StatusPointNumLabel.text = currentStatusPt.ToString();

		// OK is greyed and its collider is disabled when there were no free points at open, or
		// when none have been spent yet. Example: it opens with 10 free, spending 3 leaves 7, and
		// 7 < 10 enables OK.
		if ( m_DefaultStatusPoint == 0 || m_DefaultStatusPoint <= currentStatusPt )
		{
			m_OKButtonCol.enabled = false;
			m_OKButtonLabel.color = new Color32( 121, 121, 121, 255 );
			m_OKButtonSprite.color = new Color32( 121, 121, 121, 255 );
		}
		else
		{
			m_OKButtonLabel.color = m_OKButtonSprite.color = Color.white;
			m_OKButtonCol.enabled = true;
		}
	}

	private IEnumerator ClickOKButton()
	{
		string proxyText = null;

		GuardianData gd = m_SelectGuardianData.Value;
		// A server pre-check runs only when the guardian has a non-empty status_text. A failed
		// check shows a message and ends the coroutine, and the window stays open for another try.
		if ( !string.IsNullOrEmpty( gd.status_text ) )
		{
			ServerApiResult result = ServerApiResult.RESULT_INVALID;
			yield return CommonApi.GuildGuardianStUpConfirm
			(
				( ServerApiResult res, string resText ) =>
				{
					result = res;
				},
				m_UID,
				m_HpBar.m_NowValue,
				m_AtkBar.m_NowValue,
				m_MatkBar.m_NowValue,
				m_DefBar.m_NowValue,
				m_MdefBar.m_NowValue,
				m_CriBar.m_NowValue
			);

			if ( result != ServerApiResult.RESULT_SUCCESS )
			{
				yield return CommonApiBase.MessageBoxStart( () => { }, StringTable.GetStringTable( StringTable.TableData.GUILD_GUARDIAN_MV_NAME ), StringTable.SystemUI1, true );
				yield break;
			}
		}

		// This window is hidden while the confirm window is up and shown again after it closes,
		// whichever answer was given.
		gameObject.SetActive( false );

		// The summary text is built from the new bar values together with the guardian's stored
		// stats and the facility data fetched in Start.
		string statusText = GuildGuardianWindow.GetGuardianStatusString
		(
			proxyText,
			gd.mob_no,
			gd.exp,
			m_HpBar.m_NowValue,
			m_AtkBar.m_NowValue,
			m_MatkBar.m_NowValue,
			m_DefBar.m_NowValue,
			m_MdefBar.m_NowValue,
			m_CriBar.m_NowValue,
			m_FacilityDatas,
			gd.mhp,
			gd.atk,
			gd.matk,
			gd.def,
			gd.mdef,
			gd.cri
		);

		bool isYes = false;

		GuildGuardianRaiseConfirmWindow w = GuildGuardianRaiseConfirmWindow.Create
		(
			( bool res ) => { isYes = res; },
			StringTable.GetStringTable( StringTable.TableData.GUILD_GUARDIAN_DIALOG_CONFIRM_HEAD ) + m_Level + StringTable.GetStringTable( StringTable.TableData.GUILD_GUARDIAN_DIALOG_CONFIRM_EFFECT ) + m_MobName,
			statusText
		);

		// Waits frame by frame until the confirm window is destroyed. A destroyed Unity object
		// compares equal to null, which ends the loop.
		while ( w != null )
		{
			yield return null;
		}

		gameObject.SetActive( true );

		// On a no, nothing is sent and the window stays open for more edits. On a yes, the request
		// is sent with the six new bar values.
		if ( isYes )
		{
			CommonUtilBase.CreateConnectDialog();

			ServerApiResult stUpResult = ServerApiResult.RESULT_INVALID;
			yield return CommonApi.GuildGuardianStUp
			(
				( ServerApiResult res ) =>
				{
					stUpResult = res;
				},
				m_UID,
				m_HpBar.m_NowValue,
				m_AtkBar.m_NowValue,
				m_MatkBar.m_NowValue,
				m_DefBar.m_NowValue,
				m_MdefBar.m_NowValue,
				m_CriBar.m_NowValue
			);

			CommonUtilBase.DeleteConnectDialog();

			// The message defaults to the generic system text and is replaced by the done text
			// only on success. The window is deleted after the message box either way.
			string message = StringTable.SystemUI1;
			if ( stUpResult == ServerApiResult.RESULT_SUCCESS )
			{
				message = StringTable.GetStringTable( StringTable.TableData.GUILD_GUARDIAN_DIALOG_STATUS_UP_DONE );
			}

			yield return CommonApiBase.MessageBoxStart( () => { }, StringTable.GetStringTable( StringTable.TableData.GUILD_GUARDIAN_MV_NAME ), message, true );

			Delete();
		}
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CLOSED, gameObject );
		SetFocusLink();

		// Lets focus move onto buttons whose colliders are disabled, such as a greyed OK button or
		// plus buttons at 0 points.
		m_FocusCom.enableDisabledColMove = true;
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjects = new List<GameObject>();

		// The first two entries are the OK button's collider object and the close button, reached
		// as the parent of its label. The plus and minus buttons for each bar follow in bar order.
		focusObjects.Add( m_OKButtonCol.gameObject );
		focusObjects.Add( m_CloseButtonLabel.transform.parent.gameObject );

		focusObjects.Add( m_HpBar.PlusButtonObj );
		focusObjects.Add( m_HpBar.MinusButtonObj );
		focusObjects.Add( m_AtkBar.PlusButtonObj );

		focusObjects.Add( m_AtkBar.MinusButtonObj );
		focusObjects.Add( m_MatkBar.PlusButtonObj );
		focusObjects.Add( m_MatkBar.MinusButtonObj );

		focusObjects.Add( m_DefBar.PlusButtonObj );
		focusObjects.Add( m_DefBar.MinusButtonObj );
		focusObjects.Add( m_MdefBar.PlusButtonObj );

		focusObjects.Add( m_MdefBar.MinusButtonObj );
		focusObjects.Add( m_CriBar.PlusButtonObj );
		focusObjects.Add( m_CriBar.MinusButtonObj );

		return focusObjects;
	}

	private void SetFocusLink()
	{
		GameObject obj0 = m_OKButtonCol.gameObject;
		GameObject obj1 = m_CloseButtonLabel.transform.parent.gameObject;

		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CLOSED, gameObject );

		GameObject hpUpObj = m_HpBar.PlusButtonObj;
		GameObject hpDownObj = m_HpBar.MinusButtonObj;
		GameObject atkUpObj = m_AtkBar.PlusButtonObj;
		GameObject atkDownObj = m_AtkBar.MinusButtonObj;
		GameObject matkUpObj = m_MatkBar.PlusButtonObj;
		GameObject matkDownObj = m_MatkBar.MinusButtonObj;
		GameObject defUpObj = m_DefBar.PlusButtonObj;
		GameObject defDownObj = m_DefBar.MinusButtonObj;
		GameObject mdefUpObj = m_MdefBar.PlusButtonObj;
		GameObject mdefDownObj = m_MdefBar.MinusButtonObj;
		GameObject criUpObj = m_CriBar.PlusButtonObj;
		GameObject criDownObj = m_CriBar.MinusButtonObj;

		// Each entry ties one button to the buttons that focus moves to from it. The plus and
		// minus columns chain down through the six bars, with the OK and close buttons at either
		// end.
		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( hpUpObj, obj1, atkUpObj, hpDownObj, hpDownObj ) );
		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( hpDownObj, obj0, atkDownObj, atkUpObj, atkUpObj ) );

		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( atkUpObj, hpUpObj, matkUpObj, atkDownObj, atkDownObj ) );
		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( atkDownObj, obj0, matkDownObj, atkUpObj, atkUpObj ) );

		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( matkUpObj, atkUpObj, defUpObj, matkDownObj, matkDownObj ) );
		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( matkDownObj, atkDownObj, defDownObj, matkUpObj, matkUpObj ) );

		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( defUpObj, matkUpObj, mdefUpObj, defDownObj, defDownObj ) );
		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( defDownObj, matkDownObj, mdefDownObj, defUpObj, defUpObj ) );

		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( mdefUpObj, defUpObj, criUpObj, mdefDownObj, mdefDownObj ) );
		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( mdefDownObj, defDownObj, criDownObj, mdefUpObj, mdefUpObj ) );

		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( criUpObj, mdefUpObj, obj1, criDownObj, criDownObj ) );
		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( criDownObj, mdefDownObj, obj0, criUpObj, criUpObj ) );

		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( obj0, criDownObj, atkDownObj, obj1, obj1 ) );

		m_FocusCom.disableDefaultMove = true;
		m_FocusCom.enableDisabledColMove = true;
		// The close button is registered as the cancel target, and its own link entry is added
		// after this call.
		m_FocusCom.SetCancelButtonChange( obj1 );

		m_FocusCom.AddItemLinkElem( new UIFocusableItemLinkElem( obj1, criUpObj, atkUpObj, obj0, obj0 ) );
	}
}
