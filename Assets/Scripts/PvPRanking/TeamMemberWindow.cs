/*
 * Shows a guild's member list with paging and a back button, and lets the player open another
 * member's profile. Create instantiates the window prefab under the UI root, and Awake sets up the
 * back button and bar clicks. SetTeamInfo starts an asynchronous load and fills the title and bars
 * when it returns. Focus is rebuilt in Start and again after the data arrives, so the focus set
 * matches the bars currently shown. Clicks and the back key both go through OnChildClick.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PvPRanking
{
    /// <summary>
    /// チームメンバー画面
    /// </summary>
    public class TeamMemberWindow : UiPanelControl
    {
        [SerializeField]
        private UILabel m_title_label = null;

        [SerializeField]
        private BarListManager m_member_list = null;

        [SerializeField]
        private BarPageControl m_page_control = null;

        [SerializeField]
        private UITextButton m_back_button = null;

        private UIFocusableComponent m_focus = null;

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public TeamMemberWindow() { }

        /// <summary>
        /// チームメンバー画面を生成する
        /// </summary>
        public static TeamMemberWindow Create()
        {
            UIRoot root = GameSystemBase.UIRoot;
            GameObject game_object = CommonApiBase.CreateUi(root.gameObject, GameConstants.UI_ROOT_PATH, "prefab_uiparts/pvp_ranking/PvPRankingTeamInfoWindow", true);

            return game_object.GetComponent<TeamMemberWindow>();
        }

        /// <summary>
        /// 起動時に実行されます
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            m_back_button.label_text = StringTable.GetStringTable(StringTable.TableData.UI000100);

            // SetBackButtonCommand looks up this component, so it must be called after Awake has
            // added it.
            m_back_button.gameObject.AddComponent<ActionCommandComponent>();

            m_member_list.SetBarClickAction(ClickMemberBar);
        }

        /// <summary>
        /// チーム情報の追加
        /// </summary>
        public void SetTeamInfo(ITeamInfoAcquisition team_info)
        {
            // Captured before the asynchronous call so the callback can tell whether the window
            // has since been destroyed; Unity's overloaded null check is true for a destroyed
            // object.
            var game_object = this.gameObject;

            team_info.UpdateStart(() =>
            {
                if(game_object == null)
                {
                    return;
                }

                m_title_label.text = team_info.name;

                m_member_list.meta_datas = team_info.member_list;

                UpdateFocus();
            });
        }

        /// <summary>
        /// 戻りボタンの実行関数の設定
        /// </summary>
        public void SetBackButtonCommand(System.Action command)
        {
            m_back_button.gameObject.GetComponent<ActionCommandComponent>().action = command;
        }

        /// <summary>
        /// 起動時に実行されます
        /// </summary>
        void Start()
        {
            UpdateFocus();
        }

        /// <summary>
        /// フォーカスの更新
        /// </summary>
        private void UpdateFocus()
        {
            if(m_focus != null)
            {
                // The previous focus component is destroyed before a new one is made, so the
                // window keeps a single focus component built from the current objects.
                Object.Destroy(m_focus);
            }

            m_focus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjects(), UIFocusableComponent.OperationMode.ALL, this.gameObject);
        }

        /// <summary>
        /// フォーカスを合わせるオブジェクトを取得する
        /// </summary>
        protected virtual GameObject[] GetFocusObjects()
        {
            // Focus order is member bars, then page controls, then the back button.
            List<GameObject> target_list = new List<GameObject>();

            target_list.AddRange(m_member_list.GetFocusObjects());

            target_list.AddRange(m_page_control.GetFocusObjList().ToArray());

            target_list.Add(m_back_button.gameObject);

            return target_list.ToArray();
        }

        /// <summary>
        /// 子オブジェクト選択時に実行されます
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            ButtonCommandComponent button = component.GetComponent<ButtonCommandComponent> ();
            Collider col = component.GetComponent<Collider> ();
            
            // An object lacking either a command component or a collider does nothing, and a
            // disabled collider blocks the command; this also applies to the back key below.
            if(button != null && col != null)
            {
                if (col.enabled)
                {
                    button.Execute ();
                }
            }
        }

        /// <summary>
        /// 戻るキー
        /// </summary>
        public override void OnBackKey()
        {
            OnChildClick(m_back_button.gameObject);
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void Delete()
        {
            Object.Destroy(this.gameObject);
        }

        /// <summary>
        /// チームメンバーの選択時に実行される
        /// </summary>
        void ClickMemberBar(BarBase bar)
        {
            var member_info = (TeamMemberBar.BarMetaData)bar.MetaData;
            var charactor_no = member_info.character_no;

            // Clicking the player's own bar opens nothing.
            if(charactor_no == PlayerController.inst.fieldPlayer.playerNo)
            {
                return;
            }

            FriendProfileExec.Create(result =>
            {
                this.gameObject.SetActive(true);
            }, charactor_no);

            // The window is hidden while the profile is shown, and the callback given to
            // FriendProfileExec.Create makes it visible again.
            this.gameObject.SetActive(false);
        }
    }
}
