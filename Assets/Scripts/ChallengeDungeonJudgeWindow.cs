/*
 * Shows a confirmation window for a challenge dungeon judge item and, on confirmation, either
 * spends an item the player holds or opens a purchase dialog for it. Create instantiates the
 * prefab and hands its arguments to Init, which stores them, fills the labels and picks the
 * wording by whether the item is held. Button clicks run a coroutine that calls the server or
 * opens the buy dialog, hiding this window meanwhile. Each path that closes the window reports a
 * WindowResult through the stored callback and then destroys the window object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ChallengeDungeonJudgeWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel = null;

    [SerializeField]
    private UILabel m_MessageLabel = null;

    [SerializeField]
    private UILabel m_ConfirmationLabel = null;

    [SerializeField]
    private UILabel m_JudgeButtonLabel = null;

    [SerializeField]
    private UILabel m_CancelButtonLabel = null;

    [SerializeField]
	private GameObject m_JudgeButtonObject = null;

    /// <summary>
    /// Chosen by the caller; it sets both the confirmation wording in Init and which branch the
    /// judge button takes in OnClickTask.
    /// </summary>
    private bool m_IsJudgeItemPossession;
    private ItemElement m_JudgeItemEle = null;
    private long m_JudgeItemUID;
    private int m_ToFloorNo;

	/// <summary>
	/// Invoked once on each closing path, just before the window object is destroyed.
	/// </summary>
	private System.Action<GameConstants.WindowResult> m_Result;

	public static ChallengeDungeonJudgeWindow Create(System.Action<GameConstants.WindowResult> in_result, bool in_jItemPossession, 
        ItemElement in_judgeEle, long in_jItemUID, int in_floor_id)
	{
        var window = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwn<string>(930679972u)).GetComponent<ChallengeDungeonJudgeWindow> ();
        // Init must follow creation at once, because m_Result stays null until it runs and every
        // closing path invokes it.
        window.Init(
            in_result,
            in_jItemPossession,
            in_judgeEle,
            in_jItemUID,
            in_floor_id);

		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		SetFocus();
	}

	private void Init(System.Action<GameConstants.WindowResult> in_result, bool in_jItemPossession, 
        ItemElement in_judgeEle, long in_jItemUID, int in_floor_id)
	{
        m_Result = in_result;
        m_IsJudgeItemPossession = in_jItemPossession;
        m_JudgeItemEle = in_judgeEle;
        m_JudgeItemUID = in_jItemUID;
        m_ToFloorNo = in_floor_id;

        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeTitle);
        m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeMessage1);
        m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Cancel);

        // Without an item element the window cannot describe the item, so an error dialog is shown
        // and the confirmation and judge button labels are left unset; dismissing it reports
        // NetError.
        if (m_JudgeItemEle == null)
        {
            OkWindowExec.Create(res =>
            {
                m_Result.Invoke(GameConstants.WindowResult.NetError);
                Destroy(gameObject);
            },
            StringTable.ErrorUI1,
            StringTable.ErrorUI2);
            return;
        }

        if(m_IsJudgeItemPossession)
        {
            // The item's jpName is placed into the table's format string.
            m_ConfirmationLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeMessage3), m_JudgeItemEle.jpName);
            m_JudgeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeTitle);
        }
        else
        {
            m_ConfirmationLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeMessage4), m_JudgeItemEle.jpName);
            m_JudgeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeStartButton);
        }
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		var clickObjName = component.name;
		// Buttons are told apart by GameObject name; a click on any object matching neither name
		// does nothing.
		if (clickObjName == Module.gwl<string>(507408749u))
		{
            if(m_IsJudgeItemPossession)
            {
                // 判定アイテム
                var result = ServerApiResult.Error;
                yield return CommonApi.ChallengeItemExpertStart(tmp => result = tmp, m_JudgeItemUID);

                // Hidden rather than destroyed, so the result dialog's callback can still report
                // through m_Result and destroy this object.
                gameObject.SetActive(false);

                // A failed server call reports Cancel rather than NetError.
                if (result != ServerApiResult.OK)
                {
                    OkWindowExec.Create(res =>
                    {
                        m_Result.Invoke(GameConstants.WindowResult.Cancel);
                        Destroy(gameObject);
                    },
                    StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeFailedTitle),
                    StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeFailedMessage));
                    yield break;
                }

                OkWindowExec.Create(res =>
                {
                    m_Result.Invoke(GameConstants.WindowResult.OK);
                    Destroy(gameObject);
                },
                StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeSuccessTitle),
                StringTable.GetStringTable(StringTable.TableData.ChallengeDungeonJudgeSuccessMessage));
            }
            else
            {
                // Hidden while the buy dialog is open; if the player declines there, the window is
                // shown again so they can choose once more.
                gameObject.SetActive(false);

                // 購入ダイアログの表示
                ChallengeDungeonJudgeItemBuyDialog.Create(
                    res =>
                    {
                        // 判定アイテム購入：はい
                        if (res == GameConstants.WindowResult.OK)
                        {
                            m_Result.Invoke(GameConstants.WindowResult.OK);
                            Destroy(gameObject);
                        }
                        // 判定アイテム購入：いいえ
                        else if (res == GameConstants.WindowResult.Cancel)
                        {
                            gameObject.SetActive(true);
                        }
                        // 閉じる
                        else
                        {
                            // Any buy dialog result other than OK or Cancel is reported as
                            // NetError.
                            m_Result.Invoke(GameConstants.WindowResult.NetError);
                            Destroy(gameObject);
                        }
                    },
                    m_JudgeItemEle.itemNo,
                    m_ToFloorNo);
            }
        }
        else if(clickObjName == Module.gwo<string>(3120454595u))
        {
            m_Result.Invoke(GameConstants.WindowResult.Cancel);
            Destroy(gameObject);
        }
    }

    public override void OnBackKey()
    {
		// While an overlay panel exists, the back key is ignored so that it does not close this
		// window from under that panel.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		
        m_Result.Invoke(GameConstants.WindowResult.Cancel);
        Destroy(gameObject);
    }

    private void SetFocus()
    {
        // Focus moves between the judge and cancel buttons in the order GetFocusObjList returns
        // them.
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ButtonSet, gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
        var objs = new List<GameObject>();
        // Uses each label's parent as the focus target, so each label must sit directly under its
        // button object.
        objs.Add(m_JudgeButtonLabel.transform.parent.gameObject);
        objs.Add(m_CancelButtonLabel.transform.parent.gameObject);
        return objs;
	}
}
