/*
 * Shows one row of the trade receive state list: player number, name and a progress or state text.
 * SetInfo fills the labels and stores the receiver, message name, state, row index and player
 * number. A click on the row sends that message, with the row itself as the argument, to the
 * receiver. GetState passes the stored values back through a callback, and BackColorCheck
 * highlights the row whose index matches the selected one.
 */
using UnityEngine;

public class TradeStateBar : MonoBehaviour
{
	#region -------------------------------------------Private Member Variables
	[SerializeField]
	private UILabel PlayerNoLabel;
	[SerializeField]
	private UILabel NameLabel;
	[SerializeField]
	private UILabel StateLabel;

	[SerializeField]
	private UISlicedSprite Background;
	#endregion

	#region ---------------------------------------------------Private Constants
	private readonly string NON_SELECT_SPRITE = "TradeReceiveStateWindowPrefab_002_l";
	private readonly string SELECT_SPRITE     = "TradeReceiveStateWindowPrefab_002";
	private readonly string PLAYER_NO_FORMAT  = "{0}{1}";
	private readonly UnityEngine.Color32 NON_SELECT_COLOR = new UnityEngine.Color32(255,255,255,255);
	private readonly UnityEngine.Color32 SELECT_COLOR     = new UnityEngine.Color32(84,255,0,80);
	#endregion

	#region ------------------------------------------Private Member Variables
	private GameObject eventReceiver = null;
	private string callWhenSelected = null;
	private TradeReceiveStateWindow.ReceiveState state = TradeReceiveStateWindow.ReceiveState.Step1;
	private int index = 0;
	private int m_playerNo;
	#endregion


	#region ------------------------------------------------------GetState Method
	public void GetState(System.Action<TradeReceiveStateWindow.ReceiveState, int, string, int> dst)
	{
		dst(state, index, NameLabel.text, m_playerNo);
	}
	#endregion

	#region ----------------------------------------------------------SetInfo Method
	public void SetInfo(GameObject in_eventReceiver,string callName,
						TradeReceiveStateWindow.ReceiveState in_state,
						string name,
						int playerNo,
						int in_index)
	{
		eventReceiver = in_eventReceiver;
		NameLabel.text = name;
		// The player number label is the localized prefix followed directly by the number, with no
		// separator between them.
		PlayerNoLabel.text = string.Format(PLAYER_NO_FORMAT, StringTable.GetStringTable(StringTable.TableData.TR_PLAYER_NO_TYPE), playerNo);
		this.state = in_state;
		switch(state){
		case TradeReceiveStateWindow.ReceiveState.Step1:
		case TradeReceiveStateWindow.ReceiveState.Step2:
		case TradeReceiveStateWindow.ReceiveState.Step3:
			// The progress text gets the state's integer value plus one, so an enum value of 0 is
			// shown as 1.
			StateLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TR_PROGRESS),(int)state + 1);
			break;
		case TradeReceiveStateWindow.ReceiveState.Interruption:
			StateLabel.text = StringTable.GetStringTable(StringTable.TableData.TR_STATE_INTERRUPTION);
			break;
		case TradeReceiveStateWindow.ReceiveState.Complete:
			StateLabel.text = StringTable.GetStringTable(StringTable.TableData.TR_STATE_RECEIVED);
			break;
		}
		this.callWhenSelected = callName;
		this.index = in_index;
		this.m_playerNo = playerNo;
	}
	#endregion

	#region --------------------------------------------------Respond to Push Method
	void OnClick()
	{
		// DontRequireReceiver means nothing is reported when no component on the receiver has a
		// method with this name. SetInfo must run before a click, because that is where
		// eventReceiver is set.
		eventReceiver.SendMessage(callWhenSelected,this,SendMessageOptions.DontRequireReceiver);
	}
	#endregion

	public void BackColorCheck(int select_index)
	{
		// The sprite name check skips the assignment when the row already has the wanted look, so
		// repeated calls with the same selection change nothing.
		if(index == select_index){
			if(Background.spriteName != SELECT_SPRITE){
				Background.spriteName = SELECT_SPRITE;
				Background.color = SELECT_COLOR;
			}
		}else{
			if(Background.spriteName != NON_SELECT_SPRITE){
				Background.color = NON_SELECT_COLOR;
				Background.spriteName = NON_SELECT_SPRITE;
			}
		}
	}
}
