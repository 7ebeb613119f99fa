/*
 * Shows a yellow popup that names the new party experience mode. It builds the text by formatting
 * one shared table string with the string chosen for the mode.
 */
using UnityEngine;

public class PartyMessage : MonoBehaviour
{
	public enum PartyExpMode
	{
		INDIVIDUAL,
		FAIR,
		LEVEL_SYNC
	}

	/// <summary>
	/// Any value outside the three listed modes shows nothing.
	/// </summary>
	public static void ShowChangePartyTypeMessage ( PartyExpMode patyExpMode ){
		if( patyExpMode == PartyExpMode.INDIVIDUAL )
			GainItemWindow.ShowGainItemWindow ( string.Format ( StringTable.GetStringTable (532) , StringTable.GetStringTable (516) ) , true , Color.yellow );
		else if( patyExpMode == PartyExpMode.FAIR )
			GainItemWindow.ShowGainItemWindow ( string.Format ( StringTable.GetStringTable (532) , StringTable.GetStringTable (528) ) , true , Color.yellow );
		else if( patyExpMode == PartyExpMode.LEVEL_SYNC )
			GainItemWindow.ShowGainItemWindow ( string.Format ( StringTable.GetStringTable (532) , StringTable.GetStringTable (517) ) , true , Color.yellow );
	}
}
