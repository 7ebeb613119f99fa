/*
 * Shows a character's league standing and their ranked-match win/loss/draw records in a popup
 * window. Create instantiates the prefab and stores the callback, character number and name. Awake
 * fills the fixed captions, and Start runs InitInfo, which hides the window behind a connect
 * dialog, requests league status and then league results, fills the labels and reveals the window.
 * The back key closes the window only after loading finishes, and closing runs the stored callback
 * before destroying the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeagueResultWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_nameTitleLabel;
	[SerializeField]
	private UILabel m_resultTitleLabel;
	[SerializeField]
	private UILabel m_leagueStatusRankTitleLabel;
	[SerializeField]
	private UILabel m_leagueStatusRankNoneLabel;
	[SerializeField]
	private UILabel m_leagueStatusPointTitleLabel;
	[SerializeField]
	private UILabel m_leagueStatusPointLabel;
	[SerializeField]
	private UILabel m_rankMatchTitleLabel;
	[SerializeField]
	private UILabel m_rankMatchTotalResultTitleLabel;
	[SerializeField]
	private UILabel m_rankMatchTotalResultLabel;
	[SerializeField]
	private UILabel m_rankMatchWeekResultTitleLabel;
	[SerializeField]
	private UILabel m_rankMatchWeekResultLabel;
	[SerializeField]
	private UILabel m_closeButtonLabel;
	[SerializeField]
	private UISprite m_leagueStatusRankIconSprite;
	
	/// <summary>
	/// Called by CloseWindow with no null check, so Create must be given a non-null callback.
	/// </summary>
	private Action result;
	
	private int m_character_no;
	
	private string m_name;

	/// <summary>
	/// Stays false while InitInfo is loading, so the back key cannot close a window whose labels
	/// are still half filled.
	/// </summary>
	private bool m_isBackKey;

	/// <summary>
	/// The fields are set right after CreateUi returns, and InitInfo reads them from Start, which
	/// Unity calls later.
	/// </summary>
	public static LeagueResultWindow Create(Action result, int character_no, string name)
	{
		LeagueResultWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Common/League/LeagueResultWindow/LeagueResultWindow").GetComponent<LeagueResultWindow>();
		window.result = result;
		window.m_character_no = character_no;
		window.m_name = name;
		return window;
	}
	
	protected override void Awake()
	{
		base.Awake();
		this.m_nameTitleLabel.text = string.Empty;
		this.m_resultTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.L12_LeagueResultWindow_RESULT);
		this.m_leagueStatusRankTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.L12_LeagueResultWindow_CURRENTRANK);
		this.m_leagueStatusRankNoneLabel.enabled = false;
		this.SetFocus();
		this.m_leagueStatusPointTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.L12_LeagueResultWindow_CURRENTSCORE);
		this.m_leagueStatusPointLabel.text = string.Empty;
		this.m_rankMatchTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.L12_LeagueResultWindow_RESULTLIST);
		this.m_rankMatchTotalResultTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.L12_LeagueResultWindow_SERIES);
		this.m_rankMatchWeekResultTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.L12_LeagueResultWindow_THISWEEK);
		this.m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_UI_CLOSE);
	}

	private void Start()
	{
		CommonUtilBase.StartCoroutine(InitInfo());
	}

	private IEnumerator InitInfo()
	{
		this.m_isBackKey = false;
		// These defaults are shown if the status callback never assigns them; a rank of 1 shows
		// the rank-1 icon rather than the "none" label.
		int rankPoint = 0;
		int rank = 1;
		// Hidden until both responses arrive, so the player sees only the connect dialog.
		base.gameObject.SetActive(false);
		CommonUtilBase.CreateConnectDialog();

		yield return CommonApi.LeagueStatusGetStart(delegate(LeagueStatusGetResponse res)
		{
			rankPoint = res.rank_point;
			rank = res.rank;
		}, this.m_character_no);

		LeagueResultGetResponse resultRes = null;
		yield return CommonApi.LeagueResultGetStart(delegate(LeagueResultGetResponse response)
		{
			resultRes = response;
		}, this.m_character_no);
		
		this.m_nameTitleLabel.text = this.m_name;
		this.m_leagueStatusPointLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.L12_LeagueResultWindow_CURRENTSCOREVALUE), rankPoint);
		// A rank of 0 means unranked, so the icon is swapped for the "none" label.
		if (rank != 0)
		{
			this.m_leagueStatusRankIconSprite.enabled = true;
			LeagueUtil.SetRankSprite(this.m_leagueStatusRankIconSprite, rank);
			this.m_leagueStatusRankNoneLabel.enabled = false;
		}
		else
		{
			this.m_leagueStatusRankIconSprite.enabled = false;
			this.m_leagueStatusRankNoneLabel.enabled = true;
		}
		// Converted to float so the rate division is fractional; with 3 wins, 1 loss and 0 draws
		// the rate is 0.75, shown as "75%". The season counts fill the label under the "this week"
		// caption.
		float wins = resultRes.rankMatchSeasonWin;
		float losses = resultRes.rankMatchSeasonLose;
		float draws = resultRes.rankMatchSeasonDraw;
		this.m_rankMatchWeekResultLabel.text = string.Empty;
		this.m_rankMatchWeekResultLabel.text += string.Format(StringTable.GetStringTable(StringTable.TableData.L12_LeaugeResultWindow_RESULT_VALUE), wins, losses, draws);
		// The rate stays 0 when no matches were played, which avoids dividing by zero.
		float winRate = 0f;
		if ((wins + losses + draws) > 0f)
		{
			winRate = wins / (wins + losses + draws);
		}
		// The int cast truncates the percentage: 2 wins out of 3 gives 66.67, shown as "66%".
		this.m_rankMatchWeekResultLabel.text += string.Format("{0}%", (int)(winRate * 100f));
		
		wins = resultRes.rankMatchTotalWin;
		losses = resultRes.rankMatchTotalLose;
		draws = resultRes.rankMatchTotalDraw;
		winRate = 0f;
		if ((wins + losses + draws) > 0f)
		{
			winRate = wins / (wins + losses + draws);
		}
		this.m_rankMatchTotalResultLabel.text = string.Empty;
		this.m_rankMatchTotalResultLabel.text += string.Format(StringTable.GetStringTable(StringTable.TableData.L12_LeaugeResultWindow_RESULT_VALUE), wins, losses, draws);
		this.m_rankMatchTotalResultLabel.text += string.Format("{0}%", (int)(winRate * 100f));
		
		CommonUtilBase.DeleteConnectDialog();

		base.gameObject.SetActive(true);
		this.m_isBackKey = true;
	}

	/// <summary>
	/// Maps a 1-based rank to its count in the array, so rank 2 reads index 1. It returns -1 when
	/// the rank is not positive, the array is null or the array is too short.
	/// </summary>
	private int GetMatchRankCount(int[] freeDeathMatchMatchRankS, int rank)
	{
		int count;
		if (rank > 0 && freeDeathMatchMatchRankS != null && freeDeathMatchMatchRankS.Length >= rank)
		{
			count = freeDeathMatchMatchRankS[rank - 1];
		}
		else
		{
			count = -1;
		}
		return count;
	}
	
	public override void OnChildClick(GameObject component)
	{
		if (component.name != null)
		{
			// Only the child named "CloseButton" reacts to clicks; clicks on any other child are
			// ignored.
			if (component.name == "CloseButton")
			{
				this.CloseWindow();
			}
		}
	}
	
	private void CloseWindow()
	{
		// The callback runs before Destroy, while the window still exists.
		this.result();
		UnityEngine.Object.Destroy(base.gameObject);
	}
	
	public override void OnBackKey()
	{
		if (this.m_isBackKey)
		{
			this.CloseWindow();
		}
	}
	
	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList(), UIFocusableComponent.OperationMode.LIST, base.gameObject);
	}
	
	private GameObject[] GetFocusObjList()
	{
		List<GameObject> focusObjects = new List<GameObject>();
		// The focus list holds one entry, the close label's parent object, so keyboard or pad
		// focus can only reach that object.
		focusObjects.Add(this.m_closeButtonLabel.transform.parent.gameObject);
		return focusObjects.ToArray();
	}
}
