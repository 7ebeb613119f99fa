/*
 * Shows the inspection ranking board and the local player's own rank, built from the
 * `InspectionRanking` bars. Awake sets up the help-book and close buttons, the bar click handler
 * and the labels, and shows a connect dialog. Start requests the ranking list and the player's own
 * ranking, whose callbacks fill the list and the bottom bar, then sets focus and removes the
 * dialog. Clicking another player's bar or the help button hides this window while a child screen
 * is open and shows it again from that screen's callback.
 */
using System;

namespace InspectionRanking
{
	using System.Collections.Generic;
    using UnityEngine;
	
    public class InspectionRankingWindow : UiPanelControl
    {
        [SerializeField]        
		private UILabel m_title_label;
        [SerializeField]
        private UILabel m_close_label;
        [SerializeField]
        private UITextButton m_close_button;
        [SerializeField]
        private BarPageControl m_page_control;
        [SerializeField]
        private GameObject m_helpBookButton;
        [SerializeField] private BarListManager m_ranking_list;
        [SerializeField] private InspectionRankingBar m_my_ranking_bar;
		
		private UIFocusableComponent m_focus;		
		private HelpBookElement m_helpBookElement;

        /// <summary>
        /// Instantiates the window prefab under the UI root and returns its InspectionRankingWindow
        /// component.
        /// </summary>
        public static InspectionRankingWindow Create()
        {
			return CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject,
									GameConstants.UI_ROOT_PATH , Module.gwm<string>(2949503479u), true).GetComponent<InspectionRankingWindow>();
        }

        /// <summary>
        /// The connect dialog created here stays up until the end of Start. The close button gets
        /// an ActionCommandComponent before SetCloseButtonCommand runs, because that method reads
        /// it with GetComponent.
        /// </summary>
        protected override void Awake()
        {
            CommonUtilBase.CreateConnectDialog();
            base.Awake();
			SetHelpBookElement();
			m_helpBookButton.AddComponent<ActionCommandComponent>().action = new System.Action(OnClickHelpBook);

			this.m_close_button.gameObject.AddComponent<ActionCommandComponent>();
            this.m_close_button.SetPanelControl((UiPanelControl) this);
            this.SetCloseButtonCommand((Action) (() => this.Close()));

            this.m_ranking_list.SetBarClickAction(new Action<BarBase>(this.ClickRankingBar));
            this.m_title_label.text = StringTable.GetStringTable(StringTable.TableData.RANKING_LIST_TITLE);
            this.m_close_button.label_text = StringTable.GetStringTable(StringTable.TableData.ERROR_CLOSE);
		}

        private void SetCloseButtonCommand(System.Action command)
        {
            this.m_close_button.gameObject.GetComponent<ActionCommandComponent>().action = command;
        }

        private void Close()
        {
            // Destroys the window at once rather than at the end of the frame.
            UnityEngine.Object.DestroyImmediate((UnityEngine.Object)this.gameObject);
        }

        /// <summary>
        /// The back key goes through the same path as a click on the close button. So it runs the
        /// button's command only when that object has a ButtonCommandComponent and an enabled
        /// collider.
        /// </summary>
        public override void OnBackKey()
        {
            this.OnChildClick(this.m_close_button.gameObject);
        }

        /// <summary>
        /// Both requests pass callbacks. GetRankingDatas fills the list and GetMyRankingDatas fills
        /// the player's own bar. The player number comes from the field player, so
        /// PlayerController.inst must exist here.
        /// </summary>
        private void Start()
        {
			CommonApi.GetInspectionRankingStart(new System.Action<InspectionRankingBoardOrderResponsePacket.RankingData[]>(this.GetRankingDatas));
			CommonApi.GetMyInspectionRankingStart(new System.Action<int, string, int>(this.GetMyRankingDatas), PlayerController.inst.fieldPlayer.playerNo);
			this.SetFocus();
			CommonUtilBase.DeleteConnectDialog();
        }
		
		/// <summary>
		/// Leaves m_helpBookElement null when this window has no invite entry, when that entry is
		/// disabled, or when the help-book id does not resolve. The button is hidden only in the
		/// last case. While the element is null, OnClickHelpBook does nothing.
		/// </summary>
		public void SetHelpBookElement()
		{
			var contentData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.InspectionRankingWindow);
			if(!contentData.HasValue)
			{
		        return;
			}
			if(!contentData.Value.isEnable)
			{
		        return;
			}
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentData.Value.help_book_id);
			
			if(m_helpBookElement == null) m_helpBookButton.SetActive(false);
		}
   
        private void SetFocus()
        {
            // Loop mode cycles focus through the list. Cancel moves focus to the close button
            // instead of closing.
            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Loop, this.gameObject);
			m_focus.onCancelKeyAction = delegate() {
                m_focus.SelectObject(m_close_button.gameObject, false);
            };
        }

        private void UpdateFocus()
        {
            // Does nothing until SetFocus has created the focus component.
            if (m_focus != null)
                m_focus.SetParts(GetFocusObjList(), false);
        }
		
		private List<GameObject> GetFocusObjList()
		{
			// The order sets focus order: close button first, then page controls, then the ranking
			// bars.
			var focusTarg = new List<GameObject>();
			
			focusTarg.Add(m_close_button.gameObject);
			focusTarg.AddRange(m_page_control.GetFocusObjList().ToArray());
			focusTarg.AddRange(m_ranking_list.GetFocusObjects());
			
			return focusTarg;
		}
		
		public override void OnChildClick(GameObject component)
        {
            // A click runs the command only when the object has a command component and an enabled
            // collider.
            var command = component.GetComponent<ButtonCommandComponent>();
            var collider = component.GetComponent<Collider>();
            if (command != null)
            {
                if (collider != null && collider.enabled)
                    command.Execute();
            }
        }

        public void ClickRankingBar(BarBase bar)
        {
            var data = (InspectionRankingBar.InspectionBarMetaData) bar.MetaData;
            var id = data.id;
            // Clicking the player's own row does nothing. For any other row the window is hidden
            // and shown again when the profile screen reports any result.
            if (id == PlayerController.inst.fieldPlayer.playerNo)
                return;
            this.gameObject.SetActive(false);
            FriendProfileExec.Create((System.Action<FriendManager.Result>) (result => this.gameObject.SetActive(true)), id);
        }

		public void GetRankingDatas(InspectionRankingBoardOrderResponsePacket.RankingData[] ranking_datas)
        {
            // An empty response leaves the previous list untouched.
            if (ranking_datas.Length <= 0)
                return;
            var length = ranking_datas.Length;
            var rankedCount = 0;
            // Counts entries whose rank is not 0. For example, 5 entries with two rank-0 entries
            // give 3 bars.
            for (var index1 = 0; index1 < length; ++index1)
            {
                if (ranking_datas[index1].rank != 0)
                    ++rankedCount;
            }
            length = rankedCount;
            var objArray = new object[length];
            // Bars are built from the first rankedCount entries in array order. Level is not
            // passed, so it stays 0.
            for (var index2 = 0; index2 < length; ++index2)
            {
				InspectionRankingBar.InspectionBarMetaData inspectionBarMetaData = new InspectionRankingBar.InspectionBarMetaData(ranking_datas[index2].rank, ranking_datas[index2].characterNo, ranking_datas[index2].characterName, ranking_datas[index2].inspection);
                objArray[index2] = (object) inspectionBarMetaData;
            }
            // Assigning meta_datas hands the whole array to the list manager, which holds the
            // bars.
            this.m_ranking_list.meta_datas = objArray;
        }

        public void GetMyRankingDatas(int ranking, string name, int inspection)
        {			
            // The name argument is not used; the bar shows the local field player's name. Id is
            // left 0.
            var inspectionBarMetaData = new InspectionRankingBar.InspectionBarMetaData(ranking, PlayerController.inst.fieldPlayer.playerName, inspection);
            this.m_my_ranking_bar.MetaData = (object) inspectionBarMetaData;
        }

		private void OnClickHelpBook()
		{
			// The window is hidden while the help content is open and shown again when it reports
			// back, whatever the result.
			if(m_helpBookElement != null)
			{
				this.gameObject.SetActive(false);
	            HelpContentExec.Create(delegate(bool res) {
					this.gameObject.SetActive(true);
				}, m_helpBookElement);
			}
		}
    }
}
