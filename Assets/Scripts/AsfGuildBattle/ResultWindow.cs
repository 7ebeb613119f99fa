/*
 * Shows the guild battle result: a ranking list of leader-guild teams on the left, the member
 * guilds of a selected team on the right, and a bar for the player's own team. Create instantiates
 * the window and stores the response packet, which Start later reads through SetupDisp to fill the
 * bars. Clicking a ranking bar or the own-team bar rebuilds the right-hand guild list and
 * refreshes the focus component over both lists, their page controls and the close button. The
 * close button and the back key both raise onClickClose, so closing is left to whoever listens.
 */
using System.Collections.Generic;
using AsfGuildBattle;
using UnityEngine;
using UnityEngine.Events;

namespace AsfGuildBattle
{
    public class ResultWindow : UiPanelControl
    {
        [SerializeField]
        private UILabel _leftTitleLabel;

        private UILabel leftTitleLabel
        {
            get { return _leftTitleLabel; }
        }

        [SerializeField]
        private UILabel _rightTitleLabel;

        private UILabel rightTitleLabel
        {
            get { return _rightTitleLabel; }
        }

        [SerializeField]
        private UILabel _closeButtonLabel;

        private UILabel closeButtonLabel
        {
            get { return _closeButtonLabel; }
        }

        [SerializeField]
        private GameObject _closeButton;

        private GameObject closeButton
        {
            get { return _closeButton; }
        }

        [SerializeField]
        private BarListManager _rankingBarListManager;

        private BarListManager rankingBarListManager
        {
            get { return _rankingBarListManager; }
        }

        [SerializeField]
        private BarPageControl _rankingPageInput;

        private BarPageControl rankingPageInput
        {
            get { return _rankingPageInput; }
        }

        [SerializeField]
        private BarListManager _guildBarListManager;

        private BarListManager guildBarListManager
        {
            get { return _guildBarListManager; }
        }

        [SerializeField]
        private BarPageControl _guildPageInput;

        private BarPageControl guildPageInput
        {
            get { return _guildPageInput; }
        }

        [SerializeField]
        private ResultBar _myTeamBar;

        private ResultBar myTeamBar
        {
            get { return _myTeamBar; }
        }

        public class ClickEvent : UnityEvent
        {

        }

        /// <summary>
        /// Created with the field, so listeners can be added right after Create and before Start
        /// runs.
        /// </summary>
        private ClickEvent _onClickClose = new ClickEvent();

        public ClickEvent onClickClose
        {
            get { return _onClickClose; }
        }

        /// <summary>
        /// Set by Create and read by SetupDisp in Start; a window made without Create has no packet
        /// to show.
        /// </summary>
        private AsfGuildBattleGetResultResponsePacket responsePacket { get; set; }

        public static ResultWindow Create(
            AsfGuildBattleGetResultResponsePacket _responsePacket)
        {
            var ui = CommonApiBase
                .CreateUi(GameConstants.UI_ROOT_PATH, "ResultWindow", false)
                .GetComponent<ResultWindow>();

            ui.responsePacket = _responsePacket;

            return ui;
        }

        /// <summary>
        /// Only the fixed texts are set here; the right-hand title is filled later from the clicked
        /// team's first guild.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            leftTitleLabel.text = StringTable.GetStringTable(
                StringTable.TableData.GbsUiTitleMyForceTeamBattleResult);
            closeButtonLabel.text = StringTable.GetStringTable(
                StringTable.TableData.CommonButtonConfirm);
        }

        /// <summary>
        /// Setup runs here rather than in Awake because the packet is only assigned by Create after
        /// the UI object has been created.
        /// </summary>
        private void Start()
        {
            SetupDisp();
        }

        public override void OnChildClick(GameObject component)
        {
            if (component == closeButton)
            {
                onClickClose.Invoke();
            }
        }

        public override void OnBackKey()
        {
            onClickClose.Invoke();
        }

        private void SetupDisp()
        {
            ResultBar.BarMetaData myTeamData = new ResultBar.BarMetaData();
            // Finds the own team among the rankings by leader guild number; if several entries
            // match, the last one wins, and if none match, guildData stays unset, so clicking the
            // own-team bar changes nothing on the right.
            for (int i = 0; responsePacket.infoS != null && i < responsePacket.infoS.Length; i++)
            {
                if (responsePacket.myLeaderGuildNo == responsePacket.infoS[i].leaderGuildNo)
                {
                    myTeamData.guildData = responsePacket.infoS[i].guildData;
                }
            }

            // Rank, kill count and name come from the packet's own-team fields, not from the
            // matched entry.
            myTeamData.rank = responsePacket.myRank;
            myTeamData.coreKill = responsePacket.myTotalCoreKill;
            myTeamData.name = responsePacket.myLeaderGuildName;

            myTeamBar.MetaData = (myTeamData);
            // The own-team bar shares the ranking click handler, so it drives the right-hand guild
            // list too.
            myTeamBar.onClickEvent = ClickRankingBar;

            SetRankings();

            // Called after SetRankings, so the ranking list already holds its bars and its click
            // action.
            rankingBarListManager.FirstBarClick();

            // On this first call the focus component is created; later calls only replace its
            // parts.
            SetFocus();
        }

        /// <summary>
        /// Gives the left list one bar per infoS entry; with a null or empty infoS the ranking
        /// list's data and click action are not touched.
        /// </summary>
        private void SetRankings()
        {
            ResultBar.BarMetaData[] barDatas;
            if (responsePacket.infoS != null &&
                responsePacket.infoS.Length > 0)
            {
                barDatas = new ResultBar.BarMetaData[responsePacket.infoS.Length];
                for (int i = 0; i < responsePacket.infoS.Length; i++)
                {
                    barDatas[i] = new ResultBar.BarMetaData();
                    barDatas[i].guildData = responsePacket.infoS[i].guildData;
                    barDatas[i].rank = responsePacket.infoS[i].rank;
                    barDatas[i].coreKill = responsePacket.infoS[i].totalCoreKillCount;
                    barDatas[i].name = responsePacket.infoS[i].leaderGuildName;
                    barDatas[i].enableChange = true;
                }
                rankingBarListManager.meta_datas = barDatas;
                rankingBarListManager.SetBarClickAction(ClickRankingBar);
            }
        }

        /// <summary>
        /// Builds the right-hand list from the clicked bar's guildData, one bar per guild with its
        /// name and core kills; a bar with no guild data leaves the right side as it was.
        /// </summary>
        private void ClickRankingBar(BarBase bar)
        {
            var metaData = (ResultBar.BarMetaData) bar.MetaData;
            ResultBar.BarMetaData[] barDatas;
            if (metaData != null && metaData.guildData != null &&
                metaData.guildData.Length > 0)
            {
                // Returns to page 1 so a newly chosen team does not open on a page left over from
                // the previous one.
                guildPageInput.NowPage = 1;
                barDatas = new ResultBar.BarMetaData[metaData.guildData.Length];
                for (int j = 0; j < metaData.guildData.Length; j++)
                {
                    barDatas[j] = new ResultBar.BarMetaData();
                    barDatas[j].coreKill = metaData.guildData[j].coreKillCount;
                    barDatas[j].name = metaData.guildData[j].guildName;
                    barDatas[j].guildBarStyle = true;
                }
                guildBarListManager.meta_datas = barDatas;
                guildBarListManager.ScrollReset();
                // guildData has at least one entry in this branch, so index 0 always exists for
                // the title.
                rightTitleLabel.text = barDatas[0].name;

                // Focus is rebuilt because the guild list now holds different bars.
                SetFocus();
            }
        }

        private UIFocusableComponent currentFocusCom { get; set; }

        /// <summary>
        /// The first call creates the focus component over this window; later calls pass the
        /// rebuilt object list to the existing one through SetParts.
        /// </summary>
        private void SetFocus()
        {
            if (currentFocusCom)
            {
                currentFocusCom.SetParts(GetFocusObjList(), false);
                return;
            }
            currentFocusCom = UIFocusableComponent.CreateAndSetFocus(
                GetFocusObjList().ToArray(),
                UIFocusableComponent.OperationMode.Touch,
                gameObject);
        }

        /// <summary>
        /// Order is ranking bars, ranking pager, close button, guild bars, guild pager; both lists
        /// are read again on each call, so newly made bars are included.
        /// </summary>
        private List<GameObject> GetFocusObjList()
        {
            var objlist = new List<GameObject>();
            objlist.AddRange(rankingBarListManager.GetFocusObjects());
            objlist.AddRange(rankingPageInput.GetFocusObjList());
            objlist.Add(closeButton);
            objlist.AddRange(guildBarListManager.GetFocusObjects());
            objlist.AddRange(guildPageInput.GetFocusObjList());
            return objlist;
        }
    }
}
