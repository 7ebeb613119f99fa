/*
 * Builds and runs the event result window. ResultWindowDirector calls a builder's steps in a fixed
 * order: create the window, then fill in the player's own result, the top entries list and the
 * close command. ResultWindowBuilderInEvent201509GetResultResponse supplies each step from a
 * server result response. ResultWindow itself is a panel whose setters write labels and sprites,
 * whose close button carries an action command, and which rebuilds focus across the list rows and
 * the close button when the list changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Event201509
{
    /*
     * ResultWindow を作る際は必ず
     * ResultWindowDirector クラスと Builder の組み合わせで作る。
     * 
     * 各画面でどう表示するかは Builder の役目
     */
    /// <summary>
    /// リザルトウィンドウ
    /// </summary>
    public class ResultWindow : UiPanelControl {
        public enum BattleResult
        {
            kLose,
            kWin,
        };

        public static ResultWindow Create()
        {
            // Prefab生成
            GameObject window = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, "EventWindow_Eve2015/CounterWindow/ResultWindow4", false);

            // Returns the ResultWindow component on the new prefab instance, or null if the prefab
            // lacks it.
            return window.GetComponent<ResultWindow>();
        }

        /*
         * プロパティ
         */
        /// <summary>
        /// 右上の＊ボタンのコマンドを設定する。
        /// </summary>
        /// <value>The close button command.</value>
        public System.Action close_button_command{ set{ m_close_button_label.transform.parent.gameObject.GetComponent<ActionCommandComponent>().action = value; } }
        // MonoBehaviour
        protected override void Awake(){
            base.Awake();
            // The close button is the parent of its label; the ActionCommandComponent added here
            // is what close_button_command later writes into, so that setter depends on Awake
            // having run.
            m_close_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>();
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.EVENT201509_RESULT_TITLE);
            m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.OK);
        }
        /*
         * メソッド
         */
        public void SetBattleResult(int battle_result)
        {
            // Only the value 1 counts as a win; any other value shows the lose sprite, which is
            // always set to the opposite of the win sprite.
            m_win_sprite.gameObject.SetActive(battle_result == 1);
            m_lose_sprite.gameObject.SetActive(!m_win_sprite.gameObject.activeSelf);
        }
        public void SetRank(int rank)
        {
            m_rank_label.text = rank.ToString();
        }
        public void SetName(string name)
        {
            m_name_label.text = name;
        }
        public void SetLevel(int level)
        {
            m_level_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT201509_LEVEL), level);
        }
        public void SetKill(int kill)
        {
            m_kill_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EVENT201509_KILL), kill);
        }
        public void SetBattleResultTop10(ResultBar.BarMetaData[] meta_datas)
        {
            // Replacing the list rows changes the focus targets, so focus is rebuilt right after.
            m_bar_list.meta_datas = meta_datas;
            UpdateFocus();
        }

        private void Start() {
            UpdateFocus();
        }
        public override void OnChildClick (GameObject component)
        {
            // Clicks on children without a ButtonCommandComponent are ignored.
            var component_command = component.GetComponent<ButtonCommandComponent>();
            if (component_command != null)
            {
                component_command.Execute();
            }
        }

        public override void OnBackKey() {
            // The back key goes through the same path as a click on the close button.
            OnChildClick(m_close_button_label.transform.parent.gameObject);
        }

        // フォーカス設定
        private void UpdateFocus() {
            // Order matters for HORIZONTAL navigation: list rows come first and the close button
            // last.
            List<GameObject> focusObjs = new List<GameObject>();
            // リストの追加。
            focusObjs.AddRange(m_bar_list.GetFocusObjects());
            // その他ボタンの追加。
            focusObjs.Add(m_close_button_label.transform.parent.gameObject);
            // フォーカス更新
            if (m_focus != null)
            {
                // The earlier focus object is destroyed before a new one is made from the current
                // list, since this runs both from Start and from SetBattleResultTop10.
                Destroy(m_focus.gameObject);
            }
            m_focus = UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, this.gameObject);
        }

        /*
         * フィールド
         */
        [SerializeField] private UILabel m_title_label;
        #region 勝ち、負け
        [SerializeField] private UISprite m_win_sprite;
        [SerializeField] private UISprite m_lose_sprite;
        #endregion
        #region MyInfo
        [SerializeField] private UILabel m_rank_label;
        [SerializeField] private UILabel m_name_label;
        [SerializeField] private UILabel m_level_label;
        [SerializeField] private UILabel m_kill_label;
        #endregion
        [SerializeField] private BarListManager m_bar_list;
        /// <summary>
        /// Its parent object is the close button itself: it holds the command and is the last focus
        /// target.
        /// </summary>
        [SerializeField] private UILabel m_close_button_label;
        // フォーカス
        UIFocusableComponent m_focus;
	}

    /// <summary>
    /// Event201509用のリザルト画面生成クラス。
    /// </summary>
    public class ResultWindowDirector
    {
        /*
         * ResultWindow を作る際は必ず
         * ResultWindowDirector クラスと Builder の組み合わせで作る。
         * 
         * ここでは ResultWindowBuilder に従ってどのような順序で ResultWindow を組み上げるか
         * という部分を実装。省略はしない。
         * 
         * このコードだけ見れば ResultWindow がでかるのか理解できるようにする。
         */

        /*
         * ファクトリーメソッド
         */
        public ResultWindow CreateWindow(ResultWindowBuilder builder)
        {
            // Order is required: CreateWindow must come before every setter, because they write
            // into the window it creates; the window is returned only after the close command is
            // set.
            builder.Init();
            builder.CreateWindow();
            builder.SetBattleResult();
            builder.SetRank();
            builder.SetName();
            builder.SetLevel();
            builder.SetKill();
            builder.SetBattleResultTop10();
            builder.SetCloseButtonCommand();
            return builder.result_window;
        }
    }

    /// <summary>
    /// Event201509のGetResultResponeから、リザルト画面を組み上げる。
    /// </summary>
    public class ResultWindowBuilderInEvent201509GetResultResponse : ResultWindowBuilder
    {
        /*
         * ResultWindowBuilder のそれぞれの処理を実際に実装するクラス
         */
        /// <summary>
        /// Builder が生成する ResultWindow
        /// </summary>
        private ResultWindow m_window;
        /// <summary>
        /// リザルト取得のレスポンス
        /// </summary>
        private Event201509GetResultResponse m_response;
        public ResultWindowBuilderInEvent201509GetResultResponse(Event201509GetResultResponse response)
        {
            // The response is only stored here; the setter steps read it, and they also need
            // CreateWindow to have run first.
            m_response = response;
        }
        /*
         * 
         * ResultWindowBuilder のそれぞれの処理を実際に実装するクラス
         * 
         * 表示の条件があるので、細分化している
         */
        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
        }
        /// <summary>
        /// ウィンドウを作る。
        /// </summary>
        public void CreateWindow()
        {
            m_window = ResultWindow.Create();
        }
        /// <summary>
        /// 勝ち負けを設定
        /// </summary>
        public void SetBattleResult()
        {
        }
        /// <summary>
        /// 自分の順位を設定
        /// </summary>
        public void SetRank()
        {
            // myInfo holds the player's own entry; InfoS holds the list rows.
            m_window.SetRank(m_response.myInfo.rank);
        }
        /// <summary>
        /// 自分の名前を設定
        /// </summary>
        public void SetName()
        {
            m_window.SetName(m_response.myInfo.name);
        }
        /// <summary>
        /// 自分のレベルを設定
        /// </summary>
        public void SetLevel()
        {
            m_window.SetLevel(m_response.myInfo.level);
        }
        /// <summary>
        /// 自分のキル数を設定
        /// </summary>
        public void SetKill()
        {
            m_window.SetKill(m_response.myInfo.kill_cnt);
        }
        /// <summary>
        /// トップ10を設定し、ウィンドウに表示。
        /// </summary>
        public void SetBattleResultTop10()
        {
            // Each response entry maps to the row at the same index, so the loop direction does
            // not change the result; an empty InfoS gives an empty list.
            ResultBar.BarMetaData[] meta_datas = new ResultBar.BarMetaData[m_response.InfoS.Length];
            for (int i = meta_datas.Length - 1; i >= 0; i--)
            {
                meta_datas[i] = new ResultBar.BarMetaData
                {
                    rank = m_response.InfoS[i].rank,
                    name = m_response.InfoS[i].name,
                    level = m_response.InfoS[i].level,
                    kill = m_response.InfoS[i].kill_cnt,
                };
            }
            m_window.SetBattleResultTop10(meta_datas);
        }
        /// <summary>
        /// 閉じるボタンのコマンドを設定
        /// </summary>
        public void SetCloseButtonCommand()
        {
            // Closing destroys the whole window object and restores the main UI that
            // EventController hid before building it.
            m_window.close_button_command = ()=>{
                // ウィンドウを閉じる
                GameObject.Destroy(m_window.gameObject);
                UIManager.MainUIVisible = true;
            };
        }
        /// <summary>
        /// Gets the result window.
        /// </summary>
        /// <value>The result window.</value>
        public ResultWindow result_window { get{ return m_window; } }
    }
}
