/*
 * Shows furniture in a category-filtered, paged scroll list beside a status preview and a back
 * button. Awake adds a ChangeWindowComponent to the back button and gives the list a bar command
 * built with the preview; SetWindowFactory and SetBackWindow then fill in that component, so they
 * must run after Awake. Start builds one category filter per FurnitureData.placements entry and
 * registers a list-change handler. SetFurnitures replaces the bars. Start, the list-change handler
 * and both SetFurnitures overloads end in UpdateFocusObjects, which replaces the focus object with
 * a new vertical one over GetFocusObjects' controls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoom {

    /// <summary>家具一覧ウィンドウ</summary>
    public class FurnitureListWindow : UiPanelControl {
        /// <summary>リソースパス</summary>
        public static readonly string kResourcePath = "UI/Prefabs/GuildRoom/02_furniture_list";

        /// <summary>左上タイトルのUILabel</summary>
        [SerializeField]
        private UILabel	m_left_title_label;

        /// <summary>カテゴリーのUILabel</summary>
        [SerializeField]
        private UILabel m_category_label;

        /// <summary>戻るボタン名称のUILabel</summary>
        [SerializeField]
        private UILabel	m_back_button_label;

        /// <summary>家具のスクロールパネル</summary>
        [SerializeField]
        private PullDownBarList			m_scroll_panel;

        /// <summary>ページングコントロールのスクロールパネル</summary>
        [SerializeField]
        private BarPageControl	        m_bar_page_control;

        /// <summary>カテゴリードロップダウン</summary>
        [SerializeField]
        private PullDownListButton		m_pull_down;

        /// <summary>家具のプレビュー</summary>
        [SerializeField]
        private StatusPreviewUI m_status_preview;

        /// <summary>フォーカスオブジェクト</summary>
        private UIFocusableComponent	m_focus;

        /// <summary>
        /// 左上タイトルの文字列
        /// </summary>
        public string left_title_label_text {
            // The setter writes to the label at once and keeps no copy, so there is nothing to
            // read back.
            set { this.m_left_title_label.text = value; }
        }

        /// <summary>
        /// 戻るボタンのラベルの文字列
        /// </summary>
        public string back_button_label_text {
            set { this.m_back_button_label.text = value; }
        }

        /// <summary>
        /// GetFocusObjectsで使用する、ドロップダウンのフォーカスオブジェクトリスト
        /// </summary>
        protected GameObject[] pull_down_focus_objects {
            get { return this.m_pull_down.GetFocusObjList().ToArray(); }
        }

        /// <summary>
        /// GetFocusObjectsで使用する、スクロールパネルのフォーカスオブジェクトリスト
        /// </summary>
        protected GameObject[] scroll_panel_focus_objects {
            get { return this.m_scroll_panel.GetFocusObjects(); }
        }

        /// <summary>
        /// GetFocusObjectsで使用する、ページコントロールバーのフォーカスオブジェクトリスト
        /// </summary>
        protected GameObject[] bar_page_control_focus_objects {
            get { return this.m_bar_page_control.GetFocusObjList().ToArray(); }
        }

        /// <summary>
        /// GetFocusObjectsで使用する、戻るボタンのオブジェクト
        /// </summary>
        protected GameObject back_button {
            // The back button is taken to be the label's direct parent; if the label is moved
            // elsewhere in the hierarchy, the ChangeWindowComponent lookups, the back-key command
            // and the focus target will all resolve to the wrong object.
            get { return this.m_back_button_label.transform.parent.gameObject; }
        }

        /// <summary>
        /// GetFocusObjectsで使用する、プレビューのフォーカスオブジェクトリスト
        /// </summary>
        protected GameObject[] status_preview_focus_objects {
            get { return this.m_status_preview.GetFocusObjects(); }
        }

        /// <summary>
        /// ドロップダウンバー
        /// </summary>
        protected PullDownBarList scroll_panel {
            get { return m_scroll_panel; }
        }

        /// <summary>
        /// ドロップダウン
        /// </summary>
        protected PullDownListButton pull_down {
            get { return m_pull_down; }
        }

        /// <summary>
        /// 家具ステータス表示
        /// </summary>
        protected StatusPreviewUI status_preview {
            get { return this.m_status_preview; }
        }

        /// <summary>
        /// Awake
        /// </summary>
        protected override void Awake()
        {
            // base.Awake runs before any of this panel's own wiring.
            base.Awake();

            // WindowFactoryのセットは家具設置状態に応じてInstantiate時におこなう

            this.m_back_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().window_object = this.gameObject;

            // The list's bar command is given the status preview here, before Start fills the
            // list, so the list and preview are linked before any bar exists.
            this.m_scroll_panel.bar_command = new SelectFurnitureSetStatusPreviewBarCommand(this.m_status_preview);
        }

        /// <summary>
        /// WindowFactoryをセットする
        /// </summary>
        /// <param name="factory">家具設置状態に応じたウィンドウファクトリ</param>
        public void SetWindowFactory(IWindowFactory factory)
        {
            // GetComponent finds the ChangeWindowComponent added in Awake; if Awake has not run
            // yet it returns null and this assignment throws a NullReferenceException.
            this.m_back_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }

        /// <summary>
        /// 遷移先Typeをセットする
        /// </summary>
        /// <param name="window_type">家具設置状態に応じたウィンドウType</param>
        public void SetBackWindow(int window_type){
        
            // Writes to the same component as SetWindowFactory and has the same requirement that
            // Awake ran first.
            this.m_back_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().next_window_type = window_type;
        }

        /// <summary>
        /// Start
        /// </summary>
        protected virtual void Start() {
            // Registers this panel as the back button's panelControll.
            this.m_back_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            this.m_category_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_ARRANGEMENT_FURNITURE_LIST_TITLE_2);

            // Each entry in placements becomes one pull-down filter at the same index, so the
            // pull-down shows its categories in placements order.
            FurnitureData.PlacementInfo[] placement_infos = FurnitureData.placements;

            ScrollBarPagePanel.FilterInfo[] filters = new ScrollBarPagePanel.FilterInfo[placement_infos.Length];

            // The loop runs backwards, but each index is filled on its own, so the order of
            // filling makes no difference.
            for(int i = filters.Length - 1; i >= 0; --i){
                // placement is declared inside the loop body, so each lambda captures its own
                // entry; declaring it outside the loop would make every filter test the category
                // that was assigned last.
                FurnitureData.PlacementInfo placement = placement_infos[i];
                filters[i] = new ScrollBarPagePanel.FilterInfo(){
                    labelText = placement.name,
                    condition = (obj) => {return FurnitureBar.CategoryFilter(obj, (byte)placement.category);}
                };
            }

            this.m_scroll_panel.PullDownInit(filters);
            // Whenever the shown list changes, the first bar is clicked, the scroll position goes
            // back to the top and focus is rebuilt, because the set of bar objects may have
            // changed.
            this.m_scroll_panel.list_chagne_event = (() => {
                this.m_scroll_panel.FirstBarClick();
                this.m_scroll_panel.ScrollReset();
                this.UpdateFocusObjects();
            });
            this.m_scroll_panel.ExecuteCallBack();

            // Focus is built once more here, after setup, over the controls as they now stand.
            this.UpdateFocusObjects();
        }

        /// <summary>
        /// 家具の設置.
        /// </summary>
        /// <param name = "furnitures">表示する家具情報</param>
        public void SetFurnitures(Furniture[] furnitures) {
            // Each furniture is wrapped with is_arranged false. A null array throws here, unlike
            // the other overload; an empty array gives an empty list.
            FurnitureBar.BarMetaData[] bar_meta_datas = new FurnitureBar.BarMetaData[furnitures.Length];

            for(int i = bar_meta_datas.Length - 1; i >= 0; --i){
                bar_meta_datas[i] = new FurnitureBar.BarMetaData(){
                    furniture = furnitures[i],
                    is_arranged = false
                };
            }

            this.m_scroll_panel.meta_datas = bar_meta_datas;
            // The first bar is clicked after the data is replaced, and focus is then rebuilt
            // because the bar objects may differ.
            this.m_scroll_panel.FirstBarClick();
            this.UpdateFocusObjects();
        }

        /// <summary>
        /// 家具の設置.
		/// スクロールパネル設定後に実行してください
        /// </summary>
        /// <param name = "meta_datas">表示する家具情報</param>
        public void SetFurnitures(FurnitureBar.BarMetaData[] meta_datas) {
            // Null is treated as an empty list, so the panel is cleared instead of failing.
            if(meta_datas == null){
                meta_datas = new FurnitureBar.BarMetaData[0];
            }

            this.m_scroll_panel.meta_datas = meta_datas;
            this.m_scroll_panel.FirstBarClick();

            this.UpdateFocusObjects();
        }

        /// <summary>
        /// 子オブジェクトのクリック処理
        /// </summary>
        public override void OnChildClick(GameObject component) {
            // Clicks on children without a ButtonCommandComponent are ignored.
            ButtonCommandComponent button = component.GetComponent< ButtonCommandComponent >();

            if(button != null){
                button.Execute();
            }
        }

        /// <summary>
        /// バックキー押下時の処理
        /// </summary>
        public override void OnBackKey() {
            // The back key runs the command on the back button itself; if that object has no
            // ButtonCommandComponent, GetComponent returns null and this call throws.
            this.m_back_button_label.transform.parent.gameObject.GetComponent< ButtonCommandComponent >().Execute();
        }

        /// <summary>
        /// フォーカスオブジェクトの更新
        /// </summary>
        private void UpdateFocusObjects() {
            // The new list is collected before the old focus object is destroyed.
            GameObject[] objects = this.GetFocusObjects();
            if(this.m_focus != null){
                // DestroyImmediate removes the old focus object now; Destroy would wait until the
                // end of the frame, leaving two focus objects alive while the new one is created.
                UnityEngine.Object.DestroyImmediate(this.m_focus.gameObject);
            }
            this.m_focus = UIFocusableComponent.CreateAndSetFocus(objects, UIFocusableComponent.OperationMode.Vertical, this.gameObject);
        }

        /// <summary>
        /// フォーカスオブジェクトの取得
        /// </summary>
        /// <returns>フォーカスオブジェクトの配列</returns>
        protected virtual GameObject[] GetFocusObjects() {
            // Vertical focus follows this order: pull-down, bars, page control, back button,
            // preview. The method is virtual, and the protected properties above expose the same
            // pieces so that an override can change the order.
            List< GameObject > focus_objects = new List< GameObject >();

            focus_objects.AddRange(this.m_pull_down.GetFocusObjList().ToArray());
            focus_objects.AddRange(this.m_scroll_panel.GetFocusObjects());
			focus_objects.AddRange(this.m_bar_page_control.GetFocusObjList().ToArray());
            focus_objects.Add(this.back_button);
            focus_objects.AddRange(this.m_status_preview.GetFocusObjects());

            return focus_objects.ToArray();
        }
    }
}
