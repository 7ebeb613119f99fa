/*
 * Opens the bulk-purchase dialog by handing a director a builder that carries the callback and
 * field number.
 */
using System;
using UnityEngine;

namespace ModelRoom
{
public class UIClient
{
	public UIClient()
	{
	}

	public void Start( System.Action dst , int field_no )
	{
		BulkPurchaseDialogDirector bulk_purchase_director = new BulkPurchaseDialogDirector();
		BulkPurchaseDialogBuilder builder = new BulkPurchaseDialogBuilder( dst , field_no );
		bulk_purchase_director.Create( builder );
	}
}

}
