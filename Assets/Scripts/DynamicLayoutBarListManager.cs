/*
 * Keeps a pool of DynamicSizeBar instances under this object and stacks them downward, each at a y
 * equal to minus the summed heights of the bars above it. Awake pre-creates max_bar_count hidden
 * bars from the prefab. RecreateBar grows the pool when the data needs more, hides the surplus,
 * binds data and selection flags from start_index, then republishes the pool as bar_list. SetWidth
 * reapplies width and restacks the whole pool.
 */
using UnityEngine;

/// <summary>
/// サイズが変わるバーを並べたリストを制御するメソッドを持っている。
/// </summary>
public class DynamicLayoutBarListManager : BarListManager
{
	[SerializeField] DynamicSizeBar m_dynamic_size_bar_prefab;
	System.Collections.Generic.List<DynamicSizeBar> m_dynamic_size_bar_list = new System.Collections.Generic.List<DynamicSizeBar>();

	/// <summary>
	/// バーのプレハブを設定するプロパティ。
	/// </summary>
	/// <value>バーのプレハブ。</value>
	public DynamicSizeBar dynamic_size_bar_prefab
	{
		set
		{
			// Both fields are set because Awake and RecreateBar instantiate from the typed field,
			// not from bar_prefab.
			bar_prefab = value;
			m_dynamic_size_bar_prefab = value;
		}
	}

	/// <summary>
	/// バーの横幅を変更・再設定する。
	/// </summary>
	/// <param name="width">変更するリストの横幅。</param>
	public void SetWidth( float width )
	{
		int dynamic_size_bar_list_count = m_dynamic_size_bar_list.Count;
		DynamicSizeBar dynamic_size_bar = null;

		float y = 0.0f;

		for( int i = 0; i < dynamic_size_bar_list_count; ++i )
		{
			dynamic_size_bar = m_dynamic_size_bar_list[i];
			dynamic_size_bar.width = width;
			dynamic_size_bar.transform.localPosition = new Vector3( 0.0f, y, 0.0f );
			// Height is read after the width is set, so a height that depends on width is used;
			// heights 2 and 3 give positions 0, -2, then -5.
			y -= dynamic_size_bar.height;
		}
	}
	protected override void Awake()
	{
		base.Awake();
		m_dynamic_size_bar_list.Clear();
		for( int i = 0; i < max_bar_count; ++i )
		{
			DynamicSizeBar dynamic_size_bar = Instantiate( m_dynamic_size_bar_prefab ) as DynamicSizeBar;
			dynamic_size_bar.parentScroll = gameObject;
			dynamic_size_bar.gameObject.SetActive( false );
			m_dynamic_size_bar_list.Add( dynamic_size_bar );
			dynamic_size_bar.transform.SetParent( transform, false );
			dynamic_size_bar.transform.localScale = Vector3.one;
			dynamic_size_bar.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// バーの再生成。
	/// </summary>
	/// <param name="start_index">このリストが表示を始めるインデックス。</param>
	protected override void RecreateBar( int start_index )
	{
		// 作ってあるバーリストとデータクラスのリストを比べて
		// データにあってるのは使う。あってないのは作る。
		int object_count = meta_datas.Length;

		// Bars needed from start_index to the end of the data; 10 items from index 4 need 6 bars,
		// and a start past the end gives 0.
		// A count of its own: max_bar_count stays the number of lines the list holds, which its owner reads.
		int bar_count = object_count - start_index;
		if( bar_count <= 0 )
		{
			bar_count = 0;
		}

		int difference = bar_count - m_dynamic_size_bar_list.Count;
		// With 6 bars needed and 4 pooled, 2 are created; they stay active and are bound in the
		// loop below.
		if( difference > 0 )
		{
			for( int i = 0; i < difference; ++i )
			{
				DynamicSizeBar dynamic_size_bar_object = Instantiate( m_dynamic_size_bar_prefab ) as DynamicSizeBar;
				dynamic_size_bar_object.parentScroll = gameObject;
				dynamic_size_bar_object.transform.SetParent( transform, false );
				dynamic_size_bar_object.transform.localScale = Vector3.one;
				m_dynamic_size_bar_list.Add( dynamic_size_bar_object );
			}
		}
		else if( bar_count + start_index > object_count )
		{
			bar_count = 0;
		}

		// Walks from the last pooled bar down to index bar_count, hiding every bar past the ones
		// that will show data.
		int dynamic_size_bar_count = m_dynamic_size_bar_list.Count - 1;
		while( dynamic_size_bar_count >= bar_count )
		{
			m_dynamic_size_bar_list[dynamic_size_bar_count].gameObject.SetActive( false );
			--dynamic_size_bar_count;
		}

		float y = 0.0f;

		for( int i = 0; i < bar_count; ++i )
		{
			int data_index = start_index + i;
			DynamicSizeBar dynamic_size_barObject = m_dynamic_size_bar_list[i];
			dynamic_size_barObject.MetaData = meta_datas[data_index];
			// is_selected_flags is indexed in step with meta_datas.
			dynamic_size_barObject.IsSelected = is_selected_flags[data_index];

			dynamic_size_barObject.transform.localPosition = new Vector3( 0.0f, y, 0.0f );
			y -= dynamic_size_barObject.height;
			dynamic_size_barObject.gameObject.SetActive( true );
		}

		// Rebuilt on every call so bar_list also holds bars created above.
		bar_list = m_dynamic_size_bar_list.ConvertAll<BarBase>( item => item );
	}
}
