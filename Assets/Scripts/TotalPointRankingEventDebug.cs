/*
 * A debug panel for a total point ranking event, drawn by whatever calls OnGUI_Draw, with four
 * pages of buttons that the "<" and ">" buttons cycle through. Some buttons start coroutines
 * through CommonUtilBase that call CommonApi server methods and print the responses to chat. Other
 * buttons only post command text through CommonApi.ChatSay. Each draw parses the text fields into
 * clamped int fields, and buttons drawn earlier in the same row show and use the value parsed on
 * the previous draw.
 */
using UnityEngine;
using System.Collections;

public class TotalPointRankingEventDebug : MonoBehaviour {

	/// <summary>
	/// Current page index, kept in 0 to stateMax-1 by the tab buttons and read by the switch in
	/// OnGUI_Draw.
	/// </summary>
	int state = 0;
	//部屋ID
	string inputID = "";
	/// <summary>
	/// Room ID for the enter button, reparsed from inputID on every Page2 draw and never below 1.
	/// </summary>
	int id = 1;
	//スコア
	string inputScore = "";
	/// <summary>
	/// A value of -1 means there is no usable score, and the score buttons then send an empty
	/// number.
	/// </summary>
	int score = -1;
	//ランキングデータ
	//イベント結果の入力
	string inputEventID = "";
	int eventID = 1;
	string inputRankingPoint = "";
	/// <summary>
	/// Reparsed from inputRankingPoint on every Page3 draw and clamped to 0 through 1000000000.
	/// </summary>
	int rankingPoint = 0;
	//ランキングデータのリクエスト
	string inputRankingStartIndex = "";
	/// <summary>
	/// These three start values apply only until Page4 is first drawn, when the empty fields are
	/// parsed and replace them.
	/// </summary>
	int rankingStartIndex = 0;
	string inputRankingDataCount = "";
	int rankingDataCount = 100;
	string inputRankingDataRange = "";
	int rankingDataRange = 50;

	/// <summary>
	/// Must match the number of cases in the switch in OnGUI_Draw, or some pages cannot be reached
	/// or some indexes draw nothing.
	/// </summary>
	int stateMax = 4;
	
	/// <summary>
	/// Target stamina for the set button, moved by the UP and DOWN buttons within 0 to
	/// GetStaminaMax().
	/// </summary>
	int stamina = 3;

	//-------------------------------------------------------------
	//スタミナ最大値を設定管理テーブルから取得
	//-------------------------------------------------------------
	int GetStaminaMax()
	{
		ConstElement e;
		// Find yields null when the table has no entry, so the default of 3 is used; int.Parse
		// throws if the first value is not an integer.
		if ((e = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TOTAL_POINT_RANKING_EVENT_STAMINA_MAX)) != null)
		{
			return int.Parse(e.value[0]);
		}

		return 3;
	}

	//-------------------------------------------------------------
	//ランキング人数を設定管理テーブルから取得
	//-------------------------------------------------------------
	int GetRankingTop()
	{
		ConstElement e;
		if ((e = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TOTAL_POINT_RANKING_EVENT_RANKING_TOP)) != null)
		{
			return int.Parse(e.value[0]);
		}
		
		return 100;
	}

	//-------------------------------------------------------------
	//上位との範囲を設定管理テーブルから取得
	//-------------------------------------------------------------
	int GetMyRankingRange()
	{
		ConstElement e;
		if ((e = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TOTAL_POINT_RANKING_EVENT_MY_RANKING_RANGE)) != null)
		{
			return int.Parse(e.value[0]);
		}
		
		return 50;
	}

	//-------------------------------------------------------------
	//描画
	//-------------------------------------------------------------
    public void OnGUI_Draw(float cx, float bw, float bm, float bh, float wy)
    {
		int maxState = 4;

		// The left edge centres four buttons and three gaps on cx, for example cx=500, bw=100,
		// bm=10 gives 500 - (400+30)/2 = 285.
		GUILayout.BeginArea(new Rect((cx - ((bw * (maxState)) + bm * (maxState - 1)) / 2.0f), wy, bw * 6, bh * 12 ));
		
		//タブ
		GUILayout.BeginHorizontal();
		{
			if (GUILayout.Button("<", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				// Going back from page 0 wraps to the last page.
				state--;
				if (state < 0)
				{
					state = stateMax - 1;
				}
			}

			// Used only as a page label, so its click result is ignored.
			GUILayout.Button(string.Format("{0}/{1}", state + 1, stateMax), GUILayout.Width(bw), GUILayout.Height(bh));
			
			if (GUILayout.Button(">", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				state++;
				// Going forward from the last page wraps to page 0.
				if (state >= stateMax)
				{
					state = 0;
				}
			}
		}
		GUILayout.EndHorizontal();

		switch (state)
		{
			case 0:
				Page1(cx, bw, bm, bh, wy);
				break;
			case 1:
				Page2(cx, bw, bm, bh, wy);
				break;
			case 2:
				Page3(cx, bw, bm, bh, wy );
				break;
			case 3:
				Page4(cx, bw, bm, bh, wy );
				break;
		}

		GUILayout.EndArea();
	}

	//--------------------------------------------------------------
	//トップ
	//--------------------------------------------------------------
	void Page1(float cx, float bw, float bm, float bh, float wy)
	{
		//1ページ目
		GUILayout.BeginHorizontal();
		{	
			if (GUILayout.Button("Test_TotalPointRankingEventDataInitStart", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				// The coroutine runs through CommonUtilBase rather than this MonoBehaviour.
				CommonUtilBase.StartCoroutine(Test_TotalPointRankingEventDataInitStart());
			}

			if (GUILayout.Button("Test_TotalPointRankingEventStatusGetStart", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonUtilBase.StartCoroutine(Test_TotalPointRankingEventStatusGetStart());
			}

			if (GUILayout.Button("本画面を表示", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonApi.ChatSay(0, "該当管理モードで操作してください");
			}

			if (GUILayout.Button("Test_DontSyncStamina", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonApi.ChatSay(0, "Test_DontSyncStamina brileliaのGameSceneTotalPointRankingEventDebug.csのコメントを外す");
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		{	
			if (GUILayout.Button("スタミナリセット", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				// Posts the command text and then a second chat line.
				CommonApi.ChatSay(0, string.Format("SetStaminaStart_Debug {0}", 1));
				//スタミナタンク更新
				CommonApi.ChatSay(0, "該当管理モードで操作してください");
			}

			if (GUILayout.Button(string.Format("スタミナを {0} にする", stamina), GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonApi.ChatSay(0, string.Format("SetStamina_Debug {0}", stamina));
				CommonApi.ChatSay(0, "該当管理モードで操作してください");
			}

			if (GUILayout.Button("スタミナ UP", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				// GetStaminaMax is read from the table on every click, so at 3 with a max of 3, UP
				// leaves it at 3, and at 0, DOWN leaves it at 0.
				stamina = Mathf.Clamp(stamina + 1, 0, GetStaminaMax());
			}
			
			if (GUILayout.Button("スタミナ DOWN", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				stamina = Mathf.Clamp(stamina - 1, 0, GetStaminaMax());
			}
		}
		GUILayout.EndHorizontal();
	}

	//--------------------------------------------------------------
	//リザルト入力
	//--------------------------------------------------------------
	void Page2(float cx, float bw, float bm, float bh, float wy)
	{
		GUILayout.BeginHorizontal();
		{
			// The label shows the id parsed on the previous draw, since parsing comes after this
			// button in the row.
			if (GUILayout.Button(string.Format("部屋 {0} に入室", id), GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonUtilBase.StartCoroutine(Test_TotalPointRankingEventMakeRoomStart(id));
			}

			GUILayout.Button("部屋ID", GUILayout.Width(bw), GUILayout.Height(bh));
			inputID = (GUILayout.TextField(inputID, GUILayout.Width(bw), GUILayout.Height(bh)));
			// TryParse writes 0 on failure, so the else branch resets to 1, and "-5" parses but
			// becomes 1 through Mathf.Max.
			if (int.TryParse(inputID, out id))
			{
				id = Mathf.Max(1, id);
			}
			else
			{
				id = 1;
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		{
			if (GUILayout.Button("Test_TotalPointRankingEventResultGetStart", GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonUtilBase.StartCoroutine(Test_TotalPointRankingEventResultGetStart());
			}

			if (GUILayout.Button(string.Format("得点を {0} にする", score), GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				// A negative score gives an empty string, so the command is sent with no number.
				string point_str = (score < 0) ? string.Empty : score.ToString();
				CommonApi.ChatSay(0, string.Format("得点 {0}", point_str));
			}

			if (GUILayout.Button(string.Format("BreakOut 得点 {0}", score), GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				string point_str = (score < 0) ? string.Empty : score.ToString();
				CommonApi.ChatSay(0, string.Format("BreakOut ゲームポイント {0}", point_str));
			}

			GUILayout.Button("得点", GUILayout.Width(bw), GUILayout.Height(bh));
			inputScore = (GUILayout.TextField(inputScore, GUILayout.Width(bw), GUILayout.Height(bh)));
			if (int.TryParse(inputScore, out score))
			{
				// "-7" becomes -1 and is then treated as no score, and values above 1000000000 are
				// capped there.
				score = Mathf.Clamp(score, -1, 1000000000);
			}
			else
			{
				score = -1;
			}
		}
		GUILayout.EndHorizontal();
	}

	//--------------------------------------------------------------
	//ランキングデータ入力
	//--------------------------------------------------------------
	void Page3(float cx, float bw, float bm, float bh, float wy)
	{
		GUILayout.BeginHorizontal();
		{	
			if (GUILayout.Button(string.Format("リザルト送信 イベント{0} ポイント{1}", eventID, rankingPoint), GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				string point_str = (rankingPoint < 0) ? string.Empty : rankingPoint.ToString();
				// Sends the event ID, a literal 1 and the point text, then a second line naming
				// the event.
				CommonApi.ChatSay(0, string.Format("[SoloTotalPointRankingEventResult, {0}, 1, {1}]", (eventID), point_str) );
				CommonApi.ChatSay(0, string.Format("イベントID {0}", (eventID)));
			}
			
			if (GUILayout.Button(string.Format("Event {0} Rankting Point", eventID), GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonApi.ChatSay(0, string.Format("[TotalPointRankingEventRankingPoint, {0}]", eventID));
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		{
			GUILayout.Button("イベントID", GUILayout.Width(bw), GUILayout.Height(bh));
			inputEventID = (GUILayout.TextField(inputEventID,  GUILayout.Width(bw), GUILayout.Height(bh) ));
			// An empty or invalid field gives event 1, and a parsed value is kept within 1 to
			// 1000000000.
			if (int.TryParse( inputEventID, out eventID))
			{
				eventID = Mathf.Clamp(eventID, 1, 1000000000);
			}
			else
			{
				eventID = 1;
			}

			GUILayout.Button("ランキングポイント", GUILayout.Width(bw), GUILayout.Height(bh));
			inputRankingPoint = (GUILayout.TextField(inputRankingPoint,  GUILayout.Width(bw), GUILayout.Height(bh) ));
			if (int.TryParse( inputRankingPoint, out rankingPoint))
			{
				rankingPoint = Mathf.Clamp(rankingPoint, 0, 1000000000);
			}
			else
			{
				rankingPoint = 0;
			}
		}
		GUILayout.EndHorizontal();
	}
	
	//--------------------------------------------------------------
	//ランキング取得
	//--------------------------------------------------------------
	void Page4(float cx, float bw, float bm, float bh, float wy)
	{
		GUILayout.BeginHorizontal();
		{
			if (GUILayout.Button(string.Format("ランキング取得 {0}位から{1}件", rankingStartIndex, rankingDataCount), GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonUtilBase.StartCoroutine(Test_TotalPointRankingEventRankingGetStart(rankingStartIndex, rankingDataCount));
			}

			GUILayout.Button("開始位置", GUILayout.Width(bw), GUILayout.Height(bh));
		    inputRankingStartIndex = ( GUILayout.TextField( inputRankingStartIndex, GUILayout.Width(bw), GUILayout.Height(bh) ) );
			// An invalid field gives 0 and "-3" becomes 0, so the start index is never negative.
			if (!int.TryParse(inputRankingStartIndex, out rankingStartIndex))
			{
				rankingStartIndex = 0;
			}
			rankingStartIndex = Mathf.Max( 0, rankingStartIndex );

			GUILayout.Button("取得数", GUILayout.Width(bw), GUILayout.Height(bh));
			inputRankingDataCount = ( GUILayout.TextField( inputRankingDataCount, GUILayout.Width(bw), GUILayout.Height(bh) ) );
			// An empty or invalid field falls back to the table's ranking size, 100 if absent, and
			// the count is kept at least 1.
			if (!int.TryParse(inputRankingDataCount, out rankingDataCount))
			{
				rankingDataCount = GetRankingTop();
			}
			rankingDataCount = Mathf.Max( 1, rankingDataCount);
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
	    {	
			if (GUILayout.Button(string.Format("自分より {0}位内のランキング取得", rankingDataRange), GUILayout.Width(bw), GUILayout.Height(bh)))
			{
				CommonUtilBase.StartCoroutine(Test_TotalPointRankingEventMyRankingDataGetStart(rankingDataRange));
			}

			GUILayout.Button("範囲", GUILayout.Width(bw), GUILayout.Height(bh));
			inputRankingDataRange = ( GUILayout.TextField( inputRankingDataRange, GUILayout.Width(bw), GUILayout.Height(bh) ) );
			// An empty or invalid field falls back to the table's range, 50 if absent, and the
			// range is kept at least 1.
			if (!int.TryParse(inputRankingDataRange, out rankingDataRange))
			{
				rankingDataRange = GetMyRankingRange();
			}
			rankingDataRange = Mathf.Max( 1, rankingDataRange);
		}
		GUILayout.EndHorizontal();
	}

	//非同期通信
	//--------------------------------------------------------------
	//入室
	//--------------------------------------------------------------
	IEnumerator Test_TotalPointRankingEventMakeRoomStart(int id)
	{
		// Starts at a value other than OK, so the room is entered only when the callback reports
		// OK.
		ServerApiResult result = ServerApiResult.SERVER_API_RESULT_MAX;
		MapApiResult result_as_mapapi = MapApiResult.MAP_API_RESULT_OK;

		// An id with no room entry does nothing, not even showing the connect dialog.
		TotalPointRankingEventRoomElement e = GlobalResources.GLOBAL_RESOURCES.totalPointRankingEventRoomData.find(id);

		if (e != null)
		{
			CommonUtilBase.CreateConnectDialog();
			// Time limit, wait time and room ID come from the room table entry, and the level and
			// count limits come from the reincarnation helpers.
			yield return CommonApi.TotalPointRankingEventMakeRoomStart((apiResult, mapApiResult) =>
			{
				result = apiResult;
				result_as_mapapi = mapApiResult;

			},0, 1, e.limitTimeSec, e.waitTimeSec, string.Empty, string.Empty, e.roomID, 1, ReincarnationUtilBase.GetMaxLevelFromReinCountMax(), 0, ReincarnationUtilBase.GetReincarnationCountMax() );
			
			if (result == ServerApiResult.SERVER_API_RESULT_OK)
			{
				// Stays 0 unless the list callback sets it, and PvpEnterMap is called with
				// whatever value it holds.
				long room_uid = 0;
				//部屋を待ってからCommonApi.PvpEnterMapを呼び出す
				yield return CommonApi.TotalPointRankingEventListRoomStart((roomUid, rooms) =>
				{
					room_uid = roomUid;
				}, 0);
				// The connect dialog is removed on both branches once the calls finish.
				CommonUtilBase.DeleteConnectDialog();

				CommonApi.PvpEnterMap(room_uid);
			}
			else
			{
				CommonUtilBase.DeleteConnectDialog();
			}
		}
	}

	//--------------------------------------------------------------
	//初期化
	//--------------------------------------------------------------
	IEnumerator Test_TotalPointRankingEventDataInitStart()
	{
		// Posts only the response's result field as a system chat line.
		yield return CommonApi.TotalPointRankingEventDataInitStart((response) =>
		{
			string log = string.Empty;
			log += string.Format("{0}\n", response.result);
			Chat.AddMessage("<System>", log, 16, 0, false, 0);
		});
	}

	//--------------------------------------------------------------
	//ステータス取得
	//--------------------------------------------------------------
	IEnumerator Test_TotalPointRankingEventStatusGetStart()
	{
		yield return CommonApi.TotalPointRankingEventStatusGetStart((response) =>
		{
			string log = string.Empty;
			// Fields in order are stamina/max, event ID, ranking point, rank, and item use
			// count/max.
			log += string.Format("{0}/{1} {2} {3} {4} {5}/{6}\n", response.stamina, response.stamina_max, response.event_id, response.ranking_point, response.ranking_rank, response.item_use_count, response.item_use_count_max);
			Chat.AddMessage("<Result>", log, 16, 0, false, 0);
		});
	}
	
	//--------------------------------------------------------------
	//リザルト結果取得
	//--------------------------------------------------------------
	IEnumerator Test_TotalPointRankingEventResultGetStart()
	{
		yield return CommonApi.TotalPointRankingEventResultGetStart((response) =>
		{
			string log = string.Empty;
			log += string.Format("{0} {1}\n", response.result, response.info );
			Chat.AddMessage("<System>", log, 16, 0, false, 0);
		});
	}
	
	//--------------------------------------------------------------
	//ランキング取得
	//--------------------------------------------------------------
	static void LogRankingData( TotalPointRankingEventRanking[] dataS, string title)
	{
		// A null array logs nothing, not even the title.
		if (dataS == null)
		{
			return;
		}

		string log = string.Empty;
		log += string.Format("{0}\n", title);

		// The title starts the first chunk, and each entry adds one line of ToString output.
		for (int i = 0; i < dataS.Length; ++i)
		{
			log = log + dataS[i].ToString() + "\n";

			// Sends a message after every 10 entries, so 25 entries give two "<DebugMode>"
			// messages and a final "<System>" one with 5 lines.
			if ((i + 1) % 10 == 0)
			{
				Chat.AddMessage("<DebugMode>", log + "\n", 16, 0, false, 0);
				log = string.Empty;
			}
		}

		// Sends any partial chunk left over, including a title with no entries, and sends nothing
		// when the count is an exact multiple of 10.
		if (log != string.Empty)
		{
			Chat.AddMessage("<System>", log + "\n", 16, 0, false, 0);
		}
	}

	/// <summary>
	/// Requests dataCount entries starting from startIndex and logs them under a fixed title.
	/// </summary>
	IEnumerator Test_TotalPointRankingEventRankingGetStart( int startIndex, int dataCount)
	{
		yield return CommonApi.TotalPointRankingEventRankingGetStart((response) =>
		{
			//デバッグ用ログ
			LogRankingData(response.dataS, "指定で取得したランキング");
		},startIndex, dataCount );
	}

	//--------------------------------------------------------------
	//ランキング取得
	//--------------------------------------------------------------
	IEnumerator Test_TotalPointRankingEventMyRankingDataGetStart( int dataRange )
	{
		// Requests entries within dataRange places of the player and logs them under a fixed
		// title.
		yield return CommonApi.TotalPointRankingEventMyRankingDataGetStart((response) =>
		                                                             {
			//デバッグ用ログ
			LogRankingData(response.dataS, "ランキング上位のプレイヤー情報とその周辺のプレイヤー情報取得");
		}, dataRange);
	}
}
