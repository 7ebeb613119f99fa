/*
 * Holds one account name and writes each assigned value to the child label named
 * Label_AccountName.
 */
using UnityEngine;

public class GoogleAccountBar : MonoBehaviour
{
	string accountName;

	public string AccountName 
	{
		get{ return accountName; }	
		set
		{
			accountName = value;
			gameObject.transform.Find( "Label_AccountName" ).GetComponent<UILabel>().text = value;
		}	
	}
}
