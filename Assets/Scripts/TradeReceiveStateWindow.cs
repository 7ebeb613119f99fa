/*
 * Shows the local player's received trades as up to three state bars, and opens the next step when
 * a bar is selected. InfoUpdate is a coroutine that chains several trade-list requests. It merges
 * received trades with sent trades that reference trades not in that list, caches related trades
 * in RequestTradeInfos, sorts by creation date and builds the bars. GetReceiveState maps each
 * trade and its cached relatives to a ReceiveState. Selecting a bar runs SelectExecCoroutine,
 * which uses the bar's index to find its trade in receiveTradeInfos. Depending on the state, it
 * opens a reply, preparation or readiness window, or downloads the trade through InterruptionExec
 * or CompleteExec, which fall back to the garage when the inventory is full.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TradeReceiveStateWindow : MonoBehaviour
{
	/// <summary>
	/// Method name handed to every bar in SetInfo together with this GameObject; it must match
	/// SelectExec's name, since the bar gets a name rather than a delegate.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";
	/// <summary>
	/// Trades behind the bars, in bar order after InfoUpdate sorts them. A bar's index from SetInfo
	/// is used directly as an index into this list in SelectExecCoroutine, so the list must not
	/// change between building the bars and a selection.
	/// </summary>
	private List<TradeListResponse.TradeDisplayInfo> receiveTradeInfos = new List<TradeListResponse.TradeDisplayInfo>();

	/// <summary>
	/// Step2 is never returned by GetReceiveState; it is only handled in SelectExecCoroutine's
	/// switch, where it opens the preparation window directly.
	/// </summary>
	public enum ReceiveState
	{
		Step1,
		Step2,
		Step3,
		Interruption,
		Complete
	}

    [SerializeField] private UILabel TitleLabel;
    [SerializeField] private UIGrid Grid;
    [SerializeField] private TradeMenuWindow TradeMenu;

    /// <summary>
    /// Bars created by the last InfoUpdate, in index order; DeleteBar empties it and
    /// GetFocusObjList exposes it.
    /// </summary>
    private List<TradeStateBar> barList = new List<TradeStateBar>();

    private GameObject barPrefab;

    /// <summary>
    /// Object one level up, which holds a TradeMenuWindow; it is hidden while a follow-up window is
    /// open, shown again on return, and destroyed once a trade download ends.
    /// </summary>
    private GameObject parent;

    /// <summary>
    /// True from the moment a bar is selected; only Awake and OnEnable set it back to false.
    /// </summary>
    public bool IsTradeBarUpdating
    {
        get { return m_isTradeBarUpdating; }
    }

    // 直近取得済みトレード情報
    private CompactDictionary<long, TradeListResponse.TradeDisplayInfo> RequestTradeInfos;

    private bool m_isTradeBarUpdating;


	private void Awake ()
	{
        barList = new List<TradeStateBar>();

        // Loaded once per component; InfoUpdate instantiates it under Grid for each bar.
        barPrefab = Resources.Load ("UI/Prefab/TradeStateBar") as GameObject;

        TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.TradeStartWindow_Header_Receive);

        parent = gameObject.transform.parent.gameObject;

        RequestTradeInfos = new CompactDictionary<long, TradeListResponse.TradeDisplayInfo>();

        m_isTradeBarUpdating = false;
    }

	/// <summary>
	/// Reactivating parent after a follow-up window also runs this, so each showing starts with the
	/// updating flag cleared.
	/// </summary>
	protected void OnEnable ()
	{
        m_isTradeBarUpdating = false;
    }

    /// <summary>
    /// Each yield waits for one server request, and the connect dialog stays up from the start
    /// until the bars are built. onResult starts this again after an OK result.
    /// </summary>
    public IEnumerator InfoUpdate()
    {
        List<TradeListResponse.TradeDisplayInfo> req_array;
        List<long> ids;

        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeStartWindow_Header_Receive);

        CommonUtilBase.CreateConnectDialog();

        // Old bars go first, so the new ones are the only bars Grid lays out.
        DeleteBar();

        // RequestTradeInfos keys mix three kinds of number: a trade's request_display_no, its own
        // display_no, or its exchange_display_no. Lookups in GetReceiveState and
        // SelectExecCoroutine depend on which kind was used.
        RequestTradeInfos.Clear();

        receiveTradeInfos.Clear();

        // まずは一覧を取得
        yield return CommonApi.TradeListStart(
        (t, exist) =>
        {
            receiveTradeInfos.AddRange(t);
        }
        , TradeListRequest.ListType.Received
        , null
        );

        ids = new List<long>();

        // Every received trade's display number is queued for the RequestDisplayNo query, but
        // trades that already carry an exchange number are removed from the display list. The i--
        // keeps the loop from skipping the element that slides into the freed slot. For example,
        // with three trades where the second has exchange_display_no 7, ids gets all three numbers
        // and the list keeps the first and third.
        for (int i = 0; i < receiveTradeInfos.Count; i++)
        {
            TradeListResponse.TradeDisplayInfo info = receiveTradeInfos[i];
            if (info.exchange_display_no > 0)
            {
                ids.Add(info.display_no);
                receiveTradeInfos.RemoveAt(i);
                i--;
            }
            else
            {
                ids.Add(info.display_no);
            }
        }

        if (ids.Count > 0)
        {
            // Fetches trades that request the queued numbers; only those with a non-zero
            // request_display_no are cached, keyed by the trade they point to.
            yield return CommonApi.TradeListStart(
            (t, exist) =>
            {
                foreach (var info in t)
                {
                    // 申請中の情報だけ、保存しておく
                    if (info.request_display_no != 0)
                    {
                        RequestTradeInfos.Add(info.request_display_no, info);
                    }
                }
            }
            , TradeListRequest.ListType.RequestDisplayNo
            , ids.ToArray()
            );
        }

        // ids is reused; it now collects the referenced numbers returned by
        // GetRequestCompleteInfos.
        ids.Clear();

        req_array = new List<TradeListResponse.TradeDisplayInfo>();

        // トレードステータスチェック処理
        yield return GetRequestCompleteInfos(
        (req_infos, id_infos) =>
        {
            req_array.AddRange(req_infos);
            ids.AddRange(id_infos);
        }
        , receiveTradeInfos.ToArray());

        if (ids.Count > 0)
        {
            // For each referenced trade: one that is finished or refused is cached under its own
            // number. Otherwise, one with a non-zero exchange number is cached under that number.
            // Otherwise, the sent trade pointing at it is dropped from req_array so it gets no
            // bar. An already cached key also sends a trade on to the next check.
            yield return CommonApi.TradeListStart(
            (t, exist) =>
            {
                foreach (var info in t)
                {
                    if (!RequestTradeInfos.ContainsKey(info.display_no) && (info.finished || info.refused))
                    {
                        RequestTradeInfos.Add(info.display_no, info);
                    }
                    else if (!RequestTradeInfos.ContainsKey(info.exchange_display_no) && info.exchange_display_no != 0)
                    {
                        RequestTradeInfos.Add(info.exchange_display_no, info);
                    }
                    else
                    {
                        int index = req_array.FindIndex(dst => dst.request_display_no == info.display_no);
                        // FindIndex returns -1 when nothing matches, so only a found entry is
                        // removed.
                        if (index >= 0 && index < req_array.Count)
                        {
                            req_array.RemoveAt(index);
                        }
                    }
                }
            }
            , TradeListRequest.ListType.DisplayNo
            , ids.ToArray()
            );
        }

        // Surviving sent trades join the received ones; sorting by create_date ascending puts the
        // oldest first.
        receiveTradeInfos.AddRange(req_array);
		receiveTradeInfos.Sort((a1, a2) => a1.create_date.CompareTo(a2.create_date));

        // Five trades give three bars; none give no bars, and only Reposition and the dialog
        // removal run.
        int count = Mathf.Min(3, receiveTradeInfos.Count);

        for (int i = 0; i < count; i++)
        {
            GameObject bar = ChatWindowExec.CreatePreUI(barPrefab, Grid.transform);
            // A failed instantiation skips the bar but i still advances, so bar indices stay equal
            // to list positions.
            if (bar == null)
            {
                continue;
            }

            string name = string.Empty;
            int playerNo = 0;

            TradeListResponse.TradeDisplayInfo info = receiveTradeInfos[i];
            // A trade with a request number is a sent trade added by GetRequestCompleteInfos. The
            // partner is the owner of the cached trade it references, or, when its own number is
            // also cached, the owner of that entry.
            if (info.request_display_no > 0)
            {
                if (RequestTradeInfos.ContainsKey(info.request_display_no) && !RequestTradeInfos.ContainsKey(info.display_no))
                {
                    playerNo = RequestTradeInfos[info.request_display_no].owner_player_no;
                }
                else
                {
                    playerNo = RequestTradeInfos[info.display_no].owner_player_no;
                }
            }
            else
            {
                playerNo = info.owner_player_no;
            }

            // One profile request per bar, each awaited in turn; without a positive player number
            // the name stays empty.
            if (playerNo > 0)
            {
                yield return CommonApi.GetCharacterProfileStart((prof) =>
                {
                    name = prof.character_name;
                }, playerNo);
            }

			TradeStateBar TradeBar = bar.GetComponent<TradeStateBar> ();

            ReceiveState state = GetReceiveState( receiveTradeInfos[i] );

            // The loop index is handed to the bar so a later selection can find this trade in
            // receiveTradeInfos.
            TradeBar.SetInfo(gameObject, SELECT_METHOD_NAME, state, name, playerNo, i);
            barList.Add(TradeBar);
        }

        Grid.Reposition();

        CommonUtilBase.DeleteConnectDialog();
    }

    // バーを削除
    private void DeleteBar()
    {
        if (barList != null)
        {
            for (int i = 0; i < barList.Count; i++)
            {
                DestroyImmediate(barList[i].gameObject);
            }
            barList.Clear();
        }
    }

    // 他のトレードを引っかけて取得する
    private IEnumerator GetRequestCompleteInfos( System.Action<TradeListResponse.TradeDisplayInfo[], long[]> req_infos, TradeListResponse.TradeDisplayInfo[] in_receiveInfos )
    {
        // The callback receives both arrays together after the Send list request has finished;
        // with no matching sent trades it gets two empty arrays.
        var req_array = new List<TradeListResponse.TradeDisplayInfo>();
        var ids = new List<long>();

        // Starts empty, so the loop does nothing if the list callback never assigns it.
        TradeListResponse.TradeDisplayInfo[] trades = new TradeListResponse.TradeDisplayInfo[0];
        yield return CommonApi.TradeListStart
        (
        (t, in_exist) =>
        {
            trades = t;
        }
        , TradeListRequest.ListType.Send
        , null
        );

        // Sent trades with no request number or no own number are ignored.
        for (int j = 0; j < trades.Length; ++j)
        {
            TradeListResponse.TradeDisplayInfo info = trades[j];

            if (info.request_display_no == 0)
                continue;

            if (info.display_no == 0)
                continue;

            // 参照しているトレードが引っかかったらスキップ
            if (System.Array.FindIndex(in_receiveInfos, item => item.display_no == info.request_display_no) >= 0)
                continue;

            // 参照しているトレードが引っかからなかったら追加する
            req_array.Add(info);
            // Entry k of ids is the request number of entry k in req_array.
            ids.Add(info.request_display_no);
        }

        req_infos(req_array.ToArray(), ids.ToArray());
    }

	/// <summary>
	/// Checks run in priority order. First the trade's own finished or refused flag. Then the
	/// cached trade under its request number: finished without an exchange, or refused, gives
	/// Interruption. Next, an exchange number gives Complete, a cached entry under its own number
	/// gives Step3, and anything else gives Step1. For example, a trade with no flags, request
	/// number 0, exchange 0 and a cached entry under its display number yields Step3.
	/// </summary>
	private ReceiveState GetReceiveState(TradeListResponse.TradeDisplayInfo info )
	{
        // TradeDisplayInfo is a struct, so Nullable records whether a cached entry was found.
        TradeListResponse.TradeDisplayInfo? requestInfo = null;

        if (RequestTradeInfos.ContainsKey(info.request_display_no))
        {
            requestInfo = RequestTradeInfos[info.request_display_no];
        }

        if (info.finished)
        {
            return ReceiveState.Interruption;
        }
        if (info.refused)
        {
            return ReceiveState.Interruption;
        }

        if (requestInfo.HasValue)
        {
            TradeListResponse.TradeDisplayInfo tradeInfo = requestInfo.Value;

            // A finished request interrupts only when this trade has no exchange number; with one,
            // it goes on to Complete.
            if (tradeInfo.finished && info.exchange_display_no == 0)
            {
                return ReceiveState.Interruption;
            }
            if (tradeInfo.refused)
            {
                return ReceiveState.Interruption;
            }
        }

        if (info.exchange_display_no != 0)
        {
            return ReceiveState.Complete;
        }

        if (RequestTradeInfos.ContainsKey(info.display_no))
        {
            return ReceiveState.Step3;
        }

		return ReceiveState.Step1;
	}

	/// <summary>
	/// Reached from a bar through SELECT_METHOD_NAME; the work runs on CommonUtilBase's coroutine
	/// runner.
	/// </summary>
	private void SelectExec( TradeStateBar bar )
	{
        CommonUtilBase.StartCoroutine(SelectExecCoroutine(bar));
	}

	// コールバックメソッド処理用
	private IEnumerator SelectExecCoroutine( TradeStateBar bar )
	{
        // The selection is ignored while the menu reports a pressed button.
        if (parent.GetComponent<TradeMenuWindow>().IsPushButton)
        {
            yield break;
        }

        m_isTradeBarUpdating = true;

        // 一応状態取っておこうか
        ReceiveState state = ReceiveState.Step1;
        int idx = 0;
        string name = string.Empty;
        int playerNo = 0;
        // The state, index, name and player number set on the bar by SetInfo come back through
        // this callback; the defaults above remain if it is not called.
        bar.GetState(
        (s, i, n, no) =>
        {
            state = s;
            idx = i;
            name = n;
            playerNo = no;
        });

        // Each bar gets the selected index to set its background colour.
        foreach (var item_bar in barList)
        {
            item_bar.BackColorCheck(idx);
        }

        TradeListResponse.TradeDisplayInfo tradeInfo = receiveTradeInfos[idx];

        // Shared close handler for follow-up windows: it shows the menu again and rebuilds the
        // list only on OK.
        System.Action<GameConstants.WindowResult> onResult = (res) =>
        {
            parent.SetActive(true);
            if (res == GameConstants.WindowResult.OK)
            {
                StartCoroutine(InfoUpdate());
            }
        };

        switch ( state )
		{
            case ReceiveState.Step1:
                {
                    parent.SetActive(false);
                    // Step1 asks for a reply first; OK chains into the preparation window, and any
                    // other result shows the menu and refreshes.
                    TradeReplyWindow.Create((res) =>
                    {
                        if (res == GameConstants.WindowResult.OK)
                        {
                            TradePreparationWindow.Create(onResult, tradeInfo, name, playerNo);
                        }
                        else
                        {
                            parent.SetActive(true);
                            StartCoroutine(InfoUpdate());
                        }
                    }, tradeInfo, name, playerNo);
                    break;
                }
            case ReceiveState.Step2:
                {
                    parent.SetActive(false);
                    TradePreparationWindow.Create(onResult, tradeInfo, name, playerNo);
                    break;
                }
            case ReceiveState.Step3:
                {
                    TradeListResponse.TradeDisplayInfo request_info;
                    // Uses the cached trade under this trade's number when present, else the trade
                    // itself for both arguments.
                    if (RequestTradeInfos.ContainsKey(tradeInfo.display_no))
                    {
                        request_info = RequestTradeInfos[tradeInfo.display_no];
                    }
                    else
                    {
                        request_info = receiveTradeInfos[idx];
                    }

                    parent.SetActive(false);
                    TradeReadinessWindow.Create(onResult, tradeInfo, request_info, name, playerNo);
                    break;
                }
            case ReceiveState.Interruption:
                {
                    // Item text comes from the cached trade under this trade's number when
                    // present, else from the trade itself.
                    TradeListResponse.TradeDisplayInfo request_info = tradeInfo;
                    if (RequestTradeInfos.ContainsKey(tradeInfo.display_no))
                    {
                        request_info = RequestTradeInfos[tradeInfo.display_no];
                    }

                    string statusText = string.Empty;
                    int premiumCount = 0;

                    // Builds one line per item found in item data, each waiting on a weapon type
                    // lookup; items missing from item data are skipped, and their premium flags
                    // are not counted.
                    for (int i = 0; i < request_info.itemS.Length; i++)
                    {
                        ItemElement item_data = GlobalResources.GLOBAL_RESOURCES.itemData.find( request_info.itemS[i].item_no );
                        if (item_data == null)
                        {
                            continue;
                        }

                        string type = string.Empty;
                        yield return CommonUtil.GetWeaponType((string weaponType) => { type = weaponType; }, request_info.itemS[i].item_uid, item_data.isWeapon);

                        statusText += item_data.jpName + type + TradeStartWindow.Amount.Symbol.GetStringTable() + request_info.itemS[i].item_amount + TradeStartWindow.Amount.EndSymbol.GetStringTable() + "\n";

                        // The flag array may be shorter than itemS, and missing flags count as not
                        // premium; for example, 3 items with flags [true, false] give premiumCount
                        // 1.
                        if (request_info.used_premium_flgS.Length > i && request_info.used_premium_flgS[i])
                        {
                            premiumCount++;
                        }
                    }

                    // Premium tickets become one summed line, added only if the ticket item number
                    // is known and found in item data.
                    if (premiumCount > 0 && StreetStallManager.inst.PremiumTicketItemNo.HasValue)
                    {
                        ItemElement premium = GlobalResources.GLOBAL_RESOURCES.itemData.find(StreetStallManager.inst.PremiumTicketItemNo.Value);
                        if (premium != null)
                        {
                            statusText += premium.jpName + TradeStartWindow.Amount.Symbol.GetStringTable() + premiumCount + TradeStartWindow.Amount.EndSymbol.GetStringTable() + "\n";
                        }
                    }

                    if (request_info.money > 0)
                    {
                        statusText += CommonUtil.GetTextOfMoneyAmount(request_info.money, false) + TradeStartWindow.ItemType.Money.GetStringTable() + "\n";
                    }

                    // to_garage starts false, so the first download targets the inventory.
                    StartCoroutine(InterruptionExec(request_info, false, string.Empty, statusText));
                    break;
                }
            case ReceiveState.Complete :
				{
                    TradeListResponse.TradeDisplayInfo tradeInfo2 = tradeInfo;
                    // exchange_display_no may never have been stored; GetReceiveState returns
                    // Complete for any non-zero exchange number regardless of that.
                    TradeListResponse.TradeDisplayInfo exchange_info;

                    // Shown items come from the trade under this trade's own number when the
                    // exchange entry belongs to the local player and that number is cached.
                    // Otherwise they come from the exchange entry if cached, and otherwise from
                    // the selected trade.
                    if (RequestTradeInfos.TryGetValue(tradeInfo.exchange_display_no, out exchange_info) && exchange_info.owner_player_no == PlayerController.inst.fieldPlayer.playerNo && RequestTradeInfos.ContainsKey(tradeInfo.display_no))
                    {
                        tradeInfo2 = RequestTradeInfos[tradeInfo.display_no];
                    }
                    else if (RequestTradeInfos.ContainsKey(tradeInfo.exchange_display_no))
                    {
                        tradeInfo2 = RequestTradeInfos[tradeInfo.exchange_display_no];
                    }

                    string itemText = string.Empty;

                    for (int i = 0; i < tradeInfo2.itemS.Length; i++)
					{
                        MinimumItemInfo item = tradeInfo2.itemS[i];
					    ItemElement item_data = GlobalResources.GLOBAL_RESOURCES.itemData.find( item.item_no );
                        if (item_data == null)
                        {
                            continue;
                        }

                        string type = string.Empty;
                        yield return CommonUtil.GetWeaponType((string weaponType) => { type = weaponType; }, item.item_uid, item_data.isWeapon);

                        itemText += item_data.jpName + type + TradeStartWindow.Amount.Symbol.GetStringTable() + item.item_amount + TradeStartWindow.Amount.EndSymbol.GetStringTable() + "\n";
					}
					if (tradeInfo2.money > 0)
					{
                        // The money line shows the amount after commission: money 1000 with
                        // commission_amount 50 shows 950. The line is skipped whenever money is 0.
                        itemText += CommonUtil.GetTextOfMoneyAmount(tradeInfo2.money - tradeInfo2.commission_amount, false) + TradeStartWindow.ItemType.Money.GetStringTable() + "\n";
					}

                    // The download uses the selected trade's numbers, not tradeInfo2's; tradeInfo2
                    // only supplies the text.
                    StartCoroutine(CompleteExec(tradeInfo, false, string.Empty, itemText));
					break;
                }
        }
	}

    // でも中断トレードかもしれない
	private IEnumerator InterruptionExec (TradeListResponse.TradeDisplayInfo info, bool to_garage, string mess_text, string item_text)
	{
        // Downloads the trade by display and exchange number. OK shows the result window, which on
        // close updates shortcuts and quest targets when items went to the inventory. A full
        // inventory or wallet retries once with to_garage true and the garage message. The garage
        // pass ends with a notice when the garage or inventory is full, and other results show an
        // error with its own NotFound text. Every ending path destroys parent.
        CommonUtilBase.CreateConnectDialog();

        yield return CommonApi.TradeDownloaddStart(
            (s_res) =>
            {
                if (s_res == ServerApiResult.OK)
                {
                    CommonUtilBase.DeleteConnectDialog();
                    parent.SetActive(false);
                    TradeResultWindow.Create((res) =>
                    {
                        if (!to_garage)
                        {
                            CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
                            // Only items with a positive item_no update quest target amounts, and
                            // the label is refreshed after each.
                            for (int i = 0; i < info.itemS.Length; i++)
                            {
                                if (info.itemS[i].item_no > 0)
                                {
                                    QuestInfoPanelManager.Instance.SetTargetItemInfo(info.itemS[i].item_no, info.itemS[i].item_amount);
                                    QuestInfoPanelManager.Instance.UpdateLabelText();
                                }
                            }
                        }
                        // Destroying parent also destroys this window, which sits under it.
                        Destroy(parent);

                    }, StringTable.GetStringTable(StringTable.TableData.Trade_End_Title), StringTable.GetStringTable(StringTable.TableData.Error_Trade_Done), mess_text, item_text);
                }
                else if (!to_garage && (s_res == ServerApiResult.ItemFull || s_res == ServerApiResult.MoneyFull))
                {
                    // 持ちきれない場合は倉庫へ送る
                    StartCoroutine(InterruptionExec(info, true, StringTable.GetStringTable(StringTable.TableData.Trade_Interruption_Garage), item_text));
                }
                else if (to_garage && (s_res == ServerApiResult.ItemFull || s_res == ServerApiResult.GarageFull))
                {
                    // In the garage pass, MoneyFull is not matched here and falls to the generic
                    // error branch.
                    CommonUtilBase.DeleteConnectDialog();
                    parent.SetActive(false);
                    OkWindowExec.Create((res2) =>
                    {
                        Destroy(parent);
                    }, StringTable.GetStringTable(StringTable.TableData.Stall_Next), StringTable.GetStringTable(StringTable.TableData.Stall_Next_Text));
                }
                else
                {
                    CommonUtilBase.DeleteConnectDialog();
                    parent.SetActive(false);
                    OkWindowExec.Create((res2) =>
                    {
                        Destroy(parent);
                    }, StringTable.GetStringTable(StringTable.TableData.Stall_Next),
                    s_res == ServerApiResult.NotFound ? StringTable.GetStringTable(StringTable.TableData.Trade_Not_Found) : StringTable.GetStringTable(StringTable.TableData.Allow_Next));
                }
            },
            info.display_no,
            info.exchange_display_no,
            to_garage
        );
	}

    private IEnumerator CompleteExec(TradeListResponse.TradeDisplayInfo info, bool to_garage, string mess_text, string item_text)
	{
        // Same flow as InterruptionExec with completion texts; after a successful inventory
        // download, quest targets are refreshed as a whole through UpdateTargetInfo rather than
        // item by item.
        CommonUtilBase.CreateConnectDialog();

        yield return CommonApi.TradeDownloaddStart(
            (s_res) =>
            {
                if (s_res == ServerApiResult.OK)
                {
                    CommonUtilBase.DeleteConnectDialog();
                    parent.SetActive(false);
                    TradeResultWindow.Create((res) =>
                    {
                        if (!to_garage)
                        {
                            CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
                            CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, false));
                        }
                        Destroy(parent);
                    }, StringTable.GetStringTable(StringTable.TableData.NoticeWindow_Header_Trade), StringTable.GetStringTable(StringTable.TableData.Trade_Stall_Arrived), mess_text, item_text);
                }
                else if (!to_garage && (s_res == ServerApiResult.ItemFull || s_res == ServerApiResult.MoneyFull))
                {
                    // 持ちきれない場合は倉庫へ送る
                    StartCoroutine(CompleteExec(info, true, StringTable.GetStringTable(StringTable.TableData.Trade_Complete_Garage), item_text));
                }
                else if (to_garage && (s_res == ServerApiResult.ItemFull || s_res == ServerApiResult.GarageFull))
                {
                    CommonUtilBase.DeleteConnectDialog();
                    parent.SetActive(false);
                    OkWindowExec.Create((res2) =>
                    {
                        Destroy(parent);
                    }, StringTable.GetStringTable(StringTable.TableData.Trade_Complete_Title), StringTable.GetStringTable(StringTable.TableData.Stall_Next_Text));
                }
                else
                {
                    // NotFound gets its own text; every other failure gets the completion-failed
                    // text.
                    CommonUtilBase.DeleteConnectDialog();
                    parent.SetActive(false);
                    OkWindowExec.Create((res2) =>
                    {
                        Destroy(parent);
                    }, StringTable.GetStringTable(StringTable.TableData.Trade_Complete_Title),
                    s_res == ServerApiResult.NotFound ? StringTable.GetStringTable(StringTable.TableData.Trade_Not_Found) : StringTable.GetStringTable(StringTable.TableData.Trade_Complete_Failed));
                }
            },
            info.display_no,
            info.exchange_display_no,
            to_garage
        );
	}

	/// <summary>
	/// Bar objects in creation order; the list is empty before the first InfoUpdate or after
	/// DeleteBar.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> ret_list = new List<GameObject>();

		foreach( TradeStateBar bar in barList)
		{
			ret_list.Add(bar.gameObject);
		}

		return ret_list;
	}
}
