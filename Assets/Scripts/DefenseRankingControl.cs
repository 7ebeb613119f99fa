/*
 * Shows a defense ranking screen with a main window of ranking bars and a detail window for one
 * entry, and switches between them. Init builds both windows and wires their events to this
 * component's handlers, then loads the elements for the current category and week. Each visible
 * bar's ranking is fetched from the server by a coroutine. A shared isExecuting flag blocks clicks
 * while a request or modal window is running. Closing destroys the windows and reports Close
 * through the callback given to Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ディフェンスランキング表示及び制御するクラス
/// </summary>
public class DefenseRankingControl : MonoBehaviour
{
    /// <summary>
    /// Value sent to the callback from Init; the shown code only ever sends Close.
    /// </summary>
    public enum ResultType
    {
        None,         // 選択されてない
        Close,        // 閉じる
    }

    /// <summary>
    /// Created in CreateWindow; normally only one of the two windows is active at a time.
    /// </summary>
    protected virtual DefenseRankingTopWindow window { set; get; }                 // メインウィンドウ
    protected virtual DefenseRankingDetailWindow detailWindow { set; get; }        // 詳細ウィンドウ

    private System.Action<ResultType> resultAction { set; get; }        // 結果を返すデリゲート

    /// <summary>
    /// Set while a server request or a modal window is open, and cleared when it finishes; most
    /// handlers check it and return without doing anything.
    /// </summary>
    private bool  isExecuting { set; get; }                // 実行中

    /// <summary>
    /// Awake sets the defaults; UpdateCategory and OnClickWeekButton change them later.
    /// </summary>
    private DefenseElement.Category currentCategory { set; get; }     // 現在選択しているカテゴリ
    private DefenseAcceptanceMode.Week currentWeek { set; get; }      // 現在選択している週討伐

    /// <summary>
    /// Elements for the current category and week; they are paged in blocks of window.MaxBarCount.
    /// </summary>
    private DefenseElement[] dispElements { set; get; }               // 表示対象要素


    /// <summary>
    /// Set when a bar opens the detail window; the reward button and GetMemberInfo do nothing while
    /// it is null.
    /// </summary>
    private DefenseElement detailElement { set; get; }                // ディフェンス詳細情報
    private NPCElement npcElement { set; get; }                       // NPC情報


    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="resultAction"></param>
    public void Init(System.Action<ResultType> resultAction, NPCElement npcElement)
    {
        this.resultAction = resultAction;
        this.npcElement = npcElement;

        // The windows must exist before the calls below use them; Awake has already set the
        // category and week defaults.
        CreateWindow();                 // ウィンドウの生成

        window.gameObject.SetActive(true);     // メニューの表示

        // 討伐情報の取得
        dispElements = DefenseAcceptanceMode.FindDispDefenseData(currentCategory, currentWeek, npcElement);

        // ページの最大設定
        window.currentPage = 1;
        // A null result counts as zero elements.
        window.CalcMaxPage(dispElements?.Length ?? 0, window.MaxBarCount);

        // カテゴリボタンの更新
        window.SetCategory(currentCategory);
        window.SetWeek(currentWeek);                    // 週の更新

        // 要素が存在しないので次のカテゴリへ
        if (dispElements == null || dispElements.Length <= 0)
        {
            // Passing the current category as the start makes UpdateCategory try every other
            // category and then this one again, so nothing is shown if all of them are empty.
            UpdateCategory(currentCategory);
            return;
        }

        // バーの更新
        StartCoroutine(UpdateKindBars(window.currentPage));
    }

    /// <summary>
    /// 起動時処理
    /// </summary>
    void Awake()
    {
        currentCategory = DefenseElement.Category.Kind;
        currentWeek = DefenseAcceptanceMode.Week.This;
    }
    
    /// <summary>
    /// 終了時処理
    /// </summary>
    void OnDestroy()
    {
        DestroyWindow();    // ウィンドウの削除
    }


    /// <summary>
    /// ウィンドウの生生
    /// </summary>
    protected virtual void CreateWindow()
    {
        // メインウィンドウの生成
        GameObject ui = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "Prefab/DefenseRanking/DefenseRankingTopWindow", true);

        window = ui.GetComponent<DefenseRankingTopWindow>();

        // 表示を解除
        ui.gameObject.SetActive(false);

        // 詳細ウィンドウの生成
        ui = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "Prefab/DefenseRanking/DefenseRankingDetailWindow", true);

        detailWindow = ui.GetComponent<DefenseRankingDetailWindow>();

        // 表示を解除
        ui.gameObject.SetActive(false);


        // ウィンドウにコールバック処理
        window.onClickClose.AddListener(OnClickCloseButton);    // AddListener:イベントアタッチ

        window.onClickScale.AddListener(OnClickCategoryButton);
        window.onClickWeek.AddListener(OnClickWeekButton);
        window.onClickDetail.AddListener(OnClickDetailButton);

        // Bar clicks open the detail window, and page changes reload the bars for the new page.
        window.onClickBar.AddListener(OnClickKindBar);
        window.onUpdatePage.AddListener(UpdateKindPage);

        detailWindow.onClickClose.AddListener(OnClickBackButton);
        detailWindow.onClickMemberBar.AddListener(OnClickMemberBar);
        detailWindow.onClickReward.AddListener(OnClickRewardButton);
        detailWindow.onClickTeamBar.AddListener(OnClickTeamBar);
    }
    
    /// <summary>
    /// ウィンドウの削除
    /// </summary>
    protected virtual void DestroyWindow()
    {
        // Unity's bool conversion is false for both null and destroyed objects, so a second call
        // after the windows are gone skips this cleanup.
        if (window)
        {
            window.onClickClose.RemoveListener(OnClickCloseButton);
            window.onClickScale.RemoveListener(OnClickCategoryButton);
            window.onClickWeek.RemoveListener(OnClickWeekButton);
            window.onClickDetail.RemoveListener(OnClickDetailButton);

            window.onClickBar.RemoveListener(OnClickKindBar);
            window.onUpdatePage.RemoveListener(UpdateKindPage);

            Destroy(window.gameObject);   // メインウィンドウの削除
        }

        if (detailWindow)
        {
            detailWindow.onClickClose.RemoveListener(OnClickBackButton);
            detailWindow.onClickReward.RemoveListener(OnClickRewardButton);

            Destroy(detailWindow.gameObject);   // 詳細ウィンドウの削除
        }
    }


    /// <summary>
    /// 閉じるボタンクリック
    /// </summary>
    private void OnClickCloseButton()
    {
        if (isExecuting)		// 二重起動防止
        {
            return;
        }

        DestroyWindow();
        // The callback runs after the windows are destroyed, so the caller sees the screen already
        // closed.
        resultAction(ResultType.Close);
    }


    /// <summary>
    /// カテゴリバーをクリック
    /// </summary>
    private void OnClickKindBar(DefenseElement element, DefenseRankingResponsePacket packet)
    {
        if (isExecuting)		// 二重起動防止
        {
            return;
        }

        if (element == null)
        {
            return;
        }
        if (packet == null)
        {
            return;
        }
        // The first ranking entry is needed as the team that the detail window shows by default.
        if(packet.dataS.Length <= 0)
        {
            return;
        }


        detailElement = element;
        detailWindow.SetElement(element, packet);

        // The coroutine runs up to its first yield inside this call; detailElement must already be
        // set, because GetMemberInfo exits while it is null.
        StartCoroutine(GetMemberInfo(packet.dataS[0]));

        window.gameObject.SetActive(false);
        detailWindow.gameObject.SetActive(true);

        return;
    }


    /// <summary>
    /// カテゴリボタンクリック
    /// </summary>
    private void OnClickCategoryButton()
    {
        if (isExecuting)		// 二重起動防止
        {
            return;
        }

        UpdateCategory(currentCategory);
    }


    /// <summary>
    /// 週ボタンクリック
    /// </summary>
    private void OnClickWeekButton()
    {
        if (isExecuting)		// 二重起動防止
        {
            return;
        }

        // The week toggles between This and Last; any value other than This becomes This.
        switch (currentWeek)
        {
            case DefenseAcceptanceMode.Week.This:           // いままで今週にいた場合
                currentWeek = DefenseAcceptanceMode.Week.Last;
                break;
            default:                                        // 先週にいた場合
                currentWeek = DefenseAcceptanceMode.Week.This;
                break;
        }

        // 討伐情報の取得
        dispElements = DefenseAcceptanceMode.FindDispDefenseData(currentCategory, currentWeek, npcElement);

        // The current page number is kept when the week changes.
        window.SetWeek(currentWeek);

        StartCoroutine(UpdateKindBars(window.currentPage));
    }

    /// <summary>
    /// 詳細ボタンクリック
    /// </summary>
    private void OnClickDetailButton()
    {
        if (isExecuting)		// 二重起動防止
        {
            return;
        }

        // The flag stays set until the scroll menu's callback runs, so every guarded handler is
        // blocked meanwhile.
        isExecuting = true;
        window.gameObject.SetActive(false);
        detailWindow.gameObject.SetActive(false);

        OkWindowExec.CreateLabelScrollMenu((bool res) =>
        {
            isExecuting = false;
            window.gameObject.SetActive(true);
            detailWindow.gameObject.SetActive(false);

        }, StringTable.GetStringTable(StringTable.TableData.Text_DEFENCEScore_RankingAchievementTermsLabel_Title), StringTable.GetStringTable(StringTable.TableData.Text_DEFENCEScore_RankingAchievementTerms_Text));
    }

    /// <summary>
    /// ページ変更時
    /// </summary>
    /// <param name="page"></param>
    private void UpdateKindPage(int page)
    {
        // There is no guard here because UpdateKindBars checks isExecuting itself.
        StartCoroutine(UpdateKindBars(page));
    }


    /// <summary>
    /// 戻るボタンクリック
    /// </summary>
    private void OnClickBackButton()
    {
        if (isExecuting)		// 二重起動防止
        {
            return;
        }

        window.gameObject.SetActive(true);
        detailWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// 報酬ボタンクリック
    /// </summary>
    private void OnClickRewardButton()
    {
        if (isExecuting)		// 二重起動防止
        {
            return;
        }

        if (detailElement == null)
        {
            return;
        }

        isExecuting = true;

        int id = detailElement.id;
        // Rewards are looked up by the id of the element shown in the detail window.
        DefenseRankingRewardElement[] elementS = GlobalResources.GLOBAL_RESOURCES.defenseRankingRewardData.findArray(id);
        

        window.gameObject.SetActive(false);
        detailWindow.gameObject.SetActive(false);
        GameObject ui = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "Prefab/DefenseRanking/DefenseRankingRewardWindow", true);

        DefenseRankingRewardWindow templateWindow = ui.GetComponent<DefenseRankingRewardWindow>();

        // When the reward window finishes, the flag is cleared and the detail window is shown
        // again, not the main window.
        templateWindow.Init(() =>
        {
            isExecuting = false;
            window.gameObject.SetActive(false);
            detailWindow.gameObject.SetActive(true);
        }, elementS);

    }

    /// <summary>
    /// チームバークリック
    /// </summary>
    /// <param name="defenseRanking"></param>
    private void OnClickTeamBar(DefenseRanking defenseRanking)
    {
       // This handler has no guard of its own; GetMemberInfo drops the request while another one
       // is running.
       StartCoroutine(GetMemberInfo(defenseRanking));
    }
    
    /// <summary>
    /// メンバーバーをクリック時
    /// </summary>
    /// <param name="charaInfo"></param>
    private void OnClickMemberBar(DefenseRanking.CharaInfo charaInfo)
    {
        if (isExecuting)		// 二重起動防止
        {
            return;
        }
    }

    /// <summary>
    /// カテゴリの呼び出し
    /// </summary>
    /// <param name="startCategory"></param>
    private void UpdateCategory(DefenseElement.Category startCategory)
    {
        // The enum is incremented and wraps to Kind after passing Stamp. For example, starting at
        // Stamp, the value moves past Stamp and is reset to Kind.
        currentCategory++;

        if (currentCategory > DefenseElement.Category.Stamp)
        {
            currentCategory = DefenseElement.Category.Kind;
        }

        // 討伐情報の取得
        dispElements = DefenseAcceptanceMode.FindDispDefenseData(currentCategory, currentWeek, npcElement);

        // 無効データの場合、次のカテゴリの情報を取得する
        if (dispElements == null || dispElements.Length == 0)
        {
            // 取得できるまでループ
            // A null or empty result moves on to the next category until the start category is
            // reached.
            if (startCategory != currentCategory)
            {
                // Each call moves one category forward, so the recursion stops after one full
                // cycle back to startCategory.
                UpdateCategory(startCategory);
            }
            return;
        }

        // A new category always starts on page 1, with the page count rebuilt from the new element
        // count.
        window.currentPage = 1;
        window.CalcMaxPage(dispElements.Length, window.MaxBarCount);

        window.SetCategory(currentCategory);

        StartCoroutine(UpdateKindBars(window.currentPage));
    }



    /// <summary>
    /// ランキング情報呼び出し
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    private IEnumerator UpdateKindBars(int page)
    {
        // While busy, the request is dropped rather than queued, so a page or week change made
        // during loading is not shown.
        if (isExecuting)		// 二重起動防止
        {
            yield break;
        }

        // 要素が存在しないのでバーを無効にして終了
        if (dispElements == null)
        {
            window.DisableBars();
            yield break;
        }

        // For example, with MaxBarCount 5, page 2 gives startindex 5. Twelve elements give
        // dispCount 7, which is clamped to 5. Seven elements give 2, and three elements give -2,
        // which is clamped to 0, so no bars are filled.
        int startindex = (page - 1) * window.MaxBarCount;

        isExecuting = true;
        CommonUtilBase.CreateConnectDialog();

        // バー表示
        int dispCount = dispElements.Length - startindex;
        dispCount = Mathf.Clamp(dispCount, 0, window.MaxBarCount);

        List<KeyValuePair<DefenseElement, DefenseRankingResponsePacket>> barElementS = 
            new List<KeyValuePair<DefenseElement, DefenseRankingResponsePacket>>(dispCount);

        for (int i = 0; i < dispCount; i++)
        {
            DefenseElement element = dispElements[startindex + i];

            // 先週の場合
            DefenseRankingResponsePacket packet = null;
            // Requests are made one element at a time, and each one is awaited before the next
            // starts.
            if (currentWeek == DefenseAcceptanceMode.Week.Last)
            {
                yield return CommonApi.DefenseLastWeekRankingGetStart((DefenseRankingResponsePacket inPacket) =>
                {
                    packet = inPacket;
                }, element.id);
            }
            else
            {
                yield return CommonApi.DefenseRankingGetStart((DefenseRankingResponsePacket inPacket) =>
                {
                    packet = inPacket;
                }, element.id);
            }


            // If the callback never runs, the pair holds a null packet.
            barElementS.Add(new KeyValuePair<DefenseElement, DefenseRankingResponsePacket>(element, packet));
        }

        CommonUtilBase.DeleteConnectDialog();
        isExecuting = false;

        // The bars are filled only after all requests for the page have finished.
        window.SetElements(barElementS.ToArray());
    }


    /// <summary>
    /// メンバー情報呼び出し
    /// </summary>
    /// <param name="ranking"></param>
    /// <returns></returns>
    private IEnumerator GetMemberInfo(DefenseRanking ranking)
    {
        if (isExecuting)		// 二重起動防止
        {
            yield break;
        }

        if (detailElement == null)
        {
            yield break;
        }

        // A dataNo of 0 is treated as no team, so no request is made.
        if (ranking.dataNo == 0)
        {
            yield break;
        }
       
        isExecuting = true;

        CommonUtilBase.CreateConnectDialog();

        // The team bar is marked as selected before the response arrives.
        detailWindow.SetSelectTeamBar(ranking);

        DefenseRankingDetailResponsePacket detailPacket = null;

        // The detail request goes to the endpoint for the selected week, as in UpdateKindBars.
        if (currentWeek == DefenseAcceptanceMode.Week.Last)
        {
            yield return CommonApi.DefenseLastWeekRankingDetailGetStart((DefenseRankingDetailResponsePacket inPacket) =>
            {
                detailPacket = inPacket;
            }, detailElement.id, ranking.dataNo);
        }
        else
        {
            yield return CommonApi.DefenseRankingDetailGetStart((DefenseRankingDetailResponsePacket inPacket) =>
            {
                detailPacket = inPacket;
            }, detailElement.id, ranking.dataNo);
        }

        // A response without member data still updates the window, clearing the member list with
        // an empty array.
        if(detailPacket == null || detailPacket.dataS == null)
        {
            detailWindow.SetMemberInfos(new DefenseRanking.CharaInfo[0]);
        }
        else
        {
            detailWindow.SetMemberInfos(detailPacket.dataS);
        }

        CommonUtilBase.DeleteConnectDialog();
        isExecuting = false;
    }
}
