/*
 * Sends one mail to a list of friend ids. AddAddress collects the ids, then Transmission shows a
 * connecting dialog, posts all ids in the order they were added, removes the dialog and passes the
 * server result on.
 */
using System;
using System.Collections.Generic;

public class MailMultiTransmissionManager : IMailMultiTransmissionManager
{
	public class AddressInfo
	{
		public int id;
	}

	private List<AddressInfo> m_address_infos = new List<AddressInfo>();

	public void Transmission(Action<ServerApiResult> dst, string subject, string message)
	{
		ShowConnectDialog();
		CommonApi.FriendMailMultiPost(delegate(ServerApiResult result)
		{
			CommonUtilBase.DeleteConnectDialog();
			dst(result);
		}, m_address_infos.ConvertAll((AddressInfo item) => item.id).ToArray(), subject, message);
	}

	/// <summary>
	/// Duplicates are not filtered; each call adds one more entry.
	/// </summary>
	public void AddAddress(int id)
	{
		m_address_infos.Add(new AddressInfo
		{
			id = id
		});
	}

	internal static void ShowConnectDialog()
	{
		CommonUtilBase.CreateConnectDialog();
	}
}
