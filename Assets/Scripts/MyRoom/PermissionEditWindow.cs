/*
 * Runs a dialog for editing which characters are permitted, with a candidate list, an approved
 * list and the selector that moves entries between them. SetApprovedListAcquisition starts an
 * asynchronous fetch whose callback fills both lists and seeds the selector. Bar clicks then ask
 * the selector to add or remove an entry, and each accepted move is copied into the
 * IPermissionManager as arrays of character numbers. SetPermissionManager must be called before
 * any bar or decision click, and SetBackButtonCommand before the back key or decision flow is
 * used. The decision button sends the setting through the manager and, once the result dialog is
 * dismissed, ends through the back button's action.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyRoom
{
    /// <summary>
    /// 家具設置パーミッション許可キャラクター編集のUI管理用
    /// </summary>
    public class PermissionEditWindow : UiPanelControl
    {
        // インスペクターで操作
        [SerializeField]
        private UILabel m_left_title_label;
        [SerializeField]
        private UILabel m_sort_label;
        [SerializeField]
        private PullDownListButton m_sort_button;
        [SerializeField]
        private FilterSortBarList m_candidate_list;
        [SerializeField]
        private BarPageControl m_left_page_control;
        [SerializeField]
        private UITextButton m_decision_button;
        [SerializeField]
        private UITextButton m_back_button;
        [SerializeField]
        private UILabel m_right_title_label;
        [SerializeField]
        private UILabel m_message_label;
        [SerializeField]
        private UILabel m_max_count_label;
        [SerializeField]
        private BarListManager m_approved_list;
        [SerializeField]
        private BarPageControl m_right_page_control;

        /// <summary>
        /// Current focus controller, replaced on every UpdateFocus call.
        /// </summary>
        private UIFocusableComponent m_focus;

        private IApprovedListAcquisition m_approved_list_acquisition;   // 許可キャラクターリスを取得するインターフェースクラス
        private IPermissionManager m_permission_manager;                // 許可キャラクターを管理するインターフェースクラス
        /// <summary>
        /// Holds the candidate/selected split and returns the updated arrays of both lists through
        /// the callbacks of AddSelect and RemoveSelect.
        /// </summary>
        private ListSelecter<PermissionBar.BarMetaData> m_character_selecter;

        private const string kPermissionDialogResourcePath = "ui/MyRoom/PermissionDialog1";

        public PermissionEditWindow() { }

        public static PermissionEditWindow Create()
        {
            // Instantiates the dialog prefab under the UI root and returns its
            // PermissionEditWindow component; GetComponent gives null if the prefab lacks one.
            return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui/MyRoom/PermissionDialog1")
                .GetComponent<PermissionEditWindow>();
        }

        protected override void Awake()
        {
            base.Awake();

            // コンポーネント生成
            m_decision_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickDecisionButton;
            m_back_button.gameObject.AddComponent<ActionCommandComponent>();// actionはセットしない。パネルコントロールの方で対応する。
            
            // ボタンの設定
            m_decision_button.SetPanelControl(this);
            m_back_button.SetPanelControl(this);

            // バーリストのリストチェンジイベント設定
            m_candidate_list.list_chagne_event = UpdateFocus;
            m_approved_list.list_chagne_event = UpdateFocus;

            // バーリストに対応するクリック時のアクションを設定
            m_candidate_list.SetBarClickAction(ClickCandidateListBar);
            m_approved_list.SetBarClickAction(ClickApprovedListBar);

            m_character_selecter = new ListSelecter<PermissionBar.BarMetaData>();

            // テキスト設定
            m_left_title_label.text = StringTable.GetStringTable((StringTable.TableData)5134);
            m_sort_label.text = StringTable.GetStringTable((StringTable.TableData)5135);
            m_right_title_label.text = StringTable.GetStringTable((StringTable.TableData)5137);
            m_message_label.text = StringTable.GetStringTable((StringTable.TableData)5138);
            m_back_button.label_text = StringTable.GetStringTable((StringTable.TableData)1);
            m_decision_button.label_text = StringTable.GetStringTable((StringTable.TableData)5160);
            // Stays empty until SetMaxCount supplies the limit.
            m_max_count_label.text = string.Empty;
        }

        // 許可キャラクターリストを管理するインターフェースクラスを設定する
        public void SetPermissionManager(IPermissionManager permission_manager)
        {
            m_permission_manager = permission_manager;
        }

        // 許可キャラクターリストを生成するインターフェースクラスを設定する
        public void SetApprovedListAcquisition(IApprovedListAcquisition approved_list_acquisition)
        {
            m_approved_list_acquisition = approved_list_acquisition;
            // Captured so the asynchronous callback can tell whether the window was destroyed
            // first; Unity's overloaded == makes a destroyed object compare equal to null.
            GameObject game_object = gameObject;
            m_approved_list_acquisition.UpdateStart(() =>
            {
                if (game_object == null)
                    return;

                // データ更新
                m_candidate_list.meta_datas = m_approved_list_acquisition.candidates;
                m_approved_list.meta_datas = m_approved_list_acquisition.approved_characters;

                // 選択済み設定
                m_character_selecter.SetListSelect(m_approved_list_acquisition.candidates, m_approved_list_acquisition.approved_characters);

                UpdateFocus();
            });
        }

        // 設定可能人数の最大数を設定する
        public void SetMaxCount(int max_count)
        {
            // The table entry is used as a format string that receives max_count as its first
            // argument.
            m_max_count_label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)5167), max_count);
            // The same value sets the selector's max_select_amount.
            m_character_selecter.max_select_amount = max_count;
        }

        // 戻るボタンがクリック時に実行するアクションを設定する
        public void SetBackButtonCommand(System.Action dst)
        {
            ((Component)m_back_button).GetComponent<ActionCommandComponent>().action = () =>
            {
                // The caller's callback runs before the window destroys itself; the decision flow
                // also ends here by way of OnChildClick.
                dst();
                Destroy(this.gameObject);
            };
        }

        private void Start()
        {
            // ソート情報を作成
            FilterSortBarList.SortInfo[] sort_infos = new FilterSortBarList.SortInfo[]
            {
                new FilterSortBarList.SortInfo(name:StringTable.GetStringTable((StringTable.TableData)403), comparison_algorithm:PermissionBar.NameAZSort),
                new FilterSortBarList.SortInfo(name:StringTable.GetStringTable((StringTable.TableData)2414), comparison_algorithm:PermissionBar.LevelAscendingSort),
                new FilterSortBarList.SortInfo(name:StringTable.GetStringTable((StringTable.TableData)2415), comparison_algorithm:PermissionBar.LevelDescendingSort),
                new FilterSortBarList.SortInfo(name:StringTable.GetStringTable((StringTable.TableData)404), comparison_algorithm:PermissionBar.JobSort),
            };

            // Sort options are registered in Start, after Awake has wired the lists.
            m_candidate_list.SortInit(sort_infos);

            UpdateFocus();
        }

        private void UpdateFocus()
        {
            // The old controller is destroyed before a new one is created, so only one focus
            // controller exists for this window.
            if (m_focus != null)
                Destroy(m_focus.gameObject);

            m_focus = UIFocusableComponent.CreateAndSetFocus(
                GetFocusObjects(),
                UIFocusableComponent.OperationMode.SEQUENCE,
                gameObject
            );
        }

        /// <summary>
        /// The list is handed to the focus controller in SEQUENCE mode: sort button, decision
        /// button, approved bars, candidate bars, both page controls, then back button. Subclasses
        /// can override this order.
        /// </summary>
        protected virtual GameObject[] GetFocusObjects()
        {
            List<GameObject> focusObjs = new List<GameObject>(m_sort_button.GetFocusObjList().ToArray());
            focusObjs.Add(this.m_decision_button.gameObject);
            focusObjs.AddRange(m_approved_list.GetFocusObjects());
            focusObjs.AddRange(m_candidate_list.GetFocusObjects());
            focusObjs.AddRange(m_left_page_control.GetFocusObjList().ToArray());
            focusObjs.AddRange(m_right_page_control.GetFocusObjList().ToArray());
            focusObjs.Add(this.m_back_button.gameObject);
            return focusObjs.ToArray();
        }

        // 子要素がクリックされたときに呼ばれる
        public override void OnChildClick(GameObject component)
        {
            ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
            // Clicks on children without a ButtonCommandComponent are ignored.
            if (command != null)
                command.Execute();
        }

        public override void OnBackKey()
        {
            // The back key acts exactly like clicking the back button, so it runs the command set
            // by SetBackButtonCommand.
            OnChildClick(this.m_back_button.gameObject);
        }

        private void ClickCandidateListBar(BarBase bar)
        {
            // The cast expects every bar to carry PermissionBar.BarMetaData; any other metadata
            // type throws InvalidCastException.
            PermissionBar.BarMetaData meta_data = (PermissionBar.BarMetaData)bar.MetaData;

            m_character_selecter.AddSelect(
                meta_data,
                (result, list_datas, select_datas) =>
                {
                    // A rejected addition shows an OK dialog with an empty first argument and
                    // leaves both lists and the manager unchanged.
                    if (!result)
                    {
                        OKWindowWithMultiMessage.Create(() => { }, string.Empty, StringTable.GetStringTable((StringTable.TableData)5168));
                        return;
                    }

                    m_candidate_list.meta_datas = list_datas;
                    m_approved_list.meta_datas = select_datas;

                    // 選択したデータの保存
                    m_permission_manager.not_approved_characters = ConvertMetaDatas(list_datas);
                    m_permission_manager.approved_characters = ConvertMetaDatas(select_datas);
                });
        }

        private void ClickApprovedListBar(BarBase bar)
        {
            PermissionBar.BarMetaData meta_data = (PermissionBar.BarMetaData)bar.MetaData;
            m_character_selecter.RemoveSelect(
                meta_data,
                (result, list_datas, select_datas) =>
                {
                    // A failed removal is ignored silently, unlike a failed addition.
                    if (!result)
                        return;

                    m_approved_list.meta_datas = select_datas;
                    m_candidate_list.meta_datas = list_datas;

                    m_permission_manager.not_approved_characters = ConvertMetaDatas(list_datas);
                    m_permission_manager.approved_characters = ConvertMetaDatas(select_datas);
                });
        }

        private void ClickDecisionButton()
        {
            // Captured before hiding so the dialog callback can detect that the window was
            // destroyed.
            GameObject game_object = gameObject;

            this.gameObject.SetActive(false);   // ダイアログに隠す

            // Any result other than FAILED gets the success text.
            m_permission_manager.PermissionSettingStart(result =>
            {
                string message = StringTable.GetStringTable((StringTable.TableData)5161);  // success
                string caption = StringTable.GetStringTable((StringTable.TableData)5163);  // PermissionSettingUpdate
                // The message is passed as the dialog's title and the caption as its text. Only
                // FAILED drops the success message and switches the caption to the failure text.
                if (result == ServerApiResult.FAILED)
                {
                    message = string.Empty;
                    caption = StringTable.GetStringTable((StringTable.TableData)5162);    // PermissionSettingFailed
                }

                OKWindowWithMultiMessage.Create(() =>
                {
                    // If the window was destroyed while the result dialog was open, nothing more
                    // runs.
                    if (game_object == null)
                        return;

                    this.gameObject.SetActive(true);    // ダイアログの表示を戻す
                    // Both outcomes end here, so the caller's back callback fires and the window
                    // is destroyed after success or failure.
                    OnChildClick(m_back_button.gameObject);     // 戻るボタンに制御
                }, message, caption);
            });
        }

        // PermissionBar.BarMetaDataからGameCharacterIdの配列に変換する
        private int[] ConvertMetaDatas(PermissionBar.BarMetaData[] meta_datas)
        {
            // Output keeps the input order and an empty input gives an empty array; for example,
            // bars with inCharaNo 7 and 12 give {7, 12}.
            int length = meta_datas.Length;
            int[] ids = new int[length];
            for (int i = 0; i < length; ++i)
            {
                ids[i] = meta_datas[i].friend_info.inCharaNo;
            }

            return ids;
        }
    }
}
