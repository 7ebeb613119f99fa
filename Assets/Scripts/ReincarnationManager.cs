/*
 * Runs the reincarnation screens: Create makes a bare GameObject with this component, and Start
 * builds three windows under the UI root, shows only the main one and, on the first run that
 * reaches it, waits for a modal notice to close. The windows call back through their Manager
 * reference to switch views, and m_nowWindow tracks the visible one, so each switch hides it
 * before replacing it. Moving to the confirmation view first asks that window whether
 * reincarnation is possible, then checks conditions while a connection dialog is shown. Executing
 * sends the request and, unless the server reports CONFLICT, reloads inventory, equipment,
 * shortcuts, avatar and skill boosts. It then shows a result notice and Close destroys every
 * window and this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReincarnationManager : MonoBehaviour
{
    private ReincarnationWindow m_reinWindow;                //!< 再転生ウィンドウ
    private ReincarnationConfirmationWindow m_reinConfirmationWindow;    //!< 再転生実行確認ウィンドウ
    private ReincarnationCountWindow m_reinCountWindow;          //!< 再転生回数ウィンドウ
    /// <summary>
    /// Every switch method hides this object first, so it must be set before any switch runs, which
    /// Start does.
    /// </summary>
    private GameObject m_nowWindow;           //!< 現在表示している画面

    /// <summary>
    /// The window sets this through UseCostItemNum, and it is clamped to short.MaxValue when sent,
    /// so 40000 goes out as 32767.
    /// </summary>
    private int useCostItemNum;

    public int UseCostItemNum { set { useCostItemNum = value; } }

    /**
     *  @brief      生成
     **/
    public static GameObject Create()
    {
        // Only the component is attached here, and the windows are built later in Start, so they
        // do not exist yet when Create returns.
        var obj = new GameObject("ReincarnationManager");

        //スクリプトのアタッチ
        var manager = obj.AddComponent<ReincarnationManager>();

        return obj;
    }

    /**
     *  @brief      最初の処理
     **/
    IEnumerator Start()
    {
        //再転生ウィンドウの生成
        m_reinWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Reincarnation/ReincarnationWindow").GetComponent<ReincarnationWindow>();
        m_reinWindow.Manager = this;

        //再転生確認ウィンドウの生成
        m_reinConfirmationWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Reincarnation/ReincarnationConfirmationWindow").GetComponent<ReincarnationConfirmationWindow>();
        m_reinConfirmationWindow.Manager = this;
        // The confirmation and count windows start hidden so that only the main window is visible.
        m_reinConfirmationWindow.gameObject.SetActive(false);

        //再転生回数ウィンドウの作成
        m_reinCountWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Reincarnation/ReincarnationCountWindow").GetComponent<ReincarnationCountWindow>();
        m_reinCountWindow.Manager = this;
        m_reinCountWindow.gameObject.SetActive(false);

        m_nowWindow = m_reinWindow.gameObject;
        m_reinWindow.gameObject.SetActive(true);

        //初回起動チェック
        if (!PlayerPrefs.HasKey("ReincarnationFirst"))
        {
            // The key is written before the notice appears, so the notice is not shown again even
            // if the screen closes while it is open.
            PlayerPrefs.SetInt("ReincarnationFirst", 1);

            //再転生の初回起動ウィンドウの生成
            var window = OKWindow.Create();
            window.SetModal();
            window.SetText(StringTable.GetStringTable((StringTable.TableData)5255), StringTable.GetStringTable((StringTable.TableData)5294));
            window.SetButtonText(StringTable.GetStringTable((StringTable.TableData)10));
            // The notice hides itself when dismissed, so this loop waits one frame at a time until
            // then and destroys it afterwards.
            while (window.gameObject.activeSelf == true)
                yield return null;
            Destroy(window.gameObject);
        }
    }

    //再転生画面の切り替え
    public void ChangeReincarnationExecWindow()
    {
        m_nowWindow.SetActive(false);
        // The confirmation window is recorded here but left hidden, and it is shown only when
        // CheckCondition calls back.
        m_nowWindow = m_reinConfirmationWindow.gameObject;
        // 確認画面の生成項目差し替え
        StartCoroutine(ChangeReincarnationExecWindowInternal());
        
    }

    //再転生画面切り替え
    public IEnumerator ChangeReincarnationExecWindowInternal()
    {
        CommonUtilBase.CreateConnectDialog();


        bool canRein = false;
        // canRein stays false unless the callback sets it to true, so no report also leads to the
        // error path.
        yield return m_reinConfirmationWindow.CanDoReincarnation((_canRein) =>
        {
            canRein = _canRein;
        });

        // エラーウィンドウ
        if (!canRein)
        {
            CommonUtilBase.DeleteConnectDialog();

            var window = OKWindow.Create();

            window.SetText(StringTable.GetStringTable((StringTable.TableData)5255), StringTable.GetStringTable((StringTable.TableData)5263));
            window.SetButtonText(StringTable.GetStringTable((StringTable.TableData)10));
            while (window.gameObject.activeSelf == true)
                yield return null;
            Destroy(window.gameObject);
            // This returns to the main window, and hiding the current confirmation window first
            // does no harm because it was never shown.
            ChangeReincarnationWindow();
            yield break;
        }

        // This runs as a separate coroutine, so the connection dialog stays up until the callback
        // removes it and shows the confirmation window.
        StartCoroutine(m_reinConfirmationWindow.CheckCondition(() =>
        {
            CommonUtilBase.DeleteConnectDialog();
            m_nowWindow.SetActive(true);
        }));
    }

    //再転生画面の切り替え
    public void ChangeReincarnationWindow()
    {
        m_nowWindow.SetActive(false);
        m_nowWindow = m_reinWindow.gameObject;
        m_nowWindow.SetActive(true);
    }

    //再転生回数画面の切り替え
    public void ChangeReincarnationCountWindow()
    {
        m_nowWindow.SetActive(false);
        m_nowWindow = m_reinCountWindow.gameObject;
        m_nowWindow.gameObject.SetActive(true);
    }

    //再転生の実行
    public void ReincarnationExc()
    {
        this.StartCoroutine(ReincarnationExce());
    }

    //再転生の実行
    private IEnumerator ReincarnationExce()
    {
        m_nowWindow.SetActive(false);
        CommonUtilBase.CreateConnectDialog();

        ServerApiResult packetResult = ServerApiResult.SUCCESS;
        // packetResult starts as SUCCESS and is overwritten by the response callback, and only
        // CONFLICT skips the reload below.
        object result = CommonApi.ReincarnationExecStart((p) => packetResult = p.result, (short)Mathf.Min(useCostItemNum, short.MaxValue));
        yield return result;

        // 再転生後の情報が変わってたときは読み込みを行わない
        if (packetResult != ServerApiResult.CONFLICT)
        {
            // The empty array keeps bagList non-null if the inventory callback never assigns it.
            InventoryListResponsePacket.Bag[] bagList = new InventoryListResponsePacket.Bag[0];
            result = CommonApi.GetInventoryItemListStart((inventory) => { bagList = inventory.inBag; });
            yield return result;

            // 装備とかバグ対象のもの取ってしまう
            EquipListResponsePacket eqPacket = null;
            result = NetManager.inst.ExchangePacket<EquipListResponsePacket>((obj) => { eqPacket = obj; }, new EquipListRequestPacket());
            yield return result;

            // ショートカット登録してたスキルを登録し直す
            result = ShortCutManager.m_inst.ShortcutSkillLearningCheck();
            yield return result;

            // The avatar update uses both the equipment packet and the bag list gathered above, so
            // it must wait for both requests.
            result = GameSystem.inst.StartCoroutine(AvatarUtil.SetAvatarTask(PlayerController.inst, eqPacket, bagList));
            yield return result;

            // フィールドで使ってる武器スキルを有効化
            result = GameSystem.inst.StartCoroutine(PlayerController.inst.LoadSkillBoostList());
            yield return result;

            PlayerController.inst.LifeBarUpdate();

            EffectManager.inst.StartSuccessEffect();
            UISoundManager.PlaySound(UISoundManager.SoundType.JobChange);
        }

        CommonUtilBase.DeleteConnectDialog();

        var window = OKWindow.Create();
        // A result notice is shown in both cases, and only its text differs.
        if (packetResult == ServerApiResult.CONFLICT)
        {
            // 再転生後の情報が変わってたときのエラー
            window.SetText(StringTable.GetStringTable((StringTable.TableData)5255), StringTable.GetStringTable((StringTable.TableData)5277));
        }
        else
        {
            // The player's name is inserted into the success message format.
            window.SetText(StringTable.GetStringTable((StringTable.TableData)5255), string.Format(StringTable.GetStringTable((StringTable.TableData)5276), PlayerController.inst.fieldPlayer.playerName));
        }
        while (window.gameObject.activeSelf == true)
            yield return null;
        Destroy(window.gameObject);

        // 再転生画面を閉じる
        Close();

        // Unity defers Destroy to the end of the frame, so this call still runs after Close.
        QuestUtil.ResetNewAcceptQuestList();
    }

    //再転生の終了
    public void Close()
    {
        // With Unity's null comparison, a destroyed window also counts as null, so these checks
        // skip any window that was never created or is already gone.
        if (m_reinWindow != null)
        {
            Destroy(m_reinWindow.gameObject);
        }
        if (m_reinConfirmationWindow != null)
        {
            Destroy(m_reinConfirmationWindow.gameObject);
        }
        if (m_reinCountWindow != null)
        {
            Destroy(m_reinCountWindow.gameObject);
        }

        Destroy(gameObject);
    }
}
