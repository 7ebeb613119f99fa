/*
 * Shows the items and amounts from one receive, one line per item, with a fixed title, message and
 * OK label. The creator fills it through SetHarvestResult and may set callback. The OK button and
 * the back key do the same thing: call the callback if one is set, then destroy the window.
 */
using UnityEngine;

namespace GuildRoomField
{
    /// <summary>
    /// ハーベスト結果表示ウィンドウ
    /// </summary>
	public class HarvestResultWindow : UiPanelControl
	{
		// public
        public  static readonly string      kResourcePath   = GameConstants.UI_FIELD_PATH + "GuildRoom/HarvestResultWindow";

		// private(inspector)
		[SerializeField]
		private UILabel			m_title_label;
		[SerializeField]
		private UILabel			m_message_label;
		[SerializeField]
		private UILabel			m_result_label;
		[SerializeField]
		private UILabel			m_ok_button_label;

		// private
        private	System.Action	m_callback;

        /// <summary>
        /// 収穫結果報告
        /// </summary>
        public System.Action callback
        {
            // Optional; a null callback is skipped on close.
            set { m_callback    = value; }
        }
		
        /// <summary>
        /// 初期化
        /// </summary>
		void Start()
		{
			// Only the fixed labels are set here, so a SetHarvestResult call made before Start is
			// not overwritten.
			m_title_label.text		= StringTable.GetStringTable( StringTable.TableData.HARVEST_RESULT_TITLE);

			m_message_label.text	= StringTable.GetStringTable( StringTable.TableData.HARVEST_RESULT_MESSAGE);


			m_ok_button_label.text	= StringTable.GetStringTable( StringTable.TableData.OK_MESSAGE);
		}

        /// <summary>
        /// 収穫結果表示
        /// </summary>
        /// <param name="harvest_items">結果情報</param>
		public void SetHarvestResult( HarvestInfo[] harvest_items)
		{
			string	message		= string.Empty;

            foreach (var p in harvest_items) {
				// Items missing from itemData are skipped, e.g. three entries with one unknown id
				// give two lines.
				ItemElement	itemdata	= GlobalResources.GLOBAL_RESOURCES.itemData.find(p.item_id);
				if (itemdata != null) {
					message += string.Format(StringTable.GetStringTable( StringTable.TableData.HARVEST_RESULT_LABEL),itemdata.jpName,p.amount) + "\n";
				}
            }

			m_result_label.text	= message;
		}

		/// <summary>
		/// 子ボタン押下時コールバック
		/// </summary>
		public override void OnChildClick( GameObject component )
		{
			// The OK button is found as the parent object of its label.
			if (component == m_ok_button_label.transform.parent.gameObject) {
				if (m_callback != null) {
					m_callback();
				}

				Destroy(gameObject);
			}
		}

		/// <summary>
		/// ハードウェアのバックボタン処理
		/// </summary>
		public override void OnBackKey()
		{
			// Same path as OK, so the callback runs whichever way the window is closed.
			if(m_callback != null) {
				m_callback();
			}
			Destroy(gameObject);
		}
    }
}
