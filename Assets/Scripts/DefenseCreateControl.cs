/*
 * Drives a room-creation flow for defense content. It spawns a list window and a detail window
 * under the UI root, wires their buttons to its handlers, and reports the outcome through a
 * callback supplied by the caller. Init stores that callback, and SetInfo then builds the windows
 * and shows this week's Pve elements for the given NPC. The category button cycles through the
 * categories and skips empty ones; Next carries the selected element into the detail window.
 * Create runs a coroutine that validates the settings, asks for confirmation and reports
 * CreateRoom, and isExecuting blocks Close and a second Create while it runs.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 部屋作成管理
/// </summary>
public class DefenseCreateControl : MonoBehaviour
{
    /// <summary>
    /// CreateRoom is reported together with the confirmed setting, and Cancel is reported with a
    /// null setting.
    /// </summary>
    public enum ResultType
    {
        None = 0,
        CreateRoom = 1,
        Cancel = 2,
    }

    /// <summary>
    /// 現在のウィンドウ
    /// </summary>
    protected virtual DefenseCreateWindow window { get; set; }
    /// <summary>
    /// 現在の詳細ウィンドウ
    /// </summary>
    protected virtual DefenseCreateDetailWindow detailWindow { get; set; }
    /// <summary>
    /// 折り返し結果
    /// </summary>
    private System.Action<ResultType, DefenseAcceptanceMode.RoomSetting> resultAction { get; set; }
    /// <summary>
    /// 実行中か
    /// </summary>
    private bool isExecuting { get; set; }
    /// <summary>
    /// 現在のカテゴリ
    /// </summary>
    private DefenseElement.Category currentCategory { get; set; }
    /// <summary>
    /// 選択エレメント
    /// </summary>
    private DefenseElement selectElement { get; set; }
    /// <summary>
    /// アイテムリスト
    /// </summary>
    private List<InventoryListResponsePacket.Bag> itemList { get; set; }
    /// <summary>
    /// キャラクター情報
    /// </summary>
    private ChrStatResponsePacket charaStatusPacket { get; set; }
    /// <summary>
    /// NPC位置情報
    /// </summary>
    private NPCElement npcElement { get; set; }


    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="resultAction"></param>
    public void Init(Action<ResultType, DefenseAcceptanceMode.RoomSetting> resultAction)
    {
        // OnClickCloseButton and CreateConfirmTask invoke this callback without a null check, so
        // Init has to run before either button can fire.
        this.resultAction = resultAction;
    }
    
    /// <summary>
    /// 情報の設定
    /// </summary>
    /// <param name="npcElement"></param>
    /// <param name="itemList"></param>
    /// <param name="charaStatus"></param>
    public void SetInfo(NPCElement npcElement, List<InventoryListResponsePacket.Bag> itemList, ChrStatResponsePacket charaStatus)
    {
        // Cleared first so that, if nothing gets selected below, the final check shows an empty
        // detail panel instead of a stale element.
        this.selectElement = null;
        this.npcElement = npcElement;
        this.itemList = itemList;
        this.charaStatusPacket = charaStatus;
        // Each call restarts from Pve, whatever category was shown before.
        this.currentCategory = DefenseElement.Category.Pve;
        // CreateWindow instantiates both windows hidden and hooks up their events; only the list
        // window is made visible here.
        CreateWindow();
        this.window.gameObject.SetActive(true);
        var elements = DefenseAcceptanceMode.FindDispDefenseData(currentCategory, DefenseAcceptanceMode.Week.This, npcElement);

        // When the lookup returns null, the list is left unpopulated and only the detail panel is
        // cleared below.
        if (elements != null)
        {
            this.window.SetCategory(currentCategory);
            this.window.SetElements(elements);

            if(elements.Length > 0)
            {
                OnClickBar(elements[0]);
            }
            else
            {
                // Pve is empty, so this advances to the next category that has elements, with Pve
                // as the start so the search stops after one full lap.
                UpdateCategory(currentCategory);
            }
        }

        // Reached when the lookup returned null or when every category came back empty.
        if(this.selectElement == null)
        {           
            this.window.SetDetail(null);
        }
    }

    /// <summary>
    /// ループ後の再開時
    /// </summary>
    public void Continue()
    {
        // Returns to the detail window, so SetInfo must already have created the windows.
        this.window.gameObject.SetActive(false);
        this.detailWindow.gameObject.SetActive(true);
    }

    #region 破棄
    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        currentCategory = DefenseElement.Category.Pve;
    }

    /// <summary>
    /// 破棄時
    /// </summary>
    private void OnDestroy()
    {
        // Removes both windows and their listeners together with this component.
        DestroyWindow();
    }
    #endregion

    #region ウィンドウの作成・破棄
    /// <summary>
    /// 部屋作成の作成
    /// </summary>
    protected virtual void CreateWindow()
    {
        // Both windows are parented to the UI root and hidden straight away; the handlers decide
        // which of them is visible.
        GameObject windowObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "MobCraftDefenseCreate/UIDefenseRoomCreateGroup_v1", true);

        window = windowObject.GetComponent<DefenseCreateWindow>();
        windowObject.SetActive(false);

        windowObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "MobCraftDefenseCreate/UIDefenseRoomCreateDetailGroup_v1", true);
        detailWindow = windowObject.GetComponent<DefenseCreateDetailWindow>();
        windowObject.SetActive(false);

        window.onClickScale.AddListener(OnClickCategoryButton);
        window.onClickCreate.AddListener(OnClickNextButton);
        window.onClickBar.AddListener(OnClickBar);
        window.onClickClose.AddListener(OnClickCloseButton);

        detailWindow.onClickCreate.AddListener(OnCreateButton);
        detailWindow.onClickClose.AddListener(OnClickBackButton);
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public virtual void DestroyWindow()
    {
        // Unity's bool conversion skips windows that were never created or are already destroyed;
        // listeners are removed before each destroy.
        if (window)
        {
            window.onClickScale.RemoveListener(OnClickCategoryButton);
            window.onClickCreate.RemoveListener(OnClickNextButton);
            window.onClickBar.RemoveListener(OnClickBar);
            window.onClickClose.RemoveListener(OnClickCloseButton);

            Destroy(window.gameObject);
        }

        if (detailWindow)
        {
            detailWindow.onClickCreate.RemoveListener(OnCreateButton);
            detailWindow.onClickClose.RemoveListener(OnClickBackButton);
            Destroy(detailWindow.gameObject);
        }
    }
    #endregion

    #region 各種イベント
    /// <summary>
    /// 完了ボタン押下時
    /// </summary>
    private void OnClickCloseButton()
    {
        // Ignored while the create coroutine is showing its dialogs.
        if (isExecuting) return;

        resultAction(ResultType.Cancel,null);
    }

    /// <summary>
    /// 次へボタン押下時
    /// </summary>
    private void OnClickNextButton()
    {
        // Next does nothing until a bar has been selected.
        if (selectElement == null) return;

        this.window.gameObject.SetActive(false);
        this.detailWindow.gameObject.SetActive(true);
        this.detailWindow.SetElement(selectElement);
    }

    /// <summary>
    /// バーボタン押下時
    /// </summary>
    /// <param name="element"></param>
    private void OnClickBar(DefenseElement element)
    {
        // The selection is stored here and mirrored into the list window's highlight and detail
        // panel.
        this.selectElement = element;
        this.window.SetDetail(element);
        this.window.SetSelect(element);
    }

    /// <summary>
    /// カテゴリーボタン押下時
    /// </summary>
    private void OnClickCategoryButton()
    {
        // The current category is passed as the start, so the search stops once it wraps back to
        // it.
        UpdateCategory(currentCategory);
    }

    /// <summary>
    ///戻るボタン押下時
    /// </summary>
    private void OnClickBackButton()
    {
        this.window.gameObject.SetActive(true);
        this.detailWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// 作成ボタン押下時
    /// </summary>
    private void OnCreateButton()
    {
        // The settings are read from the detail window at the moment of the click.
        var setting = this.detailWindow.roomSetting;       
        StartCoroutine(CreateCheckTask(setting));
    }

    /// <summary>
    /// チェック作成処理
    /// </summary>
    /// <param name="setting"></param>
    /// <returns></returns>
    private IEnumerator CreateCheckTask(DefenseAcceptanceMode.RoomSetting setting)
    {
        string errorStr = null;

        // Stops a second coroutine from starting while one is already running.
        if (this.isExecuting) yield break;

        //部屋作成のコールバック処理開始       
        this.isExecuting = true;
        // Both windows stay hidden while the dialogs are open.
        this.window.gameObject.SetActive(false);
        this.detailWindow.gameObject.SetActive(false);

        if (setting.hasPassword)
        {
            //何かしら入力されていなかったらエラー
            if (string.IsNullOrEmpty(setting.password))
            {
                OkWindowExec okw = OkWindowExec.Create(null, StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle), StringTable.GetStringTable(StringTable.TableData.ERR_1006));
                // Unity's bool conversion on okw keeps the wait going until the dialog object is
                // destroyed.
                yield return new WaitWhile(() => okw);

                // On failure the flag is cleared and the detail window reappears so the user can
                // correct the settings.
                this.isExecuting = false;
                this.window.gameObject.SetActive(false);
                this.detailWindow.gameObject.SetActive(true);
                yield break;
            }
        }

        // CheckRoomJoinable reports its error text through the callback, and that text becomes the
        // start of the dialog message.
        if (DefenseAcceptanceMode.CheckRoomJoinable((str)=>
            {
                errorStr = str;
            },
            setting, itemList, this.charaStatusPacket, false) == false)
        {
            OkWindowExec okw = OkWindowExec.Create(null, StringTable.GetStringTable(StringTable.TableData.CommonErrorTitle), errorStr + StringTable.GetStringTable(StringTable.TableData.CommonErrorMessageDescription));
            yield return new WaitWhile(() => okw);

            this.isExecuting = false;
            this.window.gameObject.SetActive(false);
            this.detailWindow.gameObject.SetActive(true);
            yield break;
        }

        // Unity runs the nested enumerator as a sub-coroutine, so isExecuting stays true until the
        // confirmation finishes.
        yield return CreateConfirmTask(setting);
    }

    /// <summary>
    /// 待機作成処理
    /// </summary>
    /// <param name="setting"></param>
    /// <returns></returns>
    private IEnumerator CreateConfirmTask(DefenseAcceptanceMode.RoomSetting setting)
    {
        bool result = false;

        //確認メッセージを作成
        YesNoExec yesNoWindow = YesNoExec.Create((dest) => { result = dest; }, StringTable.GetStringTable(StringTable.TableData.DefenseCreateCheckTitle), DefenseAcceptanceMode.CreateRoomSettingStr(setting) + StringTable.GetStringTable(StringTable.TableData.DefenseCreateCheckMessage));
        // result is written by the yes/no callback before the dialog closes.
        yield return new WaitWhile(() => yesNoWindow);
        
        // The flag is cleared before either branch, so Close and Create work again afterwards.
        this.isExecuting = false;

        //はいが押されていたら
        //作成シーケンス開始
        if (result)
        {
            // The windows stay hidden here; what happens next is up to the callback.
            resultAction(ResultType.CreateRoom, setting);
        }
        else
        {
            // Choosing no returns the user to the detail window with the same settings.
            this.window.gameObject.SetActive(false);
            this.detailWindow.gameObject.SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// カテゴリ更新
    /// </summary>
    /// <param name="startCategory"></param>
    private void UpdateCategory(DefenseElement.Category startCategory)
    {
        var elements = default(DefenseElement[]);
        // Moves to the next enum value and wraps back to Pve once the value passes Shelter; for
        // example, from Shelter it goes to Pve.
        this.currentCategory++;

        if (currentCategory > DefenseElement.Category.Shelter)
        {
            currentCategory = DefenseElement.Category.Pve;
        }

        elements = DefenseAcceptanceMode.FindDispDefenseData(currentCategory, DefenseAcceptanceMode.Week.This, this.npcElement);

        // A null lookup ends the search and leaves the window unchanged.
        if (elements == null)
        {
            return;
        }

        if (elements.Length == 0)
        {
            // An empty category makes the search recurse to the next one; reaching startCategory
            // again means a full lap of empty categories, and the window keeps its old contents.
            if (startCategory == this.currentCategory)
            {
                return;
            }

            UpdateCategory(startCategory);
            return;
        }

        // If the lap wraps back to a non-empty startCategory, that category is shown again and its
        // first element is reselected.
        this.window.SetCategory(currentCategory);
        this.window.SetElements(elements);

        if(elements.Length > 0)
        {
            // The first element is selected automatically, which fills the detail panel.
            OnClickBar(elements[0]);
        }
    }

}
