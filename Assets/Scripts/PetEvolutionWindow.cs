/*
 * Shows a pet evolution screen for one selected pet and, on confirmation, evolves it through the
 * server. Create instantiates the prefab and calls Init, which fills the cost label and starts a
 * coroutine that loads bag and garage items and the player's money under a connecting dialog. It
 * then lists each required item with its owned count and enables the evolve button only when the
 * pet is at max level and no item is short. Clicks go through OnChildClick to OnClickTask, guarded
 * by m_IsClick. Cancel paths report Cancel through m_Result, and a confirmed evolution reports OK
 * once the result window is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetEvolutionWindow : UiPanelControl
{
    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_BackButtonLabel;
    [SerializeField] private UILabel m_EvoPetTextLabel;
    [SerializeField] private UILabel m_NeedItemTextLabel;
    [SerializeField] private UILabel m_CostTextLabel;
    [SerializeField] private UILabel m_CostLabel;
    [SerializeField] private UILabel m_MoneyTextLabel;
    [SerializeField] private UILabel m_MoneyLabel;
    [SerializeField] private UILabel m_ItemNumLabel;

    [SerializeField] private GameObject m_EvoButtonObj;
    [SerializeField] private UISprite m_EvoButtonBack;

    [SerializeField] private PetBar m_EvoPetBar;

    [SerializeField] private PetStatusWindow m_StatusWindow;

    [SerializeField] private ItemDescPanel m_NeedItemDescPanel;

    private PetData m_SelectPetData;
    private PetsElement m_SelectPetEle;
    /// <summary>
    /// Filled by callbacks in the Init coroutine. GetPossessionNum reads both this and
    /// m_GarageItems without a null check, so it must run only after both loads have returned.
    /// </summary>
    private InventoryListResponsePacket.Bag[] m_ItemBags;
    private InventoryListResponsePacket.Bag[] m_GarageItems;
    /// <summary>
    /// Receives Cancel or OK just before this window destroys itself.
    /// </summary>
    private Action<GameConstants.WindowResult> m_Result;
    private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// Set while OnClickTask runs and cleared at its end. Clicks that arrive while an evolve
    /// request is pending therefore return at once.
    /// </summary>
    private bool m_IsClick;

    // ボタンOFFの色
    private readonly Color32 BUTTON_OFF_COLOR = new Color32(121, 121, 121, 255);

    /// <summary>
    /// インスタンスを生成
    /// </summary>
    /// <param name="result">返却先</param>
    /// <param name="data">選択中ペットデータ</param>
    /// <param name="ele">選択中ペット要素</param>
    public static PetEvolutionWindow Create(Action<GameConstants.WindowResult> result, PetData data, PetsElement ele)
    {
        var window = CommonApiBase.CreateUi("PetWindow/PetEvolutionWindow", "PetEvolutionWindow(Clone)").GetComponent<PetEvolutionWindow>();
        window.Init(result, data, ele);

        return window;
    }

    private void Init(Action<GameConstants.WindowResult> result, PetData data, PetsElement ele)
    {
        m_Result = result;
        m_SelectPetData = data;
        m_SelectPetEle = ele;
        m_EvoPetBar.PetData = data;
        // For example, an evo_cost of 500 is shown as "500 G".
        m_CostLabel.text = string.Format("{0} G", m_SelectPetEle.evo_cost);

        // Calls the parameterless overload, which is the coroutine that does the server loads and
        // builds the item list.
        StartCoroutine(Init());
    }

    /// <summary>
    /// The steps run strictly in order because each server call is yielded. The item loop needs
    /// both inventory arrays, and the connecting dialog stays up until the status window has
    /// finished its own Init.
    /// </summary>
    private IEnumerator Init()
    {
        // 通信中
        CommonUtilBase.CreateConnectDialog();

        // 所持数ロード
        {
            yield return CommonApi.GetInventoryItemListStart((obj) =>
            {
                m_ItemBags = obj.inBag;
            });

            yield return CommonApi.ListupGarageStart((x, y) =>
            {
                m_GarageItems = x;
            });
        }

        // 所持金
        {
            yield return CommonApi.GetCharaStatusStart((resPacket) =>
            {
                m_MoneyLabel.text = string.Format("{0} G", resPacket.inHaveMoney);
            });
        }

        // 必要アイテム
        bool isShortage = false;
        {
            var items = m_SelectPetEle.evo_items;

            // Entries are skipped when the item number is zero or less, the item is not found in
            // itemData, or the needed count is zero or less. Those entries affect neither the list
            // nor isShortage.
            for (int idx = 0; idx < items.Length; idx++)
            {
                var data = items[idx];

                if (data.evo_item_no <= 0)
                {
                    continue;
                }

                var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(data.evo_item_no);

                if (item == null)
                {
                    continue;
                }

                if (data.need_cnt <= 0)
                {
                    continue;
                }

                int possessionNum = GetPossessionNum(item.itemNo);

                UILabel desc = m_NeedItemDescPanel.Desc;
                // The description's height is read before this item's line is appended, so the
                // growth can be taken as the number of lines the new entry occupies.
                int beforeHeight = Mathf.FloorToInt(desc.relativeSize.y);

                // An entry is short when owned < needed. For example, needing 3 while owning 1
                // writes both the name line and the count "1" inside [FF0000]...[-] colour tags
                // and sets isShortage.
                if (possessionNum < data.need_cnt)
                {
                    isShortage = true;
                    desc.text = desc.text + "[FF0000]" + item.jpName + " x" + data.need_cnt + "[-]\n";
                    m_ItemNumLabel.text = m_ItemNumLabel.text + "[FF0000]" + possessionNum + "[-]\n";
                }
                else
                {
                    desc.text = desc.text + item.jpName + " x" + data.need_cnt + "\n";
                    m_ItemNumLabel.text = m_ItemNumLabel.text + possessionNum + "\n";
                }

                // 説明が折り返した分だけ所持数の行を揃える
                int lines = Mathf.FloorToInt(desc.relativeSize.y) - beforeHeight;

                // One newline was already appended to the count label, so only the extra wrapped
                // lines are padded. For example, a height of 2 before and 4 after gives lines = 2
                // and one extra newline, which keeps the next count beside its item name.
                for (int j = 0; j < lines - 1; j++)
                {
                    m_ItemNumLabel.text = m_ItemNumLabel.text + "\n";
                }
            }
        }

        // 進化制限
        {
            // Evolution is allowed only when st_lv has reached max_lv and no item is short.
            // Otherwise the button's collider is disabled so it cannot be clicked, and the button
            // is greyed with BUTTON_OFF_COLOR.
            if (m_SelectPetData.st_lv >= m_SelectPetEle.max_lv)
            {
                if (isShortage)
                {
                    m_StatusWindow.TextLabel.text = "進化素材" + StringTable.GetStringTable(StringTable.TableData.PetEvolutionItemShortage);
                    m_EvoButtonObj.GetComponent<Collider>().enabled = false;
                    m_EvoButtonBack.color = BUTTON_OFF_COLOR;
                    m_StatusWindow.OkButtonLabel.color = BUTTON_OFF_COLOR;
                }
                else
                {
                    m_StatusWindow.TextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetEvolutionConfirm);
                    m_EvoButtonObj.GetComponent<Collider>().enabled = true;
                    m_EvoButtonBack.color = Color.white;
                    m_StatusWindow.OkButtonLabel.color = Color.white;
                }
            }
            else
            {
                m_StatusWindow.TextLabel.text = "進化素材" + StringTable.GetStringTable(StringTable.TableData.PetEvolutionNotMaxLevel);
                m_EvoButtonObj.GetComponent<Collider>().enabled = false;
                m_EvoButtonBack.color = BUTTON_OFF_COLOR;
                m_StatusWindow.OkButtonLabel.color = BUTTON_OFF_COLOR;
            }
        }

        // Status
        {
            // The callback is empty; here the status window only displays the current pet.
            yield return m_StatusWindow.Init((x) => { }, m_SelectPetData, m_SelectPetEle);
        }

        // サーバー接続用ポップアップ削除
        CommonUtilBase.DeleteConnectDialog();
    }

    protected override void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            AddRedirectComponentToChild(transform.GetChild(i).gameObject);
        }

        // Routes this panel's input event to the base class back handling.
        inputEvent += () =>
        {
            base.BackEvent();
        };

        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PetEvolutionTitle);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Cancel);
        m_EvoPetTextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetEvolutionPet);
        m_NeedItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetEvolutionNeedItem);
        m_CostTextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetEvolutionCost);
        m_MoneyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.HaveMoney);
        m_StatusWindow.TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PetStatus);
        m_StatusWindow.OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PetEvolutionExecute);

        // Starts with clicks accepted, and builds the focus order once the labels exist.
        m_IsClick = false;
        SetFocus();
    }

    /// <summary>
    /// Sums itemCount over every bag and garage entry with a matching itemNo that is not locked.
    /// For example, bag stacks of 2 (unlocked) and 1 (locked) plus a garage stack of 3 give 5.
    /// </summary>
    private int GetPossessionNum(int item_no)
    {
        int possessionNum = 0;

        // Bag
        var bags = m_ItemBags;

        for (int i = 0; i < bags.Length; i++)
        {
            var bag = bags[i];

            if (bag.itemNo != item_no)
            {
                continue;
            }

            if (bag.locked)
            {
                continue;
            }

            possessionNum += bag.itemCount;
        }

        // Garage
        var garages = m_GarageItems;

        for (int i = 0; i < garages.Length; i++)
        {
            var garage = garages[i];

            if (garage.itemNo != item_no)
            {
                continue;
            }

            if (garage.locked)
            {
                continue;
            }

            possessionNum += garage.itemCount;
        }

        return possessionNum;
    }

    public override void OnChildClick(GameObject component)
    {
        // Every click starts a new coroutine; duplicates are filtered inside OnClickTask through
        // m_IsClick.
        StartCoroutine(OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        // 連打防止
        if (m_IsClick)
        {
            yield break;
        }

        m_IsClick = true;

        // The action is chosen by the clicked object's name. Names other than BackButton and
        // EvoButton do nothing except clear the flag.
        string res = component.name;

        // やめておく
        if (res == "BackButton")
        {
            m_Result.Invoke(GameConstants.WindowResult.Cancel);
            Destroy(gameObject);
        }
        // 進化する
        else if (res == "EvoButton")
        {
            // 通信中
            {
                CommonUtilBase.CreateConnectDialog();

                // The request enumerator is yielded below, so m_IsClick stays set until the server
                // responds. The callback removes the connecting dialog first, whatever the result.
                var par = CommonApi.PetEvolveStart((response) =>
                {
                    // サーバー接続用ポップアップ削除
                    {
                        CommonUtilBase.DeleteConnectDialog();
                    }

                    // エラー
                    {
                        // On Failure the evolution-failed message is shown, and on any other
                        // non-OK result a communication error is shown. In both cases this window
                        // stays open and no result is reported.
                        if (response != ServerApiResult.OK)
                        {
                            if (response == ServerApiResult.Failure)
                            {
                                Action<bool> next = (ok) => { };

                                OkWindowExec.Create(next, StringTable.GetStringTable(StringTable.TableData.Error), StringTable.GetStringTable(StringTable.TableData.PetEvolutionFailed));
                            }
                            else
                            {
                                Action<bool> next = (ok) => { };

                                OkWindowExec.Create(next, StringTable.GetStringTable(StringTable.TableData.Error), StringTable.GetStringTable(StringTable.TableData.CommunicationError));
                            }

                            return;
                        }
                    }

                    // 結果表示
                    {
                        PetStatusWindow state = null;

                        // state is declared first so the lambda can capture it and reach the
                        // created window when OK is pressed.
                        state = PetStatusWindow.Create((action) =>
                        {
                            if (action == "OK")
                            {
                                // 連れているペットなら反映する
                                if (state.SelectPetEle != null && m_SelectPetData.taking_mode != 0)
                                {
                                    if (m_SelectPetData.taking_character_no == PlayerController.inst.fieldPlayer.playerNo)
                                    {
                                        PlayerController.inst.PetCtrl.Init(PlayerController.inst, state.SelectPetEle);

                                        Action<ServerApiResult> result = (x) => { };

                                        CommonApi.PetChangeTakingStart(result, m_SelectPetData.pet_uid, true);
                                    }
                                }

                                // 画面閉じる
                                m_Result.Invoke(GameConstants.WindowResult.OK);
                                // Both windows are destroyed and OK is reported only after the
                                // result window's OK, so m_Result is called once.
                                Destroy(state.gameObject);
                                Destroy(gameObject);
                            }
                        });

                        // This window is hidden rather than destroyed so that m_SelectPetData and
                        // m_Result stay usable in the OK callback.
                        gameObject.SetActive(false);

                        state.ToFeedButtonObj.SetActive(false);
                        state.SetFocus();
                        // Loads the evolved pet's data by uid into the result window.
                        state.GetPetInfo(m_SelectPetData.pet_uid);

                        // エフェクト
                        {
                            EffectManager.inst.StartEvolvedEffect();
                        }

                        // 子：詳細ボタンに変更
                        state.OkButtonLabel.transform.parent.SetLocalPosX(0);

                        // 子：OKボタン以外非表示
                        state.CancelButtonLabel.transform.parent.gameObject.SetActive(false);

                        // 説明変更
                        state.OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Close);
                        state.TextLabel.text = StringTable.GetStringTable(StringTable.TableData.PetEvolutionComplete);
                    }
                }, m_SelectPetData.pet_uid);

                yield return par;
            }
        }

        m_IsClick = false;
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel is open; otherwise it behaves like
        // BackButton.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }

        m_Result.Invoke(GameConstants.WindowResult.Cancel);
        Destroy(gameObject);
    }

    // フォーカス
    private void SetFocus()
    {
        var focusObjs = GetFocusObjList().ToArray();

        // Focus moves only up and down. The cancel key moves focus to the back button instead of
        // closing the window.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(focusObjs, UIFocusableComponent.OperationMode.ONLY_UP_DOWN, gameObject);

        m_FocusCom.onCancelKeyAction = () => { m_FocusCom.SelectObject(m_BackButtonLabel.transform.parent.gameObject, false); };
    }

    private List<GameObject> GetFocusObjList()
    {
        // The order added here is the navigation order: status window objects, then required-item
        // panel objects, then the back button.
        var focusObjs = new List<GameObject>();

        // Status
        focusObjs.AddRange(m_StatusWindow.GetFocusObjList());

        // 必要アイテム
        focusObjs.AddRange(m_NeedItemDescPanel.GetFocusObjList());

        // やめておく
        focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);

        return focusObjs;
    }
}
