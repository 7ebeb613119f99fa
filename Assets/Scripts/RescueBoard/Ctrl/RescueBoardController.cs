/*
 * Runs a board that lists rescue requests fetched from the server, ten bars to a page. The window
 * is built in Awake. Start then creates a fixed pool of bars, fetches the list and fills the bars
 * for the current page. The update button refetches, and a page change only redraws. Clicking a
 * bar hides the board and asks for confirmation; the answer restores the board, sends a move
 * request for that entry, or opens the creator's profile. rescuePacketList is shared by the fetch,
 * the redraw and the click handling, and each bar's Index points into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using RescueBoard.UI;


namespace RescueBoard.Ctrl
{
    //==============================================================

    //--------------------------------------------------------------

    /// <summary>
    /// 救助掲示板のコントローラー
    /// </summary>
    //--------------------------------------------------------------
    public class RescueBoardController
        : MonoBehaviour
    {
        /// <summary>
        /// Both the number of bar objects built once in CreateSelectBar and the page size; with 10,
        /// page index 2 shows entries 20 to 29.
        /// </summary>
        private static readonly int BAR_MAX = 10;

        //--------------------------------------------------------------
        /// <summary>
        /// 掲示板ウィンドウ
        /// </summary>
        //--------------------------------------------------------------
        private RescueBoardWindow boardWindow;

        //--------------------------------------------------------------
        /// <summary>
        /// コルーチン動かす用のフラグだよ
        /// </summary>
        //--------------------------------------------------------------
        private bool doProcess = false;

        /// <summary>
        /// Counts bar list redraws; only the latest redraw writes to the bars.
        /// </summary>
        private int barListVersion = 0;

        //--------------------------------------------------------------
        /// <summary>
        /// 一応入れといた
        /// </summary>
        //--------------------------------------------------------------
        public event Action OnClose
        {
            // The accessors forward subscriptions to the private onClose delegate, which Close
            // invokes.
            add
            {
                onClose += value;
            }
            remove
            {
                onClose -= value;
            }
        }
        /// <summary>
        /// Starts as an empty delegate so invoking it needs no null check when nothing was
        /// subscribed; Create replaces it with the caller's callback.
        /// </summary>
        private Action onClose = delegate { };
        
        //--------------------------------------------------------------
        //--------------------------------------------------------------
        private List<RescueInfoBar> rescueInfoBarList = new List<RescueInfoBar>();
        /// <summary>
        /// Holds the fetched entries in server order; bar clicks and the profile lookup read from
        /// it after the redraw.
        /// </summary>
        private List<ReliefListResponsePacket.ReliefInfo> rescuePacketList = new List<ReliefListResponsePacket.ReliefInfo>();

        //--------------------------------------------------------------
        /// <summary>
        /// 作るときはこれ使ってやる
        /// </summary>
        ///
        /// <param name="onClose">
        /// <para>ここを閉じるときのコールバック</para>
        /// </param>
        ///
        /// <returns>これ</returns>
        //--------------------------------------------------------------
        public static RescueBoardController Create( Action onClose )
        {
            // Unity runs Awake while AddComponent executes, so the window already exists before
            // the callback is assigned on the next line; Awake does not read it.
            RescueBoardController obj = new GameObject().AddComponent<RescueBoardController>();
            obj.onClose = onClose;
            return obj;
        }

        //--------------------------------------------------------------
        //--------------------------------------------------------------
        private void Awake()
        {
            boardWindow = RescueBoardWindow.Create();
            SettingText();

            boardWindow.OnCloseButtonClick += Close;
            boardWindow.OnUpdateButtonClick += () => StartCoroutine( RefreshRescueInfoList() );
            boardWindow.ScrollBarPanel.BarClickFunc = OnBarClick;
            // A page change only redraws from the list already held. The page argument is ignored
            // because UpdateBarList reads the current page from the page control itself.
            boardWindow.BarPageCtrl.UpdateFunc = ( int page ) =>
                                                 {
                                                     StartCoroutine( UpdateBarList() );
                                                 };
        }

        //--------------------------------------------------------------
        //--------------------------------------------------------------
        private IEnumerator Start()
        {
            // The bars must exist before the first redraw, because UpdateBarList indexes
            // rescueInfoBarList by position 0 to BAR_MAX - 1.
            CreateSelectBar();
            yield return RefreshRescueInfoList();
        }

        //--------------------------------------------------------------
        /// <summary>
        /// テキスト設定だよーん
        /// </summary>
        //--------------------------------------------------------------
        private void SettingText()
        {
            // Fills the window's fixed labels, including the column headings of the title row,
            // from the string table.
            boardWindow.TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.HIJYOU_UNKO );
            boardWindow.UpdateButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.SAIKOUSIN );
            boardWindow.CloseButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.CLOSE );

            boardWindow.TitleRescueInfo.RoomNameLabel.text = StringTable.GetStringTable( StringTable.TableData.MAP_NAME );
            boardWindow.TitleRescueInfo.NumLabel.text = StringTable.GetStringTable( StringTable.TableData.HIJYOU_INNSUU );
            boardWindow.TitleRescueInfo.RoomCreateNameLabel.text = StringTable.GetStringTable( StringTable.TableData.SETTI_NUSI );
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 閉じるよーん
        /// </summary>
        //--------------------------------------------------------------
        private void Close()
        {
            // The caller's callback runs before the destruction calls, and Unity's Destroy takes
            // effect at the end of the frame. The window check uses Unity's null test, so an
            // already destroyed window is skipped.
            onClose();
            if (boardWindow)
            {
                Destroy(boardWindow.gameObject);
            }
            Destroy(this.gameObject);
        }

        //--------------------------------------------------------------
        /// <summary>
        /// リストになるバーを物理生成するよーん
        /// </summary>
        //--------------------------------------------------------------
        private void CreateSelectBar()
        {
            var ScrollPanel = boardWindow.ScrollBarPanel;
            // Loads the bar prefab once and instantiates it under the scroll panel's bar root for
            // each pool slot.
            var originalBar = (GameObject)Resources.Load("UI/HelpBoard/HelpListBar");
            int barMax = 0;
            // The do-while builds exactly BAR_MAX bars; each is registered with the scroll panel
            // and hidden until UpdateBarList gives it an entry.
            do {
                var bar = CommonApiBase.CreatePreUI(originalBar, ScrollPanel.BarRoot.transform).GetComponent<RescueInfoBar>();
                rescueInfoBarList.Add(bar);
                
                ScrollPanel.AddBar( bar.gameObject );

                bar.gameObject.SetActive( false );

                barMax++;
            } while (barMax < BAR_MAX);

            // Lays out the new bars once, now that all of them exist.
            ScrollPanel.BarRoot.Reposition();
        }

        //--------------------------------------------------------------
        //--------------------------------------------------------------
        private IEnumerator RefreshRescueInfoList()
        {
            // doProcess keeps a second press of the update button from starting an overlapping
            // fetch while one is running; that press is simply dropped.
            if ( doProcess )
            {
                yield break;
            }
            doProcess = true;

            // The fetch must finish before the redraw, since the redraw reads rescuePacketList and
            // the page state set during the fetch.
            yield return GetRescueInfoList();
            yield return UpdateBarList();

            // Focus returns to the window only after the bars are drawn, and then the guard is
            // released.
            boardWindow.SetFocusComponent();
            doProcess = false;
        }

        //--------------------------------------------------------------
        /// <summary>
        /// リストを取得するよーん
        /// </summary>
        //--------------------------------------------------------------
        private IEnumerator GetRescueInfoList()
        {
            BarPageControl BarPageCtrl = boardWindow.BarPageCtrl;

            // Cleared before the request so that a response with no entries leaves nothing from
            // the previous fetch.
            rescuePacketList.Clear();

            CommonUtilBase.CreateConnectDialog();
            // The response callback appends every entry of infoS in order; the connect dialog
            // stays up for the whole exchange.
            yield return NetManager.inst.ExchangePacket<ReliefListResponsePacket>( ( ReliefListResponsePacket list ) =>
                                                                                   {
                                                                                       // データわたったら
                                                                                       if ( list.infoS.Length > 0 )
                                                                                       {
                                                                                           for ( int i = 0; i < list.infoS.Length; ++i )
                                                                                           {
                                                                                               rescuePacketList.Add( list.infoS[i] );
                                                                                           }
                                                                                       }
                                                                                   },
                                                                                   new ReliefListRequestPacket(),
                                                                                   10f );
            CommonUtilBase.DeleteConnectDialog();

            // Each fetch returns the view to the first page and recomputes the page count from the
            // new entry count, with BAR_MAX entries per page.
            BarPageCtrl.NowPage = 1;
            BarPageCtrl.CalcMaxPage( rescuePacketList.Count, BAR_MAX );
        }

        //--------------------------------------------------------------
        /// <summary>
        /// バーリストを更新するよーん
        /// </summary>
        //--------------------------------------------------------------
        private IEnumerator UpdateBarList()
        {
            // リストの参照だよー
            BarPageControl BarPageCtrl = boardWindow.BarPageCtrl;
            // Each redraw takes a new number from barListVersion. A redraw started later by a page
            // change or a refresh raises the counter, and this run then treats itself as stale.
            int version = ++barListVersion;

            ScrollBarPanel_lambda ScrollPanel = boardWindow.ScrollBarPanel;

            // 参照ぺーじのインデックスからBAR_MAX分ループ
            int nowPageIndex = BarPageCtrl.NowPageAsIdx * BAR_MAX;
            ReliefListResponsePacket.ReliefInfo rescueinfo;
            // i walks the bar pool while nowPageIndex walks the list; on page index 2 with 23
            // entries, bars 0 to 2 show entries 20 to 22 and bars 3 to 9 are hidden.
            for ( int i = 0; i < BAR_MAX; ++i, ++nowPageIndex )
            {
                if ( nowPageIndex < rescuePacketList.Count )
                {
                    rescueinfo = rescuePacketList[nowPageIndex];

                    // The list position is stored on the bar so a click can find the entry again
                    // in rescuePacketList.
                    rescueInfoBarList[i].Index = nowPageIndex;
                    var info = rescueInfoBarList[i];

                    // The room name column shows the quest name looked up by the entry's quest
                    // number.
                    var questElement = GlobalResources.GLOBAL_RESOURCES.questData.find( rescueinfo.questNo );

                    if ( info )
                    {
                        info.RoomNameLabel.text = questElement.quest_name;

                        // Shows current over maximum participants, for example "2/4".
                        info.NumLabel.text = string.Format( "{0}/{1}", rescueinfo.currentJoin, rescueinfo.maxJoin );
                        // Profiles are requested one bar at a time. The creator name arrives in
                        // the callback and is written only if no newer redraw has started
                        // meanwhile, so a slow reply cannot overwrite a newer page.
                        yield return CommonApi.GetCharacterProfileStart( ( GetCharacterProfileRespons.CharacterProfileInfo dst ) =>
                                                                         {
                                                                             if ( version == barListVersion )
                                                                             {
                                                                                 info.RoomCreateNameLabel.text = dst.character_name;
                                                                             }
                                                                         },
                                                                         rescueinfo.createCharacterNo );
                        // A stale run stops here without activating further bars or repositioning;
                        // the newer run redraws every bar from the first one.
                        if ( version != barListVersion )
                        {
                            yield break;
                        }
                    }

                    // The bar is shown only after its labels, including the creator name, have
                    // been set.
                    info.gameObject.SetActive( true );
                }
                else
                {
                    // 残りのバー
                    rescueInfoBarList[i].gameObject.SetActive( false );
                }
            }

            // Relayout and scroll back to the start happen only once the whole page has been
            // drawn.
            ScrollPanel.BarRoot.Reposition();
            ScrollPanel.ScrollReset();
        }

        //--------------------------------------------------------------
        //--------------------------------------------------------------
        private void OnBarClick( GameObject barObject )
        {
            RescueInfoBar info = barObject.GetComponent<RescueInfoBar>();
            // Confirmation runs as a coroutine because it waits for the dialog to close.
            StartCoroutine( CheckDoRescue( info ) );
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 救助に向かうのか確認する
        /// </summary>
        ///
        /// <param name="rescueinfo">
        /// <para>救助の情報</para>
        /// </param>
        //--------------------------------------------------------------
        private IEnumerator CheckDoRescue( RescueInfoBar rescueinfo )
        {
            // Yesが押されたかー
            sbyte nextAction = 0;

            {
                YesNoWindowWithButton yesNoUi = null;

                // The callback overwrites nextAction with the chosen result. If it never runs,
                // nextAction stays 0 and the board is restored as in case 0.
                yesNoUi = YesNoWindowWithButton.Create( delegate ( sbyte result )
                                                {
                                                    // 結果をわたそー
                                                    nextAction = result;
                                                } );
                // The message is built from the labels shown on the clicked bar, that is, the
                // creator name and room name as they were drawn.
                yesNoUi.SetMsgLabel( StringTable.GetStringTable( StringTable.TableData.HIJYOU_JOIN_MSG1 ),
                                     string.Format( StringTable.GetStringTable( StringTable.TableData.HIJYOU_JOIN_MSG2 ),
                                     rescueinfo.RoomCreateNameLabel.text,
                                     rescueinfo.RoomNameLabel.text ) );
                yesNoUi.SetButtonLabel( StringTable.GetStringTable( StringTable.TableData.HIJYOU_JOIN ),
                                        StringTable.GetStringTable( StringTable.TableData.YES ),
                                        StringTable.GetStringTable( StringTable.TableData.NO ) );

                // 確認中は掲示板を隠す
                boardWindow.gameObject.SetActive( false );

                // Waits while yesNoUi still converts to true, that is, until the dialog object is
                // gone.
                yield return new WaitWhile( () => yesNoUi );
            }

            switch (nextAction)
            {
                // 0 brings the hidden board back.
                case 0:
                    {
                        // 画面をもどしてー
                        boardWindow.gameObject.SetActive( true );
                        break;
                    }
                case 1:
                    {
                        // The entry is looked up through the bar's stored Index, and the board
                        // stays hidden while the rescue request runs.
                        StartCoroutine( StartRescueProcess( rescuePacketList[rescueinfo.Index] ) );
                        break;
                    }
                // 2 opens the profile of the entry's creator while the board stays hidden.
                case 2:
                    {
                        // プロフィールを見る処理
                        var rInfo = rescuePacketList[rescueinfo.Index];
                        // Going back from the profile reopens the same confirmation for the same
                        // bar. Other profile results bring the board back.
                        System.Action<FriendManager.Result> action = ( FriendManager.Result result ) =>
                        {
                            if (result == FriendManager.Result.Back)
                            {
                                // Back starts a new confirmation for the same bar, so the flow can
                                // loop between dialog and profile until another choice is made.
                                StartCoroutine(CheckDoRescue(rescueinfo));
                            }
                            else
                            {
                                boardWindow.gameObject.SetActive( true );
                            }
                        };
                        FriendProfileExec.Create(action, rInfo.createCharacterNo);
                        
                        break;
                    }
            }
        }

        //--------------------------------------------------------------
        /// <summary>
        /// 察しの通りだが救助に向かう処理を行うよーん
        /// </summary>
        ///
        /// <param name="info">
        /// <para>救助の情報</para>
        /// </param>
        //--------------------------------------------------------------
        private IEnumerator StartRescueProcess( ReliefListResponsePacket.ReliefInfo info )
        {
            ServerApiResult sres = ServerApiResult.SUCCESS;

            CommonUtilBase.CreateConnectDialog();
            CommonUtilBase.DeleteConnectDialog();
            // Sends the chosen entry's crossFieldNo, baseFieldNo, portNo and room_uid in a move
            // request; the response callback does nothing with the reply.
            yield return NetManager.inst.ExchangePacket<ReliefMoveMapResponsePacket>( ( ReliefMoveMapResponsePacket response ) => {
                                                                                      },
                                                                                      new ReliefMoveMapRequestPacket( info.crossFieldNo, info.baseFieldNo, info.portNo, info.room_uid ),
                                                                                      10f );

            if (sres != ServerApiResult.SUCCESS)
            {
                var okw = OkWindowExec.Create(( bool result ) =>
                                              {
                                              },
                                              StringTable.GetStringTable( StringTable.TableData.HIJYOU_NONE_1 ),
                                              StringTable.GetStringTable( StringTable.TableData.HIJYOU_NONE_2 ) );

                yield return new WaitWhile( ()=> (bool)okw );

                // 画面をもどしてー
                boardWindow.gameObject.SetActive( true );
            }

            // Waits one more frame before the coroutine ends.
            yield return null;
        }
    }
}
