using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 検索、ソートも可能なバーリスト。
/// </summary>
public class FilterSortBarList : PullDownBarList
{
	/// <summary>
	/// データクラスのソートに必要な情報を纏めたクラス。
	/// </summary>
	public class SortInfo
	{
		/// <summary>
		/// ソートのボタンに表示する名前。
		/// </summary>
		public string name;
		/// <summary>
		/// ソートで使うアルゴリズムメソッド。
		/// </summary>
		public System.Comparison<object> comparison_algorithm;

		/// <summary>
		/// ソート情報のコンストラクタ。
		/// </summary>
		/// <param name="name">ソートのボタンに表示する名前。</param>
		/// <param name="comparison_algorithm">ソートで使うアルゴリズムメソッド。</param>
		public SortInfo( string name, System.Comparison<object> comparison_algorithm )
		{
			this.name = name;
			this.comparison_algorithm = comparison_algorithm;
		}
	}

	[SerializeField] PullDownListButton m_sort_list_button;

	public override object[] meta_datas
	{
		set
		{
			// The unsorted data is always kept in all_datas; the sort callback reads it from
			// there.
			all_datas = value;
			if( m_sort_list_button != null )
			{
				// When a sort pull-down is present, the current sort choice is applied again,
				// which passes the data to the base list.
				m_sort_list_button.ExecuteCallBack();
			}
			else
			{
				MetaDatasHack( value );
			}
		}
	}

	/// <summary>
	/// Lets the sort callback reach the base setter without going back through this override.
	/// </summary>
	void MetaDatasHack( object[] value )
	{
		base.meta_datas = value;
	}

	/// <summary>
	/// ソートの初期化。
	/// </summary>
	/// <param name="sort_infos">ソートに必要な情報を纏めたリスト。</param>
	public void SortInit( SortInfo[] sort_infos )
	{
		List<string> sortNames = new List<string>();

		for( int i = 0; i < sort_infos.Length; i++ )
		{
			SortInfo info = sort_infos[i];
			sortNames.Add( info.name );
		}

		m_sort_list_button.Init( sortNames, delegate( string selection )
		{
			System.Comparison<object> comparison_algorithm = null;

			// Names are matched exactly; with duplicate names the first one wins.
			int selected_num = Array.FindIndex( sort_infos, ( info ) => info.name == selection );
			if( selected_num >= 0 )
			{
				comparison_algorithm = sort_infos[selected_num].comparison_algorithm;
			}
			// With no match or a null comparison, the data is passed on unsorted and no change event
			// fires.
			if( comparison_algorithm == null )
			{
				MetaDatasHack( all_datas );
				return;
			}

			object[] temp_data = all_datas;
			// This sorts all_datas in place, because temp_data is the same array.
			Array.Sort( temp_data, comparison_algorithm );
			MetaDatasHack( temp_data );

			if( list_chagne_event != null ) list_chagne_event();
		} );
	}
}
