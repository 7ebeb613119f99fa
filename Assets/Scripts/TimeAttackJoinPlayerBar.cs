/*
 * Shows one row of a player list with name, level and job. SetInfo fills the labels and records a
 * receiver object, a message name and a player number. A click on the row sends that message, with
 * the player number, to the receiver. LabelColorSet tints all four labels.
 */
using UnityEngine;

public class TimeAttackJoinPlayerBar : MonoBehaviour
{
	//------------ 内部データ定義 ----------//

	//---------- ローカル変数宣言 ----------//
	[SerializeField]
	private UILabel NameLabel;

	[SerializeField]
	private UILabel LevelLabel;

	[SerializeField]
	private UILabel JobLabel;
	[SerializeField]
	private UILabel LevelTextLabel;

	private GameObject eventReceiver;
	private string callWhenSelected = "";

	//--------------- プロパティ -------------//
	private int playerNo = 0;
	public int PlayerNo
	{
		get { return playerNo; }
		set { playerNo = value; }
	}

	public string Name
	{
		set { NameLabel.text = value; }
	}

	public int Level
	{
		set { LevelLabel.text = value.ToString(); }
	}

	public string JobName
	{
		set { JobLabel.text = value.ToString(); }
	}

	private int m_Index;
	public int Index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}



	//------------- メソッド定義 ------------//
	public void SetInfo(
		GameObject in_eventReceiver,
		string callName,
		int in_playerNo,
		string name,
		int level,
		string job,
		int window_half_size
	)
	{
		eventReceiver = in_eventReceiver;

		callWhenSelected = callName;
		playerNo = in_playerNo;

		NameLabel.text = name;
		LevelLabel.text = level.ToString();
		JobLabel.text = job;
	}

	private void OnClick()
	{
		// A click is ignored until SetInfo has given a receiver, a non-empty message name and a
		// positive player number, so rows with number 0 do nothing.
		if (eventReceiver==null || callWhenSelected=="" || playerNo<=0) { return; }
		eventReceiver.SendMessage(callWhenSelected, playerNo, SendMessageOptions.DontRequireReceiver);
	}

	public void LabelColorSet(Color color)
	{ 
		NameLabel.color = color;
		LevelLabel.color = color;
		JobLabel.color = color;
		LevelTextLabel.color = color;
	}

}
