/*
 * Maps each chat type to a display color and a mask bit through one fixed static table. Colors are
 * parsed from hex text once when the table is built, and lookup returns the first entry with a
 * matching type or null for types not listed.
 */
using System;
using UnityEngine;

public class ChatTypeInfo
{
	private static readonly string kYellow = "FFFF00";
	private static readonly string kWhite = "FFFFFF";
	private static readonly string kOrange = "FF8800";
	private static readonly string kRed = "FF8888";
	private static readonly string kGreen = "7CFF00";
	private static readonly string kBlue = "00B2FF";
	private static readonly string kPurple = "DE00FF";

	/// <summary>
	/// Mask bits are powers of two so they can be OR-ed into a filter; the three WVW types share
	/// 256 and cannot be told apart by their bit.
	/// </summary>
	private static readonly ChatTypeInfo[] kChatTypeInfos = new[]{
		new ChatTypeInfo( ChatType.SYSTEM,			kYellow,1 ),
		new ChatTypeInfo( ChatType.SAY,				kWhite, 2 ),
		new ChatTypeInfo( ChatType.SHOUT,			kOrange,4 ),
		new ChatTypeInfo( ChatType.PARTY,			kGreen, 8 ),
		new ChatTypeInfo( ChatType.WHIS,			kRed, 16 ),
		new ChatTypeInfo( ChatType.GAME_MASTER,		kYellow,32 ),
		new ChatTypeInfo( ChatType.GUILD,			kBlue, 64 ),
		new ChatTypeInfo( ChatType.ALLIANCE,		kPurple,128 ),
		new ChatTypeInfo( ChatType.WVWTEAMAll,		kRed, 256 ),
		new ChatTypeInfo( ChatType.WVWFIXED,		kRed, 256 ),
		new ChatTypeInfo( ChatType.WVWFIXED_AREA,	kWhite,256 ),
		new ChatTypeInfo( ChatType.ANNOUNCE,		kYellow, 512 ),
	};
	private ChatType m_type;
	private Color m_color;
	private int m_mask_bit;


	private ChatTypeInfo(ChatType type, string html_color, int mask_bit)
	{
		m_type = type;
		this.m_color = NGUITools.ParseColor(html_color, 0);
		this.m_mask_bit = mask_bit;
	}


	public static ChatTypeInfo GetChatTypeInfo(ChatType chat_type)
	{
		// Linear search over the 12 entries.
		int index = Array.FindIndex(kChatTypeInfos, info => info.type == chat_type);
		if (index >= 0)
		{
			return kChatTypeInfos[index];
		}
		return null;
	}

	#region Accessor
	/// <summary>
	/// The setters write to the shared table entry, so a change is seen by every later
	/// GetChatTypeInfo caller.
	/// </summary>
	public ChatType type
	{
		get { return m_type; }
		set { m_type = value; }
	}

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public int mask_bit
	{
		get { return m_mask_bit; }
		set { m_mask_bit = value; }
	}
	#endregion
}
