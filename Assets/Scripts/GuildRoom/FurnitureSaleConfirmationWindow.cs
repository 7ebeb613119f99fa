/*
 * A confirmation panel for selling furniture. Create builds it under the UI root, lists the
 * furniture names, shows the sum of their sale_gp and stores a bool callback. Awake writes a total
 * of 0. Start fills the fixed texts, links both buttons to this panel and builds focus. The sale
 * button reports true; the cancel button and the back key report false. All three destroy the
 * window after calling the callback, and each tolerates a null callback.
 */
using System;
using UnityEngine;

namespace GuildRoom {
    /// <summary>
    /// 家具売却確認ウィンドウ
    /// </summary>
    public class FurnitureSaleConfirmationWindow : UiPanelControl {

        public static readonly string kResourcePath = "UI/Prefabs/GuildRoom/99_furniture_list_introduce";

        #region フィールド

        /// <summary>タイトル・"売却"と言う文言のラベル</summary>
        [SerializeField]
        private UILabel m_title_label;

        /// <summary>文言・作品を売却のラベル</summary>
        [SerializeField]
        private UILabel m_sale_furniture_label;

        /// <summary>家具名のラベル</summary>
        [SerializeField]
        private UILabel m_furnitures_label;

        /// <summary>グッドピース合計のラベル</summary>
        [SerializeField]
        private UILabel m_total_label;

        /// <summary>グッドピース合計の数値のラベル</summary>
        [SerializeField]
        private UILabel m_total_value_label;

        /// <summary>警告文言・この家具は～のラベル</summary>
        [SerializeField]
        private UILabel m_message_label;

        /// <summary>売却する事を決定するボタンのテキスト</summary>
        [SerializeField]
        private UILabel m_sale_button_label;

        /// <summary>売却を止めるボタンのテキスト</summary>
        [SerializeField]
        private UILabel m_cancel_button_label;

        /// <summary>スクロールビューのドラッグコライダー</summary>
        [SerializeField]
        private GameObject m_scroll_collider;

        /// <summary>フォーカスオブジェクト</summary>
        private UIFocusableComponent m_focus;

        /// <summary>選択結果コールバック</summary>
        private Action<bool> m_call_back;

        #endregion

        /// <summary>
        /// ウィンドウの生成
        /// </summary>
        /// <param name="dst">選択結果コールバック</param>
        /// <param name="furnitures">売却する家具情報</param>
        /// <returns>生成したウィンドウ</returns>
        public static FurnitureSaleConfirmationWindow Create(Action<bool> dst, Furniture[] furnitures) {
            // CreateUi's result is expected to carry a FurnitureSaleConfirmationWindow; if it does
            // not, GetComponent returns null and the next line throws.
            FurnitureSaleConfirmationWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, kResourcePath, false).GetComponent<FurnitureSaleConfirmationWindow>();
            window.SetFurnitures(furnitures);
            // The callback is set after SetFurnitures, so the two may be set in either order; it
            // is only read when a button or the back key is used.
            window.call_back = dst;
            return window;
        }

        #region プロパティ
        /// <summary>
        /// 選択結果コールバックの設定
        /// </summary>
        public Action<bool> call_back {
            set{this.m_call_back = value;}
        }

        /// <summary>家具名のテキストを設定</summary>
        protected string furnitures_label_text {
            set { this.m_furnitures_label.text = value; }
        }

        /// <summary>グッドピース合計値のテキストを設定</summary>
        protected string total_value_label_text {
            set { this.m_total_value_label.text = value; }
        }

        #endregion

        /// <summary>
        /// Awake
        /// </summary>
        protected override void Awake(){
            // base.Awake runs first, and the total label is then given the same format string that
            // SetFurnitures uses, with 0.
            base.Awake();

            // 画面処理外でテキストを設定
            this.m_total_value_label.text = string.Format(
                StringTable.GetStringTable(StringTable.TableData.GUILD_FURNITURE_SALE_VOTE_UI_02), 0);
        }

        /// <summary>
        /// 家具の表示
        /// </summary>
        /// <param name="Furnitures">表示する家具情報</param>
        public virtual void SetFurnitures(Furniture[] Furnitures)
        {
            // Example: two furniture with sale_gp 100 and 250, plus one whose furniture_element is
            // null, give a total of 350 and the names "A\nB\n", including the trailing newline. An
            // empty array gives 0 and an empty name list, and a null array throws in the foreach.
            int gp = 0;
            string names = string.Empty;

            foreach(var furniture in Furnitures){
                FurnitureElement element = furniture.furniture_element;

                // 設定のミスなどに備えて、データがあるかないか確認
                if(element == null){
                    // A furniture without element data is left out of both the name list and the
                    // total.
                    continue;
                }

                // The total is summed as an int, with no range check.
                gp += element.sale_gp;
                names = names + element.name + "\n";
            }

            this.m_total_value_label.text = string.Format(
                StringTable.GetStringTable(StringTable.TableData.GUILD_FURNITURE_SALE_VOTE_UI_02), gp);
            this.m_furnitures_label.text = names;
        }

        void Start(){
            // Both buttons' parent objects are linked to this panel, and OnChildClick compares
            // against those same parent objects.
            this.m_sale_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            this.m_cancel_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            // タイトル
            this.m_title_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_FURNITURE_SALE);

            // 本文
            this.m_sale_furniture_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_FURNITURE_SALE_VOTE_UI_04);

            // 売却すると貴方の
            this.m_total_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_FURNITURE_SALE_VOTE_UI_03);

            // Focus is built before the remaining labels are filled; it depends only on the
            // objects, not on their text.
            this.UpdateFocusObjects();

            // 売却評議会に提案する
            this.m_sale_button_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_FURNITURE_SALE_VOTE_UI_05);

            // この家具はレイアウト上分解出来ません　～
            this.m_message_label.text = StringTable.GetStringTable(StringTable.TableData.GUILD_FURNITURE_SALE_VOTE_UI_06);

            // キャンセル
            this.m_cancel_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);
        }

        public override void OnChildClick(GameObject component) {
            // Only the parents of the sale and cancel labels are handled; clicks on any other
            // child do nothing.
            if(component == this.m_sale_button_label.transform.parent.gameObject) {
                if(this.m_call_back != null) {
                    // The argument repeats the outer test, so it is always true in this branch.
                    this.m_call_back.Invoke(
                        component == this.m_sale_button_label.transform.parent.gameObject
                    );
                }
                // Destroy takes effect at the end of the frame, after the callback has returned.
                UnityEngine.Object.Destroy(this.gameObject);
            }
            else if(component == this.m_cancel_button_label.transform.parent.gameObject) {
                if(this.m_call_back != null) {
                    // Cancel reports false and then closes the window, just as the back key does.
                    this.m_call_back.Invoke(false);
                }
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// バックキー
        /// </summary>
        public override void OnBackKey() {
            // 売却しないに設定して終了
            if(this.m_call_back != null) {
                // The back key counts as not selling: false is reported, then the window is
                // destroyed.
                this.m_call_back.Invoke(false);
            } 
			UnityEngine.Object.Destroy(this.gameObject);
        }

        /// <summary>
        /// フォーカス設定
        /// </summary>
        private void UpdateFocusObjects() {
            // Vertical focus order: scroll area, then the sale button, then the cancel button.
            GameObject[] objects = new GameObject[] { this.m_scroll_collider,
                this.m_sale_button_label.transform.parent.gameObject,
                this.m_cancel_button_label.transform.parent.gameObject };

            if(this.m_focus != null) {
                // UpdateFocusObjects is only called from Start here, so m_focus is still null at
                // that point; the check guards any later call.
                UnityEngine.Object.DestroyImmediate(this.m_focus.gameObject);
            }

            this.m_focus = UIFocusableComponent.CreateAndSetFocus(objects, UIFocusableComponent.OperationMode.Vertical, this.gameObject);
        }
    }
}
