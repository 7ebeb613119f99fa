/*
 * Shows a ranking panel whose four pull-downs (search type, job, period, ranking type) choose
 * which list is fetched and how it is filtered. Three acquisition objects (PvP, GvG, League) hold
 * the filter values, and SetRankingType makes one of them the source that UpdateRankingList
 * fetches from and displays. Each setter writes its value into the acquisitions and then moves the
 * matching pull-down to that value's label, using lookups filled in InitPullDown. A pull-down
 * selection runs the same setter and then refetches. Callers need InitPullDown and
 * SetRankingListAcquisition before any setter, and SetRankingType before UpdateRankingList.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PvPRanking
{
	public class RankingWindow : UiPanelControl
	{
		[SerializeField]
		private UILabel m_left_title_label;

		[SerializeField]
		private UILabel m_search_type_label;

		[SerializeField]
		private PullDownListButton m_search_type_button;

		[SerializeField]
		private PullDownListButton m_job_type_button;

		[SerializeField]
		private PullDownListButton m_period_type_button;

		[SerializeField]
		private PullDownListButton m_ranking_type_button;

		[SerializeField]
		private UITextButton m_back_button;

		[SerializeField]
		private UILabel m_right_title_label;

		[SerializeField]
		private BarListManager m_ranking_list;

		[SerializeField]
		private BarPageControl m_page_control;

		[SerializeField]
		private RankingBar m_my_ranking_bar;

		private UIFocusableComponent m_focus;

		private IRankingListAcquisition m_ranking_list_acquisition;

		private IPvPRankingAcquisition m_pvp_ranking_acquisition;

		private IGvGRankingAcquisition m_gvg_ranking_acquisition;

		private ILeagueRankingAcquisition m_league_ranking_acquisition;

		private CompactDictionary<SearchType, string> m_search_types = new CompactDictionary<SearchType, string>();

		private CompactDictionary<int, string> m_job_types = new CompactDictionary<int, string>();

		private CompactDictionary<PeriodType, string> m_period_types = new CompactDictionary<PeriodType, string>();

		private CompactDictionary<RankingType, string> m_ranking_types = new CompactDictionary<RankingType, string>();

		/// <summary>
		/// Stays the novice id when the job list is empty.
		/// </summary>
		private int m_default_job_type = GameConstants.FEATURE_ID_NOVICE;

		private SearchType m_default_search_type;

		private PeriodType m_default_period_type;

		private RankingType m_default_ranking_type;

		public SearchType default_search_type
		{
			get
			{
				return m_default_search_type;
			}
		}

		public int default_job_type
		{
			get
			{
				return m_default_job_type;
			}
		}

		public PeriodType default_period_type
		{
			get
			{
				return m_default_period_type;
			}
		}

		public RankingType default_ranking_type
		{
			get
			{
				return m_default_ranking_type;
			}
		}

		public static RankingWindow Create()
		{
			// Instantiates the window prefab under the UI root and returns its RankingWindow
			// component.
			return CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, GameConstants.UI_ROOT_PATH, Module.Get<string>(50260419u), true).GetComponent<RankingWindow>();
		}

		protected override void Awake()
		{
			base.Awake();
			// SetBackButtonCommand looks up this component later, so it must be added here before
			// any command is set.
			m_back_button.gameObject.AddComponent<ActionCommandComponent>();
			m_back_button.SetPanelControl(this);
			m_search_type_label.text = StringTable.GetStringTable((StringTable.TableData)1108);
			m_left_title_label.text = StringTable.GetStringTable((StringTable.TableData)1975);
			m_back_button.label_text = StringTable.GetStringTable((StringTable.TableData)1);
			m_ranking_list.SetBarClickAction(ClickRankingBar);
		}

		/// <summary>
		/// For each pull-down, builds items that pair a label with a typed value, records label by
		/// value for the setters, and makes the first item the default.
		/// </summary>
		public void InitPullDown()
		{
			UiListlItemParam[] items = new UiListlItemParam[2]
			{
				new UiListlItemParam(StringTable.GetStringTable((StringTable.TableData)1108), (object)SearchType.All),
				new UiListlItemParam(StringTable.GetStringTable((StringTable.TableData)1109), (object)SearchType.Feature)
			};
			UiListlItemParam[] search_items = items;
			for (int m = 0; m < search_items.Length; m++)
			{
				UiListlItemParam search_item = search_items[m];
				// Keyed by value, so a repeated value would keep only the later label.
				m_search_types[(SearchType)search_item.metaData] = search_item.labelText;
			}
			m_search_type_button.Init(items, OnSelectSearchType);
			m_default_search_type = (SearchType)items[0].metaData;
			// One job item per first job element; with two elements the default job becomes the
			// first element's id.
			JobElement[] firstJobElements = GlobalResources.GLOBAL_RESOURCES.jobData.GetFirstJobElements(false);
			int job_count = firstJobElements.Length;
			items = new UiListlItemParam[job_count];
			for (int i = 0; i < job_count; i++)
			{
				JobElement jobElement = firstJobElements[i];
				string label = string.Format(StringTable.GetStringTable((StringTable.TableData)1110), (object)jobElement.name);
				items[i] = new UiListlItemParam(label, (object)jobElement.id);
				m_job_types[jobElement.id] = label;
			}
			m_job_type_button.Init(items, OnSelectJobType);
			// An empty job list leaves the job pull-down with no items, so the default falls back
			// to novice.
			if (job_count >= 1)
			{
				m_default_job_type = (int)items[0].metaData;
			}
			else
			{
				m_default_job_type = GameConstants.FEATURE_ID_NOVICE;
			}
			items = new UiListlItemParam[2]
			{
				new UiListlItemParam(StringTable.GetStringTable((StringTable.TableData)1113), (object)PeriodType.ThisWeek),
				new UiListlItemParam(StringTable.GetStringTable((StringTable.TableData)1115), (object)PeriodType.LastWeek)
			};
			UiListlItemParam[] period_items = items;
			for (int j = 0; j < period_items.Length; j++)
			{
				UiListlItemParam period_item = period_items[j];
				m_period_types[(PeriodType)period_item.metaData] = period_item.labelText;
			}
			m_period_type_button.Init(items, OnSelectPeriodType);
			m_default_period_type = (PeriodType)items[0].metaData;
			items = new UiListlItemParam[3]
			{
				new UiListlItemParam(StringTable.GetStringTable((StringTable.TableData)1117), (object)RankingType.PvP),
				new UiListlItemParam(StringTable.GetStringTable((StringTable.TableData)1118), (object)RankingType.GvG),
				new UiListlItemParam(StringTable.GetStringTable((StringTable.TableData)1119), (object)RankingType.League)
			};
			UiListlItemParam[] ranking_items = items;
			for (int k = 0; k < ranking_items.Length; k++)
			{
				UiListlItemParam ranking_item = ranking_items[k];
				m_ranking_types[(RankingType)ranking_item.metaData] = ranking_item.labelText;
			}
			m_ranking_type_button.Init(items, OnSelectRankingType);
			m_default_ranking_type = (RankingType)items[0].metaData;
		}

		public void SetRankingListAcquisition(IPvPRankingAcquisition pvp_ranking_acquisition, IGvGRankingAcquisition gvg_ranking_acquisition, ILeagueRankingAcquisition league_ranking_acquisition)
		{
			m_pvp_ranking_acquisition = pvp_ranking_acquisition;
			m_gvg_ranking_acquisition = gvg_ranking_acquisition;
			m_league_ranking_acquisition = league_ranking_acquisition;
		}

		/// <summary>
		/// Only PvP and League receive a search type; GvG has no search filter.
		/// </summary>
		public void SetSearchType(SearchType search_type)
		{
			m_pvp_ranking_acquisition.search_type = search_type;
			m_league_ranking_acquisition.search_type = search_type;
			// The job filter applies only when searching by feature.
			m_job_type_button.gameObject.SetActive(search_type == SearchType.Feature);
			string value = string.Empty;
			// An unknown value still updates the acquisitions but leaves the pull-down as it is.
			if (!GenericDictionaryExtention.TryGetValue(m_search_types, search_type, out value))
			{
				return;
			}
			// SelectBar is called only when the displayed label differs from this value.
			if (m_search_type_button.GetSelection() != value)
			{
				m_search_type_button.SelectBar(value);
			}
		}

		public void SetJobType(int job_id)
		{
			m_pvp_ranking_acquisition.job_id = job_id;
			m_league_ranking_acquisition.job_id = job_id;
			string value = string.Empty;
			if (!GenericDictionaryExtention.TryGetValue(m_job_types, job_id, out value))
			{
				return;
			}
			if (m_job_type_button.GetSelection() != value)
			{
				m_job_type_button.SelectBar(value);
			}
		}

		public void SetPeriodType(PeriodType period_type)
		{
			// Period is the one filter that all three acquisitions share.
			m_pvp_ranking_acquisition.period_type = period_type;
			m_gvg_ranking_acquisition.period_type = period_type;
			m_league_ranking_acquisition.period_type = period_type;
			string value = string.Empty;
			if (!GenericDictionaryExtention.TryGetValue(m_period_types, period_type, out value))
			{
				return;
			}
			if (m_period_type_button.GetSelection() != value)
			{
				m_period_type_button.SelectBar(value);
			}
		}

		public void SetRankingType(RankingType ranking_type)
		{
			// An unlisted value keeps the previously chosen acquisition.
			switch (ranking_type)
			{
			case RankingType.PvP:
				m_ranking_list_acquisition = m_pvp_ranking_acquisition;
				break;
			case RankingType.GvG:
				m_ranking_list_acquisition = m_gvg_ranking_acquisition;
				break;
			case RankingType.League:
				m_ranking_list_acquisition = m_league_ranking_acquisition;
				break;
			}
			bool has_search_type = ranking_type == RankingType.PvP || ranking_type == RankingType.League;
			// For GvG the plain search label replaces the search pull-down.
			m_search_type_label.gameObject.SetActive(!has_search_type);
			m_search_type_button.gameObject.SetActive(has_search_type);
			// Index 1 is Feature in the order InitPullDown builds, so the job pull-down appears
			// only for a PvP or League feature search.
			m_job_type_button.gameObject.SetActive(has_search_type && m_search_type_button.now_select_idx == 1);
			string value = string.Empty;
			if (!GenericDictionaryExtention.TryGetValue(m_ranking_types, ranking_type, out value))
			{
				return;
			}
			if (m_ranking_type_button.GetSelection() != value)
			{
				m_ranking_type_button.SelectBar(value);
			}
		}

		public void SetBackButtonCommand(System.Action command)
		{
			// Depends on the ActionCommandComponent that Awake adds.
			m_back_button.gameObject.GetComponent<ActionCommandComponent>().action = command;
		}

		public Coroutine UpdateRankingList()
		{
			// Captured so the callback can tell whether the window was destroyed before the fetch
			// completed; Unity's null comparison is true for a destroyed object.
			GameObject game_object = base.gameObject;
			// The title follows the acquisition chosen by the latest SetRankingType.
			m_right_title_label.text = m_ranking_list_acquisition.GetDisplayName();
			return m_ranking_list_acquisition.UpdateRankingListStart(delegate
			{
				if (game_object != null)
				{
					m_my_ranking_bar.MetaData = m_ranking_list_acquisition.my_ranking;
					m_ranking_list.meta_datas = m_ranking_list_acquisition.ranking_list;
					// After new data arrives the list scrolls back to the top and focus is
					// rebuilt, because the bars that can take focus have changed.
					m_ranking_list.ScrollReset();
					UpdateFocus();
				}
			});
		}

		public void DisableRankingTypePullDownButton()
		{
			m_ranking_type_button.gameObject.SetActive(false);
		}

		private void Start()
		{
			UpdateFocus();
		}

		private void UpdateFocus()
		{
			// The old focus object is destroyed first so that only one focus controller exists at
			// a time.
			if (m_focus != null)
			{
				Destroy(m_focus.gameObject);
			}
			m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.cross, base.gameObject);
		}

		protected virtual GameObject[] GetFocusObjects()
		{
			// Focus order is search, job, period and ranking pull-downs, then the back button,
			// list bars and page control.
			List<GameObject> focusObjs = new List<GameObject>(m_search_type_button.GetFocusObjList().ToArray());
			focusObjs.AddRange(m_job_type_button.GetFocusObjList().ToArray());
			focusObjs.AddRange(m_period_type_button.GetFocusObjList().ToArray());
			focusObjs.AddRange(m_ranking_type_button.GetFocusObjList().ToArray());
			focusObjs.Add(m_back_button.gameObject);
			focusObjs.AddRange(m_ranking_list.GetFocusObjects());
			focusObjs.AddRange(m_page_control.GetFocusObjList().ToArray());
			return focusObjs.ToArray();
		}

		public override void OnChildClick(GameObject component)
		{
			ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
			if (command != null)
			{
				Collider collider = component.GetComponent<Collider>();
				// A click runs its command only when the object has a ButtonCommandComponent and
				// an enabled collider.
				if (collider != null && collider.enabled)
				{
					command.Execute();
				}
			}
		}

		public override void OnBackKey()
		{
			// The back key goes through the same click path, so it is ignored while the back
			// button's collider is disabled.
			OnChildClick(m_back_button.gameObject);
		}

		public void Delete()
		{
			Destroy(base.gameObject);
		}

		public void ClickRankingBar(BarBase bar)
		{
			RankingBar.BarMetaData barMetaData = (RankingBar.BarMetaData)bar.MetaData;
			// For PvP and League bars the id is a player number.
			if ((RankingType)barMetaData.ranking_type == RankingType.PvP || (RankingType)barMetaData.ranking_type == RankingType.League)
			{
				int playerNo = barMetaData.id;
				// A click on the player's own entry does nothing.
				if (playerNo == PlayerController.inst.fieldPlayer.playerNo)
				{
					return;
				}
				FriendProfileExec.Create(delegate(FriendManager.Result result)
				{
					base.gameObject.SetActive(true);
				}, playerNo);
				// The window hides while the profile is open and reappears when the profile's
				// callback runs.
				base.gameObject.SetActive(false);
				return;
			}
			// Any ranking type other than PvP, League or GvG is ignored.
			if ((RankingType)barMetaData.ranking_type != RankingType.GvG)
			{
				return;
			}
			TeamMemberWindowDirector teamMemberWindowDirector = new TeamMemberWindowDirector();
			// For GvG the id goes to the team member window, which shows this window again through
			// its callback.
			teamMemberWindowDirector.Create(new GvGTeamMemberWindowBuilder(barMetaData.id, delegate
			{
				base.gameObject.SetActive(true);
			}));
			base.gameObject.SetActive(false);
		}

		/// <summary>
		/// The selected text is ignored; each handler reads the typed value from its button,
		/// applies it and refetches.
		/// </summary>
		private void OnSelectSearchType(string select_text)
		{
			SetSearchType(m_search_type_button.GetSelectedBarData<SearchType>());
			UpdateRankingList();
		}

		private void OnSelectJobType(string select_text)
		{
			SetJobType(m_job_type_button.GetSelectedBarData<int>());
			UpdateRankingList();
		}

		private void OnSelectPeriodType(string select_text)
		{
			SetPeriodType(m_period_type_button.GetSelectedBarData<PeriodType>());
			UpdateRankingList();
		}

		private void OnSelectRankingType(string select_text)
		{
			SetRankingType(m_ranking_type_button.GetSelectedBarData<RankingType>());
			UpdateRankingList();
		}
	}
}
