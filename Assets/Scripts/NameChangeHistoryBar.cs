/*
 * One row of the name change history list, with a date label and a name label. Setting dateSeconds
 * formats the seconds with DateUtil and writes the result into the date label.
 */
using UnityEngine;

public class NameChangeHistoryBar : MonoBehaviour
{
	[SerializeField] private UILabel _dateTextLabel;
	[SerializeField] private UILabel _nameTextLabel;

	protected virtual UILabel		 dateTextLabel			{ get { return _dateTextLabel;			} }
	public    virtual string  	 dateText 				{ get { return dateTextLabel.text;  	} set { dateTextLabel.text = value;	} }
	public    virtual long    	 dateSeconds			{ set { dateText = Avabel.DateUtil.DateTextFromSeconds(value); } }

	protected virtual UILabel		 nameTextLabel			{ get { return _nameTextLabel;			} }
	public    virtual string  	 nameText 				{ get { return nameTextLabel.text;	} set { nameTextLabel.text = value; } }
}
