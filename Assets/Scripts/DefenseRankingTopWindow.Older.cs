/*
 * Runs the ranking top window. Awake fills fixed labels from the string table and the user's turn
 * count and total score, then sets the ignore flag on the shared detail window. The owner calls
 * SetElements with the stage list and best-score packets, which builds one stage button per
 * element and forwards its clicks through onClickBar. Close, reward and back-key input surface as
 * events. ResetFocus rebuilds the left-right focus order once the buttons exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class DefenseRankingTopWindow : UiPanelControl
{
    /// <summary>
    /// Resolved from DefenseRankingManager on every access, so the manager instance must exist
    /// before Awake's LoadServer call.
    /// </summary>
    private DefenseRankingDetailWindow detailWindow {
        get
        {
            return DefenseRankingManager.instance.detailWindow;
        }
    }

    [SerializeField]
    private UILabel _titleLabel;
    [SerializeField]
    private UILabel _usedTotalCoinLabel;
    [SerializeField]
    private UILabel _usedTotalCoin;
    [SerializeField]
    private UILabel _turnCountLabel;
    [SerializeField]
    private UILabel _turnCount;
    [SerializeField]
    private UILabel _totalBestScoreLabel;
    [SerializeField]
    private UILabel _totalBestScore;
    [SerializeField]
    private UILabel _closeButtonLabel;
    [SerializeField]
    private UILabel _rewardButtonLabel;
    [SerializeField]
    private GameObject _rewardButton;
    [SerializeField]
    private GameObject _closeButton;
    [SerializeField]
    private UIGrid _barRoot;
	[SerializeField]
	private BarPageControl _pageInput;
    [SerializeField]
    private UIDraggablePanel _dragPanel;

    private UILabel titleLabel
    {
        get
        {
            return this._titleLabel;
        }
    }

    private UILabel usedTotalCoinLabel
    {
        get
        {
            return this._usedTotalCoinLabel;
        }
    }

    private UILabel usedTotalCoin
    {
        get
        {
            return this._usedTotalCoin;
        }
    }

    private UILabel turnCountLabel
    {
        get
        {
            return this._turnCountLabel;
        }
    }

    private UILabel turnCount
    {
        get
        {
            return this._turnCount;
        }
    }

    private UILabel totalBestScoreLabel
    {
        get
        {
            return this._totalBestScoreLabel;
        }
    }

    private UILabel totalBestScore
    {
        get
        {
            return this._totalBestScore;
        }
    }

    private UILabel closeButtonLabel
    {
        get
        {
            return this._closeButtonLabel;
        }
    }

    private UILabel rewardButtonLabel
    {
        get
        {
            return this._rewardButtonLabel;
        }
    }

    private GameObject rewardButton
    {
        get
        {
            return this._rewardButton;
        }
    }

    private GameObject closeButton
    {
        get
        {
            return this._closeButton;
        }
    }

    private UIGrid barRoot
    {
        get
        {
            return this._barRoot;
        }
    }

	private BarPageControl pageInput
	{
		get
		{
			return this._pageInput;
		}
	}

    private UIDraggablePanel dragPanel
    {
        get
        {
            return this._dragPanel;
        }
    }

    public class LabelData
    {
        public string titleLabel
        {
            get;
            set;
        }

        public string usedTotalCoinLabel
        {
            get;
            set;
        }

        public string usedTotalCoin
        {
            get;
            set;
        }

        public string turnCountLabel
        {
            get;
            set;
        }

        public string turnCount
        {
            get;
            set;
        }

        public string totalBestScoreLabel
        {
            get;
            set;
        }

        public string totalBestScore
        {
            get;
            set;
        }

        public string closeButtonLabel
        {
            get;
            set;
        }

        public string rewardButtonLabel
        {
            get;
            set;
        }
    }

    public class ClickEvent : UnityEvent
    {

    }

    /// <summary>
    /// Carries the clicked stage's element and its matched packet, which is null when SetElements
    /// found no match.
    /// </summary>
    public class BarClickEvent : UnityEvent<DefenseElement, DefenseRankingResponsePacket>
    {

    }

    public BarClickEvent onClickBar
    {
        get
        {
            return this._onClickBar;
        }
    }

    private ClickEvent _onClickClose = new ClickEvent();

    public ClickEvent onClickClose
    {
        get
        {
            return this._onClickClose;
        }
    }

    private ClickEvent _onClickReward = new ClickEvent();

    public ClickEvent onClickReward
    {
        get
        {
            return this._onClickReward;
        }
    }

    private BarClickEvent _onClickBar = new BarClickEvent();

    protected override void Awake()
    {
        base.Awake();

        this.titleLabel.text = StringTable.GetStringTable((StringTable.TableData) 5696);
        this.usedTotalCoinLabel.text = StringTable.GetStringTable((StringTable.TableData) 5669);
        turnCountLabel.text = StringTable.GetStringTable((StringTable.TableData) 5668);
        // The turn count is followed by a suffix string from the table.
        turnCount.text = (DefenseGameManager.instance.defenseUserData.turn_count).ToString() + StringTable.GetStringTable((StringTable.TableData) 5683);
        totalBestScoreLabel.text = StringTable.GetStringTable((StringTable.TableData) 5658);
        totalBestScore.text = DefenseGameManager.instance.defenseUserData.total_score.ToString();
        this.closeButtonLabel.text = StringTable.GetStringTable((StringTable.TableData) 0);
        this.rewardButtonLabel.text = StringTable.GetStringTable((StringTable.TableData) 5672);

        LoadServer();
    }

    /// <summary>
    /// Only the close and reward buttons raise events; clicks on other children are ignored.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (component == this.closeButton)
        {
            this.onClickClose.Invoke();
        }
        else
        {
            if (component == this.rewardButton)
            {
                this.onClickReward.Invoke();
            }
        }

        return;
    }

    public override void OnBackKey()
    {
        this.onClickClose.Invoke();
    }

    /// <summary>
    /// Only sets the ignore flag on the detail window; no request is sent here.
    /// </summary>
    private void LoadServer()
    {
        detailWindow.SetIgnoreFlg(true);
    }

    /// <summary>
    /// Each call adds new buttons under barRoot and removes none of the earlier ones. Packets are
    /// matched where data_no equals the element's dataNo. Array.Find yields null when nothing
    /// matches, and the bar then shows dashes.
    /// </summary>
    public void SetElements(DefenseElement[] elements, DefenseElementPacketData[] bestPackets)
    {
        foreach(DefenseElement element in elements)
        {
            // The prefab is loaded from Resources once per element.
            var bar = CommonApiBase.CreatePreUI((GameObject)Resources.Load("DefenseRanking/StageButton"), this.barRoot.transform).GetComponent<DefenseRankingKindBar>();
            bar.element = element;
            bar.packet = Array.Find(bestPackets, p => p.data_no == element.dataNo);
            bar.onClick.AddListener(this.onClickBar.Invoke);
        }
        // Focus is rebuilt after the buttons exist so that they join the navigation.
        ResetFocus();
    }

    public void SetModalBackground(bool isModalBackground)
    {
        this.SetModal(UIPanel.ModalType.Background);
    }

	/// <summary>
	/// Order is close, reward, the stage buttons in hierarchy order, then the page controls.
	/// GetComponentsInChildren without includeInactive skips inactive buttons.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		var list = new List<GameObject>
		{
			this.closeButton,
			this.rewardButton,
		};
		foreach(var bar in barRoot.GetComponentsInChildren<DefenseRankingKindBar>())
		{
			list.Add(bar.gameObject);
		}
		list.AddRange(this.pageInput.GetFocusObjList());
		return list;
	}

    /// <summary>
    /// Created on the first ResetFocus call and reused afterwards through SetParts.
    /// </summary>
    private UIFocusableComponent currentFocusCom;

    private void ResetFocus()
    {
        if (currentFocusCom)
        {
            currentFocusCom.SetParts(GetFocusObjList(), false);
        }
        else
        {
            currentFocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LeftRight, this.gameObject);
        }
    }
}
