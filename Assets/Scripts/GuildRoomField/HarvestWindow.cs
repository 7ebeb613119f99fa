/*
 * Shows one field's state: a title from the seed's name, a list of harvest items with amounts, and
 * a harvest button. Awake puts a ChangeWindowComponent on the button object and SetWindowFactory
 * later gives it its factory, so that call needs Awake to have run. Start adds a
 * UiComponentControl pointing back at this panel, which routes clicks to OnChildClick.
 * OnChildClick runs the ButtonCommandComponent of the clicked object if it has one. The virtual
 * members and protected accessors let subclasses change the texts and focus set.
 */
using UnityEngine;

namespace GuildRoomField
{
    /// <summary>
    /// ハーベスト用：ウィンドウ処理
    /// </summary>
    public class HarvestWindow : UiPanelControl
    {
        // private
        [SerializeField]
        private UILabel         m_title_label;
        [SerializeField]
        private UILabel         m_message_label;
        [SerializeField]
        private UILabel         m_items_label;
        [SerializeField]
        private UILabel         m_harvest_button_label;
        [SerializeField]
        private GameObject      m_scroll_collider;

        protected string title_text { set { m_title_label.text   = value; } }
        protected string message_text { set { m_message_label.text = value; } }

        protected UILabel harvest_button_label { get { return m_harvest_button_label; } }

        /// <summary>
        /// 初期化(Unity)
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Added in Awake so the component exists before SetWindowFactory looks it up with
            // GetComponent; it is given the parent object and 1.
            m_harvest_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(
                    transform.parent.gameObject
                ,   1
                );
        }

        /// <summary>
        ///  ウィンドウファクトリーを設定する
        /// </summary>
        public void SetWindowFactory(IWindowFactory factory)
        {
            // GetComponent finds the component Awake added; before Awake it would find nothing.
            m_harvest_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }

        /// <summary>
        /// 初期化(Unity)
        /// </summary>
        protected virtual void Start()
        {
            // Routes clicks on the button object back to this panel.
            m_harvest_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            // Start overwrites any message set before it; the empty-item text is its first value.
            m_message_label.text    = StringTable.GetStringTable(StringTable.TableData.EMPTEY_ITEM_MESSAGE);

            m_harvest_button_label.text	= StringTable.GetStringTable( StringTable.TableData.HARVEST_SELECT_MESSAGE);
        }

        /// <summary>
        /// シチュエーション設定
        /// </summary>
        public virtual void SetFrameSituation(FrameSituation situation)
        {
            var     seed        = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(situation.seed_id);
            // An unknown seed id leaves the title as it was.
            if (seed != null) {
                //---- 畑の名前
                m_title_label.text  = seed.name;
            }

            //---- アイテム情報
            string  result      = string.Empty;
            // Same line format as HarvestResultWindow; items missing from itemData produce no
            // line.
            foreach( var item in situation.harvest_items) {
                var     itemdata    = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.item_id);
                if (itemdata != null ) {
                    result  += string.Format(StringTable.GetStringTable( StringTable.TableData.HARVEST_RESULT_LABEL),itemdata.jpName ,item.amount) + "\n";
                }
            }
            m_items_label.text = result;
        }

        /// <summary>
        /// ボタンコールバック
        /// </summary>
        public override void OnChildClick(GameObject component)
        {
            var component_control = component.GetComponent<ButtonCommandComponent>();
            // Clicked objects without a ButtonCommandComponent are ignored.
            if (component_control != null) {
                component_control.Execute();
            }
        }

        /// <summary>
        /// フォーカスオブジェクト取得
        /// </summary>
        public virtual GameObject[] GetFocusObjects()
        {
            // Scroll area first, then the harvest button.
            return new GameObject[] {
                m_scroll_collider,
                m_harvest_button_label.transform.parent.gameObject
            };
        }
    }
}
