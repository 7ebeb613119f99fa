/*
 * Shows the final standings of a battle-royal match as a scrollable list. Create instantiates the
 * panel and Init stores the team ranks before Unity calls Start. Start runs InfoUpdate, which
 * fetches the room's players, finds the local player by character number, and fills the name,
 * score and win/lose sprite. CreateExec then fetches team names and builds one bar per rank into
 * the grid. Cursor focus is set only after the bars exist, and both the exit button and the back
 * key destroy the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvBtlRoyalResultDetail : UiPanelControl
{
	[SerializeField] UILabel TitleLabel;
	[SerializeField] UILabel ExitButtonLabel;
	[SerializeField] UILabel PlayerNameLabel;
	[SerializeField] UILabel PlayerScoreLabel;
	[SerializeField] UIDraggablePanel m_DPanel;
	[SerializeField] UIGrid m_Grid;
	[SerializeField] UISprite m_resultSprite;
	List<GameObject> barList;
	GameObject barPrefab;
	PvController.TeamRank[] teamRanks;
	PvpRoomDetailInfo myRoomDetailInfo;

	PvpRoomPalyerInfo? myInfo;
	PvpRoomPalyerInfo[] playerList;

	UIFocusableComponent m_FocusCom;
	bool m_IsDamagePointMatch;	// ダメージポイントマッチならTrue.

	// チーム番号からチーム名を取得するための辞書
	CompactDictionary<GameConstants.TeamType, string> m_teamNameDic;

	public static PvBtlRoyalResultDetail Create(PvController.TeamRank[] in_teamRanks, PvpRoomDetailInfo in_myRoomDetailInfo, bool in_IsDamagePointMatch = false)
	{
		var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "PvBtlRoyalResultDetail").GetComponent<PvBtlRoyalResultDetail>();
		window.Init(in_teamRanks, in_myRoomDetailInfo, in_IsDamagePointMatch);

		return window;
	}

	void Init(PvController.TeamRank[] in_teamRanks, PvpRoomDetailInfo in_myRoomDetailInfo, bool in_IsDamagePointMatch)
	{
		teamRanks = in_teamRanks;
		myRoomDetailInfo = in_myRoomDetailInfo;
		m_IsDamagePointMatch = in_IsDamagePointMatch;
	}

	protected override void Awake()
	{
		base.Awake();
		// Hidden until InfoUpdate knows the player's result; it stays hidden if the player is not
		// found.
		m_resultSprite.enabled = false;
		ExitButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_372);
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_374);

		barList = new List<GameObject>();
		barPrefab = (GameObject)Resources.Load("ResourceIcon/Mypage/Mypage_Menu_Alchemy\x002fMypage_Menu_Alchemy_Dot_Line_S");

		m_teamNameDic = new CompactDictionary<GameConstants.TeamType, string>();
		// Every key is seeded with an empty string so later lookups succeed, and an empty value
		// means no team name was set.
		m_teamNameDic.Add(GameConstants.TeamType.Team1P, string.Empty);
		m_teamNameDic.Add(GameConstants.TeamType.Team2P, string.Empty);
		m_teamNameDic.Add(GameConstants.TeamType.Red, string.Empty);

	}

	IEnumerator Start()
	{
		// フォーカス用データを作成する前にデータを更新しておく
		yield return InfoUpdate();

		// タグ設定が終わってからSetFocusを行う必要がある（カーソル保持している子オブジェクトにタグが立っている必要がある）
		SetFocus();
	}

	IEnumerator InfoUpdate()
	{
		CommonUtilBase.CreateConnectDialog();

		//ゲームサーバから情報取ってねん
		yield return CommonApi.PvpGetRoomPlayerDetailStart(infos => {
			playerList = infos;
			for(int i = 0; i < infos.Length; i ++ )
			{
				if (infos[i].character_no == PlayerController.inst.fieldPlayer.playerNo)
				{
					myInfo = infos[i];
				}
			}
		});


		// myInfo is still null when no fetched entry matched the field player's number; in that
		// case the player's labels and the sprite are hidden.
		if(myInfo != null)
		{
			PlayerNameLabel.text = myInfo.Value.name;
			PlayerScoreLabel.text = myInfo.Value.score + "P";

			int idx = System.Array.FindIndex(teamRanks, _info => _info.teamInfo.team_type == myInfo.Value.team_type);
			if(idx >= 0)
			{
				// Only rank 1 counts as a win; for example, rank 2 or 3 shows Common_Lose.
				if(teamRanks[idx].rank == 1)
				{
					m_resultSprite.spriteName = "Common_Win";
					m_resultSprite.enabled = true;
				}
				else
				{
					m_resultSprite.spriteName = "Common_Lose";
					m_resultSprite.enabled = true;
				}
			}
			else
			{
				// 参加してないと思われるのでメンバーが1位かどうかを表示
				int myTeamIndex = System.Array.FindIndex(teamRanks, _info => _info.teamInfo.team_type != myInfo.Value.team_type && _info.rank == 1);
				if(myTeamIndex >= 0)
				{
					m_resultSprite.spriteName = "Common_Win";
					m_resultSprite.enabled = true;
				}
				else
				{
					m_resultSprite.spriteName = "Common_Lose";
					m_resultSprite.enabled = true;
				}
			}
		}
		else
		{
			PlayerNameLabel.enabled = false;
			PlayerScoreLabel.enabled = false;
			m_resultSprite.enabled = false;
		}

		yield return CreateExec();
	}

	IEnumerator CreateExec()
	{
		CommonUtilBase.CreateConnectDialog();
		yield return GetTeamNames();
		CommonUtilBase.DeleteConnectDialog();
		DeleteBar();

		for(int i = 0;i < teamRanks.Length; i++ )
		{
			var rank = teamRanks[i];

			// If the bar cannot be created, the rank is skipped, so it gets no bar and no focus
			// entry.
			GameObject o = ChatWindowExec.CreatePreUI(barPrefab, m_Grid.transform);
			if(o == null)
			{
				continue;
			}
			GvgResultBar bar = o.GetComponent<GvgResultBar>();

			// Lets dragging a bar scroll m_DPanel.
			UIDragPanelContents c = o.gameObject.AddComponent<UIDragPanelContents>();
			c.draggablePanel = m_DPanel;

			bar.SetPvBtlRoyalWindow();

			// idx is the first player on this team. Their name is used only when the dictionary
			// has no non-empty name for the team, so a team name returned by the server takes
			// priority.
			int idx = System.Array.FindIndex(playerList, _info => _info.team_type == rank.teamInfo.team_type);
			if(m_teamNameDic.ContainsKey(rank.teamInfo.team_type) && !string.IsNullOrEmpty(m_teamNameDic[rank.teamInfo.team_type]))
			{
				bar.SetName(m_teamNameDic[rank.teamInfo.team_type]);
			}
			else if(idx >= 0)
			{
				bar.SetName(playerList[idx].name);
			}

			// 観戦中は表示できる名前が無い時に陣営名を表示する
			if(PvController.m_inst != null && PvController.m_inst.isEvent201502PvP && PvController.m_inst.IsWatching)
			{
				// The camp name is used only while spectating the event, when no player or only an
				// empty name was found; team types other than Red and Blue keep whatever name was
				// set.
				if(idx < 0 || playerList[idx].name == string.Empty)
				{
					if(rank.teamInfo.team_type == GameConstants.TeamType.Red)
					{
						bar.SetName(PvController.m_inst.RedResultName);
					}
					else if(rank.teamInfo.team_type == GameConstants.TeamType.Blue)
					{
						bar.SetName(PvController.m_inst.BlueResultName);
					}
				}
			}

			bar.SetBtlRoyalInfo(rank.teamInfo, rank.rank);

			// 自分のチームだけ選択色にする
			if(myInfo.HasValue && rank.teamInfo.team_type == myInfo.Value.team_type)
			{
				bar.SetSelectColor();
			}

			barList.Add(o);
		}

		// グリッド整える
		m_Grid.Reposition();
	}

	void DeleteBar()
	{
		if(barList != null)
		{
			for(int i=0; i < barList.Count;i++)
			{
				DestroyImmediate(barList[i]);
			}
			barList.Clear();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		
		if(name != null)
		{
			// Clicks on any other child are ignored.
			if(name.Equals("Exit"))
			{
				DestroyImmediate(this.gameObject);
			}
		}
	}

	public override void OnBackKey()
	{
		DestroyImmediate(gameObject);
	}

	IEnumerator GetTeamNames()
	{
		var types = new GameConstants.TeamType[] {
			GameConstants.TeamType.Team1P, 
			GameConstants.TeamType.Team2P, 
			GameConstants.TeamType.Red, 
		};
		int completeCnt = 0;
		for(int i=0;i < types.Length;i++){
			// This copies the loop index because the lambda may run after i has moved on;
			// capturing i directly could write every name to the wrong key.
			int idx = i;
			yield return CommonApi.GetRoomTeamNameStart(tname => {
				// Replaces the empty placeholder that Awake seeded for this team type.
				m_teamNameDic[types[idx]] = tname;
				completeCnt++;
			}, types[idx]);
		}
	}

	/// <summary>
	/// カーソル移動制限データを作成し、フォーカスをセットする
	/// </summary>
	void SetFocus()
	{
		// Must run after CreateExec has filled barList, otherwise the bars would be left out of
		// cursor movement.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.EIGHT, this.gameObject);
	}

	/// <summary>
	/// カーソル移動可能なオブジェクトをリストにして返す
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		// リストを作成
		List<GameObject> ret = new List<GameObject>();

		// 移動可能オブジェクトを全てリストに入れる（上から下へ）
		foreach (GameObject barObject in barList)
		{
			// Bars keep the order of teamRanks, from top to bottom, and the exit button comes
			// last.
			ret.Add(barObject);
		}

		// 終了ボタンを含める
		ret.Add(ExitButtonLabel.transform.parent.gameObject);

		// リストを返す
		return ret;
	}
}
