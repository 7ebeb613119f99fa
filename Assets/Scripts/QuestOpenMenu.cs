/*
 * Handles the unlock step for a quest that needs an open item. It finds the quest's open item
 * number in a constant list, then checks whether the player holds that item: first any General
 * mail carrying it is claimed, then the inventory bag is scanned. If the item is held, a yes/no
 * dialog asks to consume it; otherwise a purchase dialog is shown. After a purchase, the check
 * runs again. The outcomes go through WindowClose, which passes a flag and the item's unique
 * number to the caller and destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class QuestOpenMenu : MonoBehaviour
{
    private QuestElement            m_questElement;
    /// <summary>
    /// Stays 0 unless a check finds the item in the bag; it is passed to the callback on close.
    /// </summary>
    private long                    m_open_itemUniqueNo = 0;
    private System.Action<bool, long>     m_Result;
    private InventoryListResponsePacket.Bag[] Bag{                                    
                                    get { return QuestOrderCategoryMenu.instance.Bag; }
                                }
    private InventoryListResponsePacket.Bag[] Garage{
                                    get { return QuestOrderCategoryMenu.instance.Garage; }
                                 }

	/// <summary>
	/// Stores the callback and quest on the new window. Start runs later, so both are set before
	/// InitInfo reads them.
	/// </summary>
	public static QuestOpenMenu Create(System.Action<bool, long> in_result, QuestElement _questElement) {

        var windowObject    = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "QuestOpen");
        var instance        = windowObject.GetComponent<QuestOpenMenu>();
        instance.m_Result   = in_result;
        instance.m_questElement = _questElement;

        return instance;

    }


	void Start () {
        StartCoroutine(InitInfo());
	}

    private IEnumerator InitInfo()
    {
        //--「合言葉（オープンアイテム）」の設定
        int itemNo = 0;
        var constlist = GlobalResources.GLOBAL_RESOURCES.constData.FindList(GameConstants.QUEST_OPEN_ITEM);
        foreach (ConstElement res in constlist)
        {
            // The first value of each constant entry is parsed as an item number, and int.Parse
            // throws if it is not numeric. If no entry matches the quest's open_item_id, itemNo
            // stays 0.
            if (m_questElement.open_item_id != int.Parse(res.value[0])) continue;
            itemNo = int.Parse(res.value[0]);
            break;
        }

        // When itemNo is 0, the else branch closes the window with false.
        if (itemNo > 0) {
            var itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
            var data = itemData.find(itemNo);
            bool isHaveItem = false;    //--bool変数 : 最終的に入手数を判定するための値
            // Yielding waits for the check coroutine to finish, so isHaveItem and the unique
            // number are set before they are tested.
            yield return CheckHaveOpenItem(
                (res, uid) =>
                {
                    isHaveItem                  = res;
                    m_open_itemUniqueNo         = uid;
                },
                itemNo // アイテムNo
            );
            if (isHaveItem) {
                YesNoExec.Create(
                    (bool yes) =>
                    {
                        if(yes) {
                            WindowClose(true);
                        } else {
                            WindowClose(false);
                        }
                    },
                    StringTable.GetStringTable( StringTable.TableData.ItemConsumeLack ),
                    StringTable.GetStringTable(StringTable.TableData.QuestOpenConsumeItem) + "「" + data.jpName,
                    true
                );
            } else {
                QuestOpenItemBuyDialog.Create(
                    res =>
                    {
                        // OK or BUY_YES re-checks holdings and closes with that result. Receive,
                        // Yes, BUY_NO and BUY_CLOSE close with false. Any other result leaves the
                        // window open.
                        if( res == GameConstants.WindowResult.OK || res == GameConstants.WindowResult.BUY_YES ) {
                            StartCoroutine(CheckHaveOpenItem(
                                (have_item, uid) =>
                                {
                                    m_open_itemUniqueNo    = uid;
                                    WindowClose(have_item);
                                },
                                m_questElement.open_item_id
                            ));
                        } else if( res == GameConstants.WindowResult.Receive){
                            WindowClose(false);
                        } else if( res == GameConstants.WindowResult.Yes
                                || res == GameConstants.WindowResult.BUY_NO
                                || res == GameConstants.WindowResult.BUY_CLOSE) {
                            WindowClose(false);
                        }
                    },
                    m_questElement
                );
            }
        }
        else
        {
            WindowClose(false);
            yield break;
        }
        yield break;

    }
	void WindowClose(bool b){

        // The callback runs before Destroy.
        m_Result.Invoke(b, m_open_itemUniqueNo);
        Destroy( gameObject );

    }

#region other
    /// <summary>
    /// Shows a connecting dialog and loads General mail, then takes the first mail with an
    /// attachment of itemNo. It fetches the inventory and reports (true, uniqueNo) for the first
    /// bag entry with itemNo, or (false, 0) if there is none.
    /// </summary>
    private IEnumerator CheckHaveOpenItem(System.Action<bool, long> result, int itemNo)
    {
        bool inBag = false;
        long itemUniqueNo = 0;
        MailInfo? mailInfo = null;

        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.MailLoadListStart(
            (dst) =>
            {
                foreach(MailInfo res in dst)
                {
                    if (res.appended_item_count <= 0) continue;
                    if (res.appended_item_no != itemNo) continue;
                    mailInfo = res;
                    break;
                }
            }, MailGroup.General
        );

        if ( mailInfo.HasValue ) {
            // Claiming one attached item before fetching the inventory lets an item delivered by
            // mail be found in the bag. The claim's result is ignored.
            yield return CommonApi.MailGainItemStart(
                res =>
                {
                }, MailGroup.General, mailInfo.Value.mail_no, 1
            );
        }

        yield return CommonApi.GetInventoryItemListStart(
            res =>
            {       
                foreach( var in_bag in res.inBag)
                {
                    if(in_bag.itemNo == itemNo) 
                    {
                        inBag = true;
                        itemUniqueNo = in_bag.itemUniqueNo;
                        break;
                    }
                }
            }
        );

        // The dialog is removed before the result callback runs.
        CommonUtilBase.DeleteConnectDialog();

        if ( inBag ) result.Invoke(true, itemUniqueNo);
        else result.Invoke(false, 0);

    }

#endregion
}
