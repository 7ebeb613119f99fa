/*
 * Lists the items the harvest manager reports as receivable in the paged list inherited from
 * ChallengeDungeonRewardBoxWindow, and receives them one at a time or all at once. Both setters
 * must be used before the window runs, because InfoUpdate, SelectExec and AcceptAllTask all read
 * the manager and the bag window. Picking an item records it on the manager and hides this window
 * and the bag window behind a confirmation window. A refresh of both follows only on OK. The
 * all-items button calls the manager's AcceptAll, then shows either a failure message or a
 * HarvestResultWindow.
 */
using System.Collections;
using UnityEngine;

namespace GuildRoomField
{
    /// <summary>
    /// ハーベスト用：アイテム選択ウィンドウクラス
    /// </summary>
    public class HarvestItemSelectWindow : ChallengeDungeonRewardBoxWindow
    {
        public static readonly string kResourcePath = string.Empty;

        /// <summary>
        /// Held with its own type so SetActive, Init and CloseWindow can be called on it; the
        /// setter also hands the same object to the base class as cd_reward_bag.
        /// </summary>
        private HarvestItemSelectBagWindow m_harvest_item_select_bag_window;
        private IHarvestManager m_harvest_manager;

        /// <summary>
        /// 子ウィンドウ設定
        /// </summary>
        public HarvestItemSelectBagWindow harvest_item_select_bag_window
        {
            set {
            m_harvest_item_select_bag_window = value;
            cd_reward_bag   = value;
      }
        }

        /// <summary>
        /// ハーベトマネージャー設定
        /// </summary>
        public IHarvestManager harvest_manager
        {
            set { m_harvest_manager = value; }
        }

        /// <summary>
        /// リスト空かどうかを返す
        /// </summary>
        public bool is_empty
        {
            // True both before InfoUpdate has filled box_items and when the manager returns an
            // empty list.
            get { return box_items==null || box_items.Length == 0; }
        }


        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Set after base.Awake so the harvest title is the value left in place.
            title_text	               = StringTable.GetStringTable(StringTable.TableData.HARVEST_SELECT_MESSAGE);
        }

        /// <summary>
        /// ボタン情報取得
        /// </summary>
        protected override IEnumerator InfoUpdate()
        {
            // Re-read on every call, so a refresh after a receive shows the manager's current
            // list.
            box_items	 = m_harvest_manager.accept_items;

            // The page count is recomputed before redrawing, so NowPage is drawn against the new
            // list length.
            UpdateMaxPage();

            UpdateBar(bar_page_control.NowPage);

            yield break;
        }

        /// <summary>
        /// 選択実効
        /// </summary>
        protected override void SelectExec(CatalogItemInfo in_item)
        {
            // An item_no of zero or below is ignored: no request is stored and both windows stay
            // visible.
            if (in_item.item_no <= 0) {
                return;
            }

            // Stored before the confirmation opens, since that window is handed the same manager.
            m_harvest_manager.accept_request_item	= in_item;

            m_harvest_item_select_bag_window.gameObject.SetActive(false);
            base.gameObject.SetActive(false);

            // The close callback re-shows both windows for any result; the confirmation is created
            // under this window's parent object.
            HarvestItemSelectAcceptWindow.Create(delegate(GameConstants.WindowResult res)
            {
                m_harvest_item_select_bag_window.gameObject.SetActive(true);
                base.gameObject.SetActive(true);

                // Only OK reloads the list and the bag, so a cancel leaves the shown items
                // unchanged.
                if(res == GameConstants.WindowResult.OK) {
                    StartCoroutine(InfoUpdate());
                    StartCoroutine(m_harvest_item_select_bag_window.Init());
                }
            }, in_item, m_harvest_manager, transform.parent.gameObject );
        }

       /// <summary>
		/// 子ウォンドボタンコールバック
		/// </summary>
		public override void OnChildClick( GameObject component )
		{
			string	name	= component.name;
			// Only a child named exactly "AllItemselectButton" reacts; other children do nothing
			// here.
			if (name == "AllItemselectButton") {
				AcceptAllTask();
			}
		}

        /// <summary>
        /// 全ての収穫品を受け取る
        /// </summary>
        private void AcceptAllTask()
		{
            m_harvest_manager.AcceptAll(delegate(CatalogItemInfo[] success_items ,CatalogItemInfo[] failure_items)
				{
                    // One failed item is enough to take this branch, even when other items
                    // succeeded; then no result window opens and the quest panel is not updated.
                    if( failure_items.Length > 0){
                        // 全て取得できなかった
                        OKWindowWithMultiMessage.Create(delegate
                        {
                            m_harvest_item_select_bag_window.gameObject.SetActive(true);
                            gameObject.SetActive(true);

						    StartCoroutine(InfoUpdate());
						    StartCoroutine(m_harvest_item_select_bag_window.Init());
                        }
						    ,	StringTable.GetStringTable( StringTable.TableData.HARVEST_ALL_RECEIVE_TITLE)
						    ,	StringTable.GetStringTable( StringTable.TableData.HARVEST_ALL_RECEIVE_ACCEPT)
					        );

					    // Hidden right after the message opens; its close callback shows both
					    // windows again and reloads them.
					    m_harvest_item_select_bag_window.gameObject.SetActive(false);
					    gameObject.SetActive(false);
                        return;
                    }

                    //---- 受取成功
                    var     window  = CommonApiBase.CreateUi(
                                            transform.parent.gameObject
                                        ,   GameConstants.UI_ROOT_PATH
                                        ,   HarvestResultWindow.kResourcePath
						                ,	false
						                ).GetComponent<HarvestResultWindow>();
                    //
                    var     result  = new HarvestInfo[success_items.Length];
                    //
					for(int i = result.Length-1 ; i >= 0 ; --i ) {
                        // Each result entry keeps the index of its success item, so the reverse
                        // loop still fills the array in order, e.g. two successes give result[1]
                        // then result[0].
                        result[i]	= new HarvestInfo(){ item_id= success_items[i].item_no , amount = success_items[i].item_amount };
                        QuestInfoPanelManager.Instance.SetTargetItemInfo( result[i].item_id , result[i].amount );
			            QuestInfoPanelManager.Instance.UpdateLabelText();
                    }
                    //
                    window.SetHarvestResult( result );
                    //
                    window.callback  = delegate {
                        // Closing the result closes the bag window; nothing here shows this window
                        // again.
                        m_harvest_item_select_bag_window.CloseWindow();
                    };

					m_harvest_item_select_bag_window.gameObject.SetActive(false);
					gameObject.SetActive(false);
				}
			);
		}
    }
}
