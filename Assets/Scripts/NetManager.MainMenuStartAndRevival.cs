/*
 * Coroutines that run the network flows after the main menu and after a player's death.
 * MainMenuStart fetches the home field and falls back to the lobby field when none is set.
 * ShowReturnHomeOrRevivalDialogAsync waits for login and shop/mypage loading to finish and gathers
 * candidate items. It then shows the dialog and sends a dead-return request based on the choice.
 * Login clears the dialog and reconnects, and ReserveAsyncProcessQueue runs queued coroutines one
 * after another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class NetManager : MonoBehaviour {
	IEnumerator MainMenuStart ( Action result )
	{
		yield return CommonApi.GetHomeInfoStart(( res1, res2 ) =>
		{
			homeFieldNo = res1;
		});

		// A zero or negative home field means none is set. The lobby change is requested without
		// waiting for its reply, and homeFieldNo is set locally straight away.
		if ( homeFieldNo <= 0 )
		{
			CommonApi.ChangeHomeStart( ( obj ) => { }, FieldSpecialInfo.SystemFieldLoby.fieldId, 1 );

			homeFieldNo = FieldSpecialInfo.SystemFieldLoby.fieldId;
		}

		result();
	}
	private class ShowReturnHomeOrRevivalDialogResult
	{
		public List<InventoryListResponsePacket.Bag> revivalItems;
		public InventoryListResponsePacket.Bag? defaultSelectBag;
		public ReturnType? type;
		/// <summary>
		/// Passed to the dialog as its callback. type stays null if no choice is reported.
		/// </summary>
		public void OnFinishSelectType (ReturnType? res)
		{
			this.type = res;
		}
	}
	
	private IEnumerator ShowReturnHomeOrRevivalDialogAsync ()
	{
		// The holder object lets the lambda callbacks store results that are read after later
		// yields.
		var data = new ShowReturnHomeOrRevivalDialogResult ();

		if ( returnHomeDialog != null )
		{
			UnityEngine.Object.DestroyImmediate( returnHomeDialog.gameObject, true );
			returnHomeDialog = null;
		}

		if ( isLoginProgress )
		{
			yield return new WaitUntil (() => !isLoginProgress);
		}

		if ( isAcShopReading || isMypageReading )
		{
			yield return new WaitUntil (() => !isAcShopReading && !isMypageReading);
		}

		if (isLogin) {
			data.revivalItems = new List <InventoryListResponsePacket.Bag> ();
			data.defaultSelectBag = null;
			FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.find( NetManager.inst.channelFieldNo );

			if ( CheckPvPField( NetManager.inst.channelFieldNo ) == false)
			{
				if ( fieldElement.is_revive)
				{
					//ホームに戻れるアイテムを探す
					yield return ExchangePacket<InventoryListResponsePacket> (res => {
						if ( res != null ) {
							ItemElement usingItem = null;
							var bags = res.inBag;
							for ( int i = 0; i < bags.Length; i++ ) {
								var bag = bags[i];
								var item = GlobalResources.GLOBAL_RESOURCES.itemData.find ( bag.itemNo );
								if ( item == null ) {
									continue;
								}
								// Bags with sub-kind 24 are collected. The default is the one with
								// the lowest itemLv: levels 3, 1, 2 give the level 1 bag, and on a
								// tie the first bag is kept.
								if ( item.itemsubKind == 24 ) {
									data.revivalItems.Add ( bag );
									if ( usingItem != null ) {
										if ( usingItem.itemLv > item.itemLv ) {
											usingItem = item;
											data.defaultSelectBag = bag;
										}
									} else {
										usingItem = item;
										data.defaultSelectBag = bag;
									}
								}
							}
						}
					}, new InventoryListRequestPacket ());
				}
			}

			data.type = null;

			yield return ShowReturnHomeOrRevivalDialog(data.OnFinishSelectType , data.revivalItems.ToArray (), data.defaultSelectBag);

			// Retry and Revive send false and Return sends true. A null type sends no request.
			if ((data.type == ReturnType.Retry) || (data.type == ReturnType.Revive)) {
				//戻る＆復活
				yield return CommonApi.DoDeadReturnStart( ( respons ) =>
				{
				}, false );
			} else if (data.type == ReturnType.Return) {

				//報酬を持って戻る
				yield return CommonApi.DoDeadReturnStart( ( respons ) =>
				{
				}, true );
			}
		} else {
			// When not logged in, this waits one frame and starts a fresh copy, then ends, so the
			// check repeats every frame.
			yield return null;

			StartCoroutine( ShowReturnHomeOrRevivalDialogAsync() );
		}
	}
	
	// 接続認証からログインまで
	IEnumerator Login ( int in_ChannelNo )
	{
		if ( returnHomeDialog != null)
		{
			DestroyImmediate( returnHomeDialog.gameObject, true );

			returnHomeDialog = null;
		}

		CloseSocket();

		yield return StartLogin ( null, true, in_ChannelNo, 0 );
	}

	IEnumerator ReserveAsyncProcessQueue ()
	{
		while ( asyncProcessOrderQueue.Count > 0 )
		{
			IEnumerator order = asyncProcessOrderQueue.Dequeue();
			yield return StartCoroutine ( order );
		}

		// The loop re-reads Count, so orders queued while it runs are drained too before the flag
		// is cleared.
		isDuringAsyncProcessing = false;
	}
}
