/*
 * A purchase dialog for the item that opens a quest. Create instantiates the prefab and calls
 * Init. Init stores the result callback, takes the item number from the quest element, sets the
 * quest-open situation and starts the base InfoUpdate coroutine. On purchase, the dialog hides
 * itself and opens a confirm window. That window's answer maps YES, NO and anything else to
 * BUY_YES, BUY_NO and BUY_CLOSE, and the dialog is destroyed in each case.
 */
using System;
using UnityEngine;

public class QuestOpenItemBuyDialog : IndividualWebItemBuyDialog {

	QuestElement m_questElement;

	public static QuestOpenItemBuyDialog Create(
		Action<GameConstants.WindowResult> 	res,
		QuestElement						_questElement )
	{
		GameObject obj	= CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "QuestOpenItemBuyDialog" );
		QuestOpenItemBuyDialog component	= obj.GetComponent<QuestOpenItemBuyDialog>();

		component.Init( res, _questElement );

		return component;
	}
	
	protected void Init(
		Action<GameConstants.WindowResult> 	res,
		QuestElement						_questElement )
	{
		m_Result		= res;

		m_questElement	= _questElement;

		this.transform.localPosition = new Vector3( 0, 0, -5 );
		
		m_ItemNo		=	m_questElement.open_item_id;
		SetStuetion( IndividualWebItemBuyDialog.ProductSituationCodeType.quest_open );
		StartCoroutine( InfoUpdate() );
	}

	protected override void ItemBuyEnterExec()
	{
		// The dialog is hidden rather than destroyed, so the callback below can still reach
		// m_Result and gameObject when the answer arrives.
		this.gameObject.SetActive( false );

		SecondJobChangeUnlockItemBuyEnterWindow.Create( new Action<GameConstants.WindowResult>(
			( (GameConstants.WindowResult res) => {
				
				// Destroy takes effect at the end of the frame, so calling m_Result before or
				// after it makes no difference to the object still existing during the callback.
				if( res == GameConstants.WindowResult.YES )
				{
					m_Result( GameConstants.WindowResult.BUY_YES );
					Destroy( gameObject );
				}
				else if( res == GameConstants.WindowResult.NO )
				{
					Destroy( gameObject );
					m_Result( GameConstants.WindowResult.BUY_NO );
				}
				else
				{
					Destroy( gameObject );
					m_Result( GameConstants.WindowResult.BUY_CLOSE );
				}
			} )),m_ProductItem.product_id, m_ProductItem.game_id, m_ProductItem);
	}
}
