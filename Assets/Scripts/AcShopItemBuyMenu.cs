/*
 * Runs a check-then-buy flow for one item. When Start runs, it moves any matching item out of the
 * shop storage mail group and then looks for that item in the inventory. If the item is found, the
 * menu reports success at once. If not, it asks a yes/no question, and a yes opens the purchase
 * dialog, whose OTHER result runs the check again. Each finished path goes through WindowClose,
 * which passes the result and the last bag to the callback given to Create and then destroys the
 * menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcShopItemBuyMenu : MonoBehaviour
{
	int m_item_no;

	/// <summary>
	/// Takes (item found, bag). Create sets it and WindowClose invokes it.
	/// </summary>
	System.Action<bool,InventoryListResponsePacket.Bag>  m_Result = null;

    /// <summary>
    /// Holds the bag from the latest CheckHaveOpenItem call, or a default Bag when nothing matched.
    /// </summary>
    InventoryListResponsePacket.Bag m_use_bag;
	IndividualWebItemBuyDialog.ProductSituationCodeType m_situationCodeType = IndividualWebItemBuyDialog.ProductSituationCodeType.ADD_FRIEND;
    string m_isHavedItemTitle = string.Empty;

	/// <summary>
	/// Creates the prefab under the UI root and fills the fields before Start, so the coroutine
	/// reads these values.
	/// </summary>
	public static AcShopItemBuyMenu Create(System.Action<bool,InventoryListResponsePacket.Bag> in_result,int item_no,IndividualWebItemBuyDialog.ProductSituationCodeType _situationCodeType,string isHavedItemTitle)
	{
		AcShopItemBuyMenu menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,"AcShopItemBuyMenu").GetComponent<AcShopItemBuyMenu>();
		
		menu.m_Result = in_result;
		menu.m_item_no = item_no;
		menu.m_situationCodeType = _situationCodeType;
        menu.m_isHavedItemTitle = isHavedItemTitle;
        return menu;
	}
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(InitInfo());
	}
	
	IEnumerator InitInfo()
	{
		var itemNo = this.m_item_no;
		bool isHaveItem = false;
		// The nested coroutine finishes before execution continues, so isHaveItem and m_use_bag
		// are already set when tested below.
		yield return CheckHaveOpenItem((bool res , InventoryListResponsePacket.Bag bag) =>
			{
				isHaveItem = res;
				m_use_bag = bag;
			},itemNo);

		// An item number of zero or less closes with false, even though the check above has
		// already run.
		if(itemNo > 0)
		{
			if(isHaveItem)
			{
			    WindowClose (true);
			}else
			{
				//アイテムを所持していない時は、購入方法を問う
				var itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
                // A no closes with false, and a yes opens the purchase dialog for the same item
                // number.
                YesNoExec.Create((bool res) =>
                    {
                        if(res)
                        {
                            AcShopItemBuyDialog.Create((GameConstants.WindowResult res2)=>
                                {
                                    // YES reports false, along with the bag kept from the first
                                    // check.
                                    if(res2 == GameConstants.WindowResult.YES)
                                    {
                                        WindowClose(false);
                                    }

                                    if(res2 == GameConstants.WindowResult.OTHER)
                                    {
                                        //チケットで支払う
                                        StartCoroutine(CheckHaveOpenItem((bool have_item,InventoryListResponsePacket.Bag bag) => 
                                            {
                                                m_use_bag = bag;
                                                WindowClose(have_item);
                                            },itemNo));
                                    }
                                },m_situationCodeType,itemNo);
                        }else
                        {
                            WindowClose(false);
                        }
                    },m_isHavedItemTitle,StringTable.GetStringTable(StringTable.TableData.COMMON)+Module.gwl<string>(3890426273u)+itemData.jpName, true);
			}
		}else
		{
			WindowClose(false);
		}
	}

	void WindowClose(bool b)
	{
		// The callback receives m_use_bag as it was last set, and then the menu object is
		// destroyed.
		m_Result.Invoke(b,m_use_bag);
		GameObject.Destroy (gameObject);
	}


	/// <summary>
	/// Shows the connect dialog while it claims a matching storage mail and scans the inventory,
	/// then removes the dialog before invoking result.
	/// </summary>
	IEnumerator CheckHaveOpenItem(System.Action<bool,InventoryListResponsePacket.Bag> result ,int itemNo)
	{
		CommonUtilBase.CreateConnectDialog ();
        MailInfo? mailInfo = null;
		
		yield return CommonApi.MailLoadListStart((MailInfo[] dst)=>
			{
                for (int i = 0; i < dst.Length; i++)
                {
                    var mail = dst[i];
                        // If several mails match, the last one in the list is kept.
                        if(mail.appended_item_count > 0 && mail.appended_item_no == itemNo)
                        {
                                mailInfo = mail;
                        }
                }
			},MailGroup.STORAGE_SHOP);

		if (mailInfo != null) {

			// Claims one item from that mail and ignores the response, because only the inventory
			// scan decides the result.
			yield return CommonApi.MailGainItemStart (res => {}, MailGroup.STORAGE_SHOP,((MailInfo)mailInfo).mail_no,1);
		}

		bool inBag=false;
		// Stays a default Bag if no entry matches, and a later match overwrites an earlier one.
		InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
		yield return CommonApi.GetInventoryItemListStart ((InventoryListResponsePacket arg1) =>
			{
                for (int i = 0; i < arg1.inBag.Length; i++)
                {
                        var item = arg1.inBag[i];
                        if(item.itemNo == itemNo)
                        {
                        inBag = true;
                        bag = item;
                        }
                }
			});

		CommonUtilBase.DeleteConnectDialog ();
		result.Invoke(inBag,bag);
	}
}
