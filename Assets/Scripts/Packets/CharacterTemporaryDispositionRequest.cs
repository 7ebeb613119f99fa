/*
 * Sends a list of CharacterLayoutSaveData under CHARACTER_TEMPORARY_DISPOSITION_REQ. The reply
 * type declares no fields of its own.
 */
using System.Collections.Generic;

[Packet(PacketType.CHARACTER_TEMPORARY_DISPOSITION_REQ, typeof(CharacterTemporaryDispositionRespnse))]
public class CharacterTemporaryDispositionRequest : RequestPacket
{
	public List<CharacterLayoutSaveData> saveDataList;

	public CharacterTemporaryDispositionRequest()
	{
	}

	/// <summary>
	/// Holds the caller's list rather than a copy, so adding to or removing from that list later
	/// changes this request.
	/// </summary>
	public CharacterTemporaryDispositionRequest(List<CharacterLayoutSaveData> saveDataList)
	{
		this.saveDataList = saveDataList;
	}
}

[Packet(PacketType.CHARACTER_TEMPORARY_DISPOSITION_RES)]
public class CharacterTemporaryDispositionRespnse : ResponsePacket
{
}
