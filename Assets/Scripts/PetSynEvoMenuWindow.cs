/*
 * Shows the player's pets in a paged list of ten pooled bars with two tabs. The Synthesis tab
 * lists pets whose st_lv has reached their master max_lv and that have a next-rank entry. The
 * Evolution tab lists pets with taking_mode 0 that the field player is not equipping. Create
 * instantiates the window, Awake builds the bars, wires the click and page callbacks and sets up
 * controller focus, then Init fills both lists and SetMode draws page 1. Clicking a bar hides this
 * window and opens a follow-up window whose result either shows this one again or reports OK to
 * the parent through m_Result and destroys it; the cancel button, any other child click or the
 * back key report CANCEL instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetSynEvoMenuWindow : UiPanelControl
{
    /************************************************
	 * 
	 *                 UI用パス
     *                 
	 * **********************************************/

    //見出しラベル
    [SerializeField]
    private UILabel m_LeftTitleLabel;
    [SerializeField]
    private UILabel m_RightTitleLabel;
    [SerializeField]
    private UILabel m_SynthesisButtonLabel;
    [SerializeField]
    private UILabel m_EvolutionButtonLabel;
    [SerializeField]
    private UILabel m_BackButtonLabel;
    [SerializeField]
    private UILabel m_TextLabel;

    /// <summary>
    /// Tab backgrounds; SetMode tints the active tab with BUTTON_SELECT_COLOR and sets the other to
    /// white.
    /// </summary>
    [SerializeField]
    private UISprite m_SynthesisButtonBack;
    [SerializeField]
    private UISprite m_EvolutionButtonBack;

    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;
    /// <summary>
    /// Holds the current page, counted from 1; its UpdateFunc, set in Awake, redraws the bars when
    /// the page changes.
    /// </summary>
    [SerializeField]
    private BarPageControl m_BarPageCtrl;

    /// <summary>
    /// Pool of exactly MAX_BAR_COUNT bars created once in CreateBar; UpdateBar reuses the same bars
    /// for every page and both tabs.
    /// </summary>
    private List<PetBar> m_PetBarList;

    #region Declaration

    //全バーの最大数の宣言
    private readonly int MAX_BAR_COUNT = 10;

    //選択状態の文字色の宣言(r, g, b, a)
    private readonly Color32 BUTTON_SELECT_COLOR = new Color32(153, 255, 51, 255);

    #endregion Declaration

    #region UI data

    private GameObject m_BarPrefab;
    /// <summary>
    /// Every pet passed in or fetched, unfiltered; SynthesisTask picks synthesis materials from
    /// this array rather than from the tab lists.
    /// </summary>
    private PetData[] m_PetDatas;
    /// <summary>
    /// Rows of the two tabs, created in Awake and filled in Init or InfoUpdate; UpdateBar and
    /// SetMode read whichever one m_SelectMode picks.
    /// </summary>
    private List<PetData> m_SynthesisList;
    private List<PetData> m_EvolutionList;
    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// 親ウインドウへ処理を送る為のもの
    /// </summary>
    private System.Action<GameConstants.WindowResult> m_Result;


    enum MenuMode
    {
        Synthesis,
        Evolution,
    }
    /// <summary>
    /// Init and InfoUpdate redraw with the current mode, so the window opens on the Synthesis tab.
    /// </summary>
    MenuMode m_SelectMode = MenuMode.Synthesis;

    #endregion UI data



    public static PetSynEvoMenuWindow Create(System.Action<GameConstants.WindowResult> result, PetData[] datas)
    {
        var window = CommonApiBase.CreateUi("Prefabs/UI/Lobby/PetWindow", "PetSynEvoMenuWindow").GetComponent<PetSynEvoMenuWindow>();
        // Init adds to the lists that Awake allocates, so it relies on Awake having already run on
        // the created object.
        window.Init(result, datas);

        return window;
    }

    private void Init(System.Action<GameConstants.WindowResult> result, PetData[] datas)
    {
        m_Result = result;

        // The Synthesis test comes before the held and equipped filters, so a held or equipped pet
        // can still appear on the Synthesis tab while being left off the Evolution tab.
        foreach (PetData data in datas)
        {
            //進化可能な状態か
            PetsElement syn_pet_data = GlobalResources.GLOBAL_RESOURCES.petsData.find(data.pet_no);
            // Example: a pet at st_lv 30 whose master entry has max_lv 30 and a next-rank pet
            // qualifies; at st_lv 29, or with no next rank or no master entry, it does not.
            if (syn_pet_data != null && data.st_lv >= syn_pet_data.max_lv && GlobalResources.GLOBAL_RESOURCES.petsData.FindNextRankPet(syn_pet_data) != null)
            {
                m_SynthesisList.Add(data);
            }

            //手持ち状態か
            if (data.taking_mode != 0)
            {
                continue;
            }

            //主人公が装備中ではないか
            if (data.taking_character_no == PlayerController.inst.fieldPlayer.playerNo)
            {
                continue;
            }

            m_EvolutionList.Add(data);
        }
        m_PetDatas = datas;

        //ウィンドウ更新
        SetMode(m_SelectMode);
    }

    protected override void Awake()
    {
        base.Awake();

        // Must exist before CreateBar fills it, and CreateBar must run before SetFocus, because
        // SetFocus adds every bar in this list to the focus order.
        m_PetBarList = new List<PetBar>();

        //プレハブの読み込みとリストの初期化
        m_BarPrefab = (GameObject)Resources.Load("MedalShop/MedalBar");
        m_SynthesisList = new List<PetData>();
        m_EvolutionList = new List<PetData>();

        //Barタップ時のイベント登録
        m_ScrollBarPanel.BarClickFunc = (GameObject bar) =>
        {
            // ClickBar works out the pet from the PetBar component on the clicked object.
            ClickBar(bar);
        };

        //UI名の処理
        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.NAME_RENKIN);
        m_SynthesisButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYNTHESIS_NO);
        m_EvolutionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.RANK_UP);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TABLE_BACK);

        //Page番号が変わった際のイベント
        m_BarPageCtrl.UpdateFunc = (int page) =>
        {
            // UpdateBar reads NowPage from the page control itself, so the page argument is not
            // passed on.
            UpdateBar();
        };

        //Bar生成を実施
        CreateBar();

        //フォーカスの処理セット
        SetFocus();
    }



    //ペット情報を取得し直してウィンドウを更新する
    IEnumerator InfoUpdate()
    {
        // Both lists are emptied before the fetch and refilled only inside the callback; the
        // redraw after the yield shows whatever the callback added.
        m_SynthesisList.Clear();
        m_EvolutionList.Clear();

        yield return PetManageWindow.GetPetList((List<PetData> arg1, PetData? arg2) =>
        {
            // The fetched list replaces m_PetDatas, so later synthesis materials come from the
            // fresh data; the callback's second argument is not read.
            m_PetDatas = arg1.ToArray();
            foreach (var data in arg1)
            {
                var check = GlobalResources.GLOBAL_RESOURCES.petsData.find(data.pet_no);

                //進化可能かどうかの判定
                if (check != null && data.st_lv >= check.max_lv && GlobalResources.GLOBAL_RESOURCES.petsData.FindNextRankPet(check) != null)
                {
                    m_SynthesisList.Add(data);
                }
                //装備状態のペットは除外する
                if (data.taking_character_no == PlayerController.inst.fieldPlayer.playerNo)
                {
                    continue;
                }
                //手持状態のものだけを取得
                if (data.taking_mode == 0)
                {
                    m_EvolutionList.Add(data);
                }
            }
        });

        //ウィンドウの初期化
        SetMode(m_SelectMode);
    }

    /*****************************************************
     * 
     *                   Barの周り
     * 
     * ***************************************************/

    private void CreateBar()
    {
        //プレハブの取得
        PetBar bar;

        //Barの生成と分割して定義していたListへ格納
        for (int a = 0; a < MAX_BAR_COUNT; a++)
        {
            // Bars are parented under BarRoot and kept inactive until UpdateBar gives them a pet.
            bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<PetBar>();

            //Bar全体を格納するListへ追加して、生成直後は無効化する。Barを回して表示する時に変更する
            m_PetBarList.Add(bar);
            bar.gameObject.SetActive(false);

            //子供のオブジェクトにドラッグを反応させるコンポーネント
            var drag = bar.gameObject.AddComponent<UIDragPanelContents>();
            // Lets a drag that starts on a bar scroll the shared draggable panel.
            drag.draggablePanel = m_ScrollBarPanel.draggablePanel;

            //ScrollBarPanelのListへ追加
            m_ScrollBarPanel.AddBar(bar.gameObject);
        }

        //BarRootを更新して、Barを整形する
        m_ScrollBarPanel.BarRoot.Reposition();
    }

    //Barの更新処理(カラー・テキスト・番号を同時に更新)
    private void UpdateBar()
    {
        //取得用の仮データ
        List<PetData> tmp_petdatas;

        ///<summary>
        ///合成か進化でデータを分ける
        /// </summary>
        switch (m_SelectMode)
        {
            case MenuMode.Synthesis:
                {
                    tmp_petdatas = m_SynthesisList;
                    break;
                }

            default:
                {
                    tmp_petdatas = m_EvolutionList;
                    break;
                }
        }

        // Page 1 starts at index 0 and page 3 at index 20.
        int start_list_num = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;   //開始位置

        //ペットのリストを開始位置から取得して、リストの終わり以降のバーは非表示のままにする
        for (int a = 0; a < MAX_BAR_COUNT; a++)
        {
            int now_list_num = start_list_num + a;                          //現在位置

            m_PetBarList[a].gameObject.SetActive(false);                    //配列分生成アニメーションを回して、その際は前の情報を削除するため非表示

            // Example: with 13 pets on page 2, the start is 10, so bars 0 to 2 show pets 10 to 12
            // and bars 3 to 9 stay hidden.
            if (now_list_num >= tmp_petdatas.Count)
            {
                continue;
            }
            else
            {
                m_PetBarList[a].gameObject.SetActive(true);                  //情報を更新した際にバーを表示し直して反映
                m_PetBarList[a].PetData = tmp_petdatas[now_list_num];  //PetDataを入れるとFavorite・Element・Colorも同時に反映される
            }
        }
        // The scroll is reset after every redraw, so a page or tab change does not keep the
        // previous scroll offset.
        m_ScrollBarPanel.ScrollReset();
    }

    //Bar押下時の処理
    private void ClickBar(GameObject obj)
    {
        // Together with the PetBar check below, a click on anything that is not a bar does
        // nothing.
        if (obj == null)
        {
            return;
        }

        PetBar select_bar = obj.GetComponent<PetBar>();

        if (select_bar == null)
        {
            return;
        }

        switch (m_SelectMode)
        {
            //合成モード選択時
            case MenuMode.Synthesis:
                SynthesisTask(select_bar);
                break;

            //進化モード
            default:
                // The evolution window gets the bar's pet and element; CANCEL shows this hidden
                // window again, and any other result reports OK to the parent and destroys this
                // window.
                PetEvolutionWindow.Create((GameConstants.WindowResult res) =>
                {
                    switch (res)
                    {
                        //結果CANCELの時は再表示
                        case GameConstants.WindowResult.CANCEL:
                            gameObject.SetActive(true);
                            break;

                        //その他のとき
                        default:
                            // Destroy in Unity takes effect at the end of the frame, so the parent
                            // callback runs while this object still exists.
                            m_Result(GameConstants.WindowResult.OK);
                            GameObject.Destroy(gameObject);
                            break;
                    }
                }, select_bar.PetData, select_bar.Element);

                //非表示にして、終了の結果で表示する
                gameObject.SetActive(false);
                break;
        }
    }



    /*****************************************************
     * 
     *                   モード操作
     * 
     * ***************************************************/

    //モード変更
    void SetMode(MenuMode mode)
    {
        // Every switch, including picking the tab that is already shown, recomputes the page count
        // from that tab's list, returns to page 1 and redraws.
        m_SelectMode = mode;

        //ページの数を算出するためのリストの長さ
        int list_num = 0;

        //モードの取得で分ける
        switch (m_SelectMode)
        {
            //合成モード
            case MenuMode.Synthesis:
                m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.LIST_SYNTHESIS);
                m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.TABLE_SYNTHESIS);

                //タブの色を変更
                m_SynthesisButtonBack.color = BUTTON_SELECT_COLOR;
                m_EvolutionButtonBack.color = Color.white;

                //ページの最大数を変更
                list_num = m_SynthesisList.Count;
                break;

            //それ以外の時
            default:
                m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.LIST_RANK_UP);
                m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.TABLE_RANKUP);

                m_SynthesisButtonBack.color = Color.white;
                m_EvolutionButtonBack.color = BUTTON_SELECT_COLOR;

                list_num = m_EvolutionList.Count;
                break;
        }

        //リストの長さからページ数を計算
        m_BarPageCtrl.CalcMaxPage(list_num, MAX_BAR_COUNT);

        //ページ番号を初期化(リストは更新しない)
        m_BarPageCtrl.NowPage = 1;

        //ペットリストの更新
        UpdateBar();
    }

    //合成処理
    void SynthesisTask(PetBar select_bar)
    {
        //ペットのステータスウィンドウを開く
        PetStatusWindow state = null;
        // state is assigned only when Create returns and the callback reads state.gameObject, so
        // the callback must not fire during Create itself.
        state = PetStatusWindow.Create((string action) =>
       {
           // Materials are taken from m_PetDatas, leaving out locked pets, pets whose taking_mode
           // is not 0, and the selected pet itself, matched by pet_uid.
           List<PetData> materialPets = new List<PetData>();

           //リストの中身は手持ち状態で、選択中のPetと違うものを設定してリストを作る
           foreach (PetData data in m_PetDatas)
           {
               //ロック中の時は消さない
               if (data.lock_flg)
               {
                   continue;
               }

               //手持ち状態のデータは無視する(あるとフォーカスが動かない)
               if (data.taking_mode != 0)
               {
                   continue;
               }

               //選択中のものと一致しているときはセットを無視する
               if (data.pet_uid == select_bar.PetData.pet_uid)
               {
                   continue;
               }

               //リストに手持ち状態のものだけを加える
               materialPets.Add(data);
           }

           //処理に応じて分岐する
           switch (action)
           {
               //合成へ移動(合成処理が終わったらメニューを削除する)
               case CommonDefs.UI.UIACT_TO_PETSYNTH:
                   // The status window is destroyed before the synthesis menu opens, while this
                   // window stays hidden until the menu reports back.
                   Destroy(state.gameObject);

                   PetSynthesisMenu menu = null;
                   menu = PetSynthesisMenu.Create((arg1) =>
                   {
                       switch (arg1)
                       {
                           // CANCEL returns to this list with its current tab and page.
                           case GameConstants.WindowResult.CANCEL:
                               Destroy(menu.gameObject);
                               gameObject.SetActive(true);
                               break;

                           default:
                               Destroy(menu.gameObject);
                               Destroy(gameObject);

                               // m_Result still runs after Destroy(gameObject) because Unity
                               // destroys the object at the end of the frame.
                               this.m_Result(GameConstants.WindowResult.OK);
                               break;
                       }
                   }, materialPets, select_bar.PetData);
                   break;

               // This action leaves the status window open and this window hidden.
               case CommonDefs.UI.UIACT_TO_PETOVERCTRL:
                   {
                       break;
                   }

               //それ以外
               default:
                   {
                       // Any other action destroys the status window and shows this list again.
                       Destroy(state.gameObject);
                       gameObject.SetActive(true);
                       break;
                   }
           }
       }, select_bar.PetData, select_bar.Element);
        // The status window's texts are switched to synthesis wording, its feed button is hidden
        // and focus moves to it before this window is hidden.
        state.TextLabel.text = StringTable.GetStringTable(StringTable.TableData.ICON_SYNTHESIS);
        state.OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYNTHESIS_NO);
        state.CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TABLE_CLOSE);
        state.ToFeedButtonObj.SetActive(false);
        state.SetFocus();

        //非表示にして、終了の結果で表示する
        gameObject.SetActive(false);
    }

    /*****************************************************
     * 
     *              ボタン押下時のイベント処理
     * 
     * ***************************************************/


    public override void OnChildClick(GameObject component)
    {
        // StartCoroutine runs OnClickTask up to its first yield at once, and its only yield is the
        // final yield break, so the whole switch completes during this call.
        StartCoroutine(OnClickTask(component));
    }

    IEnumerator OnClickTask(GameObject component)
    {
        // Buttons are told apart by GameObject name; a name that is not one of the two tab actions
        // closes the window with CANCEL, like the back button.
        switch (component.name)
        {
            case CommonDefs.UI.UIACT_SYNTHESIS:
                SetMode(MenuMode.Synthesis);
                break;

            case CommonDefs.UI.UIACT_RANKUP:
                SetMode(MenuMode.Evolution);
                break;

            case CommonDefs.UI.UIACT_CANCEL:
            default:
                m_Result(GameConstants.WindowResult.CANCEL);
                Destroy(gameObject);
                break;
        }

        yield break;
    }

    /*****************************************************
     * 
     *          Androidの戻るボタン・Bボタン処理
     * 
     * ***************************************************/

    //メッセージウィンドウが出ている時は何もせず、出ていない時はこのウィンドウを削除する処理
    public override void OnBackKey()
    {
        // While an overlay panel exists the back key does nothing, leaving this window open under
        // it.
        var over = OverlayUiPanelControl.isExist;

        if (over)
            return;

        m_Result(GameConstants.WindowResult.CANCEL);
        Destroy(gameObject);
    }

    /*****************************************************
     * 
     *            コントローラーで選択する時の処理
     * 
     * ***************************************************/

    //フォーカス用のパラメータをセットする処理
    void SetFocus()
    {
        //フォーカスするオブジェクトのListを取得し、フォーカス用のContorllerを取得
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);

        //キャンセルされた時は戻るボタンを選択する
        m_FocusCom.onCancelKeyAction = () =>
        {
            // The cancel key moves focus to the back button instead of closing the window.
            m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false);
        };
    }

    //フォーカスを当てるオブジェクトのリストを作る処理
    List<GameObject> GetFocusObjList()
    {
        // Order: the two tab buttons, the back button, all MAX_BAR_COUNT bars including hidden
        // ones, then the page controls; each button is reached through its label's parent object.
        List<GameObject> focusObjs = new List<GameObject>();

        //モード切替ボタン
        focusObjs.Add(m_SynthesisButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_EvolutionButtonLabel.transform.parent.gameObject);

        //戻るボタン
        focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);

        //Barを追加
        foreach (PetBar bar in m_PetBarList)
        {
            focusObjs.Add(bar.gameObject);
        }

        //ページ番号ボタンの追加
        focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());

        return focusObjs;
    }
}
