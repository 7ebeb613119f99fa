/*
 * Opens the party UI. Awake hides the main UI and opens either the party info window, when
 * PartyManager has leader info, or the party menu. m_inst points at the live manager until
 * OnDestroy clears it. Each delete method shows the main UI again and destroys its window and this
 * manager.
 */
using UnityEngine;

public class PartyWindowManager : MonoBehaviour {

	private PartyManager partyManager;

	[HideInInspector]
	public PartyMenuWindow PartyMenu;

	[HideInInspector]
	public PartyInfoWindow PartyInfo;

	public static PartyWindowManager m_inst;

	static public GameObject Create()
	{
		// Awake runs during Instantiate, so the party window already exists when this returns.
		return GameObject.Instantiate((GameObject)Resources.Load(PartyConst.Window.PartyManager)); 
	}

	void Awake()
	{
		m_inst = this;

		UIManager.MainUIVisible = false;

		partyManager = PartyManager.inst;

		// leaderInfo is nullable, so only one of PartyMenu and PartyInfo is set.
		if (partyManager.leaderInfo.HasValue)
		{
			PartyInfo = CommonApiBase.CreateUi(PartyConst.Resources.PREFAB_PATH, PartyConst.Resources.PARTY_LEADER_PATH_PREFAB).GetComponent<PartyInfoWindow>();
		}
		else
		{
			PartyMenu = CommonApiBase.CreateUi(PartyConst.Resources.PREFAB_PATH, PartyConst.Resources.PARTY_MENU_PATH_PREFAB).GetComponent<PartyMenuWindow>();
		}
	}

	public void PartyMenuAllDelete()
	{
		UIManager.MainUIVisible = true;
		// Only the menu window is destroyed here; PartyInfoAllDelete handles the other.
		if (this.PartyMenu != null)
			DestroyImmediate(this.PartyMenu.gameObject);
		DestroyImmediate(this.gameObject);
	}

	public void PartyInfoAllDelete()
	{
		UIManager.MainUIVisible = true;
		if (this.PartyInfo != null)
			DestroyImmediate(this.PartyInfo.gameObject);
		DestroyImmediate(this.gameObject);
	}

	void OnDestroy()
	{
		// Clearing the static reference keeps callers from reaching a destroyed manager.
		m_inst = null;
		partyManager = null;

		PartyMenu = null;
		PartyInfo = null;
	}
}
