using System.Collections.Generic;

/// <summary>
/// このクラスを使用して、２つ以上のスイッチを排他的にできる。
/// </summary>
public class ExclusionSelectGroup
{
	List<ISwitch> m_switch_objects = new List<ISwitch>();

	/// <summary>
	/// スイッチを追加する。
	/// </summary>
	/// <param name="switch_object">追加するスイッチ。</param>
	public void AddSwitch( ISwitch switch_object )
	{
		m_switch_objects.Add( switch_object );
	}

	public void AddRange( ISwitch[] switch_objects )
	{
		m_switch_objects.AddRange( switch_objects );
	}

	/// <summary>
	/// スイッチを削除する。
	/// </summary>
	/// <param name="switch_object">削除するスイッチ。</param>
	public void Remove( ISwitch switch_object )
	{
		m_switch_objects.Remove( switch_object );
	}

	/// <summary>
	/// 一つだけONにする。
	/// </summary>
	/// <param name="switch_object">ONにする一つのスイッチ。</param>
	public void ChangeON( ISwitch switch_object )
	{
		foreach( ISwitch item in m_switch_objects )
		{
			// Every switch in the group is set, so a switch that is not in the group leaves all of
			// them off.
			item.is_on = item == switch_object ? true : false;
		}
	}

	/// <summary>
	/// すべてをOFFにする。
	/// </summary>
	public void ChangeOFF()
	{
		foreach( ISwitch item in m_switch_objects )
		{
			item.is_on = false;
		}
	}
}
