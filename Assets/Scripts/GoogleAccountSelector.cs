/*
 * Shows a panel of Google account names as clickable bars and reports the chosen one. Awake sets
 * the texts and sends bar clicks to OnChildClick. SetAccountList builds one bar per name, stores
 * the bars, resets scrolling and puts hover focus on them. A click on an object whose name matches
 * the account-bar word passes that bar's name to onClickAction, then destroys the selector at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoogleAccountSelector :UiPanelControl 
{
	[SerializeField]
	private UILabel					m_TitleLabel;

	[SerializeField]
	private UILabel					m_InfoLabel;

	/// <summary>
	/// バーの親となるパネル
	/// </summary>
	[SerializeField]
	private ScrollBarPanel_lambda	m_Panel;

	/// <summary>
	/// アカウント名が記載されているバーのリスト
	/// </summary>
	private List<GoogleAccountBar> m_BarList;

	/// <summary>
	/// 決定したときに呼ばれるクラス
	/// </summary>
	public System.Action<string> onClickAction = null;

	/// <summary>
	/// アウェイクで初期化します
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_TitleLabel.text = StringTable.SystemUI44;
		m_InfoLabel.text = StringTable.SystemUI48;

		m_BarList = new List<GoogleAccountBar>();

		m_Panel.BarClickFunc = (GameObject bar) =>
		{
			OnChildClick( bar );
		};
	}

	public override void OnChildClick(GameObject component)
	{
		var instanceName = component.name;
		// googleアカウント
		if ( instanceName != null && instanceName == Module.gwm<string>(
				    Module.GetGlobalWord(
				    Module.GwGlobalWords.GOOGLE_ACCOUNT_BAR_SUFFIX)) )
		{
			var bar = component.GetComponent<GoogleAccountBar>();
			// onClickAction is called without a null check, so it must be assigned before any bar
			// can be clicked.
			onClickAction( bar.AccountName );

			//! 自身を削除 
			DestroyImmediate( this.gameObject, true );
		}
	}
	
	/// <summary>
	/// アカウントリストをセットする.
	/// </summary>
	/// <param name="accountList">アカウントリスト.</param>
	public void SetAccountList( string[] accountList )
	{
		// The index chooses the name: with three names, bars 0, 1 and 2 get accountList[0], [1]
		// and [2].
		m_Panel.CreateAndSetBar<GoogleAccountBar>( (bar, idx) => 
		                                          {
			bar.AccountName = accountList[idx];
		}, 
		(list)=>
		{
			// Replaces the list from Awake with the created bars, which SetFocus then reads.
			m_BarList = list;
		}, 
		accountList.Length, Module.gwo<string>(
			Module.GetGlobalWord(Module.GwGlobalWords.GOOGLE_ACCOUNT_BAR_SUFFIX) ) ); 
		
		m_Panel.ScrollReset();

		SetFocus();
	}

	private void SetFocus()
	{
		List<GameObject> bar_Object = new List<GameObject> ();
		foreach( var bar in m_BarList )
		{
			bar_Object.Add( bar.gameObject );
		}
		UIFocusableComponent.CreateAndSetFocus( bar_Object.ToArray() , UIFocusableComponent.OperationMode.SINGLE_HOVER , this.gameObject );
	}
}
