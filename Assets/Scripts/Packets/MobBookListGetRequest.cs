/*
 * Mob book list request and its reply, whose list data pairs mob numbers with item numbers
 * alongside hasNext and offset fields.
 */
using System;

[Packet(PacketType.MOB_BOOK_LIST_GET_REQ, typeof(MobBookListGetResponse))]
public class MobBookListGetRequest : RequestPacket
{
	public int getMaxNum;
	public bool IsGetZenkai;
	public int offset;
	public int value1;
	public bool flag;
	public int value2;

	/// <summary>
	/// Sets only value1, flag and value2; getMaxNum, IsGetZenkai and offset keep their defaults of
	/// 0, false and 0.
	/// </summary>
	public MobBookListGetRequest(int value1, bool flag, int value2)
	{
		this.value1 = value1;
		this.flag = flag;
		this.value2 = value2;
	}

	public MobBookListGetRequest()
	{
	}
}

[Packet(PacketType.MOB_BOOK_LIST_GET_RES)]
public class MobBookListGetResponse : ResponsePacket
{
	public class MobBookListData
	{
		public MobBookListGetResponse.MobInfo[] list;
		public bool hasNext;
		public int offset;
		/// <summary>
		/// Typed as System.Array, which is what the using System directive serves.
		/// </summary>
		public Array mobInfoS;
	}

	public class MobInfo
	{
		public int mob_no;
		public int item_no;
	}

	public ServerApiResult result;
	public MobBookListGetResponse.MobBookListData PlayerList;
	public MobBookListGetResponse.MobBookListData data;

	/// <summary>
	/// Reads the result field.
	/// </summary>
	public ServerApiResult apiResult { get { return result; } }
}
